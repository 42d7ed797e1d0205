/*
 * Supplies a calendar with work-order schedule entries for selected employees through the applet's
 * ICalendarPopulator implementation. Both population methods copy the employee IDs into an
 * ArrayList, build the same database filters over employee schedules in the calendar's date range,
 * load a schedule collection and add items to the caller's collection. The summary view gets one
 * per-day count item, and the detail view gets one item per schedule. Zooming on a detail key
 * opens a work-order viewer as a child applet, and its close callback calls the parent's
 * RefreshForChild delegate.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Calendar;
using Welririx.Core.Utils;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Security.Principal;
using Welririx.Core.Security.Permissions;
using Welririx.ResourcesManager.Scheduling;

namespace Welririx.WorkManagement
{
	public class WorkOrderCalendarApplet : Welririx.UI.Web.ContainedVisualApplet, ICalendarPopulator
	{
		public WorkOrderCalendarApplet()
		{
		}

		public override Result InitView()
		{
			return Result.Success;
		}

		#region ICalendarPopulator Members
		public Result GetSummaryCalendarItems(ISummaryCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Result result = Result.Success;
			string description = "WorkOrderMonthDisplay";
			// With no employee IDs nothing is queried, and Success is returned with oItems left
			// untouched.
			if (oEmployeeIds.Length > 0)
			{
				// The In filter is given an ArrayList, so the string array is copied into one.
				ArrayList employeeIds = new ArrayList();
				foreach (string s in oEmployeeIds)
				{
					employeeIds.Add(s);
				}
				IEmployeeScheduleCollection schedules = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");

				DBOperativeCollection operatives = new DBOperativeCollection();
				// The range is widened to whole days, from BeginRange's date at 00:00:00 to
				// EndRange's date at 23:59:59. A range from the 3rd at 14:00 to the 5th at 09:00
				// therefore loads schedules starting any time from the 3rd through the end of the
				// 5th.
				operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanEqualTo, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
				operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.LessThanEqualTo, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
				
				operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.WorkOrder", ComparisonOperator.GreaterThan, 1));
				operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.Employee.EmployeeID", ComparisonOperator.In, employeeIds));
				// Completed work orders are excluded unless showCompleted is set, by requiring the
				// work order's IsCompleted flag not to equal Y.
				if (!showCompleted)
					operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));
				result += schedules.Load(operatives);

				// Days are filled only when the load succeeded and returned at least one schedule.
				if (result.IsSuccess && schedules.Count > 0)
				{
					// Each day in the range is compared with every schedule's start date, so the
					// cost grows with days times schedules. For example, three schedules starting
					// on the 4th give an itemCount of 3 for that day.
					for (DateTime day = oItems.BeginRange; day < oItems.EndRange; day = day.AddDays(1))
					{
						int itemCount = 0;
						foreach (IEmployeeSchedule schedule in schedules)
						{
							if (schedule.ScheduledStartDateTime.Date == day.Date)
							{
								itemCount ++;
							}
						}
						if (itemCount > 0)
						{
							// The key is reset before every call because LoadLocalString takes the
							// string by ref, and the day's count is passed as its single argument.
							description = "WorkOrderMonthDisplay";
							LoadLocalString(ref description, description, new string[] {itemCount.ToString()});
							oItems.Add(new SummaryCalendarItem(day, description));
						}
					}
				}
			}

			return result;	
		}

		public Result GetDetailCalendarItems(IDetailCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Result result = Result.Success;
			string type = "WorkOrderDailyType" ;
			string desc = "WorkOrderDailyDesc";
			if (oEmployeeIds.Length>0)
			{
				ArrayList employeeIds = new ArrayList();
				foreach (string s in oEmployeeIds)
				{
					employeeIds.Add(s);
				}
				IEmployeeScheduleCollection schedules = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				if ((object)schedules != null)
				{
					schedules.Clear();

					DBOperativeCollection operatives = new DBOperativeCollection();
					operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanEqualTo, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
					operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.LessThanEqualTo, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
					operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.WorkOrder", ComparisonOperator.GreaterThan, 1));
					operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.Employee.EmployeeID", ComparisonOperator.In, employeeIds));
					if (!showCompleted)
						operatives.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));
					result += schedules.Load(operatives);

					// Items are added whenever the collection holds schedules; the load's result
					// is only merged into the returned Result.
					if (schedules.Count > 0)
					{
						DetailCalendarItem detail;
						foreach (IEmployeeSchedule schedule in schedules)
						{
							// The work order is loaded by key before its Activity code and
							// WorkOrderNumber are read. The number becomes the item's key, which
							// OnZoom later receives.
							schedule.WorkOrder.LoadByKey();
							type = "WorkOrderDailyType";
							LoadLocalString(ref type, type, new string[0]);
							desc = "WorkOrderDailyDesc";
							LoadLocalString(ref desc, desc, new string[] {schedule.WorkOrder.Activity.ActivityCode});
							detail = new DetailCalendarItem(schedule.WorkOrder.WorkOrderNumber.ToString(), 
								schedule.ScheduledStartDateTime, 
								schedule.ScheduledCompletionDateTime,
								type,
								schedule.Employee.EmployeeID,
								desc,
								schedule.WorkOrder);
							oItems.Add(detail);					
						}
					}
				}
			}

			return result;	
		}

		public Result OnZoom(string sKey)
		{
			Result result = Result.Success;
			// The key is converted to an int work-order number and passed to the viewer, with
			// ViewerClosed registered as the callback for when it closes.
			result += this.CallChildApplet("Welririx.WorkManagement.WorkOrderViewerApplet", new EventDelegate( ViewerClosed), Converter.CastToInt(sKey), true);
			return result;
		}

		public Result ViewerClosed(params Object[] returnValues)
		{
			// Any values returned by the viewer are ignored; only the parent's RefreshForChild
			// delegate is invoked, and its Result is passed back.
			return this.CallParentDelegate("RefreshForChild");
		}

		public Result OnRescheduleItem(string key, string empid, DateTime startDate, IDetailCalendarItemCollection items)
		{
			Result result = Result.Success;
			return result;
		}
		#endregion
	}
}
