/*
 * Drives the activity-definition applets as a user would, against a live database: each test
 * launches an applet through LaunchPage, builds a fresh Page per request with only the controls
 * that request reads, runs named rules on it and then checks the rows in the database or the
 * applet's component list. Launched and Serve carry that request cycle; Category and Activity
 * reload rows by name or code to check the results. Each test signs wmadmin in through
 * SignInStandIn, whose user is thread-static, and signs out again in a finally block so later
 * tests on the same thread start with no user. Rows the tests make get names starting with the
 * WmDatabase prefix, and one test also deletes its activities by code itself.
 */
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Activity definitions and the activity viewer through their applets as the start
	/// page, the launcher and the pages join them: add and rename a category in the tree, create an
	/// activity in it (a taken code is refused), open it in the viewer by code, edit and expire it,
	/// add a task and a milestone, duplicate it, then delete the activities and the category; a
	/// task's resources reaching a work order's planned task; the milestone rules of the tree.
	/// </summary>
	public class ActivityDefinitionJobTests
	{
		/// <summary>
		/// Checks that the last launch or rule asked to navigate to the expected view, then returns
		/// the newest applet of type T in the session. TakeNavigation is called once per check, so
		/// a navigation that a test does not care about must still be taken, or it would be seen by
		/// the next check.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		/// <summary>
		/// Each call makes a new Page, so every rule runs as if on its own request, and the applet
		/// sees only the controls passed here. The controls are added after BeginServing, in the
		/// order given.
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
		/// Gives the rule a tree control whose action node and selected node are both the given id,
		/// so a rule that reads either of them sees the same node. Node ids follow the forms used
		/// below, such as "Root", "Category.&lt;key&gt;" and "Activity.&lt;code&gt;".
		/// </summary>
		private static TestField Tree(string nodeId)
		{
			return new TestField { ID = "Tree1", Value = new TreeSelectionState { ActionNodeId = nodeId, SelectedNodeId = nodeId } };
		}

		/// <summary>
		/// Reloads the category by exact name. SingleOrDefault returns null when none matches,
		/// which the delete checks rely on, and throws when two match.
		/// </summary>
		private static ActivityCategory Category(string name)
		{
			ActivityCategoryCollection cats = new ActivityCategoryCollection();
			WmDatabase.Ok(cats.Load<IActivityCategory>(c => c.CategoryName == name));
			return cats.Cast<ActivityCategory>().SingleOrDefault();
		}

		/// <summary>
		/// Reloads the activity by exact code, with the same null-or-one rule as Category.
		/// </summary>
		private static ActivityDefinition Activity(string code)
		{
			ActivityDefinitionCollection acts = new ActivityDefinitionCollection();
			WmDatabase.Ok(acts.Load<IActivityDefinition>(a => a.ActivityCode == code));
			return acts.Cast<ActivityDefinition>().SingleOrDefault();
		}

		/// <summary>
		/// The tree on the seed as shipped: the root is category 1 ("Activities", no parent); expanding
		/// it, and then a category under it, lists each category once under its real parent, and
		/// category 1 never under itself.
		/// </summary>
		[Fact]
		public void CategoryTreeOnTheSeedListsEachCategoryOnce()
		{
			// Category 1 is expected to be the seed's root, with parent key 0. The test adds Top
			// under it and Sub under Top, so the tree has one known branch two levels deep.
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				ActivityCategory root = new ActivityCategory { CategoryKey = 1 };
				WmDatabase.Ok(root.LoadByKey());
				Assert.Equal(0, root.ParentCategory.CategoryKey);
				ActivityCategory top = db.Add(new ActivityCategory { CategoryName = db.Prefix + "Top", ParentCategory = root });
				ActivityCategory sub = db.Add(new ActivityCategory { CategoryName = db.Prefix + "Sub", ParentCategory = top });

				WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityDefinitionApplet", null));
				ActivityDefinitionApplet applet = Launched<ActivityDefinitionApplet>(session, "WorkManagementApplet/ActivityDefinition.aspx");
				Tree tree = new Tree { ID = "Tree1" };
				Page page = Serve(applet, tree);
				// Expands the root and then Top, one request after another on the same page and
				// tree. ApplyCommands after each rule writes the loaded child nodes into
				// tree.State, so the assertions below can read them there.
				foreach (string node in new[] { "Root", "Category." + top.CategoryKey })
				{
					tree.State.ActionNodeId = node;
					tree.State.SelectedNodeId = node;
					WmDatabase.Ok(page.RunRule("LoadChildrenRuleLocal"));
					page.ApplyCommands();
				}
				// Top must appear once under the root, and category 1 must not appear among its
				// own children. Under Top, Sub must be the only child whose id starts with
				// "Category."; activity nodes are filtered out before the comparison.
				TreeNodeWeb topNode = tree.State.Root.Nodes.Single(n => n.ID == "Category." + top.CategoryKey);
				Assert.DoesNotContain(tree.State.Root.Nodes, n => n.ID == "Category.1");
				Assert.Equal(new[] { "Category." + sub.CategoryKey }, topNode.Nodes.Where(n => n.ID.StartsWith("Category.")).Select(n => n.ID).ToArray());
			}
		}

		[Fact]
		public void CategoryActivityViewerTaskMilestoneAndDelete()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				// Category, activity and copy names all come from the run prefix. The code and the
				// copy share the same eight characters of the prefix and differ only in their
				// first letter, so both can be deleted by exact code in the finally block.
				string name = db.Prefix + "Roads";
				string code = "J" + db.Prefix.Substring(1, 8).ToUpperInvariant();
				string copy = "K" + db.Prefix.Substring(1, 8).ToUpperInvariant();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Start page -> tree; "Create A Category" at the root opens the category dialog.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityDefinitionApplet", null));
					ActivityDefinitionApplet tree = Launched<ActivityDefinitionApplet>(session, "WorkManagementApplet/ActivityDefinition.aspx");
					// OnAddCategory at the root only opens the dialog. The name is set both on the
					// component and in the ebCatName field before OnSaveCategory runs, and the new
					// category is expected to sit under category 1.
					WmDatabase.Ok(Serve(tree, Tree("Root")).RunRule("OnAddCategory"));
					Assert.Contains("ActCategory.aspx", AppletStore.TakeNavigation(session));
					((IActivityCategory)tree.CompList.GetByID("ActivityCategory")).CategoryName = name;
					WmDatabase.Ok(Serve(tree, Tree("Root"), new TestField { ID = "ebCatName", Value = name }).RunRule("OnSaveCategory"));
					Assert.Contains("ActivityDefinition.aspx", AppletStore.TakeNavigation(session));
					ActivityCategory category = Category(name);
					Assert.NotNull(category);
					Assert.Equal(1, category.ParentCategory.CategoryKey);
					string node = "Category." + category.CategoryKey;

					// Rename it through the same dialog.
					WmDatabase.Ok(Serve(tree, Tree(node)).RunRule("OnUpdateCategory"));
					Assert.Contains("ActCategory.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal(name, ((IActivityCategory)tree.CompList.GetByID("ActivityCategory")).CategoryName);
					((IActivityCategory)tree.CompList.GetByID("ActivityCategory")).CategoryName = name + " B";
					WmDatabase.Ok(Serve(tree, Tree(node), new TestField { ID = "ebCatName", Value = name + " B" }).RunRule("OnSaveCategory"));
					Assert.NotNull(Category(name + " B"));

					// Create an activity in the category; the same code again is refused at the code box.
					WmDatabase.Ok(Serve(tree, Tree(node)).RunRule("CreateActivityRule"));
					Assert.Contains("CreateActivityDefinition.aspx", AppletStore.TakeNavigation(session));
					IActivityDefinition created = (IActivityDefinition)tree.CompList.GetByID("ActivityDefinition");
					created.ActivityCode = code;
					created.Description = "Pothole patching";
					WmDatabase.Ok(Serve(tree, Tree(node)).RunRule("CreateActivitySaveRule"));
					Assert.Contains("ActivityDefinition.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal(category.CategoryKey, Activity(code).Category.CategoryKey);

					// A second creation with the same code: the navigation of the open step is
					// taken and thrown away. The save must leave a validation message naming the
					// code on the ebActivityCode box, and only shows up there after ApplyCommands.
					// CreateActivityCloseRule then leaves the screen without saving.
					WmDatabase.Ok(Serve(tree, Tree(node)).RunRule("CreateActivityRule"));
					AppletStore.TakeNavigation(session);
					((IActivityDefinition)tree.CompList.GetByID("ActivityDefinition")).ActivityCode = code;
					((IActivityDefinition)tree.CompList.GetByID("ActivityDefinition")).Description = "Again";
					TestField codeBox = new TestField { ID = "ebActivityCode" };
					Page again = Serve(tree, Tree(node), codeBox);
					again.RunRule("CreateActivitySaveRule");
					again.ApplyCommands();
					Assert.Contains(code, codeBox.ValidationMessage ?? "");
					WmDatabase.Ok(again.RunRule("CreateActivityCloseRule"));
					Assert.Contains("ActivityDefinition.aspx", AppletStore.TakeNavigation(session));

					// Launcher -> viewer by code: edit the description and expire the activity.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityViewerApplet", code));
					ActivityViewerApplet viewer = Launched<ActivityViewerApplet>(session, "ActivityViewer.aspx");
					IActivityDefinition shown = (IActivityDefinition)viewer.CompList.GetByID("ActivityDefinition");
					Assert.Equal("Pothole patching", shown.Description);
					shown.Description = "Pothole patching B";
					shown.ExpireDate = DateTime.Today.AddDays(-1);
					WmDatabase.Ok(Serve(viewer).RunRule("UpdateRule"));
					ActivityDefinition saved = Activity(code);
					Assert.Equal("Pothole patching B", saved.Description);
					Assert.True(saved.IsExpired);

					// Tasks tab: add a task through the task screen; Finish reloads the viewer's grid.
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "TasksGrid1", Value = new GridState("TasksGrid1") }).RunRule("AddTasktoActivity"));
					ActivityTaskApplet taskScreen = Launched<ActivityTaskApplet>(session, "ActivityTask.aspx");
					ITaskDefinition task = (ITaskDefinition)taskScreen.CompList.GetByID("TaskDefinition");
					task.TaskCode = "FILL";
					task.Description = "Fill the hole";
					WmDatabase.Ok(Serve(taskScreen, new TestField { ID = "ebProbabilityOfUse", Value = "50" }).RunRule("CreateTaskSaveRule"));
					Assert.Contains("PostCreateTask.aspx", AppletStore.TakeNavigation(session));
					WmDatabase.Ok(Serve(taskScreen).RunRule("DefaultFinishRule"));
					ITaskDefinition listed = ((ITaskDefinitionCollection)viewer.CompList.GetByID("TaskDefinitionCollection")).Cast<ITaskDefinition>().Single();
					Assert.Equal("FILL", listed.TaskCode);
					Assert.Equal(0.5, listed.ProbabilityOfUse);

					// Milestones tab: add a milestone through the milestone form (a popup over the viewer).
					WmDatabase.Ok(Serve(viewer).RunRule("AddMilestonetoActivity"));
					Assert.Contains("MilestoneForm.aspx", AppletStore.TakeNavigation(session));
					((IMilestone)viewer.CompList.GetByID("Milestone")).Description = "Started";
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "ebMilestoneCode", Value = "START" }).RunRule("OnSaveMilestoneCode"));
					Assert.Contains("ActivityViewer.aspx", AppletStore.TakeNavigation(session));
					Assert.Equal("START", ((IMilestoneCollection)viewer.CompList.GetByID("MilestoneCollection")).Cast<IMilestone>().Single().Code);

					// Tree: duplicate the activity with its parts into the category.
					WmDatabase.Ok(Serve(tree, Tree("Activity." + code)).RunRule("DuplicateActivityNodeRule"));
					DuplicateActivityPopupApplet duplicate = Launched<DuplicateActivityPopupApplet>(session, "DuplicateActivityPopup.aspx");
					((IActivityDefinition)duplicate.CompList.GetByID("ActivityDefinition")).ActivityCode = copy;
					((IActivityDefinition)duplicate.CompList.GetByID("ActivityDefinition")).Description = "Copy";
					WmDatabase.Ok(Serve(duplicate, Tree("Activity." + code), new TestField { ID = "ddCategory", Value = category.CategoryKey.ToString() },
						new TestField { ID = "cbTasks", Value = true }, new TestField { ID = "cbMilestones", Value = true }).RunRule("OnDuplicateActivity"));
					ActivityDefinition copied = Activity(copy);
					Assert.Equal(category.CategoryKey, copied.Category.CategoryKey);
					Assert.Equal("FILL", copied.TaskDefnActKey.Cast<ITaskDefinition>().Single().TaskCode);
					Assert.Equal("START", copied.Milestones.Cast<IMilestone>().Single().Code);
					Assert.Single(Activity(code).TaskDefnActKey.Cast<ITaskDefinition>());

					// Tree: delete both activities (after the confirmation), then the emptied category.
					WmDatabase.Ok(Serve(tree, Tree("Activity." + copy)).RunRule("OnDeleteActivityNodeRule"));
					AppletStore.TakeNavigation(session);
					WmDatabase.Ok(Serve(tree, Tree("Activity." + copy)).RunRule("OnDeleteActivityOK"));
					WmDatabase.Ok(Serve(tree, Tree("Activity." + code)).RunRule("OnDeleteActivityNodeRule"));
					Assert.Contains("DeleteActivityConfirmation.aspx", AppletStore.TakeNavigation(session));
					WmDatabase.Ok(Serve(tree, Tree("Activity." + code)).RunRule("OnDeleteActivityOK"));
					Assert.Null(Activity(code));
					WmDatabase.Ok(Serve(tree, Tree(node)).RunRule("OnDeleteCategory"));
					Assert.Null(Category(name + " B"));
				}
				finally
				{
					// Signs out before cleaning up, so the thread-static user does not carry over
					// even when an assertion failed. The cleanup deletes milestones and task
					// definitions before the activities, because both child deletes find their
					// parents through the actdefn subquery; deleting actdefn first would leave the
					// children behind. Categories are removed last, by prefix.
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
					DBParameterCollection p = new DBParameterCollection();
					p.Add("@c", code);
					p.Add("@d", copy);
					p.Add("@n", db.Prefix + "%");
					CDBProvider provider = new CDBProvider();
					string act = "SELECT actkey FROM workmanagement.actdefn WHERE actcode IN (@c, @d)";
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM workmanagement.milestone WHERE parentactivitykey IN (" + act + ")", p);
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM workmanagement.taskdefn WHERE parentactivity IN (" + act + ")", p);
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM workmanagement.actdefn WHERE actcode IN (@c, @d)", p);
					DataServices.ExecSQLNonSelect(provider, "DELETE FROM workmanagement.activitycategory WHERE categoryname LIKE @n", p);
				}
			}
		}

		/// <summary>A resource grid of the task screen's tabs as their markup sets it: edits bound before Save.</summary>
		private static Grid TaskGrid(string id, IComponentCollection rows, string collection, params string[] columns)
		{
			// Builds a grid the way the task screen's markup is expected to set it up.
			// BindEditsBefore makes the grid's edits bind to the collection before
			// CreateTaskSaveRule runs. The columns arrive as pairs of id and data field, and the
			// id doubles as the header, so "gcRequiredQuantity","RequiredQuantity" makes one
			// column. An odd count fails at columns[i + 1]. The key column is always the first
			// pair's id.
			Grid grid = new Grid { ID = id, DataMember = "TaskDefinition", PropertyName = collection, BindEditsBefore = "CreateTaskSaveRule" };
			for (int i = 0; i < columns.Length; i += 2)
			{
				grid.Columns.Add(new GridColumn(columns[i], columns[i], columns[i + 1]));
			}
			grid.KeyColumn = columns[0];
			grid.State.BindSource(rows);
			grid.State.Bind = "TaskDefinition." + collection;
			return grid;
		}

		[Fact]
		public void TaskResourcesReachTheWorkOrdersPlannedTask()
		{
			using (WmDatabase db = new WmDatabase())
			{
				// The activity comes from db.Activity and the safety message from db.Add. The
				// message code is built from the first nine characters of the prefix plus "H", so
				// each run has its own code.
				ActivityDefinition act = db.Activity("ROAD");
				SafetyMessage hardHat = db.Add(new SafetyMessage { Code = db.Prefix.Substring(0, 9) + "H", Description = "Wear a hard hat" });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// Viewer -> Add on the tasks grid opens the task screen.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityViewerApplet", act.ActivityCode));
					ActivityViewerApplet viewer = Launched<ActivityViewerApplet>(session, "ActivityViewer.aspx");
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "TasksGrid1", Value = new GridState("TasksGrid1") }).RunRule("AddTasktoActivity"));
					ActivityTaskApplet taskScreen = Launched<ActivityTaskApplet>(session, "ActivityTask.aspx");
					ITaskDefinition task = (ITaskDefinition)taskScreen.CompList.GetByID("TaskDefinition");
					task.TaskCode = "PATCH";
					task.Description = "Patch the hole";

					// Its tabs: a labor row, a part picked through the part lookup's callback, a safety message.
					Grid labor = TaskGrid("GridTaskLabor", task.LaborTasks, "LaborTasks", "gcKeyColumn", "TaskLaborKey",
						"gridJobClassification", "JobClassification.Code", "gcRequiredQuantity", "RequiredQuantity", "gcStandardCompletionHours", "StandardCompletionHours");
					// One labor row is filled by grid cell: job class LABORER, quantity 2, three
					// hours. The quantity 2 is what the planned labor must carry later.
					string row = labor.State.AddRow();
					labor.State.SetCellData(row, "gridJobClassification", "LABORER");
					labor.State.SetCellData(row, "gcRequiredQuantity", 2);
					labor.State.SetCellData(row, "gcStandardCompletionHours", 3);
					Grid material = TaskGrid("GridTaskMaterial", task.TaskMaterials, "TaskMaterials", "gcKeyColumn", "TaskMaterialKey",
						"gridRequiredMaterial", "RequiredMaterial#.PartNumber", "gcRequiredQuantity", "RequiredQuantity");
					// The new material row is made the grid's EditorKey, and only its quantity is
					// set. The part number is left for PartNumberPopupClosed to supply, and the
					// assertion on PIPE-6 after the save checks that it reached this row.
					material.State.EditorKey = material.State.AddRow();
					material.State.SetCellData(material.State.EditorKey.ToString(), "gcRequiredQuantity", 4);
					Grid safety = TaskGrid("gdSafetyMessage", task.SafetyMessagesTaskDef, "SafetyMessagesTaskDef", "gcSafetyMessageKey", "SafetyMessageKey",
						"gcCode", "Code.Code", "gcExpireDate", "ExpireDate");
					row = safety.State.AddRow();
					safety.State.SetCellData(row, "gcCode", hardHat.Code);
					// All three tab grids and the probability field go on one page, so the part
					// callback and the save share the same request state.
					Page page = Serve(taskScreen, labor, material, safety, new TestField { ID = "ebProbabilityOfUse", Value = "100" });
					WmDatabase.Ok(page.RunRule("PartNumberPopupClosed", "PIPE-6"));
					WmDatabase.Ok(page.RunRule("CreateTaskSaveRule"));
					Assert.Contains("PostCreateTask.aspx", AppletStore.TakeNavigation(session));
					WmDatabase.Ok(Serve(taskScreen).RunRule("DefaultFinishRule"));
					// The saved task is reloaded by key and passed to db.Track, since it was not
					// added through db.Add. Each tab must come back with exactly one row. The
					// safety message must also be linked to the activity the task belongs to, not
					// only to the task.
					TaskDefinition saved = new TaskDefinition { TaskDefinitionKey = task.TaskDefinitionKey };
					WmDatabase.Ok(saved.LoadByKey());
					db.Track(saved);
					Assert.Equal("LABORER", saved.LaborTasks.Cast<ITaskLabor>().Single().JobClassification.Code);
					Assert.Equal("PIPE-6", saved.TaskMaterials.Cast<ITaskMaterial>().Single().RequiredMaterial.PartNumber);
					IActivitySafetyMessage message = saved.SafetyMessagesTaskDef.Cast<IActivitySafetyMessage>().Single();
					Assert.Equal(act.ActivityDefinitionKey, message.ActivityKey.ActivityDefinitionKey);
					Assert.Equal(hardHat.Code, message.Code.Code);

					// A work order of the activity: the task picked on its planned tasks grid brings them along.
					WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Main St" });
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet woViewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(woViewer).RunRule("AddEstTaskToActivity"));
					TaskDefinitionPopupApplet popup = Launched<TaskDefinitionPopupApplet>(session, "TaskDefinitionPopupGrid.aspx");
					WmDatabase.Ok(Serve(popup).RunRule("OnSearchTaskDefinition"));
					GridState picked = new GridState("gTasks");
					picked.Columns.Add(new GridColumn("gdTaskKey", "", "TaskDefinitionKey"));
					picked.KeyColumn = "gdTaskKey";
					picked.BindSource(popup.CompList.GetByID("TaskDefinitionCollection"));
					picked.SelectedKey = saved.TaskDefinitionKey;
					WmDatabase.Ok(Serve(popup, new TestField { ID = "gTasks", Value = picked }).RunRule("OnSelectTaskDefinition"));
					// The work order must now have exactly one planned task, whose labor copies
					// the job class and quantity of the task labor. Material and safety message
					// are read through the planned task's Task, not copied rows. The planned task
					// and its labor are passed to db.Track because the rule created them.
					EstimatedTaskCollection planned = new EstimatedTaskCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(planned.Load());
					EstimatedTask plannedTask = (EstimatedTask)planned.Cast<IEstimatedTask>().Single();
					db.Track(plannedTask);
					EstimatedLabor plannedLabor = plannedTask.EstimatedLabors.Cast<EstimatedLabor>().Single();
					db.Track(plannedLabor);
					Assert.Equal("LABORER", plannedLabor.JobClassification.Code);
					Assert.Equal(2, plannedLabor.QuantityRequired);
					Assert.Equal(4, plannedTask.Task.TaskMaterials.Cast<ITaskMaterial>().Single().RequiredQuantity);
					Assert.Equal(hardHat.Code, plannedTask.Task.SafetyMessagesTaskDef.Cast<IActivitySafetyMessage>().Single().Code.Code);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void MilestonesInARowStatusChecksDetailLinksAndProcedures()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("MS");
				ActivityDetailType depth = db.Add(new ActivityDetailType { Activity = act, Description = "Depth", DisplayOrder = 1 });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityDefinitionApplet", null));
					ActivityDefinitionApplet tree = Launched<ActivityDefinitionApplet>(session, "WorkManagementApplet/ActivityDefinition.aspx");
					// Milestone nodes for an activity are addressed as "WorkFlowStatus.<code>".
					// Clicking that node first sets up the tree applet's panel for the milestone
					// steps that follow.
					string milestones = "WorkFlowStatus." + act.ActivityCode;
					WmDatabase.Ok(Serve(tree, Tree(milestones)).RunRule("OnClickNodeRule"));

					// Two milestones added one after the other in the same screen.
					foreach (string code in new[] { "M1", "M2" })
					{
						WmDatabase.Ok(Serve(tree, Tree(milestones)).RunRule("AddMilestonetoActivity"));
						Assert.Contains("MilestoneForm.aspx", AppletStore.TakeNavigation(session));
						((IMilestone)tree.CompList.GetByID("Milestone")).Description = code;
						WmDatabase.Ok(Serve(tree, Tree(milestones), new TestField { ID = "ebMilestoneCode", Value = code }).RunRule("OnSaveMilestoneCode"));
						Assert.Contains("ActivityDefinition.aspx", AppletStore.TakeNavigation(session));
					}
					MilestoneCollection added = new MilestoneCollection { ParentActivity = act.ActivityDefinitionKey };
					WmDatabase.Ok(added.Load());
					Assert.Equal(new[] { "M1", "M2" }, added.Cast<IMilestone>().Select(m => m.Code).OrderBy(c => c).ToArray());
					foreach (IMilestone m in added) { db.Track(m); }

					// A status check of M1: after Save the panel shows the status checks again, with it.
					string checks = "Status_" + act.ActivityCode + ".M1";
					// The page is rebuilt and InitialLoad is run again before the status-check
					// node is clicked, so the tree's nodes are loaded afresh. The status-check
					// node id is "Status_<code>.M1".
					Serve(tree, Tree(milestones));
					WmDatabase.Ok(tree.RunInitialLoad());
					WmDatabase.Ok(Serve(tree, Tree(checks)).RunRule("OnClickNodeRule"));
					WmDatabase.Ok(Serve(tree, Tree(checks)).RunRule("StatusCheckAdd"));
					Assert.Contains("MilestoneStatusCheck.aspx", AppletStore.TakeNavigation(session));
					((IStatusCheck)tree.CompList.GetByID("StatusCheck")).CheckTitle = "Post plumb";
					// The status check is saved with an empty formula. The container's second view
					// must be the status checks grid again, and the milestone's list must hold
					// exactly this check.
					WmDatabase.Ok(Serve(tree, Tree(checks), new TestField { ID = "ebFormula", Value = "" }).RunRule("OnStatusCheckSave"));
					Assert.Contains("ActivityDefinition.aspx", AppletStore.TakeNavigation(session));
					Assert.EndsWith("StatusChecksGrid.ascx", tree.ContainerViews["UserControlContainer1"][1]);
					IStatusCheck check = ((IMilestone)tree.CompList.GetByID("Milestone")).StatusCheckMilestone.Cast<IStatusCheck>().Single();
					db.Track(check);
					Assert.Equal("Post plumb", check.CheckTitle);

					// Detail types of M1: Add opens the lookup of the activity's detail types; the one picked is linked.
					string details = "Detail_" + act.ActivityCode + ".M1";
					// The children of M1's code node are loaded before its detail node is clicked.
					// The links grid is bound to the applet's MilestoneDetailLinkCollection for
					// the Add rule to read.
					WmDatabase.Ok(Serve(tree, Tree("MilestoneCode_" + act.ActivityCode + ".M1")).RunRule("LoadChildrenRuleLocal"));
					WmDatabase.Ok(Serve(tree, Tree(details)).RunRule("OnClickNodeRule"));
					Grid links = new Grid { ID = "MilestoneDetailsGrid1", DataMember = "MilestoneDetailLinkCollection" };
					links.State.Bind = "MilestoneDetailLinkCollection";
					WmDatabase.Ok(Serve(tree, Tree(details), links).RunRule("OnAddMSDetailType"));
					// The detail-type lookup opens in Host.aspx. EndRequest ends the request it
					// was opened in before the lookup is served again.
					MilestoneDetailsLinkApplet lookup = Launched<MilestoneDetailsLinkApplet>(session, "Host.aspx");
					lookup.EndRequest();
					// The search grid's key column is bound to the detail type's key. After
					// PerformSearch it is bound to the lookup's loaded collection, and the Depth
					// row is selected by its key, so SelectSearchResult links exactly that type
					// and closes the lookup.
					Grid found = new Grid { ID = "gridDetailTypes", DataMember = "ActivityDetailTypeCollection" };
					found.Columns.Add(new GridColumn("gcDetailTypeKey", "", "ActivityDetailType.ActivityDetailTypeKey"));
					found.KeyColumn = "gcDetailTypeKey";
					found.State.Bind = "ActivityDetailTypeCollection";
					WmDatabase.Ok(Serve(lookup, found).RunRule("PerformSearch"));
					found.State.BindSource(lookup.CompList.GetByID("ActivityDetailTypeCollection"));
					WmDatabase.Ok(found.State.SelectRowByKey(depth.ActivityDetailTypeKey, true));
					WmDatabase.Ok(Serve(lookup, found).RunRule("SelectSearchResult"));
					Assert.True(lookup.IsClosed);
					// The link is reloaded through M1's milestone key, and it must point at the
					// Depth detail type.
					MStoneDetailLinkCollection linked = new MStoneDetailLinkCollection { MilestoneKey = added.Cast<IMilestone>().Single(m => m.Code == "M1").MilestoneKey };
					WmDatabase.Ok(linked.Load());
					IMStoneDetailLink link = linked.Cast<IMStoneDetailLink>().Single();
					db.Track(link);
					Assert.Equal(depth.ActivityDetailTypeKey, link.DetailKey.ActivityDetailTypeKey);

					// Standard operating procedures of M1: edited in their window and kept.
					string sop = "SOP_" + act.ActivityCode + ".M1";
					// The SOP text is the milestone's Comments. After OnSaveSOP the panel must
					// show SOP.ascx again, and the milestone, reloaded through the link's
					// milestone key, must keep the text.
					WmDatabase.Ok(Serve(tree, Tree(sop)).RunRule("OnClickNodeRule"));
					WmDatabase.Ok(Serve(tree, Tree(sop)).RunRule("OnEditSOP"));
					Assert.Contains("SOP.aspx", AppletStore.TakeNavigation(session));
					((IMilestone)tree.CompList.GetByID("Milestone")).Comments = "Cone off the lane";
					WmDatabase.Ok(Serve(tree, Tree(sop)).RunRule("OnSaveSOP"));
					Assert.EndsWith("SOP.ascx", tree.ContainerViews["UserControlContainer1"][1]);
					Milestone kept = new Milestone { MilestoneKey = link.MilestoneKey.MilestoneKey };
					WmDatabase.Ok(kept.LoadByKey());
					Assert.Equal("Cone off the lane", kept.Comments);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void NextMilestoneAndSpotTypeGivenByCodeAreLookedUp()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition activity = db.Activity("NEXT");
				// DONE is stored first, so that START can name it as its next milestone by code.
				Milestone done = db.Add(new Milestone { Code = "DONE", ParentActivity = activity });
				Milestone start = new Milestone { Code = "START", ParentActivity = activity };
				// With NOPE, a code that no milestone of the activity has, Add must fail with
				// result code 6225. Once the code is set to DONE the add succeeds, and the stored
				// next-milestone key must be DONE's key.
				start.NextMilestone.Code = "NOPE";
				Result missing = start.Add();
				Assert.True(missing.HasFailed);
				Assert.Equal(6225, missing.Code);
				start.NextMilestone.Code = "DONE";
				db.Add(start);
				Milestone reloaded = new Milestone { MilestoneKey = start.MilestoneKey };
				WmDatabase.Ok(reloaded.LoadByKey());
				Assert.Equal(done.MilestoneKey, reloaded.NextMilestone.MilestoneKey);

				SpotInspectionType type = db.Add(new SpotInspectionType { Code = db.Prefix + "DEPTH", Description = "Pipe depth" });
				ActivitySpotInspection spot = new ActivitySpotInspection { Activity = activity };
				// A spot inspection whose detail code matches no spot inspection type must fail
				// with result code 6262. With the new type's code it is stored, and on reload its
				// detail code must resolve to that type's key.
				spot.DetailCode.Code = db.Prefix + "NONE";
				Assert.Equal(6262, spot.Add().Code);
				spot.DetailCode.Code = type.Code;
				db.Add(spot);
				ActivitySpotInspection saved = new ActivitySpotInspection { ActivitySpotInspectionKey = spot.ActivitySpotInspectionKey };
				WmDatabase.Ok(saved.LoadByKey());
				Assert.Equal(type.SpotInspectionTypeKey, ((SpotInspectionType)saved.DetailCode).SpotInspectionTypeKey);
			}
		}

		/// <summary>
		/// A spot inspection added from the viewer and saved twice from the same open window is
		/// stored once.
		/// </summary>
		[Fact]
		public void SpotInspectionSavedTwiceFromTheSameWindowIsStoredOnce()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					ActivityDefinition activity = db.Activity("SPOT");
					SpotInspectionType type = db.Add(new SpotInspectionType { Code = db.Prefix + "DEPTH", Description = "Pipe depth" });
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityViewerApplet", activity.ActivityCode));
					ActivityViewerApplet viewer = Launched<ActivityViewerApplet>(session, "ActivityViewer.aspx");
					// The viewer's add rule reads the spot grid, so an empty GridState is passed
					// under its id. The edit screen's component is then saved twice through the
					// same rule and the same applet.
					WmDatabase.Ok(Serve(viewer, new TestField { ID = "gActivitySpotGrid", Value = new GridState("gActivitySpotGrid") }).RunRule("AddSpotInspectiontoActivity"));
					ActivitySpotInspectionEditApplet edit = Launched<ActivitySpotInspectionEditApplet>(session, "ActivitySpotInspectionEdit.aspx");
					IActivitySpotInspection spot = (IActivitySpotInspection)edit.CompList.GetByID("ActSpotInspection");
					spot.DetailCode.Code = type.Code;
					WmDatabase.Ok(Serve(edit).RunRule("AddSpotInspectiontoActivity"));
					// Tracked after the first save, when the row has its key. Any further rows
					// found for the activity are tracked as well, so extra rows are handled too
					// before the count of 1 is asserted.
					db.Track(spot);
					WmDatabase.Ok(Serve(edit).RunRule("AddSpotInspectiontoActivity"));

					ActivitySpotInspectionCollection stored = new ActivitySpotInspectionCollection();
					int key = activity.ActivityDefinitionKey;
					WmDatabase.Ok(stored.Load<IActivitySpotInspection>(x => x.Activity.ActivityDefinitionKey == key));
					foreach (IActivitySpotInspection extra in stored.Cast<IActivitySpotInspection>().Where(x => x.ActivitySpotInspectionKey != spot.ActivitySpotInspectionKey)) { db.Track(extra); }
					Assert.Equal(1, stored.Count);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ValuationFormulaChosenInThePopupShowsInTheFormulaField()
		{
			using (WmDatabase db = new WmDatabase())
			{
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					ActivityDefinition activity = db.Activity("VAL");
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.ActivityViewerApplet", activity.ActivityCode));
					ActivityViewerApplet viewer = Launched<ActivityViewerApplet>(session, "ActivityViewer.aspx");
					// Stands in for the formula popup's grid: one row whose display name is "Age
					// in years" and whose key is "7", with that row selected. The callback is
					// called directly with this state. The test checks that the ebFormula field
					// then shows the selected row's display name, not its key.
					System.Data.DataTable rows = new System.Data.DataTable();
					rows.Columns.Add("dispName");
					rows.Columns.Add("intName");
					rows.Rows.Add("Age in years", "7");
					GridState gs = new GridState("CalcGrid");
					gs.Columns.Add(new GridColumn("dispName", "Name", "dispName"));
					gs.Columns.Add(new GridColumn("intName", "Key", "intName"));
					gs.KeyColumn = "intName";
					gs.DataSource = rows;
					gs.SelectedKey = "7";
					TestField formula = new TestField { ID = "ebFormula" };
					Serve(viewer, formula);
					WmDatabase.Ok(viewer.AssetValuationTypeFormulaPopupClosed(gs));
					Assert.Equal("Age in years", formula.Value);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
