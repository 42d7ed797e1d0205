using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.Planning
{
	#region PlanActivity
	/// <summary>The units of an activity planned for one month of a plan.</summary>
	[Serializable]
	[Table("PLANNING.ACTIVITYPLAN")]
	public class PlanActivity : Component, IPlanActivity
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int PlanActivityKey { get; set; }
		/// <summary>The planned activity this month belongs to.</summary>
		[Column("PLANACTIVITYTYPEKEY")]
		public IPlanActivityType PlanActivityTypeKey
		{
			get { return GetReference<IPlanActivityType>("PlanActivityTypeKey"); }
			set { SetReference("PlanActivityTypeKey", value); }
		}
		/// <summary>The activity definition.</summary>
		[Column("ACTKEY")]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}
		/// <summary>The month (its first day).</summary>
		[Column("PLANACTDATETIME")]
		public DateTime PlanActivityDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Units planned in the month.</summary>
		public double PlannedUnits { get; set; }
		/// <summary>Cost planned in the month.</summary>
		public decimal PlannedCost { get; set; }
		#endregion


		#region Unnamed transaction
		/// <summary>Begins a transaction named after the component on its provider (CommitTransaction() / RollBackTransaction() end it).</summary>
		public Result BeginTransaction()
		{
			return BeginTransaction(GetType().Name);
		}
		#endregion
	}
	#endregion
}
