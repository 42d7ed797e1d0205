// STAND-INS for the resources manager's scheduling screens that the first commit opens by moniker:
// Welririx.ResourcesManager.Scheduling.ScheduleWorkOrderApplet (the work order viewer's schedule
// tab) and ScheduleGroupProjectApplet (the group project viewer's schedules). The real ones are the
// resources manager's planning boards. These show one plain form (stubs/ResourcesManager/Schedule.ascx,
// copied to ~/StandIns/): an employee, a start and a finish; Save adds the employee schedule row
// (Welririx.ResourcesManager.Scheduling.EmployeeSchedule) that the schedule tabs and the calendars
// read, and closes with what the caller reads back.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.WorkManagement;
#endregion

namespace Welririx.ResourcesManager.Scheduling
{
	/// <summary>
	/// The shared schedule form: the employee schedule being made (CompList "EmployeeSchedule"),
	/// checked (a known employee, a start not after the finish) and added on Save.
	/// </summary>
	public abstract class ScheduleStandIn : ChildVisualApplet
	{
		/// <summary>The CompList id of the schedule being made.</summary>
		public const string ScheduleID = "EmployeeSchedule";

		/// <summary>The form.</summary>
		protected override string PageUrl
		{
			get { return "~/StandIns/Schedule.ascx"; }
		}

		/// <summary>The schedule being made.</summary>
		protected IEmployeeSchedule Schedule
		{
			get { return (IEmployeeSchedule)CompList.GetByID(ScheduleID); }
		}

		/// <summary>A new, empty schedule.</summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if (!CompList.Contains(ScheduleID))
			{
				CompList.Add("Welririx.ResourcesManager.Scheduling.EmployeeSchedule", ScheduleID);
			}
			return result;
		}

		/// <summary>Opens the form on the schedule.</summary>
		protected Result OpenForm()
		{
			return OpenModalWindow(PageUrl, "Schedule");
		}

		/// <summary>The Save button: the schedule is checked and added, then the form closes (Closed).</summary>
		public Result Save()
		{
			IEmployeeSchedule schedule = Schedule;
			if (schedule.WorkOrder.WorkOrderNumber <= 1 && schedule.GroupProject.GroupProjectKey <= 1)
			{
				return OpenMessageBox("No work order or group project to schedule.");
			}
			string employeeId = (schedule.Employee.EmployeeID ?? "").Trim();
			IEmployee employee = (IEmployee)NewComponent("Welririx.Resources.Employee");
			employee.EmployeeID = employeeId;
			Result found = employeeId.Length == 0 ? Result.NoDataFound : employee.LoadByID();
			if (!found.IsSuccess || found.IsNoDataFound)
			{
				return OpenMessageBox("Enter an existing employee.");
			}
			if (schedule.ScheduledStartDateTime == NullDefault.DateTimeDefault || schedule.ScheduledCompletionDateTime == NullDefault.DateTimeDefault
				|| schedule.ScheduledStartDateTime > schedule.ScheduledCompletionDateTime)
			{
				return OpenMessageBox("Enter a start and a finish no earlier than the start.");
			}
			schedule.Employee = employee;
			Result result = schedule.Add();
			if (!result.IsSuccess)
			{
				return OpenErrorBox(result);
			}
			return Closed(schedule);
		}

		/// <summary>Closes the form with what the caller reads back.</summary>
		protected abstract Result Closed(IEmployeeSchedule schedule);

		/// <summary>The Cancel button: back to the caller, nothing made.</summary>
		public Result Cancel()
		{
			return CloseView();
		}
	}

	/// <summary>
	/// Schedules a work order (given whole or by number), proposed with its assignee and scheduled
	/// dates; closes with the start, the finish and the employee id (OnScheduledResourcesClosed).
	/// </summary>
	public class ScheduleWorkOrderApplet : ScheduleStandIn
	{
		/// <summary>Opens the form for the work order or work order number.</summary>
		public override Result InitView(object workOrder)
		{
			IWorkOrder work = workOrder as IWorkOrder;
			if (work == null)
			{
				work = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				work.WorkOrderNumber = Converter.CastToInt(workOrder);
				Result loaded = work.LoadByKey();
				if (!loaded.IsSuccess || loaded.IsNoDataFound)
				{
					return Result.Failure("No work order " + workOrder + " to schedule");
				}
			}
			IEmployeeSchedule schedule = Schedule;
			schedule.WorkOrder = work;
			schedule.Employee.EmployeeID = work.AssignedTo.EmployeeID;
			schedule.ScheduledStartDateTime = work.ScheduledDateTime;
			schedule.ScheduledCompletionDateTime = work.ScheduledFinish;
			schedule.WorkDescription = work.Activity.Description;
			return OpenForm();
		}

		/// <summary>The caller takes the start, the finish and the employee.</summary>
		protected override Result Closed(IEmployeeSchedule schedule)
		{
			return CloseModalView(schedule.ScheduledStartDateTime, schedule.ScheduledCompletionDateTime, schedule.Employee.EmployeeID);
		}
	}

	/// <summary>Schedules an employee on a group project (by its key); the caller reloads its schedule grids.</summary>
	public class ScheduleGroupProjectApplet : ScheduleStandIn
	{
		/// <summary>Opens the form for the group project.</summary>
		public override Result InitView(object groupProjectKey)
		{
			IGroupProject project = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
			project.GroupProjectKey = Converter.CastToInt(groupProjectKey);
			Result loaded = project.LoadByKey();
			if (!loaded.IsSuccess || loaded.IsNoDataFound)
			{
				return Result.Failure("No group project " + groupProjectKey + " to schedule");
			}
			Schedule.GroupProject = project;
			return OpenForm();
		}

		/// <summary>The caller reloads its grids.</summary>
		protected override Result Closed(IEmployeeSchedule schedule)
		{
			return CloseModalView(schedule.GroupProject.GroupProjectKey);
		}
	}
}
