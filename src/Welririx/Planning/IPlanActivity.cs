using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.Planning
{
	#region IPlanActivity
	/// <summary>The units of an activity planned for one month of a plan.</summary>
	public interface IPlanActivity : IComponent
	{
		/// <summary>Key of the row.</summary>
		int PlanActivityKey { get; set; }
		/// <summary>The planned activity this month belongs to.</summary>
		IPlanActivityType PlanActivityTypeKey { get; set; }
		/// <summary>The activity definition.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The month (its first day).</summary>
		DateTime PlanActivityDate { get; set; }
		/// <summary>Units planned in the month.</summary>
		double PlannedUnits { get; set; }
		/// <summary>Cost planned in the month.</summary>
		decimal PlannedCost { get; set; }
		/// <summary>Begins a transaction named after the component on its provider (CommitTransaction() / RollBackTransaction() end it).</summary>
		Result BeginTransaction();
	}
	#endregion
}
