/*
 * Records one plan's membership in a plan group as a row of PLANNING.PLANGROUPPLANS, holding the
 * group and the plan as references in the PLANGROUPKEY and PLANKEY columns.
 */
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanGroupPlans
	/// <summary>One plan in a plan group.</summary>
	[Serializable]
	[Table("PLANNING.PLANGROUPPLANS")]
	public class PlanGroupPlans : Component, IPlanGroupPlans
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int GroupPlanKey { get; set; }
		/// <summary>The group.</summary>
		[Column("PLANGROUPKEY")]
		public IPlanGroup PlanGroupKey
		{
			// The getter and setter pass the same name string, so keep both in step when renaming.
			get { return GetReference<IPlanGroup>("PlanGroupKey"); }
			set { SetReference("PlanGroupKey", value); }
		}
		/// <summary>The plan.</summary>
		[Column("PLANKEY")]
		public IPlan PlanKey
		{
			get { return GetReference<IPlan>("PlanKey"); }
			set { SetReference("PlanKey", value); }
		}
		#endregion
	}
	#endregion
}
