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
	/// Job 9 (group projects) through its applets as the start page, the launcher and the pages
	/// join them: the wizard (required description, an existing work order added through the
	/// work order lookup, save), the lookup finding the project, its viewer attaching a second
	/// work order and detaching the first.
	/// </summary>
	public class GroupProjectJobTests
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
			GridState gs = WorkOrderGrid("gdSearch", "WorkOrder.WorkOrderNumber");
			System.Collections.Generic.List<System.Web.UI.Control> fields = new System.Collections.Generic.List<System.Web.UI.Control>();
			fields.Add(new EditBox { ID = "ebLocation", PropertyName = "Location", Text = db.Prefix });
			fields.Add(new TestField { ID = "gdSearch", Value = gs });
			foreach (string ddb in new[] { "ddbAssigned", "ddbInitiated", "ddbScheduled", "ddbStarted", "ddbDue", "ddbCompleted" })
			{
				fields.Add(new TestField { ID = ddb, Value = "BOTH" });
			}
			Page form = Serve(lookup, fields.ToArray());
			WmDatabase.Ok(form.RunRule("PerformSearch"));
			gs.BindSource(lookup.CompList.GetByID("WorkOrderCol"));
			WmDatabase.Ok(gs.SelectRowByKey(workOrderNumber, true));
			WmDatabase.Ok(form.RunRule("OnSelectWorkOrders"));
		}

		private static int GroupOf(int workOrderNumber)
		{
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
				WorkOrder[] orders = Enumerable.Range(0, 2)
					.Select(i => db.Add(new WorkOrder { Activity = act, Location = db.Prefix + i })).ToArray();
				string name = db.Prefix + "Resurfacing";
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> wizard; the empty description is refused.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectCreatorApplet", null));
					GroupProjectCreatorApplet create = Launched<GroupProjectCreatorApplet>(session, "GroupProject/CreateGroupProject.aspx");
					EditBox description = new EditBox { ID = "ebProjectDescription", Required = true, LabelCaption = "Description", Text = "" };
					Assert.Contains(description.ClientID, Serve(create, description).ValidateControls());

					// An existing order added through the lookup, then saved.
					IGroupProject gp = (IGroupProject)create.CompList.GetByID("GroupProject");
					gp.ProjectDescription = name;
					GridState wizardGrid = WorkOrderGrid("gridActivitiesAndAssets", "WorkOrderNumber");
					WmDatabase.Ok(Serve(create, new TestField { ID = "gridActivitiesAndAssets", Value = wizardGrid }).RunRule("AddExistingWORule"));
					PickInLookup(db, Launched<GroupProjectWorkOrderLookupApplet>(session, "Host.aspx"), orders[0].WorkOrderNumber);
					Assert.Contains("GroupProject/CreateGroupProject.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal(1, ((IWorkOrderCollection)create.CompList.GetByID("GroupWorkOrders")).Count);
					WmDatabase.Ok(Serve(create, new TestField { ID = "gridActivitiesAndAssets", Value = wizardGrid }).RunRule("OnSaveButton"));
					Assert.Contains("GroupProject/CreateGroupProjectSaved.aspx", AppletStore.TakeNavigation(session));
					db.Track(gp);
					Assert.True(gp.GroupProjectKey > 1);
					Assert.Equal(gp.GroupProjectKey, GroupOf(orders[0].WorkOrderNumber));

					// Start page -> lookup: the description finds the project, its link opens the viewer.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupProjectLookupApplet", null));
					GroupProjectLookupApplet lookup = Launched<GroupProjectLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "Grid1", DataMember = "GroupProjectColl" };
					grid.Columns.Add(new GridColumn("gcProjectKey", "Group Project #", "GroupProjectKey") { Zoom = "Welririx.WorkManagement.GroupProjectViewerApplet" });
					Page lookupPage = Serve(lookup, new EditBox { ID = "SearchEdit_ebGroupProjectKey", Text = "" }, new EditBox { ID = "ebDescription", PropertyName = "ProjectDescription", DataMember = "GroupProjectColl", Text = name }, grid);
					WmDatabase.Ok(lookupPage.RunRule("PerformSearch"));
					IGroupProject hit = ((IGroupProjectCollection)lookup.CompList.GetByID("GroupProjectColl")).Cast<IGroupProject>().Single();
					Assert.Equal(gp.GroupProjectKey, hit.GroupProjectKey);
					grid.State.LastZoomColumn = "gcProjectKey";
					lookup.VContext.SourceID = "Grid1";
					WmDatabase.Ok(lookupPage.RunRule("OpenZoomApplet", hit.GroupProjectKey));
					GroupProjectViewerApplet viewer = Launched<GroupProjectViewerApplet>(session, "GroupProject/GroupProjectViewer.aspx");

					// The viewer attaches the second order through the lookup and detaches the first.
					GridState woGrid = WorkOrderGrid("gdSearch", "WorkOrderNumber");
					Func<Page> viewerPage = () => Serve(viewer, new EditBox { ID = "ebWorkOrderStatus", Text = "" }, new TestField { ID = "gdSearch", Value = woGrid });
					WmDatabase.Ok(viewerPage().RunRule("AddExistWORule"));
					PickInLookup(db, Launched<GroupProjectWorkOrderLookupApplet>(session, "Host.aspx"), orders[1].WorkOrderNumber);
					Assert.Contains("GroupProject/GroupProjectViewer.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal(gp.GroupProjectKey, GroupOf(orders[1].WorkOrderNumber));
					IWorkOrderCollection listed = (IWorkOrderCollection)viewer.CompList.GetByID("WorkOrders");
					Assert.Equal(2, listed.Count);

					woGrid.BindSource(listed);
					WmDatabase.Ok(woGrid.SelectRowByKey(orders[0].WorkOrderNumber, true));
					WmDatabase.Ok(viewerPage().RunRule("DetachWORule"));
					Assert.NotEqual(gp.GroupProjectKey, GroupOf(orders[0].WorkOrderNumber));
					Assert.Equal(new[] { orders[1].WorkOrderNumber }, ((IWorkOrderCollection)viewer.CompList.GetByID("WorkOrders")).Cast<IWorkOrder>().Select(w => w.WorkOrderNumber).ToArray());
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
