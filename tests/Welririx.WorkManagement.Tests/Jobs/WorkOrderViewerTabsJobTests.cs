/*
 * Drives the work order viewer's tabs and its spot inspection window through their rules in a
 * TestSession, with pages that fake the loading of markup views. ViewerPage answers LoadView for
 * the viewer page and the cost summary with only the controls the tests read. Serve adds the
 * gbWOInfo box with the uccViewer container that initial load fills. Each test launches an applet,
 * ends its request, serves it and runs initial load or a rule, then reloads stored rows to check
 * costs, approvals or spot inspection values. OpenSpotEdit and SpotSave supply the spot inspection
 * window and the page its save rule runs on.
 */
using System;
using System.Linq;
using System.Web.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;
using Page = Welririx.UI.Web.Controls.Page;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// The work order viewer's tabs as it builds them: opened from the lookup, the viewer's page
	/// loads WorkOrderViewerPage.ascx into uccViewer and its InitialLoad("uccViewer") adds the tabs
	/// (the start user's classic layout: costs, approvals, cost summary...); the cost summary shows
	/// the work order's labor and material costs; saving asks for the activity's approval, whose
	/// entry opens UpdateApprovalLogApplet from the approvals tab; a spot inspection added from the
	/// viewer is recorded for the type whose code was typed.
	/// </summary>
	public class WorkOrderViewerTabsJobTests
	{
		/// <summary>The viewer's page with the controls of the views it places (the markup's ids).</summary>
		private class ViewerPage : Page
		{
			/// <summary>
			/// Set by LoadView and null until the matching view is loaded, which the NotNull assert
			/// on Tabs relies on.
			/// </summary>
			public TabPane Tabs;
			public EditBox LaborTotal, MaterialTotal;

			/// <summary>
			/// Chooses the controls by how the url ends. The viewer page gets the tab pane inside
			/// gbWorkOrderTabs, the cost summary gets the two total boxes, and any other url gets
			/// an empty user control.
			/// </summary>
			protected override Control LoadView(string url)
			{
				UserControl view = new UserControl();
				if (url.EndsWith("/WorkOrderViewerPage.ascx"))
				{
					GroupBox box = new GroupBox { ID = "gbWorkOrderTabs" };
					Tabs = new TabPane { ID = "tpnWorkOrderInfo" };
					box.Controls.Add(Tabs);
					view.Controls.Add(box);
				}
				else if (url.EndsWith("/EstimatedCosts.ascx"))
				{
					LaborTotal = new EditBox { ID = "ebActLabor" };
					MaterialTotal = new EditBox { ID = "ebActMaterial" };
					view.Controls.Add(LaborTotal);
					view.Controls.Add(MaterialTotal);
				}
				return view;
			}
		}

		/// <summary>The spot inspection edit's page: its container takes the value box of the default view.</summary>
		private class SpotPage : Page
		{
			/// <summary>
			/// Every url gets the same two boxes, ebValue and ebUOM, whatever view is asked for.
			/// </summary>
			protected override Control LoadView(string url)
			{
				UserControl view = new UserControl();
				view.Controls.Add(new EditBox { ID = "ebValue" });
				view.Controls.Add(new EditBox { ID = "ebUOM" });
				return view;
			}
		}

		/// <summary>
		/// Asserts the session's navigation includes expectedView and returns the last applet of
		/// type T listed for the session.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Each call gives a new ViewerPage holding only gbWOInfo and its uccViewer container, so
		/// views loaded on an earlier page are absent from the next one.
		/// </summary>
		private static ViewerPage Serve(VisualApplet applet)
		{
			ViewerPage page = new ViewerPage();
			page.AttachApplet(applet);
			page.BeginServing();
			GroupBox info = new GroupBox { ID = "gbWOInfo" };
			info.Controls.Add(new UserControlContainer { ID = "uccViewer" });
			page.Controls.Add(info);
			return page;
		}

		[Fact]
		public void TabsCostsAndApprovals()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// The approval type is created first but attached to the activity only after the
				// work order is added, below.
				WOApprovalType type = db.ApprovalType("REVIEW", 1000m);
				ActivityDefinition act = db.Activity("POTHOLE");
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Elm" });
				// the activity needs approval from after the work order was added
				act.ApprovalType = type;
				WmDatabase.Ok(act.Update());
				// The labor is 2 hours at 30, total 60, and the material is 2 units at 14, total
				// 28. The cost summary must show these totals as "60" and "28".
				db.Add(new LaborCost { WorkOrder = wo, HoursWorked = 2, Rate = 30m, TotalCost = 60m, ChargeDateTime = new DateTime(2026, 12, 14) });
				db.Add(new MaterialCost { WorkOrder = wo, QuantityUsed = 2, Rate = 14m, TotalCost = 28m, ChargeDateTime = new DateTime(2026, 12, 14) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The lookup's result link opens the viewer; its page fills the viewer view and its tabs.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderLookupApplet", null));
					WorkOrderLookupApplet lookup = Launched<WorkOrderLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "gdSearch", DataMember = "WorkOrderCol" };
					grid.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", "WorkOrder.WorkOrderNumber") { Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet" });
					Page lookupPage = new Page();
					lookupPage.AttachApplet(lookup);
					lookupPage.BeginServing();
					lookupPage.Controls.Add(grid);
					grid.State.LastZoomColumn = "gcWorkOrderKey";
					lookup.VContext.SourceID = "gdSearch";
					WmDatabase.Ok(lookupPage.RunRule("OpenZoomApplet", wo.WorkOrderNumber));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					viewer.EndRequest(); // as the request that opened it ends
					ViewerPage page = Serve(viewer);
					// RunInitialLoad comes after Serve so the uccViewer container exists for the
					// viewer page view to load into.
					WmDatabase.Ok(viewer.RunInitialLoad());
					Assert.NotNull(page.Tabs);
					// Tab ids are read from the tab pane that the viewer page view placed, and
					// each of the four asserted ids must be among them.
					string[] tabs = page.Tabs.Pages.Cast<TabPage>().Select(p => p.ID).ToArray();
					Assert.Contains("tpgInformation", tabs);
					Assert.Contains("tpCosts", tabs);
					Assert.Contains("tpgApprovals", tabs);
					Assert.Contains("tpEstimatedCosts", tabs);

					// The cost summary tab shows the actual labor and material costs.
					viewer.VContext.SourceID = page.Tabs.ClientID;
					WmDatabase.Ok(page.RunRule("Swap_EstimatedCosts", "tpEstimatedCosts"));
					WmDatabase.Ok(page.RunRule("LoadCosts"));
					Assert.Equal("60", page.LaborTotal.Text);
					Assert.Equal("28", page.MaterialTotal.Text);

					// Save asks for the activity's approval: the approvals tab lists it and opens its review.
					page = Serve(viewer);
					WmDatabase.Ok(page.RunRule("UpdateRule"));
					WOApprovalLogCollection logs = new WOApprovalLogCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(logs.Load());
					foreach (IWOApprovalLog l in logs) { db.Track(l); }
					// Single fails unless saving added exactly one approval log, and that log's
					// approval type must be the one attached to the activity.
					IWOApprovalLog log = logs.Cast<IWOApprovalLog>().Single();
					Assert.Equal(type.WOApprovalTypeKey, log.ApprovalType.WOApprovalTypeKey);
					// OnUpdateApprovalLog is given the log's key. Launched then asserts navigation
					// to UpdateApprovalLog.aspx and finds an UpdateApprovalLogApplet in the
					// session.
					WmDatabase.Ok(page.RunRule("OnUpdateApprovalLog", log.WOApprovalLogKey));
					Launched<UpdateApprovalLogApplet>(session, "UpdateApprovalLog.aspx");
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void SpotInspectionRecordedFromTheViewer()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("INSPECT");
				// Spot inspections are allowed on the activity before the work order is added.
				act.AllowSpotInspections = true;
				WmDatabase.Ok(act.Update());
				// The type is an integer of length 4, and the value "12" entered below must be
				// stored under it.
				SpotInspectionType depth = db.Add(new SpotInspectionType { Code = db.Prefix + "DEPTH", Description = "Depth", FormatType = SpotInspectionFormatType.Integer, Length = 4 });
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Elm" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					viewer.EndRequest();

					// The spot inspections tab's Add opens the edit window; the code typed names the type.
					WmDatabase.Ok(Serve(viewer).RunRule("AddSpotInspectiontoWorkOrder"));
					HistoricalSpotInspectionEditApplet edit = Launched<HistoricalSpotInspectionEditApplet>(session, "HistoricalSpotInspectionEdit.aspx");
					edit.EndRequest();
					// The code and value are set on the entry component, and ebCode carries the
					// same code on the page the save rule runs on.
					IHistoricalSpotInspectionDetail entry = (IHistoricalSpotInspectionDetail)edit.CompList.GetByID("HistSpotInspection");
					entry.Code.Code = depth.Code;
					entry.Value = "12";
					Page page = new Page();
					page.AttachApplet(edit);
					page.BeginServing();
					page.Controls.Add(new TestField { ID = "ebCode", Value = depth.Code });
					WmDatabase.Ok(page.RunRule("OnSaveClose"));
					// Once the save has closed the window, the single stored detail must name the
					// DEPTH type by key and hold "12".
					Assert.True(edit.IsClosed);

					HistoricalSpotInspectionDetailCollection stored = new HistoricalSpotInspectionDetailCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.Load());
					foreach (IHistoricalSpotInspectionDetail d in stored) { db.Track(d); }
					IHistoricalSpotInspectionDetail saved = stored.Cast<IHistoricalSpotInspectionDetail>().Single();
					Assert.Equal(depth.SpotInspectionTypeKey, ((SpotInspectionType)saved.Code).SpotInspectionTypeKey);
					Assert.Equal("12", saved.Value);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>Opens the spot inspections tab's Add (or the row of key) and gives its edit window.</summary>
		private static HistoricalSpotInspectionEditApplet OpenSpotEdit(TestSession session, WorkOrder wo, int key)
		{
			WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
			WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
			viewer.EndRequest();
			// A key of 0 runs AddSpotInspectiontoWorkOrder for a new entry; any other key runs
			// UpdateHistorySpotInspection with that key to open the stored row. Either way,
			// HistoricalSpotInspectionEdit.aspx must be launched.
			WmDatabase.Ok(key == 0 ? Serve(viewer).RunRule("AddSpotInspectiontoWorkOrder") : Serve(viewer).RunRule("UpdateHistorySpotInspection", key));
			HistoricalSpotInspectionEditApplet edit = Launched<HistoricalSpotInspectionEditApplet>(session, "HistoricalSpotInspectionEdit.aspx");
			edit.EndRequest();
			return edit;
		}

		/// <summary>
		/// Builds the page the save rule runs on, with ebCode holding code; passing null gives a
		/// code box with no value.
		/// </summary>
		private static Page SpotSave(HistoricalSpotInspectionEditApplet edit, object code)
		{
			Page page = new Page();
			page.AttachApplet(edit);
			page.BeginServing();
			page.Controls.Add(new TestField { ID = "ebCode", Value = code });
			return page;
		}

		[Fact]
		public void SpotInspectionWithABlankCodeIsRefused()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("INSPECT");
				act.AllowSpotInspections = true;
				WmDatabase.Ok(act.Update());
				db.Add(new SpotInspectionType { Code = db.Prefix + "DEPTH", Description = "Depth", FormatType = SpotInspectionFormatType.Decimal, Length = 6, Decimals = 2 });
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Elm" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Only a value is set below: the entry gets no code, and ebCode is null.
					HistoricalSpotInspectionEditApplet edit = OpenSpotEdit(session, wo, 0);
					((IHistoricalSpotInspectionDetail)edit.CompList.GetByID("HistSpotInspection")).Value = "12";
					// The rule itself succeeds, but the window must stay open and no row may be
					// stored.
					WmDatabase.Ok(SpotSave(edit, null).RunRule("OnSaveClose"));
					Assert.False(edit.IsClosed);
					HistoricalSpotInspectionDetailCollection stored = new HistoricalSpotInspectionDetailCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.Load());
					foreach (IHistoricalSpotInspectionDetail d in stored) { db.Track(d); }
					Assert.Empty(stored);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void DecimalSpotInspectionOpensRoundedToItsDecimals()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("INSPECT");
				act.AllowSpotInspections = true;
				WmDatabase.Ok(act.Update());
				SpotInspectionType depth = db.Add(new SpotInspectionType { Code = db.Prefix + "DEPTH", Description = "Depth", FormatType = SpotInspectionFormatType.Decimal, Length = 6, Decimals = 3 });
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Elm" });
				// The old value has three decimals, as the type allowed when the value was stored.
				HistoricalSpotInspectionDetail old = db.Add(new HistoricalSpotInspectionDetail { WorkOrder = wo, Code = depth, Value = "12.341" });
				// the type is set to two decimals after the value was stored
				depth.Length = 5;
				depth.Decimals = 2;
				WmDatabase.Ok(depth.Update());
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The stored value opens rounded to the type's decimals, not cut to its whole digits.
					HistoricalSpotInspectionEditApplet edit = OpenSpotEdit(session, wo, old.SpotInspectionKey);
					// SpotPage makes any view loaded during RunInitialLoad carry ebValue and ebUOM
					// boxes, and informationContainer is the container added for it.
					SpotPage page = new SpotPage();
					page.AttachApplet(edit);
					page.BeginServing();
					page.Controls.Add(new UserControlContainer { ID = "informationContainer" });
					WmDatabase.Ok(edit.RunInitialLoad());
					// "12.341" at two decimals rounds to "12.34", because the third decimal, 1,
					// rounds down.
					Assert.Equal("12.34", ((IHistoricalSpotInspectionDetail)edit.CompList.GetByID("HistSpotInspection")).Value);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void DecimalSpotInspectionNeedsItsDecimals()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("INSPECT");
				act.AllowSpotInspections = true;
				WmDatabase.Ok(act.Update());
				SpotInspectionType depth = db.Add(new SpotInspectionType { Code = db.Prefix + "DEPTH", Description = "Depth", FormatType = SpotInspectionFormatType.Decimal, Length = 5, Decimals = 2 });
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Elm" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// A new value without its decimals is refused; with them it is stored.
					foreach (string value in new[] { "12", "12.50" })
					{
						// Each pass opens a new viewer and edit window in the same session, so the
						// refused "12" leaves no open window for the "12.50" pass.
						HistoricalSpotInspectionEditApplet edit = OpenSpotEdit(session, wo, 0);
						IHistoricalSpotInspectionDetail entry = (IHistoricalSpotInspectionDetail)edit.CompList.GetByID("HistSpotInspection");
						entry.Code.Code = depth.Code;
						entry.Value = value;
						WmDatabase.Ok(SpotSave(edit, depth.Code).RunRule("OnSaveClose"));
						// With Decimals 2 the window closes only for "12.50". "12" lacks its
						// decimals and is refused, so IsClosed must be false for it.
						Assert.Equal(value == "12.50", edit.IsClosed);
					}
					HistoricalSpotInspectionDetailCollection stored = new HistoricalSpotInspectionDetailCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.Load());
					foreach (IHistoricalSpotInspectionDetail d in stored) { db.Track(d); }
					// Single proves the refused "12" was never stored; only "12.50" is.
					Assert.Equal("12.50", stored.Cast<IHistoricalSpotInspectionDetail>().Single().Value);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
