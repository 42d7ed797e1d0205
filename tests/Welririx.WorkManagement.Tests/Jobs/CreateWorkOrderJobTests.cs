/*
 * Drives the create work order wizard as the start page and the launcher would, signed in as an
 * admin user and signed out in every finally block. Serve builds a fresh page for each rule with
 * the controls that rule reads, and Launched asserts the expected navigation before picking up the
 * newest applet of a type. Each test seeds its own activity with milestones, tasks, standard work
 * orders or service requests. It then walks a different route through the wizard's pages and
 * reloads the saved work order by its number to check what was stored. A saved work order is
 * passed to db.Track before its result is asserted.
 */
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
	/// Create a work order through the wizard's pages as the start page and the launcher
	/// join them: an unknown activity code is refused with its message; the activity's code leads
	/// to the task check-list (one task is optional), the details page saves the work order with
	/// its first milestone, the ticked task planned and its estimated cost, the summary page
	/// opens the work order viewer, and another work order for the same activity keeps it.
	/// </summary>
	public class CreateWorkOrderJobTests
	{
		/// <summary>
		/// Checks the pending navigation for the expected view, then returns the newest applet of
		/// type T in the session.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// A new page per call: the applet is attached, serving starts, and then the given controls
		/// are added as the posted ones.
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
		/// Adds a task under the activity, with its code doubling as the description. The order
		/// sets its place, and probability fills ProbabilityOfUse.
		/// </summary>
		private static TaskDefinition Task(WmDatabase db, IActivityDefinition act, string code, int order, double probability)
		{
			return db.Add(new TaskDefinition { ParentActivity = act, TaskCode = code, Description = code, TaskOrder = order, ProbabilityOfUse = probability });
		}

		[Fact]
		public void ActivityTasksDetailsSaveAndOpenViewer()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				// Two milestones by order. The saved work order is expected to get the first one,
				// OPEN.
				Milestone open = db.Add(new Milestone { ParentActivity = act, Code = db.Prefix + "OPEN", MilestoneOrder = 1 });
				db.Add(new Milestone { ParentActivity = act, Code = db.Prefix + "DONE", MilestoneOrder = 2 });
				TaskDefinition fill = Task(db, act, "FILL", 1, 1);
				// A probability below 1, while FILL's is 1.
				TaskDefinition sweep = Task(db, act, "SWEEP", 2, 0.3);
				// FILL costs 2 × 50 = 100 and SWEEP costs 1 × 80 = 80. With only FILL ticked, the
				// estimate is 100 rather than 180.
				db.Add(new TaskContractor { Task = fill, StandardUsageHours = 2, Rate = 50m });
				db.Add(new TaskContractor { Task = sweep, StandardUsageHours = 1, Rate = 80m });

				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> step 1; a code that names no activity is refused.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateWorkOrderApplet", null));
					CreateWorkOrderApplet create = Launched<CreateWorkOrderApplet>(session, "CreateWorkOrderStep1.aspx");
					// The prefixed NOSUCH code names no activity. The rule still succeeds but only
					// leaves a message, so there is no navigation.
					WmDatabase.Ok(Serve(create, new Tree { ID = "Tree1" }, new EditBox { ID = "ebActivityCode", Text = db.Prefix + "NOSUCH" }).RunRule("OnNextFromActivityTree"));
					Assert.Contains("Select code from tree", create.TakeMessages());
					Assert.Null(AppletStore.TakeNavigation(session));

					// The activity's code: its optional task sends the user to the check-list.
					WmDatabase.Ok(Serve(create, new Tree { ID = "Tree1" }, new EditBox { ID = "ebActivityCode", Text = act.ActivityCode }).RunRule("OnNextFromActivityTree"));
					Assert.Contains("CreateWorkOrderActTask.aspx", AppletStore.TakeNavigation(session));
					// The check-list reads each tick from a box whose ID is "cb" plus the task's
					// definition key.
					Page tasks = Serve(create, new Welririx.UI.Web.Controls.CheckBox { ID = "cb" + fill.TaskDefinitionKey, Checked = true },
						new Welririx.UI.Web.Controls.CheckBox { ID = "cb" + sweep.TaskDefinitionKey, Checked = false });
					WmDatabase.Ok(tasks.RunRule("OnCreateWorkOrderActTaskNextClick"));
					Assert.Contains("CreateWorkOrder.aspx", AppletStore.TakeNavigation(session));

					// Details, then save: the summary page shows next.
					IWorkOrder wo = (IWorkOrder)create.CompList.GetByID("WorkOrder");
					// The wizard has already set the first milestone by the time the details page
					// shows.
					Assert.Equal(open.MilestoneKey, wo.Milestone.MilestoneKey);
					wo.Location = "North lane";
					wo.ScheduledDateTime = new DateTime(2027, 1, 15, 8, 0, 0);
					Result saved = Serve(create).RunRule("CreateWorkOrderSaveRule");
					// Tracked before Ok asserts, so a work order that got a number is still
					// registered even when the save result fails the test.
					if (wo.WorkOrderNumber > 0) { db.Track(wo); }
					WmDatabase.Ok(saved);
					Assert.Contains("PostSubmitWO.aspx", AppletStore.TakeNavigation(session));

					// A fresh object loaded by number, so the asserts see stored values.
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(act.ActivityDefinitionKey, stored.Activity.ActivityDefinitionKey);
					Assert.Equal(open.MilestoneKey, stored.Milestone.MilestoneKey);
					Assert.Equal("North lane", stored.Location);
					Assert.Equal(new[] { "FILL" }, stored.EstimatedTasks.Cast<IEstimatedTask>().Select(t => t.TaskCode));
					// 2 h x 50 for the ticked task; the unticked one is not planned
					Assert.Equal(100m, stored.EstimatedCost);

					// The summary page opens the work order viewer on the new work order.
					WmDatabase.Ok(Serve(create).RunRule("OpenInfoviewer"));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					Assert.Equal(wo.WorkOrderNumber, ((IWorkOrder)viewer.CompList.GetByID("WorkOrder")).WorkOrderNumber);

					// Another work order for the same activity (the wizard gives it the activity's code only).
					WmDatabase.Ok(Serve(create).RunRule("RestartProcesswithActivity"));
					Assert.Contains("CreateWorkOrderActTask.aspx", AppletStore.TakeNavigation(session));
					// Both tasks are left unticked, so the second work order plans none of them.
					WmDatabase.Ok(Serve(create, new Welririx.UI.Web.Controls.CheckBox { ID = "cb" + fill.TaskDefinitionKey, Checked = false },
						new Welririx.UI.Web.Controls.CheckBox { ID = "cb" + sweep.TaskDefinitionKey, Checked = false }).RunRule("OnCreateWorkOrderActTaskNextClick"));
					// The navigation is taken and not checked.
					AppletStore.TakeNavigation(session);
					IWorkOrder second = (IWorkOrder)create.CompList.GetByID("WorkOrder");
					saved = Serve(create).RunRule("CreateWorkOrderSaveRule");
					if (second.WorkOrderNumber > 0) { db.Track(second); }
					WmDatabase.Ok(saved);
					WorkOrder storedSecond = new WorkOrder { WorkOrderNumber = second.WorkOrderNumber };
					WmDatabase.Ok(storedSecond.LoadByKey());
					Assert.NotEqual(wo.WorkOrderNumber, storedSecond.WorkOrderNumber);
					Assert.Equal(act.ActivityDefinitionKey, storedSecond.Activity.ActivityDefinitionKey);
					// With nothing ticked, there are no estimated tasks.
					Assert.Empty(storedSecond.EstimatedTasks);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ActivityAndStandardWorkOrderPickedInTheirPopups()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("CURB");
				db.Add(new Milestone { ParentActivity = act, Code = db.Prefix + "OPEN", MilestoneOrder = 1 });
				StandardWorkOrder swo = db.Add(new StandardWorkOrder { Name = db.Prefix + "STD", Description = "Standard curb job" });
				db.Add(new StandardWorkOrderActivity { StandardWorkOrder = swo, Activity = act });
				db.Add(new StandardWorkOrderDetail { StandardWorkOrder = swo, PropertyName = "Location", PropertyValue = "Kerb side" });

				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateWorkOrderApplet", null));
					CreateWorkOrderApplet create = Launched<CreateWorkOrderApplet>(session, "CreateWorkOrderStep1.aspx");

					// The code box's popup: the activity picked in its tree comes back to the box.
					Page step1 = Serve(create, new EditBox { ID = "ebActivityCode", Text = "" });
					// SourceID names the box that the popup's choice returns to.
					create.VContext.SourceID = "ebActivityCode";
					WmDatabase.Ok(step1.RunRule("ActivityDefnPopupSearch"));
					ActivityDefnPopupApplet activities = Launched<ActivityDefnPopupApplet>(session, "ActivityDefinitionPopup.aspx");
					// The tree selection posts the activity's node as "Activity." plus its code.
					Page popup = Serve(activities, new TestField { ID = "Tree1", Value = new TreeSelectionState { ActionNodeId = "Activity." + act.ActivityCode } });
					WmDatabase.Ok(popup.RunRule("OnSelect"));
					Assert.Contains("CreateWorkOrderStep1.aspx", AppletStore.TakeNavigation(session));

					// The standard work order popup lists the activity's; the one selected comes back.
					WmDatabase.Ok(Serve(create, new EditBox { ID = "ebStandardWorkOrder", Text = "" }).RunRule("OnStandardWorkOrderPopup"));
					StandardWorkOrderPopupApplet standards = Launched<StandardWorkOrderPopupApplet>(session, "StandardWorkOrder/StandardWorkOrderPopup.aspx");
					Grid grid = new Grid { ID = "sGrid", DataMember = "StandardWorkOrderCollection" };
					grid.Columns.Add(new GridColumn("gcName", "Name", "Name"));
					grid.Columns.Add(new GridColumn("gcKey", "", "StandardWorkOrderKey"));
					grid.KeyColumn = "gcKey";
					Page list = Serve(standards, grid);
					WmDatabase.Ok(list.RunRule("PerformSearch"));
					// Binds the search result so that SelectRowByKey can find the standard work
					// order's row.
					grid.State.BindSource(standards.CompList.GetByID("StandardWorkOrderCollection"));
					WmDatabase.Ok(grid.State.SelectRowByKey(swo.StandardWorkOrderKey, true));
					WmDatabase.Ok(list.RunRule("OnSelect"));
					Assert.Contains("CreateWorkOrderStep1.aspx", AppletStore.TakeNavigation(session));

					// Next takes both; the details page fills the work order from the standard one.
					Page next = Serve(create, new TestField { ID = "Tree1", Value = new TreeSelectionState() });
					WmDatabase.Ok(next.RunRule("OnNextFromActivityTree"));
					Assert.Contains("CreateWorkOrder.aspx", AppletStore.TakeNavigation(session));
					IWorkOrder wo = (IWorkOrder)create.CompList.GetByID("WorkOrder");
					Assert.Equal(act.ActivityDefinitionKey, wo.Activity.ActivityDefinitionKey);
					// Copies the standard work order's detail rows onto the work order, so the
					// Location detail's value becomes the work order's Location.
					WmDatabase.Ok(wo.FillFromStandardWorkOrder(swo.StandardWorkOrderKey));
					Assert.Equal("Kerb side", wo.Location);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void CompletionAndAgencyStepsSaveAndProceduresLeadBackToTheDetails()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("SWEEP");
				act.StandardOperatingProcedures = "Cone off the lane first.";
				// The procedures text is stored before the wizard starts, so the SOP page reads it
				// from the activity.
				WmDatabase.Ok(act.Update());
				db.Add(new Milestone { ParentActivity = act, Code = db.Prefix + "OPEN", MilestoneOrder = 1 });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.CreateWorkOrderApplet", null));
					CreateWorkOrderApplet create = Launched<CreateWorkOrderApplet>(session, "CreateWorkOrderStep1.aspx");
					WmDatabase.Ok(Serve(create, new Tree { ID = "Tree1" }, new EditBox { ID = "ebActivityCode", Text = act.ActivityCode }).RunRule("OnNextFromActivityTree"));
					Assert.Contains("CreateWorkOrder.aspx", AppletStore.TakeNavigation(session));

					// Procedures: the activity's text shows; "Back to the work order" returns to the details.
					WmDatabase.Ok(Serve(create).RunRule("OpenSOP"));
					Assert.Contains("SOPWithOutSave.aspx", AppletStore.TakeNavigation(session));
					HTMLComments sop = new HTMLComments { ID = "HTMLSOP" };
					// The HTML box must be on the page before RunInitialLoad, which fills its
					// text.
					Serve(create, sop);
					WmDatabase.Ok(create.RunInitialLoad());
					Assert.Equal("Cone off the lane first.", sop.Text);
					WmDatabase.Ok(Serve(create).RunRule("OnCreateWorkOrderPreviousClick"));
					Assert.Contains("CreateWorkOrder.aspx", AppletStore.TakeNavigation(session));

					// Next to the completion page, Next to the agency details, Save there.
					IWorkOrder wo = (IWorkOrder)create.CompList.GetByID("WorkOrder");
					wo.Location = db.Prefix + "Agency lane";
					// Next moves through the completion page to the agency details page, and the
					// save runs from there.
					WmDatabase.Ok(Serve(create).RunRule("OnCreateWorkOrderNextClick"));
					Assert.Contains("CreateWorkOrderPage2.aspx", AppletStore.TakeNavigation(session));
					WmDatabase.Ok(Serve(create).RunRule("OnCreateWorkOrderPage2NextClick"));
					Assert.Contains("WOPersonalization.aspx", AppletStore.TakeNavigation(session));
					Result saved = Serve(create).RunRule("CreateWorkOrderSaveRule");
					if (wo.WorkOrderNumber > 0) { db.Track(wo); }
					WmDatabase.Ok(saved);
					Assert.Contains("PostSubmitWO.aspx", AppletStore.TakeNavigation(session));
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(db.Prefix + "Agency lane", stored.Location);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void FromAServiceRequestThroughItsActivityAndAssetSteps()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("REQ");
				db.Add(new Milestone { ParentActivity = act, Code = db.Prefix + "OPEN", MilestoneOrder = 1 });
				// AllowWorkOrder is set on the request type, which this path needs in order to
				// make work orders from its requests.
				Welririx.CRM.RequestType type = db.Add(new Welririx.CRM.RequestType { RequestType = db.Prefix + "POT", Description = "Pothole", AllowWorkOrder = true });
				Welririx.CRM.ServiceRequest earlier = db.Add(new Welririx.CRM.ServiceRequest { RequestType = type, Description = "Earlier pothole" });
				Welririx.AssetManagement.AssetType pits = db.Add(new Welririx.AssetManagement.AssetType { Description = db.Prefix + "Pits" });
				// An earlier work order on the same activity, linked to an earlier request of the
				// same type, so the first step has a similar job to list.
				WorkOrder done = new WorkOrder { Activity = act, Location = db.Prefix + "Earlier", AssetType = pits };
				done.ServiceRequest.ServiceRequestNumber = earlier.ServiceRequestNumber;
				db.Add(done);
				Welririx.CRM.ServiceRequest sr = db.Add(new Welririx.CRM.ServiceRequest { RequestType = type, Description = "New pothole" });

				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The service request's screen opens the wizard with the request.
					CreateWorkOrderApplet create = (CreateWorkOrderApplet)AppletStore.Create(session, "Welririx.WorkManagement.CreateWorkOrderApplet");
					WmDatabase.Ok(create.RunSetDefaultValues());
					// InitView takes the request and false, and moves to the service request
					// variant of the first step.
					WmDatabase.Ok(create.InvokeInitView(new object[] { sr, false }));
					Assert.Contains("CreateWorkOrderExtra.aspx", AppletStore.TakeNavigation(session));

					// Its first step lists the activity of the earlier request of the same type.
					Grid similar = new Grid { ID = "gdWorkOrderSearchGrid" };
					similar.Columns.Add(new GridColumn("gcActCode", "Activity", "ACTCODE"));
					similar.KeyColumn = "gcActCode";
					// The grid and both edit boxes must be on the page before RunInitialLoad fills
					// them.
					Serve(create, similar, new EditBox { ID = "ebServiceRequest" }, new EditBox { ID = "ebStandardWorkOrder" });
					WmDatabase.Ok(create.RunInitialLoad());
					// The earlier request's activity code appears among the grid's rows.
					Assert.Contains(act.ActivityCode, similar.State.Rows.Cast<GridState.GridRow>().Select(r => Convert.ToString(r.Cells["gcActCode"].Value)));

					// The activity typed: the asset step, then the details of a work order for the request.
					WmDatabase.Ok(Serve(create, new EditBox { ID = "ebActivityCode", Text = act.ActivityCode }).RunRule("OnValidateActivityCode"));
					Assert.Contains("CreateWorkOrderExtra2.aspx", AppletStore.TakeNavigation(session));
					// Loads the asset step. OnSelectAsset then runs with no asset chosen and still
					// moves on to the details.
					Serve(create, new Grid { ID = "gdAsset" });
					WmDatabase.Ok(create.RunInitialLoad());
					WmDatabase.Ok(Serve(create, new Grid { ID = "gdAsset" }).RunRule("OnSelectAsset"));
					Assert.Contains("CreateWorkOrder.aspx", AppletStore.TakeNavigation(session));
					IWorkOrder wo = (IWorkOrder)create.CompList.GetByID("WorkOrder");
					Result saved = Serve(create).RunRule("CreateWorkOrderSaveRule");
					if (wo.WorkOrderNumber > 0) { db.Track(wo); }
					WmDatabase.Ok(saved);
					WorkOrder stored = new WorkOrder { WorkOrderNumber = wo.WorkOrderNumber };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(act.ActivityDefinitionKey, stored.Activity.ActivityDefinitionKey);
					// The work order saved from the wizard belongs to the new request, not the
					// earlier one.
					Assert.Equal(sr.ServiceRequestNumber, stored.ServiceRequest.ServiceRequestNumber);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
