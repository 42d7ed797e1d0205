using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.Planning
{
	#region Plan
	/// <summary>A resource plan: a date range with the activities, inspections and resources planned in it.</summary>
	[Serializable]
	[Table("PLANNING.PLANDEFN")]
	public class Plan : Component, IPlan
	{
		#region Properties
		/// <summary>Key of the plan.</summary>
		[Key]
		public int PlanKey { get; set; }
		/// <summary>The plan's code (unique; LoadByID loads by it).</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>First day of the plan.</summary>
		public DateTime FromDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Last day of the plan.</summary>
		public DateTime ToDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>When the plan was committed (NullDefault while it is still open).</summary>
		public DateTime CommittedDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>The activities planned.</summary>
		public IPlanActivityTypeCollection PlanActivityTypes
		{
			get { return GetCollection<IPlanActivityTypeCollection>("PlanActivityTypes", "PlanKey"); }
		}
		/// <summary>The inspections planned.</summary>
		public IPlanInspectionTypeCollection PlanInspectionTypes
		{
			get { return GetCollection<IPlanInspectionTypeCollection>("PlanInspectionTypes", "PlanKey"); }
		}
		/// <summary>The resources planned.</summary>
		public IPlanResourceTypeCollection PlanResourceTypes
		{
			get { return GetCollection<IPlanResourceTypeCollection>("PlanResourceTypes", "PlanKey"); }
		}
		#endregion

		#region Add
		/// <summary>
		/// Adds the plan. A key of 1 or less marks a new plan (the duplicate screen sets 1): it
		/// gets the next free number.
		/// </summary>
		public override Result Add()
		{
			if (PlanKey <= 1)
				PlanKey = 0;
			return base.Add();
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
