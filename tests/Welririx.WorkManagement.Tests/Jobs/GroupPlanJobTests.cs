using System;
using System.Linq;
using Welririx.Core;
using Welririx.Planning;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Group plans through its applets as the start page and the pages join them: create
	/// a group plan (its code required), open it from the created page, add a resource plan by its
	/// code (an unknown code adds nothing), and find the group with the lookup.
	/// </summary>
	public class GroupPlanJobTests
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

		private static TestField PlanRow(string planCode)
		{
			GridState rows = new GridState("gdPlans");
			rows.Columns.Add(new GridColumn("gcPGPKey", "", "gcPGPKey"));
			rows.Columns.Add(new GridColumn("gcPlanCode", "Plan Code", "gcPlanCode"));
			rows.KeyColumn = "gcPGPKey";
			rows.SetCellData(rows.AddRow(), "gcPlanCode", planCode);
			return new TestField { ID = "gdPlans", Value = rows };
		}

		[Fact]
		public void CreateAddPlanAndFind()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Plan plan = db.Add(new Plan { Code = db.Prefix + "P", Description = "Paving", FromDate = new DateTime(2027, 1, 1), ToDate = new DateTime(2027, 2, 28) });
				PlanGroup group = null;
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> create; without a code nothing is saved.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupPlanCreateApplet", null));
					GroupPlanCreateApplet create = Launched<GroupPlanCreateApplet>(session, "ResourcePlanner/GroupPlanCreate.aspx");
					group = (PlanGroup)create.CompList.GetByID("PlanGroup");
					Page page = Serve(create);
					WmDatabase.Ok(page.RunRule("SaveGroupPlan"));
					Assert.Equal(0, group.PlanGroupKey);

					group.Code = db.Prefix + "G";
					group.Description = "Roads";
					WmDatabase.Ok(page.RunRule("SaveGroupPlan"));
					Assert.True(group.PlanGroupKey > 0);
					Assert.Contains("ResourcePlanner/CreateGroupPlanFinish.aspx", AppletStore.TakeNavigation(session));

					// The created page opens the viewer; an unknown plan code adds nothing, the
					// plan's code adds it and the group's dates become the plan's.
					WmDatabase.Ok(page.RunRule("OpenInfoViewer"));
					GroupPlanViewerApplet viewer = Launched<GroupPlanViewerApplet>(session, "ResourcePlanner/GroupPlanViewer.aspx");
					viewer.EndRequest(); // as the request that created it ends
					Page viewerPage = Serve(viewer, PlanRow(db.Prefix + "NONE"));
					WmDatabase.Ok(viewer.RunInitialLoad());
					viewerPage.RunRule("AddResourcePlan");
					viewerPage.EndServing();
					PlanGroupPlansCollection links = new PlanGroupPlansCollection { PlanGroupKey = group.PlanGroupKey };
					links.Load();
					Assert.Empty(links);

					EditBox from = new EditBox { ID = "ebDateFrom" };
					WmDatabase.Ok(Serve(viewer, PlanRow(plan.Code), from).RunRule("AddResourcePlan"));
					links = new PlanGroupPlansCollection { PlanGroupKey = group.PlanGroupKey };
					WmDatabase.Ok(links.Load());
					Assert.Equal(plan.PlanKey, links.Cast<IPlanGroupPlans>().Single().PlanKey.PlanKey);
					Assert.Equal(new DateTime(2027, 1, 1).ToShortDateString(), from.Text);

					// Start page -> lookup: the code finds the group.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.GroupPlanLookupApplet", null));
					GroupPlanLookupApplet lookup = Launched<GroupPlanLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "gdSearch", DataMember = "PlanGroups" };
					grid.Columns.Add(new GridColumn("gcCode", "Code", "Code"));
					WmDatabase.Ok(Serve(lookup, new EditBox { ID = "ebPlanGroupCode", PropertyName = "Code", Text = group.Code }, grid).RunRule("PerformSearch"));
					Assert.Equal(group.PlanGroupKey, ((PlanGroupCollection)lookup.CompList.GetByID("PlanGroups")).Cast<IPlanGroup>().Single().PlanGroupKey);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
					if (group != null && group.PlanGroupKey > 0)
					{
						PlanGroupPlansCollection links = new PlanGroupPlansCollection { PlanGroupKey = group.PlanGroupKey };
						links.Load();
						foreach (IPlanGroupPlans link in links.Cast<IPlanGroupPlans>().ToList()) { link.Delete(); }
						group.Delete();
					}
				}
			}
		}
	}
}
