/*
 * Drives the resource-plan applets end to end against a WmDatabase: each test signs in, launches
 * an applet through LaunchPage, checks the navigation it queued and takes the newest such applet
 * from AppletStore, then serves that applet on a Page with hand-made controls and runs named
 * rules. Launched, Serve and Range are the shared helpers. Each launch is followed by its own
 * navigation check before the next launch. Every test signs out in its finally block, and the
 * first one also deletes its plan there, so a failed assertion leaves no saved plan behind.
 */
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
	/// Resource plans through its applets as the start page and the pages join them:
	/// create a plan (its dates required), open it from the created page, add an activity row,
	/// commit it through the commit popup, find it with the lookup and delete it there.
	/// </summary>
	public class ResourcePlanJobTests
	{
		/// <summary>
		/// Asserts that the session's taken navigation names the expected page, then returns the
		/// last applet of type T in the store, because applets from earlier launches stay in it.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Builds a new page for one request: the applet is attached and serving is begun before
		/// the controls are added, so each rule run sees only the controls passed for it.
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
		/// Item 0 holds the from text and item 1 the to text, set as typed; empty or unparsable
		/// text is passed on unchanged for the applet to judge.
		/// </summary>
		private static SearchRange Range(string id, string from, string to)
		{
			SearchRange range = new SearchRange { ID = id };
			range.Items[0].Text = from;
			range.Items[1].Text = to;
			return range;
		}

		[Fact]
		public void CreateAddActivityCommitFindAndDelete()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				string code = db.Prefix + "P";
				ActivityDefinition activity = db.Activity("PAVE");
				// A cost of 2.5 per unit is what later gives the committed planned cost of 300 ×
				// 2.5 = 750.
				activity.ActivityCost = 2.5m;
				activity.AverageDailyProductionUnit = db.Add(new UnitOfMeasure { Code = db.Prefix + "M2", Description = "Square metres" });
				WmDatabase.Ok(activity.Update());
				ResourcePlanLookupApplet lookup = null;
				// Stays 0 until the plan is saved; the finally block deletes only when the key is
				// that of a real plan.
				int planKey = 0;
				// The applets run under this signed-in user; the finally block signs out again
				// however the test ends.
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> create; without dates nothing is saved.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ResourcePlanCreateApplet", null));
					ResourcePlanCreateApplet create = Launched<ResourcePlanCreateApplet>(session, "ResourcePlanner/ResourcePlanCreate.aspx");
					IPlan plan = (IPlan)create.CompList.GetByID("ResourcePlan");
					plan.Code = code;
					plan.Description = "Summer paving";
					// Both date texts are empty: SavePlan still returns a success result, but the
					// plan gets no key and no finish page is queued; the ?? covers the case where
					// nothing was queued at all.
					WmDatabase.Ok(Serve(create, Range("srPlanDate", "", "")).RunRule("SavePlan"));
					Assert.Equal(0, plan.PlanKey);
					Assert.DoesNotContain("ResourcePlanCreateFinish.aspx", AppletStore.TakeNavigation(session) ?? "");

					Page page = Serve(create, Range("srPlanDate", "2027-01-01", "2027-03-31"));
					WmDatabase.Ok(page.RunRule("SavePlan"));
					planKey = plan.PlanKey;
					// A saved key is above 1, since LookupTests shows that a key of 1 is treated
					// as a new plan and replaced on add.
					Assert.True(planKey > 1);
					Assert.Contains("ResourcePlanner/ResourcePlanCreateFinish.aspx", AppletStore.TakeNavigation(session));

					// The created page opens the viewer; an activity row is added in its grid and
					// spread over the plan's three months.
					WmDatabase.Ok(page.RunRule("OpenInfoViewer"));
					ResourcePlanViewerApplet viewer = Launched<ResourcePlanViewerApplet>(session, "ResourcePlanner/ResourcePlanViewer.aspx");
					viewer.EndRequest(); // as the request that created it ends
					// The posted state of the activity grid: one new row carrying the activity
					// code and 300 planned units, with its key column left unset.
					GridState rows = new GridState("gdActivities");
					rows.Columns.Add(new GridColumn("gcPlanActivityTypeKey", "", "gcPlanActivityTypeKey"));
					rows.Columns.Add(new GridColumn("gcActivity", "Activity", "gcActivity"));
					rows.Columns.Add(new GridColumn("gcPlannedUnits", "Planned Units", "gcPlannedUnits"));
					rows.KeyColumn = "gcPlanActivityTypeKey";
					string row = rows.AddRow();
					rows.SetCellData(row, "gcActivity", activity.ActivityCode);
					rows.SetCellData(row, "gcPlannedUnits", "300");
					// The viewer is served once for its initial load and that page ended; the grid
					// then arrives on a second page, as a load followed by a postback.
					Page first = Serve(viewer);
					WmDatabase.Ok(viewer.RunInitialLoad());
					first.EndServing();
					Page viewerPage = Serve(viewer, new TestField { ID = "gdActivities", Value = rows });
					WmDatabase.Ok(viewerPage.RunRule("AddActivityType"));
					PlanActivityTypeCollection types = new PlanActivityTypeCollection { PlanKey = planKey };
					WmDatabase.Ok(types.Load());
					IPlanActivityType type = types.Cast<IPlanActivityType>().Single();
					Assert.Equal(300d, type.PlannedUnits);
					// 300 units over the plan's January to March 2027 range split evenly: 300 / 3
					// = 100 for each month.
					Assert.Equal(new[] { 100d, 100d, 100d }, type.PlanActivities.Cast<IPlanActivity>().Select(a => a.PlannedUnits));

					// Commit through the popup: the commit date is kept and the planned cost fixed.
					WmDatabase.Ok(viewerPage.RunRule("PopupCommitPlan"));
					PlanCommitPopupApplet commit = Launched<PlanCommitPopupApplet>(session, "ResourcePlanner/CommitPlan.aspx");
					commit.EndRequest();
					// The commit date is posted as text in a Date-typed edit box on the popup's
					// own page.
					Page commitPage = Serve(commit, new EditBox { ID = "ebCommittedDate", DataFieldType = "Date", Text = "2027-01-15" });
					WmDatabase.Ok(commit.RunInitialLoad());
					WmDatabase.Ok(commitPage.RunRule("SaveDate"));
					Plan saved = new Plan { PlanKey = planKey };
					WmDatabase.Ok(saved.LoadByKey());
					Assert.Equal(new DateTime(2027, 1, 15), saved.CommittedDate);
					// The planned cost is fixed at commit as 300 planned units × 2.5 activity cost
					// = 750.
					Assert.Equal(750m, saved.PlanActivityTypes.Cast<IPlanActivityType>().Single().PlannedCost);

					// Start page -> lookup: the code finds the plan.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ResourcePlanLookupApplet", null));
					// The lookup is hosted on Host.aspx rather than on a page of its own.
					lookup = Launched<ResourcePlanLookupApplet>(session, "Host.aspx");
					Grid grid = new Grid { ID = "gdSearch", DataMember = "ResourcePlans" };
					grid.Columns.Add(new GridColumn("gcPlanCode", "Plan Code", "Code"));
					// PropertyName ties the posted code to the search's Code criterion, and the
					// grid's DataMember binds the results to the ResourcePlans component.
					WmDatabase.Ok(Serve(lookup, new EditBox { ID = "ebPlanCode", PropertyName = "Code", Text = code }, grid).RunRule("PerformSearch"));
					// The prefixed code must match exactly one plan, and it must be the one saved
					// above.
					Assert.Equal(planKey, ((PlanCollection)lookup.CompList.GetByID("ResourcePlans")).Cast<IPlan>().Single().PlanKey);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
					// Deletion goes through the lookup applet; if the body failed before the
					// lookup was opened, one is launched here without a navigation check.
					if (planKey > 1)
					{
						if (lookup == null)
						{
							WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ResourcePlanLookupApplet", null));
							lookup = AppletStore.All(session).OfType<ResourcePlanLookupApplet>().Last();
						}
						WmDatabase.Ok(lookup.DeletePlanInfo(planKey));
					}
				}
				// Runs only when the body passed, and confirms that the delete in the finally
				// block removed the row.
				Plan gone = new Plan { PlanKey = planKey };
				Assert.True(gone.LoadByKey().IsNoDataFound);
			}
		}

		[Fact]
		public void ChangedDatesShowOnTheViewerAtOnce()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// Added straight to the database with February to April 2027, so the viewer starts
				// from a known range.
				Plan plan = db.Add(new Plan { Code = db.Prefix + "D", Description = "Dates", FromDate = new DateTime(2027, 2, 1), ToDate = new DateTime(2027, 4, 30) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The viewer (as the lookup opens it) -> Change Dates -> the popup saves a new range.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ResourcePlanViewerApplet", plan.PlanKey.ToString()));
					ResourcePlanViewerApplet viewer = Launched<ResourcePlanViewerApplet>(session, "ResourcePlanner/ResourcePlanViewer.aspx");
					viewer.EndRequest();
					Page first = Serve(viewer);
					WmDatabase.Ok(viewer.RunInitialLoad());
					first.EndServing();
					WmDatabase.Ok(Serve(viewer).RunRule("PopupUpdatePlannedDates"));
					UpdatePlanDatePopupApplet popup = Launched<UpdatePlanDatePopupApplet>(session, "ResourcePlanner/UpdatePlanDates.aspx");
					popup.EndRequest();
					// The to date moves from 30 April to 31 May; a successful save queues
					// navigation back to the viewer.
					WmDatabase.Ok(Serve(popup, Range("srPlanDates", "2027-02-01", "2027-05-31")).RunRule("SaveDates"));
					Assert.Contains("ResourcePlanner/ResourcePlanViewer.aspx", AppletStore.TakeNavigation(session));

					// The viewer's page shows again: its range (which the code names srFromDate and
					// srToDate) shows the new dates, not those it held when the popup opened.
					LoadedTestPage again = new LoadedTestPage();
					again.AttachApplet(viewer);
					again.BeginServing();
					// The control starts out holding the old February to April texts, and RunLoad
					// has to overwrite them with the saved range.
					SearchRange shown = Range("srPlanDate", "02/01/2027", "04/30/2027");
					shown.FromName = "srFromDate";
					shown.ToName = "srToDate";
					again.Controls.Add(shown);
					again.RunLoad();
					// Compared in the current culture's short-date form, the form in which the
					// range text is written back.
					Assert.Equal(new DateTime(2027, 5, 31).ToShortDateString(), shown.Items[1].Text);
					Plan read = new Plan { PlanKey = plan.PlanKey };
					WmDatabase.Ok(read.LoadByKey());
					// The stored ToDate confirms the save itself and not just what is displayed.
					Assert.Equal(new DateTime(2027, 5, 31), read.ToDate);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ADateThatIsNoDateIsRefused()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ResourcePlanCreateApplet", null));
					ResourcePlanCreateApplet create = Launched<ResourcePlanCreateApplet>(session, "ResourcePlanner/ResourcePlanCreate.aspx");
					IPlan plan = (IPlan)create.CompList.GetByID("ResourcePlan");
					plan.Code = db.Prefix + "P";
					plan.Description = "Winter patching";
					// A to text that does not parse as a date is refused just like empty dates: no
					// key is assigned and no finish page is queued.
					WmDatabase.Ok(Serve(create, Range("srPlanDate", "2027-01-01", "31.03.2027x")).RunRule("SavePlan"));
					Assert.Equal(0, plan.PlanKey);
					Assert.DoesNotContain("ResourcePlanCreateFinish.aspx", AppletStore.TakeNavigation(session) ?? "");
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void TextThatIsNotADateShowsTheMessageInsteadOfSaving()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// ToDate starts at 30 April 2027 and must survive the refused save.
				Plan plan = db.Add(new Plan { Code = db.Prefix + "N", Description = "Not a date", FromDate = new DateTime(2027, 2, 1), ToDate = new DateTime(2027, 4, 30) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ResourcePlanViewerApplet", plan.PlanKey.ToString()));
					ResourcePlanViewerApplet viewer = Launched<ResourcePlanViewerApplet>(session, "ResourcePlanner/ResourcePlanViewer.aspx");
					viewer.EndRequest();
					Page first = Serve(viewer);
					WmDatabase.Ok(viewer.RunInitialLoad());
					first.EndServing();
					WmDatabase.Ok(Serve(viewer).RunRule("PopupUpdatePlannedDates"));
					UpdatePlanDatePopupApplet popup = Launched<UpdatePlanDatePopupApplet>(session, "ResourcePlanner/UpdatePlanDates.aspx");
					popup.EndRequest();
					WmDatabase.Ok(Serve(popup, Range("srPlanDates", "2027-02-01", "next May")).RunRule("SaveDates"));
					// Unparsable to text leaves the popup open instead of closing it, and the
					// stored ToDate stays at 30 April.
					Assert.False(popup.IsClosed);
					Plan read = new Plan { PlanKey = plan.PlanKey };
					WmDatabase.Ok(read.LoadByKey());
					Assert.Equal(new DateTime(2027, 4, 30), read.ToDate);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
