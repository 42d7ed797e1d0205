/*
 * Drives the start page's dashboard items against a test database with a signed-in user, asserting
 * what each item lists and what its commands save. Each test builds its employees, activities,
 * work orders and service requests through WmDatabase and passes them to db.Track. Listed and
 * LinkWindowOf ask the start page for an item by its full type name and give it a grid whose ID
 * comes from StartPage.GridIdOf. Commands run through Serve with that grid's state posted as a
 * TestField, after VContext.SourceID names the item's anchor. Every sign-in is undone by signing
 * in null in a finally block.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Calendar;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Dashboard items as the start page shows them for a signed-in supervisor: his open
	/// work orders (all, then only his employees' by his preference), his employees' open ones, his
	/// closed ones, his to-do list, the work order calendar (schedules) and the assigned calendar,
	/// whose item he moves to another day.
	/// </summary>
	public class DashboardJobTests
	{
		/// <summary>
		/// Prefix that turns a dashboard item's short name into the full name GetDashboardItem and
		/// StartPage.GridIdOf take.
		/// </summary>
		private const string Ns = "Welririx.WorkManagement.";

		/// <summary>
		/// Gives the work order numbers a to-do item shows: the item fills a grid bearing the start
		/// page's ID for it, for the given user and with no options, and each row's first cell is
		/// read as an int.
		/// </summary>
		private static int[] Listed(StartPageApplet start, string name, IAccessUser user)
		{
			IToDoList list = (IToDoList)start.GetDashboardItem(Ns + name);
			Grid grid = new Grid { ID = StartPage.GridIdOf(Ns + name) };
			WmDatabase.Ok(list.InitializeToDoListGrid(grid, user, new StringDictionary()));
			// Sorting makes the result independent of row order, so rows 42 then 17 compare equal
			// to new[] { 17, 42 }.
			return grid.State.Rows.Cast<GridState.GridRow>().Select(r => Converter.CastToInt(r.Cells[0].Value)).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void ItemsListTheSupervisorsWorkOrdersAndTheCalendarMovesOne()
		{
			using (WmDatabase db = new WmDatabase())
			{
				string boss = db.Prefix + "BOSS", crew = db.Prefix + "CREW";
				db.Add(new Employee { EmployeeID = boss, Name = "Boss" });
				Employee worker = new Employee { EmployeeID = crew, Name = "Crew" };
				// The crew employee reports to the boss; the supervisor views below pick orders
				// through this link.
				worker.Supervisor.EmployeeID = boss;
				db.Add(worker);
				// The signed-in user is tied to the boss employee, so "his" items are those
				// assigned to the boss.
				AccessUser user = new AccessUser(db.Add(new UserAccount { UserName = db.Prefix + "boss", EmployeeID = boss }));
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
				try
				{
					ActivityDefinition act = db.Activity("DASH");
					// First day of the current month: every day used below (the 10th, 12th and
					// 21st) falls in the month-long calendar ranges; AddDays(9) is the 10th.
					DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
					// The boss's order spans 08:00 to 12:00 on the 10th; the reschedule check at
					// the end relies on this four-hour span.
					WorkOrder mine = NewWorkOrder(db, act, boss, month.AddDays(9).AddHours(8));
					mine.ScheduledFinish = month.AddDays(9).AddHours(12);
					WmDatabase.Ok(mine.Update());
					WorkOrder crews = NewWorkOrder(db, act, crew, month.AddDays(11));
					// Has a completed date, so it may appear only in the closed list; its
					// schedule, the 4th, is also in the month.
					WorkOrder closed = new WorkOrder { Activity = act, Comments = db.Prefix, InitiatedDateTime = month, ScheduledDateTime = month.AddDays(3), CompletedDateTime = month.AddDays(4) };
					closed.AssignedTo.EmployeeID = boss;
					WmDatabase.Ok(closed.ValidateAndAdd());
					db.Track(closed);
					// A schedule for the boss over the same hours as his order; the summary
					// calendar counts it.
					EmployeeSchedule schedule = new EmployeeSchedule { ScheduledStartDateTime = mine.ScheduledDateTime, ScheduledCompletionDateTime = mine.ScheduledFinish };
					schedule.Employee.EmployeeID = boss;
					schedule.WorkOrder.WorkOrderNumber = mine.WorkOrderNumber;
					db.Add(schedule);

					StartPageApplet start = (StartPageApplet)AppletStore.Create(new TestSession(), typeof(StartPageApplet).FullName);
					Assert.Contains(mine.WorkOrderNumber, Listed(start, "MyWelririxOpenWorkOrdersApplet", user));
					Assert.Contains(crews.WorkOrderNumber, Listed(start, "MyWelririxOpenWorkOrdersApplet", user));
					Assert.DoesNotContain(closed.WorkOrderNumber, Listed(start, "MyWelririxOpenWorkOrdersApplet", user));
					// From here the preference stays on the user, so each later list in this test
					// is read with the supervisor view.
					user.Preferences.Set(EditMyWelririxOpenWorkOrdersApplet.OpenWorkOrderPreferenceView, "Supervisor");
					// With the preference, the open list shows only his employees' orders, no
					// longer his own.
					Assert.Equal(new[] { crews.WorkOrderNumber }, Listed(start, "MyWelririxOpenWorkOrdersApplet", user));
					Assert.Equal(new[] { crews.WorkOrderNumber }, Listed(start, "MyWelririxOpenWOSupervisorApplet", user));
					Assert.Equal(new[] { closed.WorkOrderNumber }, Listed(start, "MyWelririxClosedWorkOrdersApplet", user));
					// Only the boss's own open order: neither the crew's order nor the completed
					// one is on his to-do list.
					Assert.Equal(new[] { mine.WorkOrderNumber }, Listed(start, "WorkOrderToDoListApplet", user));

					// the schedule of the open work order is counted on its day
					ICalendarPopulator calendar = (ICalendarPopulator)start.GetDashboardItem(Ns + "WorkOrderCalendarApplet");
					SummaryCalendarItemCollection days = new SummaryCalendarItemCollection(month, month.AddMonths(1));
					WmDatabase.Ok(calendar.GetSummaryCalendarItems(days, new[] { boss }, false, false));
					// Only the 10th is reported: the crew order on the 12th is not counted for the
					// boss.
					Assert.Equal(new[] { month.AddDays(9) }, days.Cast<SummaryCalendarItem>().Select(d => d.Date.Date));

					// the assigned calendar lets its items be moved: start and finish move together
					ICalendarPopulator assigned = (ICalendarPopulator)start.GetDashboardItem(Ns + "WOAssignedCalendarApplet");
					DetailCalendarItemCollection items = new DetailCalendarItemCollection(month, month.AddMonths(1));
					WmDatabase.Ok(assigned.GetDetailCalendarItems(items, new[] { boss }, false, false));
					// Exactly one item: the completed order, though assigned to the boss, is not
					// among them.
					DetailCalendarItem item = items.Cast<DetailCalendarItem>().Single();
					Assert.Equal(mine.WorkOrderNumber.ToString(), item.Key);
					Assert.True(items.CanReschedule(item.Category));
					// The 21st at 09:00.
					DateTime moved = month.AddDays(20).AddHours(9);
					// The last argument covers only the target day, from midnight of the 21st to
					// midnight of the 22nd.
					WmDatabase.Ok(assigned.OnRescheduleItem(item.Key, boss, moved, new DetailCalendarItemCollection(moved.Date, moved.Date.AddDays(1))));
					WorkOrder read = new WorkOrder { WorkOrderNumber = mine.WorkOrderNumber };
					WmDatabase.Ok(read.LoadByKey());
					Assert.Equal(moved, read.ScheduledDateTime);
					// Finish moves with the start: the four-hour span from 09:00 gives 13:00.
					Assert.Equal(moved.AddHours(4), read.ScheduledFinish);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>
		/// Attaches the applet and begins serving before adding the controls, whose IDs and values
		/// are what the rule then reads.
		/// </summary>
		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		[Fact]
		public void ChangeOfResponsibilityAndScheduleSaveOnTheSelectedRow()
		{
			using (WmDatabase db = new WmDatabase())
			{
				AccessUser user = AccessUser.Load("wmadmin");
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
				try
				{
					WorkOrder wo = NewWorkOrder(db, db.Activity("RESP"), "WMADMIN", DateTime.Today.AddDays(2));
					// the item's actions change the service request that bears the selected row's number
					Welririx.CRM.ServiceRequest sr = new Welririx.CRM.ServiceRequest { ServiceRequestNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(sr.Update());
					db.Track(sr);
					Welririx.CRM.Responsibility roads = db.Add(new Welririx.CRM.Responsibility { Code = db.Prefix + "RD", Description = "Roads" });

					TestSession session = new TestSession();
					StartPageApplet start = (StartPageApplet)AppletStore.Create(session, typeof(StartPageApplet).FullName);
					// The same name picks the item, the grid ID and the anchor that routes
					// commands to it.
					string item = Ns + "MyWelririxOpenWorkOrdersApplet";
					MyWelririxOpenWorkOrdersApplet open = (MyWelririxOpenWorkOrdersApplet)start.GetDashboardItem(item);
					Grid grid = new Grid { ID = StartPage.GridIdOf(item) };
					WmDatabase.Ok(open.InitializeToDoListGrid(grid, user, new StringDictionary()));
					// The item's row is selected by its work order number, so a command acts on
					// that order's service request.
					WmDatabase.Ok(grid.State.SelectRowByKey(wo.WorkOrderNumber, true));
					// Builds a fresh page with the selected grid posted, then sets the source to
					// the item's first command so the start page hands the rule to this item.
					Func<string, Result> command = rule =>
					{
						Page page = Serve(start, new TestField { ID = grid.ID, Value = grid.State });
						start.VContext.SourceID = StartPage.AnchorOf(item) + "_cmd0";
						return page.RunRule(rule);
					};

					// Change responsibility: the popup's OK saves the code on the request.
					WmDatabase.Ok(command("OpenChangeRespWindow"));
					Assert.Contains("ChangeRespPopup.aspx", AppletStore.TakeNavigation(session));
					// The popup's OK runs on the item itself, not the start page, with the new
					// code in ebNewResp.
					WmDatabase.Ok(Serve(open, new EditBox { ID = "ebNewResp", Text = roads.Code }).RunRule("OnChangeResp"));
					Welririx.CRM.ServiceRequest stored = new Welririx.CRM.ServiceRequest { ServiceRequestNumber = sr.ServiceRequestNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(roads.Code, stored.Responsibility.Code);

					// Schedule: the popup's date becomes the request's scheduled start.
					WmDatabase.Ok(command("OpenSchdInspWindow"));
					Assert.Contains("SchedulePopup.aspx", AppletStore.TakeNavigation(session));
					DateTime on = DateTime.Today.AddDays(3).AddHours(9);
					// The date is posted as text; with whole hours it parses back to the same
					// value checked below.
					WmDatabase.Ok(Serve(open, new EditBox { ID = "ebScheduleOn", Text = on.ToString() }).RunRule("OnSchedule"));
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(on, stored.ScheduledStartDateTime);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void AssignedCalendarCountsAnOrderScheduledAtMidnightOfTheFirstDay()
		{
			using (WmDatabase db = new WmDatabase())
			{
				string crew = db.Prefix + "CREW";
				db.Add(new Employee { EmployeeID = crew, Name = "Crew" });
				DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
				// Scheduled exactly at 00:00 on the first, the lower edge of the calendar range.
				NewWorkOrder(db, db.Activity("MIDN"), crew, month);
				WOAssignedCalendarApplet assigned = (WOAssignedCalendarApplet)AppletStore.Create(new TestSession(), typeof(WOAssignedCalendarApplet).FullName);
				SummaryCalendarItemCollection days = new SummaryCalendarItemCollection(month, month.AddMonths(1));
				WmDatabase.Ok(assigned.GetSummaryCalendarItems(days, new[] { crew }, false, false));
				// The day is compared with its time: the item must sit at midnight of the first,
				// not on another day.
				Assert.Equal(new[] { month }, days.Cast<SummaryCalendarItem>().Select(d => d.Date));
			}
		}

		/// <summary>
		/// Creates an open work order (no completed date) for the activity, assigned to the
		/// employee and scheduled at the given time, failing the test if validation refuses it.
		/// </summary>
		private static WorkOrder NewWorkOrder(WmDatabase db, IActivityDefinition act, string employee, DateTime scheduled)
		{
			WorkOrder wo = new WorkOrder { Activity = act, Comments = db.Prefix, ScheduledDateTime = scheduled };
			wo.AssignedTo.EmployeeID = employee;
			WmDatabase.Ok(wo.ValidateAndAdd());
			db.Track(wo);
			return wo;
		}

		[Fact]
		public void LinkWindowOpensWithTheSelectedRowsLink()
		{
			using (WmDatabase db = new WmDatabase())
			{
				AccessUser user = AccessUser.Load("wmadmin");
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
				try
				{
					WorkOrder wo = NewWorkOrder(db, db.Activity("LINK"), "WMADMIN", DateTime.Today.AddDays(2));
					Welririx.CRM.ServiceRequest other = db.Add(new Welririx.CRM.ServiceRequest { Description = db.Prefix + "Original" });
					// The link value must be followed by & or the end, so link=12 does not pass
					// for link=123.
					Assert.Matches("LinkSRPopup\\.aspx\\?.*\\blink=" + other.ServiceRequestNumber + "(&|$)", LinkWindowOf(db, user, Ns + "MyWelririxOpenWorkOrdersApplet", wo, other));
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void SupervisorLinkWindowOpensWithTheSelectedRowsLink()
		{
			using (WmDatabase db = new WmDatabase())
			{
				AccessUser user = AccessUser.Load("wmadmin");
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
				try
				{
					Employee worker = new Employee { EmployeeID = db.Prefix + "CREW", Name = "Crew" };
					// The crew reports to WMADMIN, so its order shows in the signed-in
					// supervisor's view.
					worker.Supervisor.EmployeeID = "WMADMIN";
					db.Add(worker);
					WorkOrder wo = NewWorkOrder(db, db.Activity("SLINK"), worker.EmployeeID, DateTime.Today.AddDays(2));
					Welririx.CRM.ServiceRequest other = db.Add(new Welririx.CRM.ServiceRequest { Description = db.Prefix + "Original" });
					Assert.Matches("LinkSRPopup\\.aspx\\?.*\\blink=" + other.ServiceRequestNumber + "(&|$)", LinkWindowOf(db, user, Ns + "MyWelririxOpenWOSupervisorApplet", wo, other));
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>
		/// Links the order's service request to the other one, selects the order's row in the dashboard
		/// item's grid and runs the item's link command: gives where the window went.
		/// </summary>
		private static string LinkWindowOf(WmDatabase db, AccessUser user, string item, WorkOrder wo, Welririx.CRM.ServiceRequest other)
		{
			// The request shares the order's number and links to the other one; the link command
			// reads this link from the selected row.
			Welririx.CRM.ServiceRequest sr = new Welririx.CRM.ServiceRequest { ServiceRequestNumber = wo.WorkOrderNumber, LinkedServiceRequest = other };
			WmDatabase.Ok(sr.Update());
			db.Track(sr);
			TestSession session = new TestSession();
			StartPageApplet start = (StartPageApplet)AppletStore.Create(session, typeof(StartPageApplet).FullName);
			IToDoList list = (IToDoList)start.GetDashboardItem(item);
			Grid grid = new Grid { ID = StartPage.GridIdOf(item) };
			WmDatabase.Ok(list.InitializeToDoListGrid(grid, user, new StringDictionary()));
			WmDatabase.Ok(grid.State.SelectRowByKey(wo.WorkOrderNumber, true));
			Page page = Serve(start, new TestField { ID = grid.ID, Value = grid.State });
			start.VContext.SourceID = StartPage.AnchorOf(item) + "_cmd0";
			WmDatabase.Ok(page.RunRule("OpenLinkWindow"));
			// Gives the address the command navigated to.
			return AppletStore.TakeNavigation(session);
		}
	}
}
