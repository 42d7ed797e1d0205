using System;
using System.Data;
using System.Linq;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Group projects through its applets as the start page, the launcher and the pages
	/// join them: the wizard (required description, an existing work order added through the
	/// work order lookup, save), the lookup finding the project, its viewer attaching a second
	/// work order and detaching the first; the wizard from an activity (one work order for each
	/// asset picked in the asset lookup); two costs spread over the project's work orders by the
	/// length of their assets through the distribution summary; a work order deleted in the
	/// viewer leaving its grid at once.
	/// </summary>
	public class GroupProjectJobTests
	{
		/// <summary>
		/// Fails unless the view appears in what TakeNavigation returns for the session. It then
		/// returns the last applet of type T in the session's store, so when a type has been
		/// launched twice the newer one is taken.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Each call makes a new page for the applet. The controls are added only after
		/// BeginServing, and these are what the rule then run on the page reads. Callers that need
		/// the same grid across several rules pass the same GridState to each new page.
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
		/// The key column reads dataField, so SelectRowByKey and DeleteRow on this state take a
		/// work order number. MultiSelect lets the cost test select two rows of the same grid
		/// before distributing.
		/// </summary>
		private static GridState WorkOrderGrid(string id, string dataField)
		{
			GridState gs = new GridState(id);
			gs.Columns.Add(new GridColumn("gcWorkOrderKey", "Work Order #", dataField));
			gs.KeyColumn = "gcWorkOrderKey";
			gs.MultiSelect = true;
			return gs;
		}

		/// <summary>Searches the group project work order lookup for the test's orders and returns the one picked.</summary>
		private static void PickInLookup(WmDatabase db, GroupProjectWorkOrderLookupApplet lookup, int workOrderNumber)
		{
			// Here the key column reads WorkOrder.WorkOrderNumber on the rows of the lookup's
			// WorkOrderCol collection, which is bound below once the search has filled it.
			GridState gs = WorkOrderGrid("gdSearch", "WorkOrder.WorkOrderNumber");
			System.Collections.Generic.List<System.Web.UI.Control> fields = new System.Collections.Generic.List<System.Web.UI.Control>();
			// Every test order's Location starts with db.Prefix, so this filter confines the
			// search to rows this test created.
			fields.Add(new EditBox { ID = "ebLocation", PropertyName = "Location", Text = db.Prefix });
			fields.Add(new TestField { ID = "gdSearch", Value = gs });
			// Each date filter drop-down is posted with the same value, "BOTH".
			foreach (string ddb in new[] { "ddbAssigned", "ddbInitiated", "ddbScheduled", "ddbStarted", "ddbDue", "ddbCompleted" })
			{
				fields.Add(new TestField { ID = ddb, Value = "BOTH" });
			}
			Page form = Serve(lookup, fields.ToArray());
			WmDatabase.Ok(form.RunRule("PerformSearch"));
			// Binding has to follow PerformSearch, because the grid state takes its rows from the
			// collection as the search left it. SelectRowByKey then finds the order among those
			// rows.
			gs.BindSource(lookup.CompList.GetByID("WorkOrderCol"));
			WmDatabase.Ok(gs.SelectRowByKey(workOrderNumber, true));
			// The selection goes back to whichever applet opened the lookup. Callers then assert
			// the navigation back to the wizard or the viewer.
			WmDatabase.Ok(form.RunRule("OnSelectWorkOrders"));
		}

		private static int GroupOf(int workOrderNumber)
		{
			// A new WorkOrder loaded by key reflects the stored row, not the instances the test
			// holds. Attach and detach are checked this way.
			WorkOrder stored = new WorkOrder { WorkOrderNumber = workOrderNumber };
			WmDatabase.Ok(stored.LoadByKey());
			return stored.GroupProject.GroupProjectKey;
		}

		[Fact]
		public void CreateWithExistingOrderFindAttachAndDetach()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("GP");
				// Two orders of one activity, with Locations db.Prefix + "0" and db.Prefix + "1",
				// so the lookup's location filter finds both.
				WorkOrder[] orders = Enumerable.Range(0, 2)
					.Select(i => db.Add(new WorkOrder { Activity = act, Location = db.Prefix + i })).ToArray();
				string name = db.Prefix + "Resurfacing";
				TestSession session = new TestSession();
				// From here the applets run as wmadmin. The finally block signs in null so no user
				// stays signed in after the test.
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> wizard; the empty description is refused.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectCreatorApplet", null));
					GroupProjectCreatorApplet create = Launched<GroupProjectCreatorApplet>(session, "GroupProject/CreateGroupProject.aspx");
					// A required box posted empty. ValidateControls(false) returns the client IDs
					// of the controls that fail, and this one must be among them.
					EditBox description = new EditBox { ID = "ebProjectDescription", Required = true, LabelCaption = "Description", Text = "" };
					Assert.Contains(description.ClientID, Serve(create, description).ValidateControls(false));

					// An existing order added through the lookup, then saved.
					IGroupProject gp = (IGroupProject)create.CompList.GetByID("GroupProject");
					gp.ProjectDescription = name;
					// In the wizard the key column reads WorkOrderNumber straight off the rows,
					// unlike the lookup's grid.
					GridState wizardGrid = WorkOrderGrid("gridActivitiesAndAssets", "WorkOrderNumber");
					// AddExistingWORule opens the work order lookup. The next line expects it at
					// Host.aspx and picks orders[0] in it.
					WmDatabase.Ok(Serve(create, new TestField { ID = "gridActivitiesAndAssets", Value = wizardGrid }).RunRule("AddExistingWORule"));
					PickInLookup(db, Launched<GroupProjectWorkOrderLookupApplet>(session, "Host.aspx"), orders[0].WorkOrderNumber);
					Assert.Contains("GroupProject/CreateGroupProject.aspx", AppletStore.TakeNavigation(session));
					// The pick has already reached the wizard's GroupWorkOrders list, before
					// anything is saved.
					Assert.Equal(1, ((IWorkOrderCollection)create.CompList.GetByID("GroupWorkOrders")).Count);
					// The same grid state is posted again with the save. The saved page is then
					// expected in the navigation.
					WmDatabase.Ok(Serve(create, new TestField { ID = "gridActivitiesAndAssets", Value = wizardGrid }).RunRule("OnSaveButton"));
					Assert.Contains("GroupProject/CreateGroupProjectSaved.aspx", AppletStore.TakeNavigation(session));
					// The saved project is registered with the scope, like the costs Tracked
					// loads, so the scope can remove it.
					db.Track(gp);
					Assert.True(gp.GroupProjectKey > 1);
					// The stored order now belongs to the saved project.
					Assert.Equal(gp.GroupProjectKey, GroupOf(orders[0].WorkOrderNumber));

					// Start page -> lookup: the description finds the project, its link opens the viewer.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectLookupApplet", null));
					GroupProjectLookupApplet lookup = Launched<GroupProjectLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "Grid1", DataMember = "GroupProjectColl" };
					// Zoom names the applet a click in this column opens. OpenZoomApplet below
					// relies on it.
					grid.Columns.Add(new GridColumn("gcProjectKey", "Group Project #", "GroupProjectKey") { Zoom = "Welririx.WorkManagement.GroupProjectViewerApplet" });
					// The project number search box is posted empty, so only the description,
					// which is unique through db.Prefix, narrows the search.
					Page lookupPage = Serve(lookup, new EditBox { ID = "SearchEdit_ebGroupProjectKey", Text = "" }, new EditBox { ID = "ebDescription", PropertyName = "ProjectDescription", DataMember = "GroupProjectColl", Text = name }, grid);
					WmDatabase.Ok(lookupPage.RunRule("PerformSearch"));
					IGroupProject hit = ((IGroupProjectCollection)lookup.CompList.GetByID("GroupProjectColl")).Cast<IGroupProject>().Single();
					Assert.Equal(gp.GroupProjectKey, hit.GroupProjectKey);
					// LastZoomColumn and SourceID name the grid and column the clicked link came
					// from. The rule is passed the project key of the clicked row.
					grid.State.LastZoomColumn = "gcProjectKey";
					lookup.VContext.SourceID = "Grid1";
					WmDatabase.Ok(lookupPage.RunRule("OpenZoomApplet", hit.GroupProjectKey));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");

					// The viewer attaches the second order through the lookup and detaches the first.
					GridState woGrid = WorkOrderGrid("gdSearch", "WorkOrderNumber");
					// A factory rather than one page. Each rule gets a fresh page, but all of them
					// post the same woGrid, so the selection made at the detach step is what
					// DetachWORule reads.
					Func<Page> viewerPage = () => Serve(viewer, new EditBox { ID = "ebWorkOrderStatus", Text = "" }, new TestField { ID = "gdSearch", Value = woGrid });
					// AddExistWORule is the viewer's rule name, not the wizard's
					// AddExistingWORule.
					WmDatabase.Ok(viewerPage().RunRule("AddExistWORule"));
					PickInLookup(db, Launched<GroupProjectWorkOrderLookupApplet>(session, "Host.aspx"), orders[1].WorkOrderNumber);
					Assert.Contains("GroupProject/GroupProjectViewer.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal(gp.GroupProjectKey, GroupOf(orders[1].WorkOrderNumber));
					IWorkOrderCollection listed = (IWorkOrderCollection)viewer.CompList.GetByID("WorkOrders");
					// The viewer's WorkOrders collection already lists both orders, the first from
					// the wizard's save and the second from this attach.
					Assert.Equal(2, listed.Count);

					// The grid is bound to the viewer's own collection so that the row selected by
					// orders[0]'s number is the one the rule detaches.
					woGrid.BindSource(listed);
					WmDatabase.Ok(woGrid.SelectRowByKey(orders[0].WorkOrderNumber, true));
					WmDatabase.Ok(viewerPage().RunRule("DetachWORule"));
					// Only the change is checked: the first order no longer points at this
					// project.
					Assert.NotEqual(gp.GroupProjectKey, GroupOf(orders[0].WorkOrderNumber));
					// The viewer's list drops the detached order and keeps only orders[1].
					Assert.Equal(new[] { orders[1].WorkOrderNumber }, ((IWorkOrderCollection)viewer.CompList.GetByID("WorkOrders")).Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).ToArray());
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>An agency-defined asset of the type with its length, saved.</summary>
		private static Asset Culvert(WmDatabase db, AssetType type, string id, double length)
		{
			// The Asset and its AgencyDefinedAsset share AssetKey and ID. The length, in FT, is
			// what the distribution by length reads later.
			Asset asset = db.Add(new Asset { ID = db.Prefix + id, AssetType = type });
			db.Add(new AgencyDefinedAsset { AssetKey = asset.AssetKey, ID = asset.ID, AssetType = type, Length = length, LengthUOM = "FT" });
			return asset;
		}

		private static AssetType CulvertType(WmDatabase db)
		{
			// The type number is drawn from 50000 to 89999, and the description carries db.Prefix.
			return db.Add(new AssetType { AssetType = 50000 + new Random().Next(40000), Description = db.Prefix + "Culvert", IsSystem = false });
		}

		[Fact]
		public void WizardFromAnActivityMakesAWorkOrderForEachAssetPicked()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("CULV");
				AssetType type = CulvertType(db);
				// Lengths 30 and 10 ft, the 3 to 1 split the cost test relies on.
				Asset[] assets = { Culvert(db, type, "C1", 30), Culvert(db, type, "C2", 10) };
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectCreatorApplet", null));
					GroupProjectCreatorApplet create = Launched<GroupProjectCreatorApplet>(session, "GroupProject/CreateGroupProject.aspx");
					IGroupProject gp = (IGroupProject)create.CompList.GetByID("GroupProject");
					gp.ProjectDescription = db.Prefix + "Culverts";

					// "Add Activities and Assets": the activity typed, its assets picked in the asset lookup.
					WmDatabase.Ok(Serve(create).RunRule("AddActivitiesAndAssetsRule"));
					Assert.Contains("GroupProject/CreateGroupActivityAssets.aspx", AppletStore.TakeNavigation(session));
					((IWorkOrder)create.CompList.GetByID("WorkOrder")).Activity.ActivityCode = act.ActivityCode;
					WmDatabase.Ok(Serve(create).RunRule("SelectAssetsPopup"));
					AssetLookupApplet lookup = Launched<AssetLookupApplet>(session, "Host.aspx");
					Grid found = new Grid { ID = "gdResults" };
					// Filtering by db.Prefix finds both culverts. Each is then selected in the
					// results grid by its AssetKey.
					Page lookupPage = Serve(lookup, new EditBox { ID = "ebFilter", Text = db.Prefix }, found);
					WmDatabase.Ok(lookupPage.RunRule("Search"));
					foreach (Asset a in assets) { WmDatabase.Ok(found.State.SelectRowByKey(a.AssetKey, true)); }
					WmDatabase.Ok(lookupPage.RunRule("Select"));
					Assert.Contains("GroupProject/CreateGroupActivityAssets.aspx", AppletStore.TakeNavigation(session));
					// Select hands both picked assets back to the wizard's SelectedAssets
					// collection.
					IAssetGroupItemCollection picked = (IAssetGroupItemCollection)create.CompList.GetByID("SelectedAssets");
					Assert.Equal(2, picked.Count);

					// "Create Work Orders" makes one per asset and shows the wizard's list again.
					GridState assetGrid = new GridState("gridGroupAssets");
					// The asset grid posted with the create rule is bound to the picked
					// collection, so its rows are the two assets.
					assetGrid.BindSource(picked);
					EditBox activity = new EditBox { ID = "ebActivityCode", Required = true, LabelCaption = "Activity", Text = act.ActivityCode };
					// The activity box is required and posted with the activity's code. With the
					// two assets, this yields two work orders in GroupWorkOrders.
					WmDatabase.Ok(Serve(create, activity, new TestField { ID = "gridGroupAssets", Value = assetGrid }).RunRule("OnSelectActivityAndAssets"));
					Assert.Contains("GroupProject/CreateGroupProject.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal(2, ((IWorkOrderCollection)create.CompList.GetByID("GroupWorkOrders")).Count);

					// Save: the project and its two new work orders are stored.
					GridState list = new GridState("gridActivitiesAndAssets");
					WmDatabase.Ok(Serve(create, new TestField { ID = "gridActivitiesAndAssets", Value = list }).RunRule("OnSaveButton"));
					Assert.Contains("GroupProject/CreateGroupProjectSaved.aspx", AppletStore.TakeNavigation(session));
					// The project's orders are loaded back by its key and each is registered with
					// the scope.
					WorkOrderCollection made = new WorkOrderCollection { GroupProject = gp.GroupProjectKey };
					WmDatabase.Ok(made.Load());
					foreach (IWorkOrder wo in made) { db.Track(wo); }
					db.Track(gp);
					Assert.True(gp.GroupProjectKey > 1);
					// Both sides are sorted, because the order in which the collection loads is
					// not fixed. Each asset must get exactly one order.
					Assert.Equal(assets.Select(a => a.AssetKey).OrderBy(k => k), made.Cast<IWorkOrder>().Select(w => w.Asset.AssetKey).OrderBy(k => k));
					Assert.All(made.Cast<IWorkOrder>(), w => Assert.Equal(act.ActivityDefinitionKey, w.Activity.ActivityDefinitionKey));
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void TwoCostsAreSpreadOverTheWorkOrdersByTheLengthOfTheirAssets()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("CULV");
				AssetType type = CulvertType(db);
				GroupProject gp = db.Add(new GroupProject { ProjectDescription = db.Prefix + "Culverts" });
				// One work order per culvert in the project, in array order C1 (30 ft) then C2 (10
				// ft). The per-order sums below keep that order.
				WorkOrder[] orders = new[] { Culvert(db, type, "C1", 30), Culvert(db, type, "C2", 10) }
					.Select(a => db.Add(new WorkOrder { Activity = act, Asset = a, AssetType = type, GroupProject = gp })).ToArray();
				Welririx.Resources.ExtraItem cone = db.Add(new Welririx.Resources.ExtraItem { Code = db.Prefix + "CONE" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The viewer's costs tab and its Add open the resource usage screen of the project.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectViewerApplet", gp.GroupProjectKey.ToString()));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");
					// Swap_Usage with tpgUsage loads the costs tab into uccCostsGrid, and the
					// tab's applet is taken straight from the store. EventAddCost then navigates
					// to the add screen.
					WmDatabase.Ok(Serve(viewer, new UserControlContainer { ID = "uccCostsGrid" }).RunRule("Swap_Usage", "tpgUsage"));
					GroupProjectCostsApplet costsTab = AppletStore.All(session).OfType<GroupProjectCostsApplet>().Last();
					WmDatabase.Ok(Serve(costsTab).RunRule("EventAddCost"));
					GroupProjectCostsAddApplet add = Launched<GroupProjectCostsAddApplet>(session, "GroupProject/GroupProjectCostsAdd.aspx");
					add.EndRequest();

					// Labor: 4 h at 25; an extra item: 10 at the rate of the charge, 25.
					IGroupProjectLaborCost charge = (IGroupProjectLaborCost)add.CompList.GetByID("persist");
					IGroupProjectLaborCost times = (IGroupProjectLaborCost)add.CompList.GetByID("persist2");
					charge.ChargeDateTime = new DateTime(2026, 12, 14);
					times.ChargeDateTime = new DateTime(2026, 12, 14, 8, 0, 0);
					times.ChargeDateTimeEnd = new DateTime(2026, 12, 14, 12, 0, 0);
					charge.Rate = 25m;
					IGroupProjectLaborCost labor = (IGroupProjectLaborCost)add.CompList.GetByID("GroupProjectLaborCost");
					labor.Employee.EmployeeID = "WMADMIN";
					labor.HoursWorked = 4;
					// RuleAddResource adds the cost whose type the drop-down posts. The same
					// drop-down is posted again with ExtraItem for the second add.
					DropDownBox costType = new DropDownBox { ID = "DropDownBoxCostType" };
					costType.AddItem("Labor", "Labor");
					costType.AddItem("Extra Items", "ExtraItem");
					costType.SelectedValue = "Labor";
					WmDatabase.Ok(Serve(add, costType).RunRule("RuleAddResource"));
					IGroupProjectExtraItemCost extra = (IGroupProjectExtraItemCost)add.CompList.GetByID("GroupProjectExtraItemCost");
					extra.ExtraItem.Code = cone.Code;
					extra.HoursUsed = 10;
					costType.SelectedValue = "ExtraItem";
					WmDatabase.Ok(Serve(add, costType).RunRule("RuleAddResource"));
					DataSet summary;
					// The summary has one row per cost. Labor is 4 h × 25 = 100 and the extra item
					// is 10 × 25 = 250, checked largest first.
					WmDatabase.Ok(gp.SummarizeCosts(out summary, "No Checks"));
					Assert.Equal(new[] { 250m, 100m }, summary.Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToDecimal(r["gcTotalCost"])).OrderByDescending(c => c));
					// Finishing returns to the viewer with both costs still on the project.
					WmDatabase.Ok(Serve(add).RunRule("DefaultFinishRule"));
					Assert.Contains("GroupProject/GroupProjectViewer.aspx", AppletStore.TakeNavigation(session));

					// Both work orders selected, "Distribute costs by length": the summary shows 30 and 10 ft.
					GridState grid = WorkOrderGrid("gdSearch", "WorkOrderNumber");
					// Grid rows come from the viewer's WorkOrders so that both orders can be
					// selected by number.
					grid.BindSource(viewer.CompList.GetByID("WorkOrders"));
					foreach (WorkOrder wo in orders) { WmDatabase.Ok(grid.SelectRowByKey(wo.WorkOrderNumber, true)); }
					// The length rule opens the distribution summary, and OnClickSaveRule there
					// applies it.
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gdSearch", Value = grid }).RunRule("DistributeCostWOByLengthRule"));
					DistributionSummaryApplet distribution = Launched<DistributionSummaryApplet>(session, "GroupProject/DistributionSummary.aspx");
					WmDatabase.Ok(Serve(distribution).RunRule("OnClickSaveRule"));

					// OK moves the costs onto the work orders, 3 to 1, and off the project.
					decimal[] labors = orders.Select(wo => Tracked<LaborCostCollection, ILaborCost>(db, new LaborCostCollection { WorkOrder = wo.WorkOrderNumber }).Sum(c => c.TotalCost)).ToArray();
					decimal[] extras = orders.Select(wo => Tracked<ExtraItemCostCollection, IExtraItemCost>(db, new ExtraItemCostCollection { WorkOrder = wo.WorkOrderNumber }).Sum(c => c.TotalCost)).ToArray();
					Assert.Equal(new[] { 75m, 25m }, labors);
					Assert.Equal(new[] { 187.5m, 62.5m }, extras);
					// After distribution no resource usage is left on the project itself.
					Assert.False(gp.HasResourceUsage());
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void AWorkOrderDeletedInTheViewerLeavesItsGridAtOnce()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("CULV");
				GroupProject gp = db.Add(new GroupProject { ProjectDescription = db.Prefix + "Culverts" });
				WorkOrder kept = db.Add(new WorkOrder { Activity = act, GroupProject = gp });
				// This order is created with its own Add rather than db.Add. The test deletes it
				// through the viewer.
				WorkOrder gone = new WorkOrder { Activity = act, GroupProject = gp };
				WmDatabase.Ok(gone.Add());
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectViewerApplet", gp.GroupProjectKey.ToString()));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");
					IWorkOrderCollection listed = (IWorkOrderCollection)viewer.CompList.GetByID("WorkOrders");
					GridState grid = WorkOrderGrid("gdSearch", "WorkOrderNumber");
					grid.BindSource(listed);
					// The grid is bound to the viewer's collection, so the selection sent with
					// DeleteWORule is the order to delete.
					WmDatabase.Ok(grid.SelectRowByKey(gone.WorkOrderNumber, true));

					// Delete selected, OK in the confirmation: the order is deleted and the grid's rows no longer list it.
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gdSearch", Value = grid }).RunRule("DeleteWORule"));
					GroupProjectWorkOrderDeleteConfirmApplet confirm = Launched<GroupProjectWorkOrderDeleteConfirmApplet>(session, "GroupProject/DeleteWorkOrderConfirm.aspx");
					WmDatabase.Ok(Serve(confirm).RunRule("ConfirmDeleteWorkOrders"));
					// The stored row is gone: loading it by key reports no data found.
					Assert.True(new WorkOrder { WorkOrderNumber = gone.WorkOrderNumber }.LoadByKey().IsNoDataFound);
					// The check is on the posted grid state itself, not only the collection. Its
					// rows keep only the kept order, with no reload.
					Assert.Equal(new object[] { kept.WorkOrderNumber }, grid.Rows.Cast<GridState.GridRow>().Select(r => r.Cells["gcWorkOrderKey"].Value).ToArray());
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void FleetUsageOfAUnitTypedAfterTheLookupIsChargedAtThatUnitsTypeAndClearsTheDefaultedEndDate()
		{
			using (WmDatabase db = new WmDatabase())
			{
				GroupProject gp = db.Add(new GroupProject { ProjectDescription = db.Prefix + "Fleet" });
				// Two equipment types with different rates. The picked unit is a loader and the
				// typed unit a grader.
				Welririx.AssetManagement.Fleet.FleetEquipmentType loader = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipmentType { Code = db.Prefix + "LD", Rate = 40m });
				Welririx.AssetManagement.Fleet.FleetEquipmentType grader = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipmentType { Code = db.Prefix + "GR", Rate = 90m });
				Welririx.AssetManagement.Fleet.FleetEquipment picked = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipment { ID = db.Prefix + "U1", UnitType = loader });
				Welririx.AssetManagement.Fleet.FleetEquipment typed = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipment { ID = db.Prefix + "U2", UnitType = grader });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectViewerApplet", gp.GroupProjectKey.ToString()));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");
					WmDatabase.Ok(Serve(viewer, new UserControlContainer { ID = "uccCostsGrid" }).RunRule("Swap_Usage", "tpgUsage"));
					GroupProjectCostsApplet costsTab = AppletStore.All(session).OfType<GroupProjectCostsApplet>().Last();
					WmDatabase.Ok(Serve(costsTab).RunRule("EventAddCost"));
					GroupProjectCostsAddApplet add = Launched<GroupProjectCostsAddApplet>(session, "GroupProject/GroupProjectCostsAdd.aspx");
					add.EndRequest();

					// The first unit picked in the lookup, then the second unit's ID typed over it; no end date.
					WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupCloseFleetEQ", WorkOrderCostsJobTests.UnitLookup(picked.AssetKey)));
					IGroupProjectFleetEquipmentCost fleet = (IGroupProjectFleetEquipmentCost)add.CompList.GetByID("GroupProjectFleetEquipmentCost");
					Assert.Equal(loader.Code, fleet.EquipmentType.Code);
					IGroupProjectLaborCost charge = (IGroupProjectLaborCost)add.CompList.GetByID("persist");
					charge.ChargeDateTime = new DateTime(2026, 12, 14);
					fleet.QuantityUsed = 3;
					DropDownBox costType = new DropDownBox { ID = "DropDownBoxCostType" };
					costType.AddItem("Fleet Equipment", "FleetEquipment");
					costType.SelectedValue = "FleetEquipment";
					// The unit ID box is posted with the grader unit's ID together with the add,
					// typed over the unit the lookup filled in.
					WmDatabase.Ok(Serve(add, costType, new EditBox { ID = "AssetControl_FEQ_SearchEdit_ebID", Text = typed.ID }).RunRule("RuleAddResource"));

					// Exactly one fleet cost is stored for the project, and it is registered with
					// the scope.
					IGroupProjectFleetEquipmentCost saved = Tracked<GroupProjectFleetEquipmentCostCollection, IGroupProjectFleetEquipmentCost>(db, new GroupProjectFleetEquipmentCostCollection { GroupProject = gp.GroupProjectKey }).Single();
					Assert.Equal(typed.AssetKey, saved.EquipmentUnit.AssetKey);
					Assert.Equal(grader.Code, saved.EquipmentType.Code);
					// No end time was set, and the charge's end stays DateTime.MinValue after the
					// add.
					Assert.Equal(DateTime.MinValue, charge.ChargeDateTimeEnd);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void AVehiclePickedInTheLookupAfterATypeWasTypedTakesItsOwnType()
		{
			using (WmDatabase db = new WmDatabase())
			{
				GroupProject gp = db.Add(new GroupProject { ProjectDescription = db.Prefix + "Fleet" });
				Welririx.AssetManagement.Fleet.VehicleType van = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "VAN", Rate = 20m });
				Welririx.AssetManagement.Fleet.VehicleType dump = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "DUMP", Rate = 70m });
				Welririx.AssetManagement.Fleet.Vehicle truck = db.Add(new Welririx.AssetManagement.Fleet.Vehicle { ID = db.Prefix + "V1", UnitType = dump });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectViewerApplet", gp.GroupProjectKey.ToString()));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");
					WmDatabase.Ok(Serve(viewer, new UserControlContainer { ID = "uccCostsGrid" }).RunRule("Swap_Usage", "tpgUsage"));
					GroupProjectCostsApplet costsTab = AppletStore.All(session).OfType<GroupProjectCostsApplet>().Last();
					WmDatabase.Ok(Serve(costsTab).RunRule("EventAddCost"));
					GroupProjectCostsAddApplet add = Launched<GroupProjectCostsAddApplet>(session, "GroupProject/GroupProjectCostsAdd.aspx");
					add.EndRequest();

					// The van type typed and shown, then a dump truck picked in the lookup: the cost takes the truck's type.
					IGroupProjectVehicleCost cost = (IGroupProjectVehicleCost)add.CompList.GetByID("GroupProjectVehicleCost");
					// Typing the van code resolves the type, whose rate 20 is checked before the
					// lookup is used.
					cost.VehicleType.Code = van.Code;
					Assert.Equal(20m, cost.VehicleType.Rate);
					// Closing the vehicle popup with the truck's key replaces the typed van type
					// with the truck's dump type and its rate of 70.
					WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupCloseVeh", WorkOrderCostsJobTests.UnitLookup(truck.AssetKey)));
					Assert.Equal(dump.Code, cost.VehicleType.Code);
					Assert.Equal(70m, cost.VehicleType.Rate);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ASecondVehiclePickedInTheLookupTakesItsOwnTypeAndUsage()
		{
			using (WmDatabase db = new WmDatabase())
			{
				GroupProject gp = db.Add(new GroupProject { ProjectDescription = db.Prefix + "Fleet" });
				Welririx.AssetManagement.Fleet.VehicleType van = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "VAN", Rate = 20m });
				Welririx.AssetManagement.Fleet.VehicleType dump = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "DUMP", Rate = 70m });
				// The two vehicles differ in type and in TotalUsage (100 and 250), so the test can
				// tell whose values the cost ends up with.
				Welririx.AssetManagement.Fleet.Vehicle first = db.Add(new Welririx.AssetManagement.Fleet.Vehicle { ID = db.Prefix + "V1", UnitType = van, TotalUsage = 100 });
				Welririx.AssetManagement.Fleet.Vehicle second = db.Add(new Welririx.AssetManagement.Fleet.Vehicle { ID = db.Prefix + "V2", UnitType = dump, TotalUsage = 250 });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectViewerApplet", gp.GroupProjectKey.ToString()));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");
					WmDatabase.Ok(Serve(viewer, new UserControlContainer { ID = "uccCostsGrid" }).RunRule("Swap_Usage", "tpgUsage"));
					GroupProjectCostsApplet costsTab = AppletStore.All(session).OfType<GroupProjectCostsApplet>().Last();
					WmDatabase.Ok(Serve(costsTab).RunRule("EventAddCost"));
					GroupProjectCostsAddApplet add = Launched<GroupProjectCostsAddApplet>(session, "GroupProject/GroupProjectCostsAdd.aspx");
					add.EndRequest();

					// The van picked in the lookup, then the dump truck: the cost takes the truck's type and usage.
					IGroupProjectVehicleCost cost = (IGroupProjectVehicleCost)add.CompList.GetByID("GroupProjectVehicleCost");
					// Both vehicles are picked in turn through the popup, the dump truck last.
					foreach (Welririx.AssetManagement.Fleet.Vehicle unit in new[] { first, second })
					{
						WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupCloseVeh", WorkOrderCostsJobTests.UnitLookup(unit.AssetKey)));
					}
					Assert.Equal(dump.Code, cost.VehicleType.Code);
					Assert.Equal(70m, cost.VehicleType.Rate);
					// The usage carried onto the persist component is the second vehicle's
					// TotalUsage, 250.
					Assert.Equal(250d, ((IGroupProjectLaborCost)add.CompList.GetByID("persist")).HoursWorked);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void AProfessionalUsageRowWhoseChargeToIsEmptiedIsRefusedAtThatCell()
		{
			using (WmDatabase db = new WmDatabase())
			{
				GroupProject gp = db.Add(new GroupProject { ProjectDescription = db.Prefix + "Survey" });
				// A stored professional (contractor) cost of 2 hours with both charge dates set,
				// which the grid below binds to.
				GroupProjectContractorCost saved = db.Add(new GroupProjectContractorCost { GroupProject = gp, HoursWorked = 2, ChargeDateTime = new DateTime(2026, 12, 14), ChargeDateTimeEnd = new DateTime(2026, 12, 14) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectViewerApplet", gp.GroupProjectKey.ToString()));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");
					WmDatabase.Ok(Serve(viewer, new UserControlContainer { ID = "uccCostsGrid" }).RunRule("Swap_Usage", "tpgUsage"));
					GroupProjectCostsApplet costsTab = AppletStore.All(session).OfType<GroupProjectCostsApplet>().Last();
					WmDatabase.Ok(Serve(costsTab).RunRule("EventAddCost"));
					GroupProjectCostsAddApplet add = Launched<GroupProjectCostsAddApplet>(session, "GroupProject/GroupProjectCostsAdd.aspx");
					add.EndRequest();

					// The row's charge-to cell emptied on the page.
					GridState grid = new GridState("gridProfessionalUsage");
					// Each pair maps a grid column ID to the cost property it shows. The key
					// column then identifies rows by CostKey.
					foreach (string[] c in new[] { new[] { "gcCostKey", "CostKey" }, new[] { "gcUsage", "HoursWorked" }, new[] { "gcChargeFrom", "ChargeDateTime" }, new[] { "gcChargeTo", "ChargeDateTimeEnd" }, new[] { "gcRate", "Rate" } })
					{
						grid.Columns.Add(new GridColumn(c[0], c[0], c[1]));
					}
					grid.KeyColumn = "gcCostKey";
					grid.BindSource(gp.GroupProjectContractorCosts);
					// Only the charge-to cell of the saved cost's row is posted, and it is posted
					// empty.
					WmDatabase.Ok(grid.SetPostedCellValue(saved.CostKey, grid.Columns["gcChargeTo"], ""));
					// The update must fail rather than save the row.
					Result updated = Serve(add, new TestField { ID = "gridProfessionalUsage", Value = grid }).RunRule("OnUpdateServiceContract");
					Assert.False(updated.IsSuccess);
					// The validation message names the cell as grid ID, "!", column ID.
					Assert.Contains(add.TakeCommands().OfType<CmdSetValidationMsg>(), m => m.ControlName == "gridProfessionalUsage!gcChargeTo");
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>The costs the collection loads, remembered for deletion.</summary>
		private static TItem[] Tracked<TColl, TItem>(WmDatabase db, TColl costs) where TColl : Welririx.Core.Business.IComponentCollection
		{
			// Loads the collection and registers each item with the scope. The items come back as
			// an array so callers can sum or single them.
			WmDatabase.Ok(costs.Load());
			TItem[] items = costs.Cast<TItem>().ToArray();
			foreach (object c in items) { db.Track((Welririx.Core.Business.IComponent)c); }
			return items;
		}

		[Fact]
		public void AnOrderRemovedFromTheWizardListAfterAnotherWasRemovedAndOneAddedIsTheOneThatGoes()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("GP");
				// Four orders of one activity, with distinct prefixed locations the lookup's
				// filter finds.
				WorkOrder[] orders = Enumerable.Range(0, 4)
					.Select(i => db.Add(new WorkOrder { Activity = act, Location = db.Prefix + i })).ToArray();
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectCreatorApplet", null));
					GroupProjectCreatorApplet create = Launched<GroupProjectCreatorApplet>(session, "GroupProject/CreateGroupProject.aspx");
					IWorkOrderCollection listed = (IWorkOrderCollection)create.CompList.GetByID("GroupWorkOrders");
					GridState wizardGrid = new GridState("gridActivitiesAndAssets");
					// Wizard rows are keyed by their order's GroupProject.GroupProjectKey, and
					// remove passes that same value to DeleteRow.
					wizardGrid.Columns.Add(new GridColumn("gcRowKey", "", "GroupProject#.GroupProjectKey"));
					wizardGrid.KeyColumn = "gcRowKey";
					// Each rule gets a new page that posts the same wizardGrid, so a row deleted
					// in that state reaches RemoveActivityAssetRule.
					Func<Page> wizard = () => Serve(create, new TestField { ID = "gridActivitiesAndAssets", Value = wizardGrid });
					Action<WorkOrder> addExisting = wo =>
					{
						WmDatabase.Ok(wizard().RunRule("AddExistingWORule"));
						PickInLookup(db, Launched<GroupProjectWorkOrderLookupApplet>(session, "Host.aspx"), wo.WorkOrderNumber);
						Assert.Contains("GroupProject/CreateGroupProject.aspx", AppletStore.TakeNavigation(session));
					};
					// The delete link of an order's row, then the grid's delete rule.
					Action<WorkOrder> remove = wo =>
					{
						// The grid is rebound before each removal so that its rows match the list
						// after the earlier adds and removes.
						wizardGrid.BindSource(listed);
						IWorkOrder row = listed.Cast<IWorkOrder>().Single(w => w.WorkOrderNumber == wo.WorkOrderNumber);
						WmDatabase.Ok(wizardGrid.DeleteRow(row.GroupProject.GroupProjectKey));
						WmDatabase.Ok(wizard().RunRule("RemoveActivityAssetRule"));
					};

					// The list runs [0], [0,1], [0,1,2]; removing 1 leaves [0,2]; adding 3 gives
					// [0,2,3]; removing 2 leaves [0,3].
					addExisting(orders[0]);
					addExisting(orders[1]);
					addExisting(orders[2]);
					remove(orders[1]);
					addExisting(orders[3]);
					remove(orders[2]);
					// The remaining orders must be in list order, orders[0] then orders[3].
					Assert.Equal(new[] { orders[0].WorkOrderNumber, orders[3].WorkOrderNumber },
						listed.Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).ToArray());
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
