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
	/// Job 5 (view and edit a work order) as the lookup's result link opens the viewer: the
	/// comments are saved, a log entry is added through its window and deleted from the log
	/// grid, and Close leaves the viewer.
	/// </summary>
	public class WorkOrderViewerJobTests
	{
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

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
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "North lane" });
				TestSession session = new TestSession();

				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The lookup's result link opens the viewer on the work order.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
					WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "gdSearch", DataMember = "WorkOrderCol" };
					grid.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", "WorkOrder.WorkOrderNumber") { Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet" });
					Page lookupPage = Serve(lookup, grid);
					grid.State.LastZoomColumn = "gcWorkOrderKey";
					lookup.VContext.SourceID = "gdSearch";
					WmDatabase.Ok(lookupPage.RunRule("OpenZoomApplet", wo.WorkOrderNumber));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					IWorkOrder shown = (IWorkOrder)viewer.CompList.GetByID("WorkOrder");
					Assert.Equal(db.Prefix + "North lane", shown.Location);

					// Comments tab: the text is saved with the work order.
					shown.Comments = "Cones placed";
					WmDatabase.Ok(Serve(viewer).RunRule("UpdateRule"));
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal("Cones placed", stored.Comments);

					// Log tab: Add opens the log entry window; its save adds the entry to the work order.
					WmDatabase.Ok(Serve(viewer).RunRule("CreateLogEntry"));
					LogEntryApplet logEntry = Launched<LogEntryApplet>(session, "CreateLogEntry.aspx");
					WorkOrderLog log = (WorkOrderLog)logEntry.CompList.GetByID("WorkOrderLog");
					log.LogDateTime = new DateTime(2026, 12, 10, 9, 0, 0);
					log.LoggedBy = "crew1";
					log.Comments = "Hole filled";
					WmDatabase.Ok(Serve(logEntry).RunRule("LogSaveRule"));
					Assert.True(logEntry.IsClosed);
					WorkOrderLogCollection logs = new WorkOrderLogCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(logs.Load());
					WorkOrderLog saved = (WorkOrderLog)logs.Cast<IWorkOrderLog>().Single();
					Assert.Equal("Hole filled", saved.Comments);

					// The log grid's delete link removes it.
					GridState gs = new GridState("gdLogGrid");
					gs.Columns.Add(new GridColumn("gcLogKey", "", "HistoryLogKey"));
					gs.KeyColumn = "gcLogKey";
					gs.BindSource(logs);
					WmDatabase.Ok(gs.DeleteRow(saved.HistoryLogKey));
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gdLogGrid", Value = gs }).RunRule("DeleteLogEntry"));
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
	}
}
