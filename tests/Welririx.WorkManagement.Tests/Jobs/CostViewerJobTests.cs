using System;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Cost viewers as the start page opens the work order cost viewer: a search by
	/// activity code, subtotalled on the activity, lists one row per activity with the sum of the
	/// work orders' costs by cost type and the grand total in the grid's title. The service request
	/// cost viewer lists each request found with its costs (CRM.ICST* tables).
	/// </summary>
	public class CostViewerJobTests
	{
		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		private static LaborCost Labor(WorkOrder wo, decimal cost, DateTime charged)
		{
			return new LaborCost { WorkOrder = wo, TotalCost = cost, ChargeDateTime = charged, ChargeDateTimeEnd = charged, HoursWorked = 1 };
		}

		[Fact]
		public void SearchSubtotalsWorkOrderCostsByActivity()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("CVPAVE");
				WorkOrder first = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Main St" });
				WorkOrder second = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Elm St" });
				db.Add(Labor(first, 100m, new DateTime(2026, 11, 3)));
				db.Add(Labor(second, 50m, new DateTime(2026, 11, 6)));
				db.Add(new ContractorCost { WorkOrder = first, TotalCost = 25.5m, ChargeDateTime = new DateTime(2026, 11, 4), ChargeDateTimeEnd = new DateTime(2026, 11, 4) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderCostViewerApplet", null));
					Assert.Contains("CostViewers/WorkOrderCostViewer.aspx", AppletStore.TakeNavigation(session));
					WorkOrderCostViewerApplet viewer = AppletStore.All(session).OfType<WorkOrderCostViewerApplet>().Last();
					viewer.EndRequest(); // as the request that opened it ends

					Grid grid = new Grid { ID = "gdSearch" };
					WmDatabase.Ok(Serve(viewer,
						new EditBox { ID = "SearchEdit_ebActivity", DataMember = "WorkOrder", PropertyName = "Activity#.ActivityCode", Text = act.ActivityCode },
						new TestField { ID = "ddbSubtotalOn", Value = "Activity" }, grid).RunRule("OnSearch"));

					GridState.GridRow row = grid.State.Rows.Cast<GridState.GridRow>().Single();
					Assert.Equal(act.ActivityCode, row.Cells["gcActivity"].Value);
					Assert.Equal(175.5m, Convert.ToDecimal(row.Cells["gcSubTotal"].Value));
					Assert.Equal(25.5m, Convert.ToDecimal(row.Cells["gcContractorCost"].Value));
					Assert.Equal(150m, Convert.ToDecimal(row.Cells["gcLaborCost"].Value));
					// The table keeps the costs as text; the currency column shows them with two decimals.
					Assert.Equal(175.5m.ToString("C2"), grid.Columns["gcSubTotal"].FormatValue(row.Cells["gcSubTotal"].Value, null));
					Assert.Contains("175.50", grid.Title);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>The inspection viewer of a test asset type: keeps the inspection number it opened.</summary>
		public class InspectionViewerTestApplet : ChildVisualApplet
		{
			public int Shown;

			public Result InitView(int inspectionNumber, bool readOnly) { Shown = inspectionNumber; return Result.Success; }
		}

		[Fact]
		public void InspectionPopupRowOpensItsInspectionInTheTypesViewer()
		{
			using (WmDatabase db = new WmDatabase())
			{
				Welririx.AssetManagement.AssetType type = db.Add(new Welririx.AssetManagement.AssetType { Description = db.Prefix + "Hydrants", InspectionAppletMoniker = typeof(InspectionViewerTestApplet).FullName });
				TestSession session = new TestSession();
				VisualApplet popup = AppletStore.Create(session, "Welririx.WorkManagement.InspectionCostViewerGridPopupApplet");

				// The row's sort key: the asset type, a dash, then the inspection number.
				string sortKey = type.AssetType.ToString().PadLeft(3, ' ') + "-" + "1".PadLeft(10, ' ');
				WmDatabase.Ok(popup.Execute("InspectionPopup", sortKey));
				Assert.Equal(1, AppletStore.All(session).OfType<InspectionViewerTestApplet>().Single().Shown);
			}
		}

		[Fact]
		public void ServiceRequestSearchListsEachRequestWithItsCosts()
		{
			using (WmDatabase db = new WmDatabase())
			{
				Welririx.CRM.ServiceRequest sr = db.Add(new Welririx.CRM.ServiceRequest { Description = db.Prefix + "Pothole" });
				db.Add(new Welririx.CRM.ServiceRequestLaborCost { ServiceRequestNumber = sr.ServiceRequestNumber, TotalCost = 80m, ChargeDateTime = new DateTime(2026, 11, 15), ChargeDateTimeEnd = new DateTime(2026, 11, 15) });
				db.Add(new Welririx.CRM.ServiceRequestExtraItemCost { ServiceRequestNumber = sr.ServiceRequestNumber, TotalCost = 15m, ChargeDateTime = new DateTime(2026, 11, 15), ChargeDateTimeEnd = new DateTime(2026, 11, 15) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ServiceRequestCostViewerApplet", null));
					Assert.Contains("CostViewers/ServiceRequestCostViewer.aspx", AppletStore.TakeNavigation(session));
					ServiceRequestCostViewerApplet viewer = AppletStore.All(session).OfType<ServiceRequestCostViewerApplet>().Last();
					viewer.EndRequest();

					// Without the asset licence the per-request row has no asset type column.
					Grid grid = new Grid { ID = "gdSearch" };
					WmDatabase.Ok(Serve(viewer,
						new EditBox { ID = "SearchEdit_ebSRNum", DataMember = "ServiceRequest", PropertyName = "ServiceRequestNumber", Text = sr.ServiceRequestNumber.ToString() },
						new TestField { ID = "ddbSubtotalOn", Value = "None" }, grid).RunRule("OnSearch"));

					GridState.GridRow row = grid.State.Rows.Cast<GridState.GridRow>().Single();
					Assert.Equal(sr.ServiceRequestNumber.ToString(), Convert.ToString(row.Cells["gcServiceRequestNum"].Value));
					Assert.Equal(95m, Convert.ToDecimal(row.Cells["gcSubTotal"].Value));
					Assert.Equal(15m, Convert.ToDecimal(row.Cells["gcExtraItemCost"].Value));
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
