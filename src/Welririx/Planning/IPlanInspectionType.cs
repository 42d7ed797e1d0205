using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Core.Data;

namespace Welririx.Planning
{
	#region IPlanInspectionType
	/// <summary>An inspection type of an asset type planned in a plan.</summary>
	public interface IPlanInspectionType : IComponent, IPlanInspectionTypeBase
	{
		/// <summary>Key of the row.</summary>
		int PlanInspectionTypeKey { get; set; }
		/// <summary>The plan.</summary>
		IPlan PlanKey { get; set; }
		/// <summary>The asset type inspected.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>Inspections planned over the whole plan.</summary>
		double PlannedUnits { get; set; }
		/// <summary>Cost planned over the whole plan.</summary>
		decimal PlannedCost { get; set; }
		/// <summary>Unit the inspections are counted in.</summary>
		string UnitOfWork { get; set; }
		/// <summary>Where the planned units come from.</summary>
		AssetInspectionSource Source { get; set; }
		/// <summary>The planned inspections by month.</summary>
		IPlanInspectionCollection PlanInspections { get; }
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		Result Load(DBOperativeCollection where);
	}
	#endregion
}
