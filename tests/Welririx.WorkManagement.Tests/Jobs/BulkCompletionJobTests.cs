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
	/// Bulk work order completion through its applets as the start page, the launcher and
	/// the pages join them: find the open work orders of an activity, select two, leave the
	/// completion date empty (refused), then complete them with a date and hours; the third stays
	/// open and alone in the refreshed list.
	/// </summary>
	public class BulkCompletionJobTests
	{
		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		[Fact]
		public void SelectTwoOpenOrdersCompleteThemAndRequireTheDate()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("BULK");
				DateTime initiated = new DateTime(2026, 12, 1, 8, 0, 0);
				WorkOrder[] orders = Enumerable.Range(0, 3)
					.Select(i => db.Add(new WorkOrder { Activity = act, InitiatedDateTime = initiated, Location = db.Prefix + i })).ToArray();
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> bulk completion; the activity finds the three open orders.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.BulkWorkOrderCompletionApplet", null));
					Assert.Contains("Host.aspx", AppletStore.TakeNavigation(session));
					BulkWorkOrderCompletionApplet bulk = AppletStore.All(session).OfType<BulkWorkOrderCompletionApplet>().Last();
					Serve(bulk);
					WmDatabase.Ok(bulk.RunInitialLoad());
					GridState gs = new GridState("gdSearch");
					gs.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order Number", "WorkOrderNumber"));
					gs.KeyColumn = "gcWorkOrderKey";
					gs.MultiSelect = true;
					Func<Page> form = () => Serve(bulk, new EditBox { ID = "ebActivity", PropertyName = "Activity#.ActivityCode", Text = act.ActivityCode },
						new TestField { ID = "gdSearch", Value = gs });
					WmDatabase.Ok(form().RunRule("PerformSearch"));
					IWorkOrderCollection found = (IWorkOrderCollection)bulk.CompList.GetByID("WorkOrderCol");
					Assert.Equal(3, found.Count);

					// Two selected -> the completion popup, prefilled with today; an empty date is refused.
					gs.BindSource(found);
					WmDatabase.Ok(gs.SelectRowByKey(orders[0].WorkOrderNumber, true));
					WmDatabase.Ok(gs.SelectRowByKey(orders[1].WorkOrderNumber, true));
					WmDatabase.Ok(form().RunRule("CompleteWorkOrders"));
					Assert.Contains("BulkWOCompletion.aspx", AppletStore.TakeNavigation(session));
					BulkWOCompletionPopupApplet popup = AppletStore.All(session).OfType<BulkWOCompletionPopupApplet>().Last();
					Serve(popup);
					WmDatabase.Ok(popup.RunInitialLoad());
					IWorkOrder values = (IWorkOrder)popup.CompList.GetByID("WorkOrder");
					Assert.Equal(DateTime.Today, values.CompletedDateTime.Date);
					Assert.Equal("WMADMIN", values.CompletedBy.EmployeeID);
					EditBox date = new EditBox { ID = "ebCompletedDateTime", Required = true, LabelCaption = "Completed on", Text = "" };
					Page popupPage = Serve(popup, date);
					Assert.Contains(date.ClientID, popupPage.ValidateControls(false));

					// Confirmed with a date and hours: both orders completed, the third still listed.
					DateTime done = new DateTime(2026, 12, 10, 16, 0, 0);
					values.CompletedDateTime = done;
					values.CompletionHours = 3.5;
					Page confirm = Serve(popup);
					WmDatabase.Ok(confirm.RunRule("OnCompleteConfirm"));
					Assert.Contains("Work orders completed: 2", string.Join(" ", bulk.TakeMessages()));
					foreach (WorkOrder wo in orders.Take(2))
					{
						WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
						WmDatabase.Ok(stored.LoadByKey());
						Assert.True(stored.IsCompleted);
						Assert.Equal(done, stored.CompletedDateTime);
						Assert.Equal(3.5, stored.CompletionHours);
					}
					found = (IWorkOrderCollection)bulk.CompList.GetByID("WorkOrderCol");
					int[] listed = found.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).ToArray();
					Assert.Contains(orders[2].WorkOrderNumber, listed);
					Assert.DoesNotContain(orders[0].WorkOrderNumber, listed);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
