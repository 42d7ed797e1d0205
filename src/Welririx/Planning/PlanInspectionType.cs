using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Core.Data;

namespace Welririx.Planning
{
	#region PlanInspectionType
	/// <summary>An inspection type of an asset type planned in a plan.</summary>
	[Serializable]
	[Table("PLANNING.PLANINSPECTIONTYPE")]
	public class PlanInspectionType : Component, IPlanInspectionType
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int PlanInspectionTypeKey { get; set; }
		/// <summary>The plan.</summary>
		[Column("PLANKEY")]
		public IPlan PlanKey
		{
			get { return GetReference<IPlan>("PlanKey"); }
			set { SetReference("PlanKey", value); }
		}
		/// <summary>The asset type inspected.</summary>
		[Column("ASSETTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The inspection type.</summary>
		[Column("INSPTYPEKEY")]
		public int InspectionTypeKey { get; set; }
		/// <summary>Inspections planned over the whole plan.</summary>
		public double PlannedUnits { get; set; }
		/// <summary>Cost planned over the whole plan.</summary>
		public decimal PlannedCost { get; set; }
		/// <summary>Unit the inspections are counted in.</summary>
		public string UnitOfWork { get; set; } = string.Empty;
		/// <summary>Where the planned units come from.</summary>
		public AssetInspectionSource Source { get; set; }
		/// <summary>The planned inspections by month.</summary>
		public IPlanInspectionCollection PlanInspections
		{
			get { return GetCollection<IPlanInspectionCollection>("PlanInspections", "PlanInspectionTypeKey"); }
		}
		#endregion


		#region Load by where-ops
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		public Result Load(DBOperativeCollection where)
		{
			return ComponentQuery.LoadFirst(this, where);
		}
		#endregion
	}
	#endregion
}
