using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region InspectionTypeVehicle
	/// <summary>Vehicles an inspection type needs.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPTYPEVEHICLE")]
	public class InspectionTypeVehicle : Component, IInspectionTypeVehicle
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int InspectionTypeVehicleKey { get; set; }
		/// <summary>The asset type.</summary>
		public int AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Vehicle type needed.</summary>
		[Column("VEHCODE")]
		public string VehicleCode { get; set; } = string.Empty;
		/// <summary>Vehicles needed.</summary>
		[Column("QTYREQD")]
		public double QuantityRequired { get; set; }
		/// <summary>Usage of each.</summary>
		[Column("STDUSG")]
		public double StandardUsage { get; set; }
		#endregion
	}
	#endregion
}
