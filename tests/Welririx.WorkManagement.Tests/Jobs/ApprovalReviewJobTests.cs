using System;
using System.Collections.Specialized;
using System.Linq;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Work order approvals from the start page: a work order whose activity needs
	/// approval is pending for its assignee and for review by the holder of the level's right; he
	/// approves it through the review window, it moves to the reviewed list, and Done clears it;
	/// the approval log window (UpdateApprovalLogApplet) asks for a reviewer with the review date.
	/// </summary>
	public class ApprovalReviewJobTests
	{
		/// <summary>
		/// Prefixed to short applet names to form the full names used by GetDashboardItem,
		/// StartPage.GridIdOf and LaunchPage.Launch.
		/// </summary>
		private const string Ns = "Welririx.WorkManagement.";

		/// <summary>
		/// The applet is attached and serving begins before the given controls are added, so a rule
		/// run on the returned page sees them under their IDs, such as the grid or the edit box
		/// ebActivityCode.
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
		/// The grid gets the ID the start page derives from the item's full name and is filled for
		/// the given user with an empty dictionary of options. The item is passed out so the caller
		/// can serve it and run its rules.
		/// </summary>
		private static Grid Shown(StartPageApplet start, string name, IAccessUser user, out VisualApplet item)
		{
			item = start.GetDashboardItem(Ns + name);
			Grid grid = new Grid { ID = StartPage.GridIdOf(Ns + name) };
			WmDatabase.Ok(((IToDoList)item).InitializeToDoListGrid(grid, user, new StringDictionary()));
			return grid;
		}

		private static int[] WorkOrders(Grid grid)
		{
			// One int per row in row order, taken from the gcWorkOrderNum cell; an empty grid
			// gives an empty array, which Assert.Empty checks.
			return grid.State.Rows.Cast<GridState.GridRow>().Select(r => Converter.CastToInt(r.Cells.GetByInternalColumnID("gcWorkOrderNum").Value)).ToArray();
		}

		/// <summary>A reviewer (signed in) holding the right of the one level of a new type, and his work order waiting for approval at that level.</summary>
		private static IWOApprovalLog PendingForReviewer(WmDatabase db, out AccessUser user, out WorkOrder wo)
		{
			// The same employee ID is used for the reviewer's account and, below, as the work
			// order's assignee, so one person is both the assignee and the reviewer.
			string emp = db.Prefix + "REVIEWER";
			UserAccount account = db.Add(new UserAccount { UserName = db.Prefix + "reviewer", EmployeeID = emp });
			user = new AccessUser(account);
			WOApprovalType type = db.ApprovalType("Works", 5000m);
			WOApprovalLevelCollection levels = new WOApprovalLevelCollection { ApprovalType = type.WOApprovalTypeKey };
			WmDatabase.Ok(levels.Load());
			// Builds a chain of access groups, each one under the previous, starting from key 0;
			// the last group's key becomes the parent of the access item named after the level.
			int parent = 0;
			foreach (string name in new[] { "Work Management", "Setup", "Work Order Approval Types", "Approval Types", type.Name, "Approval Levels" })
				parent = db.Group(name, parent);
			AccessItem item = new AccessItem { AccessName = levels[0].Name };
			item.AccessGroup.AccessGroupKey = parent;
			db.Add(item);
			db.Add(new UserRight { User = account, AccessItem = item });
			// The reviewer is signed in before the work order is added; the calling test signs out
			// in its finally block.
			Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
			ActivityDefinition act = db.Activity("APPR");
			act.ApprovalType = type;
			WmDatabase.Ok(act.Update());
			wo = new WorkOrder { Activity = act, Comments = db.Prefix, EstimatedCost = 1200m };
			wo.AssignedTo.EmployeeID = emp;
			WmDatabase.Ok(wo.ValidateAndAdd());
			db.Track(wo);
			// The log entries are loaded after ValidateAndAdd, and the first one is returned and
			// tracked.
			wo.WOApprovalLogs.Load();
			IWOApprovalLog log = wo.WOApprovalLogs.Cast<IWOApprovalLog>().First();
			db.Track(log);
			return log;
		}

		[Fact]
		public void PendingApprovalIsReviewedAndAcknowledged()
		{
			using (WmDatabase db = new WmDatabase())
			{
				try
				{
					AccessUser user;
					WorkOrder wo;
					IWOApprovalLog log = PendingForReviewer(db, out user, out wo);
					string emp = user.Employee.EmployeeID;
					TestSession session = new TestSession();
					StartPageApplet start = (StartPageApplet)AppletStore.Create(session, typeof(StartPageApplet).FullName);
					VisualApplet shown;
					// The reviewer is also the assignee, so the work order's number is the only
					// one in his pending list.
					Assert.Equal(new[] { wo.WorkOrderNumber }, WorkOrders(Shown(start, "WorkOrderPendingApprovalsApplet", user, out shown)));

					// Approve on the review list opens the review window; Save there updates the log
					Grid review = Shown(start, "WorkOrderApprovalsForReviewApplet", user, out shown);
					Assert.Equal(new[] { wo.WorkOrderNumber }, WorkOrders(review));
					// Grid rows are selected by the approval log key, which identifies the entry
					// to approve.
					WmDatabase.Ok(review.State.SelectRowByKey(log.WOApprovalLogKey, true));
					Page page = Serve(shown, review);
					// Navigation recorded so far is taken and discarded, so the next check sees
					// only what ApproveApproval records.
					AppletStore.TakeNavigation(session);
					WmDatabase.Ok(page.RunRule("ApproveApproval", review.ID));
					Assert.Contains("ApprovalType/UpdateApprovalForReview.aspx", AppletStore.TakeNavigation(session));
					((IWOApprovalLog)shown.CompList.GetByID("WOApprovalLog")).Comments = "Within budget";
					WmDatabase.Ok(page.RunRule("SaveApproval"));
					Assert.Contains("Default.aspx", AppletStore.TakeNavigation(session));
					// A fresh instance is read back by key so the checks see stored values, not
					// the in-memory entry.
					WOApprovalLog read = new WOApprovalLog { WOApprovalLogKey = log.WOApprovalLogKey };
					WmDatabase.Ok(read.LoadByKey());
					Assert.Equal(WOApprovalStatus.Approved, read.Status);
					Assert.Equal(emp, read.ReviewedBy.EmployeeID);
					Assert.Equal("Within budget", read.Comments);
					Assert.Empty(WorkOrders(Shown(start, "WorkOrderApprovalsForReviewApplet", user, out shown)));

					// the reviewed list shows it until Done acknowledges it
					Grid reviewed = Shown(start, "WorkOrderReviewedApprovalsApplet", user, out shown);
					Assert.Equal(new[] { wo.WorkOrderNumber }, WorkOrders(reviewed));
					// Selects the first row, the list's only entry, before Done is run on the
					// grid.
					WmDatabase.Ok(reviewed.State.SelectRows(0, 1));
					WmDatabase.Ok(Serve(shown, reviewed).RunRule("DoneApproval", reviewed.ID));
					WmDatabase.Ok(read.LoadByKey());
					Assert.True(read.Acknowledged);
				}
				finally
				{
					// Signs out with null so the signed-in user does not carry over after the
					// test.
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ApprovalTypeGivenInTheActivityViewerMakesTheCreatedWorkOrdersPending()
		{
			using (WmDatabase db = new WmDatabase())
			{
				try
				{
					AccessUser user = AccessUser.Load("wmadmin");
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(user);
					// This type is expected to have levels named L1 and L2, which PendingEntry
					// checks below.
					WOApprovalType type = db.ApprovalType("Works", 50m, 5000m);
					ActivityDefinition act = db.Activity("APPRV");
					TaskDefinition task = db.Add(new TaskDefinition { ParentActivity = act, TaskCode = "FILL", Description = "FILL", TaskOrder = 1, ProbabilityOfUse = 0.5 });
					db.Add(new TaskContractor { Task = task, StandardUsageHours = 2, Rate = 100m });
					TestSession session = new TestSession();

					// The activity viewer's information tab names the approval type; Save keeps it.
					WmDatabase.Ok(LaunchPage.Launch(session, Ns + "ActivityViewerApplet", act.ActivityCode));
					Assert.Contains("ActivityViewer.aspx", AppletStore.TakeNavigation(session));
					// The viewer just launched is taken as the last ActivityViewerApplet in the
					// session.
					ActivityViewerApplet viewer = AppletStore.All(session).OfType<ActivityViewerApplet>().Last();
					((IActivityDefinition)viewer.CompList.GetByID("ActivityDefinition")).ApprovalType.Name = type.Name;
					WmDatabase.Ok(Serve(viewer).RunRule("UpdateRule"));
					ActivityDefinition stored = new ActivityDefinition { ActivityDefinitionKey = act.ActivityDefinitionKey };
					WmDatabase.Ok(stored.LoadByKey());
					Assert.Equal(type.WOApprovalTypeKey, stored.ApprovalType.WOApprovalTypeKey);

					// Work orders created for the activity are pending at the level their estimated cost reaches:
					// the ticked task (2 h x 100, used half the time) passes the first level, no task stays within it.
					WmDatabase.Ok(LaunchPage.Launch(session, Ns + "CreateWorkOrderApplet", null));
					CreateWorkOrderApplet create = AppletStore.All(session).OfType<CreateWorkOrderApplet>().Last();
					// The tree and the edit box holding the activity code are the inputs that
					// OnNextFromActivityTree reads; Created then expects the task check-list page.
					WmDatabase.Ok(Serve(create, new Tree { ID = "Tree1" }, new EditBox { ID = "ebActivityCode", Text = act.ActivityCode }).RunRule("OnNextFromActivityTree"));
					WorkOrder wo = Created(db, session, create, task, true, user.Employee.EmployeeID);
					// 2 hours × rate 100 × probability 0.5 gives 100.
					Assert.Equal(100m, wo.EstimatedCost);
					IWOApprovalLog log = PendingEntry(db, wo, "L2");
					// Returns the create applet to the task list of the same activity, so the
					// second work order is made with the task left unticked.
					WmDatabase.Ok(Serve(create).RunRule("RestartProcesswithActivity"));
					WorkOrder none = Created(db, session, create, task, false, user.Employee.EmployeeID);
					PendingEntry(db, none, "L1");
					StartPageApplet start = (StartPageApplet)AppletStore.Create(session, typeof(StartPageApplet).FullName);
					VisualApplet shown;
					// Both work orders are assigned to the signed-in user, so both appear in his
					// pending list.
					int[] pending = WorkOrders(Shown(start, "WorkOrderPendingApprovalsApplet", user, out shown));
					Assert.Contains(wo.WorkOrderNumber, pending);
					Assert.Contains(none.WorkOrderNumber, pending);

					// Saved again in its viewer, a work order keeps its one entry.
					WmDatabase.Ok(LaunchPage.Launch(session, Ns + "WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WmDatabase.Ok(Serve(AppletStore.All(session).OfType<WorkOrderViewerApplet>().Last()).RunRule("UpdateRule"));
					wo.WOApprovalLogs.Load();
					// Single fails if the update added a second entry, and the key must still be
					// the one found before.
					Assert.Equal(log.WOApprovalLogKey, wo.WOApprovalLogs.Cast<IWOApprovalLog>().Single().WOApprovalLogKey);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		/// <summary>From the create screen's task check-list (the task ticked or not), saves the work order assigned to the employee and reads it back.</summary>
		private static WorkOrder Created(WmDatabase db, TestSession session, CreateWorkOrderApplet create, TaskDefinition task, bool ticked, string employee)
		{
			// Expects the check-list page that the previous rule navigated to; the check box ID is
			// "cb" followed by the task key.
			Assert.Contains("CreateWorkOrderActTask.aspx", AppletStore.TakeNavigation(session));
			WmDatabase.Ok(Serve(create, new Welririx.UI.Web.Controls.CheckBox { ID = "cb" + task.TaskDefinitionKey, Checked = ticked }).RunRule("OnCreateWorkOrderActTaskNextClick"));
			IWorkOrder created = (IWorkOrder)create.CompList.GetByID("WorkOrder");
			created.AssignedTo.EmployeeID = employee;
			Result saved = Serve(create).RunRule("CreateWorkOrderSaveRule");
			WorkOrder wo = new WorkOrder { WorkOrderNumber = created.WorkOrderNumber };
			// Tracked before the save result is asserted, so a work order that received a number
			// is still tracked if that assertion fails.
			if (wo.WorkOrderNumber > 0) { db.Track(wo); }
			WmDatabase.Ok(saved);
			Assert.Contains("PostSubmitWO.aspx", AppletStore.TakeNavigation(session));
			// Reloads the work order by its number so the caller gets stored values such as
			// EstimatedCost.
			WmDatabase.Ok(wo.LoadByKey());
			return wo;
		}

		/// <summary>The work order's one approval entry, pending at the named level.</summary>
		private static IWOApprovalLog PendingEntry(WmDatabase db, WorkOrder wo, string level)
		{
			wo.WOApprovalLogs.Load();
			// Single fails on zero entries or on more than one.
			IWOApprovalLog log = wo.WOApprovalLogs.Cast<IWOApprovalLog>().Single();
			db.Track(log);
			Assert.Equal(WOApprovalStatus.Pending, log.Status);
			Assert.Equal(level, log.ApprovalLevel.Name);
			return log;
		}

		[Fact]
		public void ReviewWindowNeedsAReviewerWithTheDateThenRejects()
		{
			using (WmDatabase db = new WmDatabase())
			{
				try
				{
					AccessUser user;
					WorkOrder wo;
					IWOApprovalLog log = PendingForReviewer(db, out user, out wo);
					TestSession session = new TestSession();
					// The window is launched with the log key as its argument, and the log
					// component it holds is edited directly.
					WmDatabase.Ok(LaunchPage.Launch(session, Ns + "UpdateApprovalLogApplet", log.WOApprovalLogKey.ToString()));
					Assert.Contains("WorkManagementApplet/UpdateApprovalLog.aspx", AppletStore.TakeNavigation(session));
					UpdateApprovalLogApplet window = AppletStore.All(session).OfType<UpdateApprovalLogApplet>().Last();
					IWOApprovalLog shown = (IWOApprovalLog)window.CompList.GetByID("WOApprovalLog");
					shown.Status = WOApprovalStatus.Rejected;
					shown.ReviewDate = DateTime.Now;
					// Served by hand like Serve, with one empty ebReviewedBy edit box standing in
					// for the reviewer field.
					Page page = new Page();
					page.AttachApplet(window);
					page.BeginServing();
					page.Controls.Add(new EditBox { ID = "ebReviewedBy" });
					// a review date without a reviewer is refused: the log stays pending
					WmDatabase.Ok(page.RunRule("OnSaveApprovalLog"));
					WOApprovalLog read = new WOApprovalLog { WOApprovalLogKey = log.WOApprovalLogKey };
					WmDatabase.Ok(read.LoadByKey());
					Assert.Equal(WOApprovalStatus.Pending, read.Status);
					shown.ReviewedBy.EmployeeID = user.Employee.EmployeeID;
					// The window is served again on a new page, this time without the empty edit
					// box, after the reviewer was set on the component.
					page = new Page();
					page.AttachApplet(window);
					page.BeginServing();
					WmDatabase.Ok(page.RunRule("OnSaveApprovalLog"));
					WmDatabase.Ok(read.LoadByKey());
					Assert.Equal(WOApprovalStatus.Rejected, read.Status);
					Assert.Equal(user.Employee.EmployeeID, read.ReviewedBy.EmployeeID);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
