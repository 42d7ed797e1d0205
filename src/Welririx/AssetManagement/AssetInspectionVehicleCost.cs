using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetInspectionVehicleCost
	/// <summary>A vehicle cost of an inspection.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPCOSTVEH")]
	public class AssetInspectionVehicleCost : Component, IAssetInspectionVehicleCost
	{
		#region Properties
		/// <summary>Key of the cost.</summary>
		[Key]
		public int CostKey { get; set; }
		/// <summary>Number of the inspection.</summary>
		[Column("INSPKEY")]
		public int InspectionKey { get; set; }
		/// <summary>Key of the inspection type.</summary>
		[Column("INSPTYPE")]
		public int InspectionType { get; set; }
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>Vehicle type charged.</summary>
		[Column("VEHCODE")]
		public string VehicleCode { get; set; } = string.Empty;
		/// <summary>Units used.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>Total cost.</summary>
		[Column("TOTCOST")]
		public decimal TotalCost { get; set; }
		/// <summary>When it was charged.</summary>
		[Column("CHRGDTTM")]
		public DateTime ChargeDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the charge ended (the charge-date search of the inspection cost viewer compares it).</summary>
		[Column("CHRGDTTMTO")]
		public DateTime ChargeDateTimeEnd { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
