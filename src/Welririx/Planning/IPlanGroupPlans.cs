using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanGroupPlans
	/// <summary>One plan in a plan group.</summary>
	public interface IPlanGroupPlans : IComponent
	{
		/// <summary>Key of the row.</summary>
		int GroupPlanKey { get; set; }
		/// <summary>The group.</summary>
		IPlanGroup PlanGroupKey { get; set; }
		/// <summary>The plan.</summary>
		IPlan PlanKey { get; set; }
	}
	#endregion
}
