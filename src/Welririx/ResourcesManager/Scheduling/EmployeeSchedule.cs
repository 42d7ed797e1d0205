using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager.Scheduling
{
	#region EmployeeSchedule
	/// <summary>An employee booked on a work order or group project for a time span.</summary>
	[Serializable]
	[Table("RESOURCESMANAGER_SCHEDULING.EMPSCHEDULE")]
	public class EmployeeSchedule : Component, IEmployeeSchedule
	{
		#region Properties
		/// <summary>Key of the schedule.</summary>
		[Key, Column("SCHEDKEY")]
		public int ScheduleKey { get; set; }
		/// <summary>The employee booked.</summary>
		[Column("EMPLOYEE", RefProperty = "EmployeeID")]
		public IEmployee Employee
		{
			get { return GetReference<IEmployee>("Employee"); }
			set { SetReference("Employee", value); }
		}
		/// <summary>The work order (unset for a group project).</summary>
		[Column("HISTKEY", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>The group project (unset for a work order).</summary>
		[Column("GROUPPROJECT", RefProperty = "GroupProjectKey")]
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>Job class the time is charged as.</summary>
		public string JobClass { get; set; } = string.Empty;
		/// <summary>The planned task the booking is for (0: none).</summary>
		public int TaskKey { get; set; }
		/// <summary>What the employee does.</summary>
		public string WorkDescription { get; set; } = string.Empty;
		/// <summary>Start of the booking.</summary>
		[Column("SCHEDSTARTDTTM")]
		public DateTime ScheduledStartDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>End of the booking.</summary>
		[Column("SCHEDCOMPDTTM")]
		public DateTime ScheduledCompletionDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>True once the booking was turned into a cost.</summary>
		public bool IsCosted { get; set; }
		#endregion
	}
	#endregion
}
