using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeExtraItem
	/// <summary>Extra items an inspection type needs.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPTYPEXTRA")]
	public class InspectionTypeExtraItem : Component, IInspectionTypeExtraItem
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int InspectionTypeExtraItemKey { get; set; }
		/// <summary>The asset type.</summary>
		public int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Extra item needed.</summary>
		[Column("XTRACODE")]
		public string ExtraItemCode { get; set; } = string.Empty;
		/// <summary>Items needed.</summary>
		[Column("QTYREQD")]
		public double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		[Column("STDUSG")]
		public double StandardUsage { get; set; }
		#endregion
	}
	#endregion
}
