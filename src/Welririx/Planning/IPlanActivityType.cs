using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region IPlanActivityType
	/// <summary>An activity planned in a plan: its planned units and cost over the plan.</summary>
	public interface IPlanActivityType : IComponent
	{
		/// <summary>Key of the row.</summary>
		int PlanActivityTypeKey { get; set; }
		/// <summary>The plan.</summary>
		IPlan PlanKey { get; set; }
		/// <summary>The activity definition planned.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>Units planned over the whole plan.</summary>
		double PlannedUnits { get; set; }
		/// <summary>Cost planned over the whole plan.</summary>
		decimal PlannedCost { get; set; }
		/// <summary>Unit the units are counted in.</summary>
		string UnitOfWork { get; set; }
		/// <summary>The planned units by month.</summary>
		IPlanActivityCollection PlanActivities { get; }
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		Result Load(DBOperativeCollection where);
	}
	#endregion
}
