using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region PlanInspection
	/// <summary>The inspections of one inspection type planned for one month.</summary>
	[Serializable]
	[Table("PLANNING.PLANINSPECTION")]
	public class PlanInspection : Component, IPlanInspection
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int PlanInspectionKey { get; set; }
		/// <summary>The planned inspection type this month belongs to.</summary>
		[Column("PLANINSPECTIONTYPEKEY")]
		public IPlanInspectionType PlanInspectionTypeKey
		{
			get { return GetReference<IPlanInspectionType>("PlanInspectionTypeKey"); }
			set { SetReference("PlanInspectionTypeKey", value); }
		}
		/// <summary>The asset type.</summary>
		[Column("ASSETTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>The month (its first day).</summary>
		[Column("PLANINSPDATE")]
		public DateTime PlanInspectionDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Inspections planned in the month.</summary>
		public double PlannedQuantity { get; set; }
		/// <summary>Cost planned in the month.</summary>
		public decimal PlannedCost { get; set; }
		/// <summary>Where the planned units come from.</summary>
		public AssetInspectionSource Source { get; set; }
		#endregion
	}
	#endregion
}
