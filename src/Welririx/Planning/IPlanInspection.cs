using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region IPlanInspection
	/// <summary>The inspections of one inspection type planned for one month.</summary>
	public interface IPlanInspection : IComponent
	{
		/// <summary>Key of the row.</summary>
		int PlanInspectionKey { get; set; }
		/// <summary>The planned inspection type this month belongs to.</summary>
		IPlanInspectionType PlanInspectionTypeKey { get; set; }
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>The inspection type.</summary>
		int InspectionTypeKey { get; set; }
		/// <summary>The month (its first day).</summary>
		DateTime PlanInspectionDate { get; set; }
		/// <summary>Inspections planned in the month.</summary>
		double PlannedQuantity { get; set; }
		/// <summary>Cost planned in the month.</summary>
		decimal PlannedCost { get; set; }
		/// <summary>Where the planned units come from.</summary>
		AssetInspectionSource Source { get; set; }
	}
	#endregion
}
