using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region PlanActivityType
	/// <summary>An activity planned in a plan: its planned units and cost over the plan.</summary>
	[Serializable]
	[Table("PLANNING.PLANACTIVITYTYPE")]
	public class PlanActivityType : Component, IPlanActivityType
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int PlanActivityTypeKey { get; set; }
		/// <summary>The plan.</summary>
		[Column("PLANKEY")]
		public IPlan PlanKey
		{
			get { return GetReference<IPlan>("PlanKey"); }
			set { SetReference("PlanKey", value); }
		}
		/// <summary>The activity definition planned.</summary>
		[Column("ACTKEY")]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>Units planned over the whole plan.</summary>
		public double PlannedUnits { get; set; }
		/// <summary>Cost planned over the whole plan.</summary>
		public decimal PlannedCost { get; set; }
		/// <summary>Unit the units are counted in.</summary>
		public string UnitOfWork { get; set; } = string.Empty;
		/// <summary>The planned units by month.</summary>
		public IPlanActivityCollection PlanActivities
		{
			get { return GetCollection<IPlanActivityCollection>("PlanActivities", "PlanActivityTypeKey"); }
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
