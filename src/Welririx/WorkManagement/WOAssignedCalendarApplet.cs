/*
 * Supplies a calendar with the work orders assigned to chosen employees, as per-day counts for a
 * month view and as individual items for a detail view, and lets the calendar open or reschedule
 * one item. Both getters build the same filter: scheduled from the start of BeginRange's day to
 * before 23:59:59 on EndRange's day, assignee in the given IDs, and optionally not completed.
 * OnZoom opens a viewer applet whose closing calls ViewerClosed, which asks the parent to refresh.
 * OnRescheduleItem loads, moves and saves one order, then adds a new item to the collection it is
 * given.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Calendar;
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
	public class WOAssignedCalendarApplet: Welririx.UI.Web.ContainedVisualApplet, Welririx.Core.Calendar.ICalendarPopulator
	{
		public Welririx.Core.Result GetSummaryCalendarItems(Welririx.Core.Calendar.ISummaryCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Welririx.Core.Result ret = Welririx.Core.Result.Success;
			
			string eventString = "WorkOrderMonthDisplay";

			// With no employee IDs the method runs no query and returns Success without adding any
			// items.
			if (oEmployeeIds.Length > 0)
			{
                ArrayList empIdAL = new ArrayList();
                foreach (string s in oEmployeeIds)
                {
                    empIdAL.Add(s);
                }

                // A single-space ID is added to the IN list when showUnassigned is set, so the
                // filter also matches orders with that assignee value.
                if (showUnassigned)
                {
                    empIdAL.Add(" ");
                }

				IWorkOrderCollection woColl = (IWorkOrderCollection) NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                woColl.Clear();
                DBOperativeCollection dbOps = new DBOperativeCollection();
                dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.GreaterThanEqualTo, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day,0,0,0)));
                // The upper bound takes only the calendar date of EndRange, so any time of day in
                // EndRange is ignored.
                dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.Less_Than, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day,23,59,59)));
                dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.AssignedTo.EmployeeID", ComparisonOperator._in, empIdAL));
                if (!showCompleted)
                {
                    dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEqual_To, "Y"));
                }
                ret += woColl.Load(dbOps);

				if (ret.IsSuccess && woColl.Count > 0)
				{
					// Days run from BeginRange up to but not including EndRange. For example,
					// BeginRange on the 1st at midnight and EndRange on the 31st at midnight visit
					// the 1st through the 30th.
					for(DateTime dt= oItems.BeginRange;dt < oItems.EndRange;dt = dt.AddDays(1))
					{
						int iCount = 0;

						// Each day rescans the whole loaded collection and compares only the Date
						// part, so an order at 14:30 counts toward its own day.
						foreach(IWorkOrder wo in woColl)
						{
							if (wo.ScheduledDateTime.Date == dt.Date) 
							{
								iCount ++;
							}
						}

						if (iCount > 0)
						{
							// The key is restored before each call because LoadLocalString
							// replaces eventString, through ref, with the formatted text for that
							// day's count.
							eventString = "AssignedWOMonthDisplay";
							LoadLocalString(ref eventString, eventString, iCount.ToString());
							oItems.Add(new SummaryCalendarItem(dt, eventString));
						}
					}
				}
			}

			return ret;
		}

		public Welririx.Core.Result GetDetailCalendarItems(Welririx.Core.Calendar.IDetailCalendarItemCollection oItems, string[] oEmployeeIds, bool showCompleted, bool showUnassigned)
		{
			Welririx.Core.Result ret = Welririx.Core.Result.Success;
			string sCategory = "AssignedWODailyType";
			string sDescription = "AssignedWODailyDesc";

			if (oEmployeeIds.Length > 0)
			{
                ArrayList empIdAL = new ArrayList();
                foreach (string s in oEmployeeIds)
                {
                    empIdAL.Add(s);
                }

                if (showUnassigned)
                {
                    empIdAL.Add(" ");
                }

                IWorkOrderCollection woColl = (IWorkOrderCollection) NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                if (woColl != null)
				{
                    woColl.Clear();

					DBOperativeCollection dbOps = new DBOperativeCollection();
                    dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.GreaterThanEqualTo, new DateTime(oItems.BeginRange.Year, oItems.BeginRange.Month, oItems.BeginRange.Day,0,0,0)));
                    dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.ScheduledDateTime", ComparisonOperator.Less_Than, new DateTime(oItems.EndRange.Year, oItems.EndRange.Month, oItems.EndRange.Day,23,59,59)));
                    dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.WorkOrderNumber", ComparisonOperator.NotEqual_To, 1));
                    dbOps.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.AssignedTo.EmployeeID", ComparisonOperator._in, empIdAL));
					if (!showCompleted)
					{
						dbOps.Add(new IDOperativeByCommonID("WorkManagement","WorkOrder.IsCompleted", ComparisonOperator.NotEqual_To, "Y"));
					}

					// Items are built whenever the collection has entries, whatever Result the
					// load returned.
					ret += woColl.Load(dbOps);

					if (woColl.Count > 0)
					{
						foreach(IWorkOrder wo in woColl)
						{
							// Load the work order so the sub-properties (ex: Activity.Name) are also loaded
							wo.LoadByKey();

							sCategory = "AssignedWODailyType";
							LoadLocalString(ref sCategory, sCategory);
							sDescription = "AssignedWODailyDesc";
							// wo.Activity is read only after the LoadByKey call above has filled
							// the order's sub-properties.
							LoadLocalString(ref sDescription, sDescription, wo.Activity.ToString());
							DetailCalendarItem calitem = new DetailCalendarItem(
								wo.WorkOrderNumber.ToString(),
								wo.ScheduledDateTime,
								wo.ScheduledFinish,
								sCategory,
								wo.AssignedTo.EmployeeID,
								sDescription,
								wo);
							oItems.Add(calitem);
						}
						
						// After the loop, sCategory holds the localized category text, and
						// rescheduling is enabled for that category only when at least one item
						// was added.
						oItems.SetCanReschedule(true, sCategory);
					}
				}
			}

			return ret;
		}
		public override Welririx.Core.Result InitView()
		{
			Welririx.Core.Result ret = Welririx.Core.Result.Success;
			
			return ret;
		}

		public Welririx.Core.Result OnZoom(string sKey)
		{
            // open the view for this item
            Result ret = Result.Success;

            // The key is converted to the int work order number, and ViewerClosed is passed as the
            // callback for when the viewer closes.
            ret += CallChildApplet("Welririx.WorkManagement.WorkOrderViewerApplet", ViewerClosed, Converter.CastToInt(sKey), true);

			return ret;
		}

        public Result ViewerClosed(params object[] returnValues)
        {
            // cause the parent workspace to re-draw
            return CallParentDelegate("RefreshForChild");
        }

		public Welririx.Core.Result OnRescheduleItem(string key, string empid, DateTime startDate, IDetailCalendarItemCollection items)
		{
			Result ret = Result.Success;
			IWorkOrder woOrder = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");


			// int.Parse throws on a non-numeric key, whereas OnZoom converts its key with
			// Converter.CastToInt.
			woOrder.WorkOrderNumber = int.Parse(key);
			ret = woOrder.LoadByKey();

			if (ret.IsSuccess)
			{
				woOrder.AssignedTo.EmployeeID = empid;
				// The finish time moves by the same amount as the start, so the duration is kept.
				// For example, 09:00 to 11:00 moved to 13:00 gives a 4-hour shift and a new finish
				// of 15:00.
				TimeSpan elapsedTime = startDate - woOrder.ScheduledDateTime;
				woOrder.ScheduledDateTime = startDate;
				// An empty finish time is left unchanged.
				if (!Component.IsEmptyValue(woOrder.ScheduledFinish))
				{
					woOrder.ScheduledFinish = woOrder.ScheduledFinish.Add(elapsedTime);
				}

				// ret is overwritten here, not combined, so the method returns the update's own
				// outcome.
				ret = woOrder.Update();

				if (ret.IsSuccess)
				{
					string sCategory = "AssignedWODailyType";
					LoadLocalString(ref sCategory, sCategory);
					string sDescription = "AssignedWODailyDesc";
					LoadLocalString(ref sDescription, sDescription, woOrder.Activity.ToString());
					DetailCalendarItem calitem = new DetailCalendarItem(
                        woOrder.WorkOrderNumber.ToString(),
                        woOrder.ScheduledDateTime,
                        woOrder.ScheduledFinish,
                        sCategory,
                        woOrder.AssignedTo.EmployeeID,
                        sDescription,
                        woOrder
                        );

				    // The new item is flagged reschedulable on its own and is added only when the
				    // update succeeds.
				    calitem.CanReschedule = true;
					items.Add(calitem);
				}
			}

			return ret;
		}
	}
}
