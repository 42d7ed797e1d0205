using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetInspectionExtraItemCost
	/// <summary>An extra item cost of an inspection.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.INSPCOSTXTRA")]
	public class AssetInspectionExtraItemCost : Component, IAssetInspectionExtraItemCost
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
