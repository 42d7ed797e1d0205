using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region IPlan
	/// <summary>A resource plan: a date range with the activities, inspections and resources planned in it.</summary>
	public interface IPlan : IComponent, IPlanBase
	{
		/// <summary>The plan's code (unique; LoadByID loads by it).</summary>
		string Code { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>When the plan was committed (NullDefault while it is still open).</summary>
		DateTime CommittedDate { get; set; }
		/// <summary>The activities planned.</summary>
		IPlanActivityTypeCollection PlanActivityTypes { get; }
		/// <summary>The inspections planned.</summary>
		IPlanInspectionTypeCollection PlanInspectionTypes { get; }
		/// <summary>The resources planned.</summary>
		IPlanResourceTypeCollection PlanResourceTypes { get; }
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		Result Load(DBOperativeCollection where);
	}
	#endregion
}
