using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeTool
	/// <summary>Tools an inspection type needs.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPTYPETOOL")]
	public class InspectionTypeTool : Component, IInspectionTypeTool
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int InspectionTypeToolKey { get; set; }
		/// <summary>The asset type.</summary>
		public int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Tool needed.</summary>
		public string ToolCode { get; set; } = string.Empty;
		/// <summary>Tools needed.</summary>
		[Column("QTYREQD")]
		public double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		[Column("STDUSG")]
		public double StandardUsage { get; set; }
		#endregion
	}
	#endregion
}
