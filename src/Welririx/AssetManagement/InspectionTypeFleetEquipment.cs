using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeFleetEquipment
	/// <summary>Fleet equipment an inspection type needs.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPTYPEFEQ")]
	public class InspectionTypeFleetEquipment : Component, IInspectionTypeFleetEquipment
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int InspectionTypeFleetEquipmentKey { get; set; }
		/// <summary>The asset type.</summary>
		public int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Fleet equipment type needed.</summary>
		[Column("FEQCODE")]
		public string EquipmentCode { get; set; } = string.Empty;
		/// <summary>Units needed.</summary>
		[Column("QTYREQD")]
		public double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		[Column("STDUSG")]
		public double StandardUsage { get; set; }
		#endregion
	}
	#endregion
}
