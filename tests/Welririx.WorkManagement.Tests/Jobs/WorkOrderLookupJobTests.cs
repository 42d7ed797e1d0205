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
	/// Job 4 (find work orders) through the lookup as the start page and the launcher open it:
	/// the location, the "closed" status drop-down and the initiated date range filter the work
	/// orders; the selected rows are deleted after the confirmation (Cancel keeps them).
	/// </summary>
	public class WorkOrderLookupJobTests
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
			if (completed) { wo.CompletedDateTime = initiated.AddDays(1); }
			return db.Add(wo);
		}

		[Fact]
		public void FilterByStatusAndRangeThenDeleteAfterConfirmation()
		{
			using (WmDatabase db = new WmDatabase())
			{
				WorkOrder open = Order(db, db.Prefix + "North", new DateTime(2026, 12, 1, 9, 0, 0), false);
				WorkOrder older = Order(db, db.Prefix + "South", new DateTime(2026, 10, 5), false);
				Order(db, db.Prefix + "East", new DateTime(2026, 12, 2), true);

				TestSession session = new TestSession();
				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
				WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");

				SearchRange initiated = new SearchRange { ID = "srInitiated", PropertyName = "InitiatedDateTime" };
				initiated.Items[0].Text = "11/01/2026";
				initiated.Items[1].Text = "12/01/2026";
				GridState gs = new GridState("gdSearch");
				gs.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", "WorkOrder.WorkOrderNumber"));
				gs.KeyColumn = "gcWorkOrderKey";
				TestField grid = new TestField { ID = "gdSearch", Value = gs };
				Func<Page> form = () => Serve(lookup, new EditBox { ID = "ebLocation", PropertyName = "Location", Text = db.Prefix },
					Status("ddbAssigned", "BOTH"), Status("ddbInitiated", "BOTH"), Status("ddbScheduled", "BOTH"),
					Status("ddbStarted", "BOTH"), Status("ddbDue", "BOTH"), Status("ddbCompleted", "NO"), initiated, grid);

				// Not closed, initiated in the range (the "to" day counts whole): only the open order.
				WmDatabase.Ok(form().RunRule("PerformSearch"));
				IWorkOrderCollection found = (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCol");
				Assert.Equal(new[] { open.WorkOrderNumber }, found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber));

				// Without the range both open orders show.
				initiated.Items[0].Text = "";
				initiated.Items[1].Text = "";
				WmDatabase.Ok(form().RunRule("PerformSearch"));
				found = (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCol");
				Assert.Equal(new[] { open.WorkOrderNumber, older.WorkOrderNumber }.OrderBy(n => n), found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).OrderBy(n => n));

				// Delete the selected older order: Cancel keeps it, OK deletes it.
				gs.BindSource(found);
				WmDatabase.Ok(gs.SelectRowByKey(older.WorkOrderNumber, true));
				WmDatabase.Ok(form().RunRule("DeleteWorkOrders"));
				Assert.Contains("BulkWODeleteConfirm.aspx", AppletStore.TakeNavigation(session));
				WmDatabase.Ok(form().RunRule("OnDeleteConfirmCancel"));
				Assert.False(lookup.IsClosed);
				Assert.True(new WorkOrder { WorkOrderNumber = older.WorkOrderNumber }.LoadByKey().IsSuccess);
				Assert.False(new WorkOrder { WorkOrderNumber = older.WorkOrderNumber }.LoadByKey().IsNoDataFound);

				WmDatabase.Ok(form().RunRule("DeleteWorkOrders"));
				WmDatabase.Ok(form().RunRule("OnDeleteConfirmOK"));
				Assert.True(new WorkOrder { WorkOrderNumber = older.WorkOrderNumber }.LoadByKey().IsNoDataFound);
				found = (IWorkOrderCollection)lookup.CompList.GetByID("WorkOrderCol");
				Assert.Equal(new[] { open.WorkOrderNumber }, found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber));
			}
		}

		[Fact]
		public void DeleteQuestionOffersYesAndNoWithNoAsDefault()
		{
			// the lookup's delete question names No as its default button; both answers are offered
			CmdShowMessageBox box = new CmdShowMessageBox("Delete?", CmdShowMessageBox.MessageBoxType.YesNo, null,
				new[] { CmdShowMessageBox.MessageBoxButton.No });
			Assert.Equal(new[] { "Yes", "No" }, box.Answers);
			Assert.Equal(CmdShowMessageBox.MessageBoxButton.No, box.DefaultButton);
		}

		[Fact]
		public void StatusCheckRowsAddedByCodeStayAfterRefresh()
		{
			// the status check tab adds its rows by code, then refreshes the grid dropping edits
			GridState gs = new GridState("WorkOrderSCGrid1");
			gs.Columns.Add(new GridColumn("gcCheckTitle", "Check", "gcCheckTitle"));
			string row = gs.AddDataRow();
			WmDatabase.Ok(gs.SetCellData(row, "gcCheckTitle", "Cones placed"));
			string edited = gs.AddRow();
			WmDatabase.Ok(gs.Refresh(true));
			Assert.NotNull(gs.FindRow(row));
			Assert.Null(gs.FindRow(edited));
			Assert.Equal("Cones placed", gs.FindRow(row).Cells.GetByInternalColumnID("gcCheckTitle").Value);
		}
	}
}
