/*
 * Drives the work order lookup applet through its rules against a test database. Each test seeds
 * work orders whose locations start with db.Prefix, launches the lookup, and serves it on a fresh
 * Page that carries hand-built controls in place of the form. It then runs named rules and checks
 * the navigation targets, the collection in CompList and the stored rows. A rule that acts on a
 * selection needs a GridState that has been bound to an earlier search result and has its rows
 * selected by work order number.
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Find work orders through the lookup as the start page and the launcher open it:
	/// the location, the "closed" status drop-down and the initiated date range filter the work
	/// orders; the selected rows are deleted after the confirmation (Cancel keeps them).
	/// </summary>
	public class WorkOrderLookupJobTests
	{
		/// <summary>
		/// Asserts that the navigation taken from the session includes expectedView, then returns
		/// the last applet of type T in the session's store.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Builds a new page for every rule run, attaching the applet and starting serving before
		/// the given controls are added in order.
		/// </summary>
		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		/// <summary>
		/// Offers BOTH, YES and NO, and sets the value only after the items exist; the search tests
		/// pass BOTH for every status except the one under test.
		/// </summary>
		private static DropDownBox Status(string id, string value)
		{
			DropDownBox box = new DropDownBox { ID = id };
			foreach (string v in new[] { "BOTH", "YES", "NO" }) { box.Items.Add(new DropDownItem(v, v)); }
			box.Value = value;
			return box;
		}

		private static WorkOrder Order(WmDatabase db, string location, DateTime initiated, bool completed)
		{
			// a work order is closed by its completion date
			WorkOrder wo = new WorkOrder { Location = location, InitiatedDateTime = initiated };
			// A completed order gets a completion time one day after it was initiated, so an order
			// initiated on Dec 1 at 09:00 closes on Dec 2 at 09:00.
			if (completed) { wo.CompletedDateTime = initiated.AddDays(1); }
			return db.Add(wo);
		}

		[Fact]
		public void FilterByStatusAndRangeThenDeleteAfterConfirmation()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// Three orders: North (Dec 1 09:00, open), South (Oct 5, open, before the range)
				// and East (Dec 2, closed, removed by ddbCompleted = NO).
				WorkOrder open = Order(db, db.Prefix + "North", new DateTime(2026, 12, 1, 9, 0, 0), false);
				WorkOrder older = Order(db, db.Prefix + "South", new DateTime(2026, 10, 5), false);
				Order(db, db.Prefix + "East", new DateTime(2026, 12, 2), true);

				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
				WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");

				// Items[0] is the "from" date and Items[1] the "to" date of the initiated range.
				SearchRange initiated = new SearchRange { ID = "srInitiated", PropertyName = "InitiatedDateTime" };
				initiated.Items[0].Text = "11/01/2026";
				initiated.Items[1].Text = "12/01/2026";
				// The key column maps to WorkOrder.WorkOrderNumber, so rows can later be selected
				// by order number.
				GridState gs = new GridState("gdSearch");
				gs.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", "WorkOrder.WorkOrderNumber"));
				gs.KeyColumn = "gcWorkOrderKey";
				TestField grid = new TestField { ID = "gdSearch", Value = gs };
				// Each call makes new edit and drop-down boxes, but the same initiated range and
				// grid objects go into every page, so later changes to their text or selection
				// reach the later rule runs.
				Func<Page> form = () => Serve(lookup, new EditBox { ID = "ebLocation", PropertyName = "Location", Text = db.Prefix },
					Status("ddbAssigned", "BOTH"), Status("ddbInitiated", "BOTH"), Status("ddbScheduled", "BOTH"),
					Status("ddbStarted", "BOTH"), Status("ddbDue", "BOTH"), Status("ddbCompleted", "NO"), initiated, grid);

				// Not closed, initiated in the range (the "to" day counts whole): only the open order.
				WmDatabase.Ok(form().RunRule("PerformSearch"));
				// This search's result is read from CompList under the ID "WorkOrderCol".
				IWorkOrderCollection found = (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCol");
				Assert.Equal(new[] { open.WorkOrderNumber }, found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber));

				// Without the range both open orders show.
				initiated.Items[0].Text = "";
				initiated.Items[1].Text = "";
				WmDatabase.Ok(form().RunRule("PerformSearch"));
				found = (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCol");
				// Both sides are sorted, so the test does not depend on the order of the rows the
				// search returns.
				Assert.Equal(new[] { open.WorkOrderNumber, older.WorkOrderNumber }.OrderBy(n => n), found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).OrderBy(n => n));

				// Delete the selected older order: Cancel keeps it, OK deletes it.
				gs.BindSource(found);
				WmDatabase.Ok(gs.SelectRowByKey(older.WorkOrderNumber, true));
				// Deleting opens the bulk delete confirmation view instead of deleting right away.
				WmDatabase.Ok(form().RunRule("DeleteWorkOrders"));
				Assert.Contains("BulkWODeleteConfirm.aspx", AppletStore.TakeNavigation(session));
				// After Cancel the lookup is still open and South can still be loaded by its key.
				WmDatabase.Ok(form().RunRule("OnDeleteConfirmCancel"));
				Assert.False(lookup.IsClosed);
				Assert.True(new WorkOrder { WorkOrderNumber = older.WorkOrderNumber }.LoadByKey().IsSuccess);
				Assert.False(new WorkOrder { WorkOrderNumber = older.WorkOrderNumber }.LoadByKey().IsNoDataFound);

				// The delete rule runs again to reopen the confirmation before OK is answered.
				WmDatabase.Ok(form().RunRule("DeleteWorkOrders"));
				WmDatabase.Ok(form().RunRule("OnDeleteConfirmOK"));
				Assert.True(new WorkOrder { WorkOrderNumber = older.WorkOrderNumber }.LoadByKey().IsNoDataFound);
				// After OK the collection re-read from CompList holds only North.
				found = (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCol");
				Assert.Equal(new[] { open.WorkOrderNumber }, found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber));
			}
		}

		/// <summary>
		/// Sets every status drop-down to BOTH, so only the location text filters, and reads the
		/// result from CompList under "WorkOrderCollection".
		/// </summary>
		private static IWorkOrderCollection Search(WorkOrderLookupApplet lookup, string location)
		{
			// the lookup's form and its result grid, bound as WorkOrderLookup.ascx binds it
			Page page = Serve(lookup, new EditBox { ID = "ebLocation", PropertyName = "Location", Text = location },
				new Grid { ID = "gdSearch", DataMember = "WorkOrderCollection" });
			foreach (string id in new[] { "ddbAssigned", "ddbInitiated", "ddbScheduled", "ddbStarted", "ddbDue", "ddbCompleted" })
			{
				page.Controls.Add(Status(id, "BOTH"));
			}
			WmDatabase.Ok(page.RunRule("PerformSearch"));
			return (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCollection");
		}

		/// <summary>
		/// Builds a multi-select grid state over the search result and selects each given order by
		/// its number; each selection must succeed.
		/// </summary>
		private static GridState Selected(IWorkOrderCollection found, params WorkOrder[] orders)
		{
			GridState gs = new GridState("gdSearch");
			gs.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", "WorkOrder.WorkOrderNumber"));
			gs.KeyColumn = "gcWorkOrderKey";
			gs.MultiSelect = true;
			gs.BindSource(found);
			foreach (WorkOrder wo in orders) { WmDatabase.Ok(gs.SelectRowByKey(wo.WorkOrderNumber, true)); }
			return gs;
		}

		[Fact]
		public void SelectedOrdersCompletedInTheCompletionPopup()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("DONE");
				WorkOrder first = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "North", InitiatedDateTime = new DateTime(2026, 12, 1) });
				WorkOrder second = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "South", InitiatedDateTime = new DateTime(2026, 12, 2) });
				TestSession session = new TestSession();
				// The popup is expected to default to the signed-in user, so the user is signed in
				// before the lookup is launched.
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
					WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
					IWorkOrderCollection found = Search(lookup, db.Prefix);
					GridState gs = Selected(found, first, second);

					// "Complete selected work orders": the popup opens with the user and today.
					WmDatabase.Ok(Serve(lookup, new TestField { ID = "gdSearch", Value = gs }).RunRule("CompleteWorkOrders"));
					WOCompletionPopupApplet popup = Launched<WOCompletionPopupApplet>(session, "WOCompletion.aspx");
					// The popup is served on a page before its initial load fills in the default
					// values.
					Serve(popup);
					WmDatabase.Ok(popup.RunInitialLoad());
					IWorkOrder values = (IWorkOrder)popup.CompList.GetByID("WorkOrder");
					// The employee ID is expected in upper case even though the user was loaded as
					// "wmadmin".
					Assert.Equal("WMADMIN", values.CompletedBy.EmployeeID);
					Assert.Equal(DateTime.Today, values.CompletedDateTime.Date);

					// Complete with a result and a condition: both orders closed, the lookup tells how many.
					values.HistResult.Code = "FIXED";
					values.Condition.Code = "GOOD";
					WmDatabase.Ok(Serve(popup).RunRule("OnCompleteConfirm"));
					// The count in the message, 2, equals the number of selected orders.
					Assert.Contains("Work orders updated: 2", string.Join(" ", lookup.TakeMessages()));
					foreach (WorkOrder wo in new[] { first, second })
					{
						WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
						WmDatabase.Ok(stored.LoadByKey());
						Assert.True(stored.IsCompleted);
						Assert.Equal("FIXED", stored.HistResult.Code);
						Assert.Equal("GOOD", stored.Condition.Code);
						Assert.Equal("WMADMIN", stored.CompletedBy.EmployeeID);
					}
				}
				finally
				{
					// Signing in with null in finally clears the signed-in user even when an
					// assertion fails.
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ScheduleOfTheSelectedOrdersShowsTheirBlocks()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("SCHED");
				// The blocks fall on Monday Jan 4 and Wednesday Jan 6, 2027.
				WorkOrder first = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "North", ScheduledDateTime = new DateTime(2027, 1, 4, 8, 0, 0) });
				WorkOrder second = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "South", ScheduledDateTime = new DateTime(2027, 1, 6, 8, 0, 0) });
				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
				WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
				IWorkOrderCollection found = Search(lookup, db.Prefix);
				GridState gs = Selected(found, first, second);

				WmDatabase.Ok(Serve(lookup, new TestField { ID = "gdSearch", Value = gs }).RunRule("LookupWOProjectViewer"));
				Assert.Contains("WorkOrderProjectViewer.aspx", AppletStore.TakeNavigation(session));
				WorkOrderScheduleViewer viewer = new WorkOrderScheduleViewer { ID = "SchedViewer" };
				// The schedule viewer is served on the lookup's page before the initial load,
				// which fills it from the selection made before the project viewer was opened.
				Serve(lookup, viewer);
				WmDatabase.Ok(lookup.RunInitialLoad());
				System.IO.StringWriter html = new System.IO.StringWriter();
				viewer.RenderControl(new System.Web.UI.HtmlTextWriter(html));
				// Each block is labelled with the activity code, " # " and the work order number.
				Assert.Contains(act.ActivityCode + " # " + first.WorkOrderNumber, html.ToString());
				Assert.Contains(act.ActivityCode + " # " + second.WorkOrderNumber, html.ToString());
				// The expected start, Sunday Jan 3, is the day before the earliest block.
				Assert.Equal(new DateTime(2027, 1, 3), viewer.BeginTime.Date);
			}
		}

		[Fact]
		public void DeleteOfAnOrderWithUsageReadingsAsksAndDeletesThemToo()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// The second order shares the activity and the location prefix, so the search
				// finds it, but it is never selected.
				WorkOrder wo = db.Add(new WorkOrder { Activity = db.Activity("USAGE"), Location = db.Prefix + "Pump" });
				WorkOrder other = db.Add(new WorkOrder { Activity = wo.Activity, Location = db.Prefix + "Pump 2" });
				Welririx.AssetManagement.UsageReading reading = new Welririx.AssetManagement.UsageReading { Reading = 12 };
				// The reading belongs to the first order only, through its work order number.
				reading.WorkOrder.WorkOrderNumber = wo.WorkOrderNumber;
				db.Add(reading);
				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
				WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
				GridState gs = Selected(Search(lookup, db.Prefix), wo);
				Func<Page> form = () => Serve(lookup, new TestField { ID = "gdSearch", Value = gs });

				// Delete, confirmed: the order's usage reading asks first, and the order stays.
				WmDatabase.Ok(form().RunRule("DeleteWorkOrders"));
				Assert.Contains("BulkWODeleteConfirm.aspx", AppletStore.TakeNavigation(session));
				// OK on the bulk confirmation opens a second confirmation for the usage readings,
				// and the order is still stored at that point.
				WmDatabase.Ok(form().RunRule("OnDeleteConfirmOK"));
				Assert.Contains("UsageDeleteConfirm.aspx", AppletStore.TakeNavigation(session));
				Assert.False(new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber }.LoadByKey().IsNoDataFound);

				// Yes: the reading and the order go.
				WmDatabase.Ok(form().RunRule("OnUsgDeleteYes"));
				Assert.True(new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber }.LoadByKey().IsNoDataFound);
				Assert.True(new Welririx.AssetManagement.UsageReading { UsageReadingKey = reading.UsageReadingKey }.LoadByKey().IsNoDataFound);
				// only the selected order: the search that runs from the confirmation leaves the others
				Assert.False(new WorkOrder { WorkOrderNumber = other.WorkOrderNumber }.LoadByKey().IsNoDataFound);
			}
		}

		[Fact]
		public void IncidentPopupAsksBeforeMovingAnOrderFromAnotherIncident()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// Both incidents carry the prefix; the order is linked to the first one.
				Welririx.CRM.Incident first = db.Add(new Welririx.CRM.Incident { Comments = db.Prefix });
				Welririx.CRM.Incident second = db.Add(new Welririx.CRM.Incident { Comments = db.Prefix });
				WorkOrder wo = new WorkOrder { Location = db.Prefix + "Linked" };
				wo.Incident.IncidentKey = first.IncidentKey;
				db.Add(wo);
				TestSession session = new TestSession();
				// The lookup is created directly and opened for the second incident, so selecting
				// an order links it to that incident.
				WorkOrderLookupApplet lookup = (WorkOrderLookupApplet)AppletStore.Create(session, typeof(WorkOrderLookupApplet).FullName);
				WmDatabase.Ok(lookup.RunSetDefaultValues());
				WmDatabase.Ok(lookup.InitView(second.IncidentKey, "CRM", true));
				GridState gs = Selected(Search(lookup, db.Prefix), wo);

				// Select: the order linked to the first incident is asked about; Yes moves it.
				WmDatabase.Ok(Serve(lookup, new TestField { ID = "gdSearch", Value = gs }).RunRule("OnSelect"));
				// Because the order already belongs to another incident, selecting it leaves a
				// question pending instead of moving it.
				Assert.NotNull(lookup.PendingQuestion);
				WmDatabase.Ok(lookup.AnswerQuestion("Yes"));
				WorkOrder read = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
				WmDatabase.Ok(read.LoadByKey());
				Assert.Equal(second.IncidentKey, read.Incident.IncidentKey);
				// Answering Yes moves the order to the second incident and closes the lookup.
				Assert.True(lookup.IsClosed);
			}
		}

		[Fact]
		public void ScheduleMarksTheOpenPastDueOrderOverdueAndNotTheCompletedOne()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("DUE");
				// Both orders were due nine days ago; only the one completed eight days ago is
				// closed.
				DateTime past = DateTime.Today.AddDays(-10);
				WorkOrder open = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Open", ScheduledDateTime = past, DueDateTime = past.AddDays(1) });
				WorkOrder done = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Done", ScheduledDateTime = past, DueDateTime = past.AddDays(1), CompletedDateTime = past.AddDays(2) });
				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
				WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
				GridState gs = Selected(Search(lookup, db.Prefix), open, done);

				WmDatabase.Ok(Serve(lookup, new TestField { ID = "gdSearch", Value = gs }).RunRule("LookupWOProjectViewer"));
				Assert.Contains("WorkOrderProjectViewer.aspx", AppletStore.TakeNavigation(session));
				WorkOrderScheduleViewer viewer = new WorkOrderScheduleViewer { ID = "SchedViewer" };
				Serve(lookup, viewer);
				WmDatabase.Ok(lookup.RunInitialLoad());
				System.IO.StringWriter html = new System.IO.StringWriter();
				viewer.RenderControl(new System.Web.UI.HtmlTextWriter(html));
				// Splitting the HTML at "<tr>" gives one piece per table row, so each check looks
				// only at the row of its own order.
				string[] rows = html.ToString().Split(new[] { "<tr>" }, StringSplitOptions.None);
				// The "<" after the number stops a number from also matching a longer number that
				// starts with it, and Single requires exactly one matching row.
				Assert.Contains("wx-block-overdue", rows.Single(r => r.Contains(act.ActivityCode + " # " + open.WorkOrderNumber + "<")));
				Assert.DoesNotContain("wx-block-overdue", rows.Single(r => r.Contains(act.ActivityCode + " # " + done.WorkOrderNumber + "<")));
			}
		}
	}
}
