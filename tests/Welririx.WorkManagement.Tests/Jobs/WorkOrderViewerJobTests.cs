/*
 * Runs the work order viewer and the windows it opens through their rules against a test database,
 * with no web request. Each test builds its rows with WmDatabase, signs in the wmadmin user and
 * launches an applet into a TestSession. It then finds the launched applet with Launched, serves
 * it on a fresh page with Serve, runs a rule by name and reloads the stored rows to check the
 * outcome. Values a rule reads, such as grid states, reach it as TestField values carrying the id
 * the rule looks for. The sign-in is reset to null in a finally block whether or not a step fails.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// View and edit a work order as the lookup's result link opens the viewer: the
	/// comments are saved, a log entry is added through its window and deleted from the log
	/// grid, and Close leaves the viewer.
	/// </summary>
	public class WorkOrderViewerJobTests
	{
		/// <summary>
		/// Asserts that the navigation taken from the session includes expectedView, then returns
		/// the last applet of type T that AppletStore.All lists for the session. When one session
		/// holds two viewers, as in the linked work orders test, the last one listed is the one
		/// returned.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Each call builds a new page, attaches the applet and starts serving before adding the
		/// given controls. A rule run on the returned page therefore sees just these controls, and
		/// a call with no controls gives a page with none.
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
		public void CommentsAndLogEntryThenClose()
		{
			// The using block disposes db when the test ends, including after a failed assert.
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				// Location starts with db.Prefix so the Location assert below matches only this
				// test's row.
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "North lane" });
				TestSession session = new TestSession();

				// Signing in comes before any launch, and the finally block resets it to null so
				// this user does not stay signed in after the test.
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The lookup's result link opens the viewer on the work order.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
					WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
					// The grid's ID equals the SourceID set below, and its column gcWorkOrderKey
					// has the viewer applet as its Zoom. LastZoomColumn names that column, and
					// OpenZoomApplet gets the work order number as its argument.
					Grid grid = new Grid { ID = "gdSearch", DataMember = "WorkOrderCol" };
					grid.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", "WorkOrder.WorkOrderNumber") { Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet" });
					Page lookupPage = Serve(lookup, grid);
					grid.State.LastZoomColumn = "gcWorkOrderKey";
					lookup.VContext.SourceID = "gdSearch";
					WmDatabase.Ok(lookupPage.RunRule("OpenZoomApplet", wo.WorkOrderNumber));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					// The viewer's component list holds the work order it shows, and its Location
					// proves the viewer opened on wo.
					IWorkOrder shown = (IWorkOrder)viewer.CompList.GetByID("WorkOrder");
					Assert.Equal(db.Prefix + "North lane", shown.Location);

					// Comments tab: the text is saved with the work order.
					shown.Comments = "Cones placed";
					WmDatabase.Ok(Serve(viewer).RunRule("UpdateRule"));
					// A fresh WorkOrder loaded by key reads what was stored, not the in-memory
					// object the viewer edited.
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal("Cones placed", stored.Comments);

					// Log tab: Add opens the log entry window; its save adds the entry to the work order.
					WmDatabase.Ok(Serve(viewer).RunRule("CreateLogEntry"));
					// LogEntryApplet is the window launched by CreateLogEntry; its WorkOrderLog
					// component is filled in here and saved by LogSaveRule.
					LogEntryApplet logEntry = Launched<LogEntryApplet>(session, "CreateLogEntry.aspx");
					WorkOrderLog log = (WorkOrderLog)logEntry.CompList.GetByID("WorkOrderLog");
					log.LogDateTime = new DateTime(2026, 12, 10, 9, 0, 0);
					log.LoggedBy = "crew1";
					log.Comments = "Hole filled";
					WmDatabase.Ok(Serve(logEntry).RunRule("LogSaveRule"));
					Assert.True(logEntry.IsClosed);
					WorkOrderLogCollection logs = new WorkOrderLogCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(logs.Load());
					// Single fails unless exactly one log entry is stored for the work order.
					WorkOrderLog saved = (WorkOrderLog)logs.Cast<IWorkOrderLog>().Single();
					Assert.Equal("Hole filled", saved.Comments);

					// The log grid's delete link removes it.
					GridState gs = new GridState("gdLogGrid");
					gs.Columns.Add(new GridColumn("gcLogKey", "", "HistoryLogKey"));
					gs.KeyColumn = "gcLogKey";
					gs.BindSource(logs);
					WmDatabase.Ok(gs.DeleteRow(saved.HistoryLogKey));
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gdLogGrid", Value = gs }).RunRule("DeleteLogEntry"));
					// A new collection is loaded so the count reflects the store after the delete
					// rule, not the list loaded before it.
					logs = new WorkOrderLogCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(logs.Load());
					Assert.Equal(0, logs.Count);

					// Close leaves the viewer for the lookup.
					WmDatabase.Ok(Serve(viewer).RunRule("CloseRule"));
					Assert.True(viewer.IsClosed);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void StatusPopupAddsAndSelectsAStatus()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The lookup's status box opens the status list; Add new status opens the settings page.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
					WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
					// WorkOrderStatusPopup launches the status list. OnAddNewStatus on that list
					// must navigate to the settings page and leave a new WorkOrderStatus in the
					// list's component list.
					WmDatabase.Ok(Serve(lookup).RunRule("WorkOrderStatusPopup"));
					WorkOrderStatusApplet statuses = Launched<WorkOrderStatusApplet>(session, "WorkOrderStatusPopup.aspx");
					WmDatabase.Ok(Serve(statuses).RunRule("OnAddNewStatus"));
					Assert.Contains("WorkOrderStatusSettings.aspx", AppletStore.TakeNavigation(session));
					WorkOrderStatus status = (WorkOrderStatus)statuses.CompList.GetByID("WorkOrderStatus");
					status.Name = db.Prefix + "OPEN";
					status.Closed = YesNoBoth.No;
					WmDatabase.Ok(Serve(statuses).RunRule("SaveWorkOrderStatus"));
					// The status the rule saved is read back by its name.
					WorkOrderStatus stored = new WorkOrderStatus { Name = db.Prefix + "OPEN" };
					WmDatabase.Ok(stored.LoadByID());
					// Track is given the stored status because the rule created it, not db.Add.
					db.Track(stored);
					Assert.Equal(YesNoBoth.No, stored.Closed);

					// A second status of the same name is refused with a message on the name box.
					WmDatabase.Ok(Serve(statuses).RunRule("OnAddNewStatus"));
					((WorkOrderStatus)statuses.CompList.GetByID("WorkOrderStatus")).Name = db.Prefix + "OPEN";
					// The second save is not wrapped in WmDatabase.Ok because it is expected to be
					// refused. ApplyCommands runs before the name box's ValidationMessage is read,
					// and the list window must stay open.
					TestField name = new TestField { ID = "ebWorkOrderStatus" };
					Page again = Serve(statuses, name);
					again.RunRule("SaveWorkOrderStatus");
					again.ApplyCommands();
					Assert.False(string.IsNullOrEmpty(name.ValidationMessage));
					Assert.False(statuses.IsClosed);

					// Selecting the saved status closes the list.
					GridState gs = new GridState("gWorkOrderStatus");
					gs.Columns.Add(new GridColumn("gcKey", "", "WorkOrderStatusKey"));
					gs.KeyColumn = "gcKey";
					gs.BindSource((WorkOrderStatusCollection)statuses.CompList.GetByID("WorkOrderStatuses"));
					gs.SelectedKey = stored.WorkOrderStatusKey;
					WmDatabase.Ok(Serve(statuses, new TestField { ID = "gWorkOrderStatus", Value = gs }).RunRule("SelectRecord"));
					Assert.True(statuses.IsClosed);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>The work orders the viewer's linked work orders tab lists for the work order (a viewer of its own session).</summary>
		private static int[] LinkedIn(WorkOrder wo)
		{
			// A new session per call keeps these launches apart from the session of the calling
			// test.
			TestSession session = new TestSession();
			WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
			WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
			// Reloads the linked collection before reading it, then returns the numbers of the
			// work orders it holds in collection order.
			WmDatabase.Ok(Serve(viewer).RunRule("ReloadLinkedWorkOrderCollection"));
			return ((IWorkOrderCollection)viewer.CompList.GetByID("WorkOrderCollection")).Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).ToArray();
		}

		[Fact]
		public void LinkedWorkOrdersListEachOtherAndCloseTogether()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("MAIN");
				WorkOrder a = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Valve" });
				WorkOrder b = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Hydrant" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Add on the linked work orders tab of A; B is selected and linked.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", a.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddLinkedWorkOrder"));
					LinkWorkOrderApplet link = Launched<LinkWorkOrderApplet>(session, "LinkWorkOrdersAdd.aspx");
					// The grid of offered work orders holds only b, keyed on WorkOrderNumber, and
					// b's row is selected before AddSelectedWorkOrdersToGroup runs.
					GridState offered = new GridState("gdLinkWorkOrders");
					offered.Columns.Add(new GridColumn("WorkOrderNumber", "", "WorkOrderNumber"));
					offered.KeyColumn = "WorkOrderNumber";
					offered.BindSource(new WorkOrderCollection { b });
					WmDatabase.Ok(offered.SelectRowByKey(b.WorkOrderNumber, true));
					WmDatabase.Ok(Serve(link, new TestField { ID = "gdLinkWorkOrders", Value = offered }).RunRule("AddSelectedWorkOrdersToGroup"));
					Assert.True(link.IsClosed);

					// Each lists the other.
					Assert.Equal(new[] { b.WorkOrderNumber }, LinkedIn(a));
					Assert.Equal(new[] { a.WorkOrderNumber }, LinkedIn(b));

					// A completed and saved in its viewer offers to complete B too (UpdateLinkedWO.aspx).
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", a.WorkOrderNumber.ToString()));
					viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					IWorkOrder shown = (IWorkOrder)viewer.CompList.GetByID("WorkOrder");
					// Setting a completion time and a completing employee on a, then saving, makes
					// UpdateRule open UpdateLinkedWO.aspx. That popup's WorkOrders list must hold
					// b only.
					shown.CompletedDateTime = DateTime.Today.AddHours(10);
					shown.CompletedBy.EmployeeID = "WMADMIN";
					WmDatabase.Ok(Serve(viewer).RunRule("UpdateRule"));
					UpdateLinkedWOPopupApplet popup = Launched<UpdateLinkedWOPopupApplet>(session, "UpdateLinkedWO.aspx");
					Assert.Equal(new[] { b.WorkOrderNumber }, ((IWorkOrderCollection)popup.CompList.GetByID("WorkOrders")).Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).ToArray());
					// (the request that opened it ends by keeping its settings, as the pages do)
					popup.EndRequest();
					// Updating all listed work orders copies a's completion onto b. The reread b
					// must hold the same DateTime.Today plus ten hours and the same employee id.
					WmDatabase.Ok(Serve(popup).RunRule("OnUpdateWorkOrders_All"));
					Assert.True(popup.IsClosed);
					WorkOrder stored = new WorkOrder { WorkOrderNumber = b.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(DateTime.Today.AddHours(10), stored.CompletedDateTime);
					Assert.Equal("WMADMIN", stored.CompletedBy.EmployeeID);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>The failures tab's grid as its markup (src/WorkManagementApplet/WorkOrderViewerFailures.ascx) declares it.</summary>
		private static Grid FailuresGrid([CallerFilePath] string here = "")
		{
			// here is this source file's path from CallerFilePath. Its directory is
			// tests/Welririx.WorkManagement.Tests/Jobs, and the three ".." steps climb to the
			// folder above tests, where src/WorkManagementApplet/WorkOrderViewerFailures.ascx is
			// read.
			string markup = File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "..", "..", "src", "WorkManagementApplet", "WorkOrderViewerFailures.ascx"));
			Grid grid = new Grid();
			// Only the first welririx:grid tag sets the grid's attributes; if there is none, the
			// group is empty and no property is set. Each welririx:gridcolumn tag then becomes one
			// column, added in markup order.
			SetAttributes(grid, Regex.Match(markup, "<welririx:grid ([^>]*)>").Groups[1].Value);
			foreach (Match tag in Regex.Matches(markup, "<welririx:gridcolumn ([^>]*)>"))
			{
				GridColumn column = new GridColumn();
				SetAttributes(column, tag.Groups[1].Value);
				grid.Columns.Add(column);
			}
			return grid;
		}

		private static void SetAttributes(object control, string attributes)
		{
			// Each name="value" pair is matched, and the name finds a public instance property
			// ignoring case; pairs with no such property, or a read-only one, are skipped. The
			// value is converted from invariant text by the property type's converter, so
			// Visible="false" on a bool property becomes false.
			foreach (Match a in Regex.Matches(attributes, "(\\w+)=\"([^\"]*)\""))
			{
				PropertyInfo p = control.GetType().GetProperty(a.Groups[1].Value, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
				if (p != null && p.CanWrite)
					p.SetValue(control, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(a.Groups[2].Value), null);
			}
		}

		/// <summary>The page posted back with the code typed in the failure cell of the grid's new row.</summary>
		private static void TypeFailure(Grid grid, string code)
		{
			// The post-data key is the grid's UniqueID, then "$cell$", the key text of the first
			// added row, "$" and the index of column gcFailure. If gcFailure were column 2, the
			// key would end in "$2". Only AddedRows[0] is written.
			string cell = grid.UniqueID + "$cell$" + GridState.KeyText(grid.State.AddedRows[0].Key) + "$" + grid.Columns.IndexOf(grid.Columns["gcFailure"]);
			// The posted values carry the grid's "$shown" entry set to "1" beside the typed cell.
			grid.LoadPostData(grid.UniqueID, new NameValueCollection { { grid.UniqueID + "$shown", "1" }, { cell, code } });
		}

		[Fact]
		public void FailureTypedInTheGridIsCheckedAndMarksTheAssetFailure()
		{
			using (WmDatabase db = new WmDatabase())
			{
				WorkOrder wo = db.Add(new WorkOrder { Activity = db.Activity("PUMP"), Location = db.Prefix + "Station" });
				Welririx.AssetManagement.Failure known = db.Add(new Welririx.AssetManagement.Failure { Failure = db.Prefix + "SEIZED", Description = "Pump seized" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					// The grid is built from the real markup, so its id and columns are those the
					// viewer's rules see.
					Grid grid = FailuresGrid();
					Page page = Serve(viewer, grid);

					// Failures tab: Add, an unknown code typed in the new row, Save: refused, nothing stored.
					grid.RaisePostBackEvent("add");
					TypeFailure(grid, db.Prefix + "NOSUCH");
					// UpdateRule itself must succeed; the refusal of the unknown code shows only
					// in that nothing is stored.
					WmDatabase.Ok(page.RunRule("UpdateRule"));
					WorkOrderFailureCollection stored = new WorkOrderFailureCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.Load());
					Assert.Equal(0, stored.Count);

					// Add, a known code, Save: the failure is stored and the work order is an asset failure.
					grid.RaisePostBackEvent("add");
					// The known code is again typed into the cell of AddedRows[0].
					TypeFailure(grid, known.Failure);
					WmDatabase.Ok(page.RunRule("UpdateRule"));
					stored = new WorkOrderFailureCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.Load());
					// The stored failures were added by the rule, so each is passed to Track.
					foreach (IWorkOrderFailure f in stored) { db.Track(f); }
					Assert.Equal(new[] { known.Failure }, stored.Cast<WorkOrderFailure>().Select(f => f.Failure).ToArray());
					WorkOrder reread = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(reread.LoadByKey());
					// Storing a known failure must also set IsAssetFailure on the work order, read
					// here from a fresh load.
					Assert.True(reread.IsAssetFailure);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ChangeActivityCodeSavesTheNewActivity()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition pothole = db.Activity("POTHOLE");
				ActivityDefinition patch = db.Activity("PATCH");
				WorkOrder wo = db.Add(new WorkOrder { Activity = pothole, Location = db.Prefix + "East road" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					// ChangeActivityCode launches the change window, and the rest of the test runs
					// on that window's rules.
					WmDatabase.Ok(Serve(viewer).RunRule("ChangeActivityCode"));
					ChangeWorkOrderActivityCodeApplet change = Launched<ChangeWorkOrderActivityCodeApplet>(session, "ChangeWorkOrderActivityCode.aspx");

					// The entered code is looked up and its description shown; Save stores the new activity.
					TestField desc = new TestField { ID = "ebActivityDesc" };
					// ebActivityCode carries the new activity's code, and desc starts empty. After
					// OnChangeActivityCode, desc must hold "PATCH".
					WmDatabase.Ok(Serve(change, new TestField { ID = "ebActivityCode", Value = patch.ActivityCode }, desc).RunRule("OnChangeActivityCode"));
					Assert.Equal("PATCH", desc.Value);
					// Saving must close the window and store the new activity, which is checked on
					// a fresh load by key.
					WmDatabase.Ok(Serve(change).RunRule("OnSaveActivityCodeChange"));
					Assert.True(change.IsClosed);
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(patch.ActivityCode, stored.Activity.ActivityCode);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
