using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Calendar;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.ResourcesManager.Scheduling;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for GroupProjectCalendarApplet.
	/// </summary>
	public class GroupProjectCalendarApplet : Welririx.UI.Web.ContainedVisualApplet, Welririx.Core.Calendar.ICalendarPopulator
	{
		public GroupProjectCalendarApplet()
		{
		}

		#region ICalendarPopulator Members

		/// <summary>
		/// Gives one summary item per day holding the count of that day's group project schedules
		/// for the given employees; an empty employee list returns Success with no items.
		/// </summary>
		public Result GetSummaryCalendarItems(ISummaryCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Result result = Result.Success;
			string message = "GroupProjectMonthDisplay";
			if (oEmployeeIds.Length > 0)
			{
				ArrayList employeeIds = new ArrayList();
				foreach ( string empId in oEmployeeIds )
				{
					employeeIds.Add(empId);
				}
				IEmployeeScheduleCollection schedules = (IEmployeeScheduleCollection)base.NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				schedules.Clear();
				DBOperativeCollection operativesAnd = new DBOperativeCollection();
				// The range takes whole days: the begin date from midnight, the end date to
				// 23:59:59.
				operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanEqual, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
				operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.LessThanEqual, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
				operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.GroupProject", ComparisonOperator.GreaterThan, 1));
				operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.Employee.EmployeeID", ComparisonOperator.In, employeeIds));
				if (!showCompleted)
				{	
					DBOperativeCollection distinctColls = new DBOperativeCollection();
					distinctColls.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduleKey"));
					// Filtering by work order completion joins to many work orders, so rows are
					// made distinct by schedule key; every schedule is then loaded again in full
					// because the distinct load only filled the key.
					distinctColls.IsDistinctSelection = true;
					operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.GroupProject.WorkOrders.IsCompleted", ComparisonOperator.NotEqual, "Y"));
					result += schedules.Load(distinctColls, operativesAnd, null, true, true, Welririx.Core.Data.Mapping.MappingScope.Application);
					//For each of the employee schedules in the collection, we also need to load it 
					//because we will need to access the GroupProject Part
					if (result.IsSuccess)
					{
						foreach (IEmployeeSchedule empSchedule in schedules)
						{
							result += empSchedule.LoadByKey();
						}
					}

				}
				else 
				{
					result += schedules.Load(operativesAnd);
				}
				if (result.IsSuccess && schedules.Count > 0)
				{
					// EndRange is the first day after the range (1 Apr for March), so the loop
					// stops after the range's last day.
					for (DateTime date = oItems.BeginRange; date < oItems.EndRange; date = date.AddDays(1.0))
					{
						int dayEventCount = 0;
						foreach (IEmployeeSchedule empSchedule in schedules) 
						{
							// Only the date part is compared; the time of day does not matter.
							if (empSchedule.ScheduledStartDateTime.Date == date.Date) 
							{
								dayEventCount++;						
							}
						}
						if (dayEventCount > 0)
						{
							message = "GroupProjectMonthDisplay";
							// The same key is reloaded for every day because the previous call
							// wrote the formatted text into message.
							this.LoadLocalString( ref message, message, new string[] { dayEventCount.ToString() });
							oItems.Add(new SummaryCalendarItem(date, message));
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Gives one detail item per schedule, keyed by the group project key, with the project's
		/// work orders attached for zoom.
		/// </summary>
		public Result GetDetailCalendarItems(IDetailCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Result result = Result.Success;
			string message = "GroupProjectDailyType";
			string description = "";
			if (oEmployeeIds.Length > 0)
			{
				ArrayList employeeIds = new ArrayList();
				foreach ( string empId in oEmployeeIds )
				{
					employeeIds.Add(empId);
				}
				IEmployeeScheduleCollection schedules = (IEmployeeScheduleCollection)base.NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				if (schedules != null)
				{
					schedules.Clear();
					DBOperativeCollection operativesAnd = new DBOperativeCollection();
					operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.GreaterThanEqual, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day, 0, 0, 0)));
					operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduledStartDateTime", ComparisonOperator.LessThanEqual, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day, 23, 59, 59)));
					operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.GroupProject", ComparisonOperator.GreaterThan, 1));
					operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.Employee.EmployeeID", ComparisonOperator.In, employeeIds));
					if (!showCompleted)
					{
						DBOperativeCollection distinctColls = new DBOperativeCollection();
						distinctColls.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.ScheduleKey"));
						distinctColls.IsDistinctSelection = true;
						operativesAnd.Add(new IDOperativeByCommonID("ResourcesManager.Scheduling", "EmployeeSchedule.GroupProject.WorkOrders.IsCompleted", ComparisonOperator.NotEqual, "Y"));
						result += schedules.Load(distinctColls, operativesAnd, null, true, true, Welririx.Core.Data.Mapping.MappingScope.Application);

						//For each of the employee schedules in the collection, we also need to load it 
						//because we will need to access the GroupProject Part
						if (result.IsSuccess)
						{
							foreach (IEmployeeSchedule empSchedule in schedules)
							{
								result += empSchedule.LoadByKey();
							}
						}
					}
					else
					{
						result += schedules.Load(operativesAnd);
					}
					if (result.IsSuccess && schedules.Count > 0)
					{
						foreach (IEmployeeSchedule employeeSchedule in schedules)
						{
							//need to load the parent first
							//this should change when we can use local table value lookups
							employeeSchedule.GroupProject.LoadByKey();
							//the message should change to be set from the table, however since it 
							//is checked for its key value it is set to blank for now
							//this type is actually GroupProject type for Daily view
							message = "GroupProjectDailyType";
							this.LoadLocalString( ref message, message, new string[] {});
							//trim the description down to 100 chars.
							if (employeeSchedule.GroupProject.ProjectDescription.Length <= 100)
							{
								description = employeeSchedule.GroupProject.ProjectDescription;
							}
							else
							{
								description = employeeSchedule.GroupProject.ProjectDescription.Substring(0, 100);
							}
							DetailCalendarItem dayItem = new DetailCalendarItem(employeeSchedule.GroupProject.GroupProjectKey.ToString(), 
								employeeSchedule.ScheduledStartDateTime, 
								employeeSchedule.ScheduledCompletionDateTime,
								message, 
								employeeSchedule.Employee.EmployeeID, 
								description);
							//add the workorders to the dayItem so that when the zoom happens we can know which
							//workorder to access
							foreach (IComponent comp in employeeSchedule.GroupProject.WorkOrders)
							{
								dayItem.MapComponents.Add(comp);
							}
							oItems.Add(dayItem);							
						}
					}
				}
			}
			return result;
		}

		#endregion
		// run once and only once during the lifetime.
		public override Result InitView()
		{
			return Result.Success;
		}

		/// <summary>
		/// The key is the group project key set in the detail item, turned back into an int for the
		/// viewer.
		/// </summary>
		public Result OnZoom(string sKey)
		{
			Result result = Result.Success;
			result += this.CallChildApplet("Welririx.WorkManagement.GroupProjectViewerApplet", 
				 new EventDelegate(ViewerClosed), 
				 new object[]{Converter.CastToInt(sKey), true});
			return result;
		}

		/// <summary>
		/// When the viewer closes the parent is told to refresh, so any changes made in the viewer
		/// show on the calendar.
		/// </summary>
		public Result ViewerClosed(params object[] returnValues)
		{
			return this.CallParentDelegate("RefreshForChild");
		}

		/// <summary>
		/// Rescheduling from the calendar does nothing here and always reports Success.
		/// </summary>
		public Result OnRescheduleItem(string key, string empid, DateTime startDate, IDetailCalendarItemCollection items)
		{
			return Result.Success;
		}
		
	}
}
