/*
 * Runs a modal popup for picking a task definition in two page forms chosen by InitView. One is a
 * tree page (TaskDefinitionPopup.aspx), where categories, activities, milestones and tasks are
 * expanded on demand. The other is a grid page (TaskDefinitionPopupGrid.aspx), filtered by a work
 * order and activity held in state values. InitialLoad checks which page is showing and then
 * either builds the tree's root level or runs the filtered search. Tree events pass through
 * OnClickNodeRule and LoadChildrenRule, which dispatch on the prefix of the node id, and the
 * selection handlers close the modal with the chosen task definition key.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Exceptions;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System;
using System.Collections.Generic;

namespace Welririx.WorkManagement
{
	public class TaskDefinitionPopupApplet : ChildVisualApplet
	{
		/// <summary>
		/// Ids under which SetDefaultValues registers the shared components in CompList. Later
		/// handlers fetch and cast by these ids, so they depend on SetDefaultValues having run
		/// first.
		/// </summary>
		protected const string bo_Task = "TaskDefinition";
		protected const string bo_TaskCol = "TaskDefinitionCollection";
		protected const string bo_Activity = "ActivityDefinition";

		/// <summary>
		/// Control id of the task tree; every node command and every read of the tree selection
		/// state goes through it.
		/// </summary>
		private const string IDC_TASK_TREE = "Tree1";

		public TaskDefinitionPopupApplet()
		{
		}

		/// <summary>
		/// Tree form of the popup; InitialLoad matches the view page against this file name to
		/// decide whether to build the tree.
		/// </summary>
		protected override string PageUrl
		{
			get { return base.PagePath + "/TaskDefinitionPopup.aspx"; }
		}

		/// <summary>
		/// Drops the work order and activity values saved by InitView(int, string), so they are not
		/// read again after cleanup.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("SV_WORKORDERNUMBER");
			ClearStateValue("SV_ACTIVITYCODE");
		}
		public override Core.Result InitView(object key)
		{
			//since to open modal, 2 values must be passed -- so InitView(int) will not be used
			return OpenModalWindow(PageUrl, 790, 461, "Task Definition Popup");
		}

		/// <summary>
		/// Opens the tree page with no filter state saved; InitialLoad then loads the root level.
		/// </summary>
		public override Result InitView()
		{
			return OpenModalWindow(PageUrl, 790, 461, "Task Definition Popup");
		}


		/// <summary>
		/// Saves the work order number and activity code before opening the grid page, because
		/// OnSearchTaskDefinition reads them back from state when that page loads. The open result
		/// is added to r, so a failure shows in the returned Result.
		/// </summary>
		public Result InitView(int WorkOrderNumber, string ActivityCode)
		{
			Result r = Welririx.Core.Result.Success;
			SaveStateValue("SV_WORKORDERNUMBER", WorkOrderNumber);
			SaveStateValue("SV_ACTIVITYCODE", ActivityCode);
			r += OpenModalWindow(PagePath + "/TaskDefinitionPopupGrid.aspx", 790, 461, "Task Definition Popup");
			return r;
		}

		/// <summary>
		/// The page name decides the work: the tree page gets its root children and the full task
		/// grid, while the grid page runs the filtered search. Only the tree branch requires the
		/// base load to have succeeded.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result res = Welririx.Core.Result.Success;

			res = base.InitialLoad();


			if (res.IsSuccess && base.Page.ViewPage.Contains("TaskDefinitionPopup.aspx"))
			{
				LoadChildNodes("Root");
				ShowTaskGrid("Root");
			}
			else if (base.Page.ViewPage.Contains("TaskDefinitionPopupGrid.aspx"))
			{
				res += OnSearchTaskDefinition();
			}
			return res;
		}

		/// <summary>
		/// After the base defaults succeed, creates an activity definition, a task definition and a
		/// task definition collection, and registers them under bo_Activity, bo_Task and
		/// bo_TaskCol. UpdateInfoPanel, ShowTaskGrid, SelectTaskFromPopup and
		/// OnSearchTaskDefinition fetch these by id and cast them directly.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result res = Welririx.Core.Result.Success;

			res = base.SetDefaultValues();

			if (res.IsSuccess)
			{
				IActivityDefinition actdef = (IActivityDefinition)base.NewComponent("Welririx.WorkManagement.ActivityDefinition");
				// AutoLoad is turned off and ProcessCollectionsRecursively turned on for this
				// activity only; the task and collection components keep their defaults.
				actdef.AutoLoad = false;
				actdef.ProcessCollectionsRecursively = true;
				base.CompList.Add(actdef, bo_Activity);

				ITaskDefinition task_def = (ITaskDefinition)base.NewComponent("Welririx.WorkManagement.TaskDefinition");
				base.CompList.Add(task_def, bo_Task);

				ITaskDefinitionCollection task_def_col = (ITaskDefinitionCollection)base.NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
				base.CompList.Add(task_def_col, bo_TaskCol);
			}

			return res;
		}

		/// <summary>
		/// Handler for a click on a tree node: passes the clicked node id to UpdateInfoPanel, and
		/// does nothing when the tree has no selection state.
		/// </summary>
		public void OnClickNodeRule()
		{

			Result res = Welririx.Core.Result.Success;

			TreeSelectionState objState = GetControlValue(IDC_TASK_TREE) as TreeSelectionState;
			if (objState != null)
			{
				UpdateInfoPanel(objState.ActionNodeId);
			}
		}

		/// <summary>
		/// Returns the chosen task definition key to the caller of the modal. The key comes from
		/// the grid when a grid row is selected, and otherwise from a selected task node in the
		/// tree. The key is also written to the shared bo_Task component before closing.
		/// </summary>
		public Result SelectTaskFromPopup(params object[] Val)
		{
			Result res = Welririx.Core.Result.Success;
			int tdkey = 0;
			ITaskDefinition task_def;
			GridState objGrid = GetDataGridControlValue("TasksGrid1") as GridState;
			TreeSelectionState objState = GetControlValue(IDC_TASK_TREE) as TreeSelectionState;
			// When the grid is not found under its plain id, the decorated form of the name is
			// tried through GetControlValue.
			if (objGrid == null && GetDecoratedName("TasksGrid1") != null)
				objGrid = GetControlValue(GetDecoratedName("TasksGrid1")) as GridState;

			if (objGrid != null && objGrid.SelectedKey != null)
			{
				// SelectedKey is parsed with int.Parse, so a key whose text is not a number throws
				// FormatException.
				tdkey = int.Parse(objGrid.SelectedKey.ToString());
				task_def = (ITaskDefinition)CompList.GetByID(bo_Task);
				task_def.TaskDefinitionKey = tdkey;
				res += CloseModalView(tdkey);

				return res;
			}
			// Only nodes whose id starts with Task are accepted; category, activity and milestone
			// nodes leave res as Success without closing.
			if (objState != null)
			{
				if (objState.ActionNodeId.IndexOf("Task") == 0)
				{
					// Task node ids are built as Task.<key>_<parent node id>. For
					// Task.42_Activity.PAINT, the text before the first underscore is Task.42, and
					// the text after its dot gives key 42.
					String sNodeId = objState.ActionNodeId.Substring(0, objState.ActionNodeId.IndexOf("_"));
					tdkey = int.Parse(sNodeId.Substring(sNodeId.IndexOf(".") + 1));
					task_def = (ITaskDefinition)CompList.GetByID(bo_Task);
					task_def.TaskDefinitionKey = tdkey;
					CloseModalView(tdkey);
				}
			}
			return res;

		}


		/// <summary>
		/// Loads the grid page's task list for the work order and activity saved in state. When
		/// both load with data, bo_TaskCol receives tasks whose parent activity is that activity,
		/// that have not expired, and whose codes differ from every estimated task already on the
		/// work order. An empty activity code loads nothing and returns Success.
		/// </summary>
		public Result OnSearchTaskDefinition()
		{
			Result res = Welririx.Core.Result.Success;

			int woKey = Converter.CastToInt(GetStateValue("SV_WORKORDERNUMBER"));
			String sActivityCode = GetStateValue("SV_ACTIVITYCODE").ToString();
			//Load Task criteria
			if (sActivityCode.Length > 0)
			{



				// The activity is loaded by code to obtain the ActivityDefinitionKey that the
				// parent activity condition compares against; the work order is loaded for its
				// EstimatedTasks.
				IActivityDefinition oAct = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				oAct.ActivityCode = sActivityCode;
				res += oAct.LoadByID();

				IWorkOrder oWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				oWO.WorkOrderNumber = woKey;
				res += oWO.Load();//load WO

				DBOperativeCollection dbOperativeTaskKeys = new DBOperativeCollection();
				DBOperativeCollection dbOperativeOptionalWhere = new DBOperativeCollection();

				string sOrderBy = "";
				string sNameSpace = "WorkManagement";


				// The search runs only when the combined result of the two loads is a success with
				// data.
				if (res.IsSuccess && !res.IsNoDataFound)
				{
					ITaskDefinitionCollection oTasks = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);

					//WO
					sOrderBy = "TaskDefinition.ParentActivity.ActivityDefinitionKey";
					//only if activity of wo is the same as the activity selected in wo initiation
					dbOperativeTaskKeys.Add(new IDOperativeByCommonID(sNameSpace, sOrderBy, ComparisonOperator.Equals, oAct.ActivityDefinitionKey));
					//AND
					sOrderBy = "TaskDefinition.ExpireDate";
					// Here sOrderBy holds the field path of each condition, not a sort. These two
					// conditions are nested with Or, so a task passes when its ExpireDate is now
					// or later, or is null; the nest then joins the outer conditions.
					dbOperativeOptionalWhere.Add(new IDOperativeByCommonID(sNameSpace, sOrderBy, ComparisonOperator.GreaterThanOrEqual, DateTime.Now));
					dbOperativeOptionalWhere.Add(new IDOperativeByCommonID(sNameSpace, sOrderBy, ComparisonOperator.Is, "null"));
					//Concat the 2
					dbOperativeTaskKeys.Add(new IDOpNestCollection(dbOperativeOptionalWhere, Concatinator.Or, Concatinator.None));

					//loop thru wo's estimated tasks
					sOrderBy = "TaskDefinition.TaskCode";

					// Adds one NotEquals condition per estimated task. With estimated tasks A and
					// B, the list gains TaskCode != A and TaskCode != B, so tasks already on the
					// order are left out. A work order with no estimated tasks adds none.
					foreach (IEstimatedTask estimatedTask in oWO.EstimatedTasks)
					{
						//except all those task codes
						dbOperativeTaskKeys.Add(new IDOperativeByCommonID(sNameSpace, sOrderBy, ComparisonOperator.NotEquals, estimatedTask.TaskCode));
					}

					res += oTasks.Load(dbOperativeTaskKeys);
					if (res.IsSuccess)
					{
						// The grid is found by a control name containing gTasks and is refreshed
						// only after a successful load.
						GridState objGrid = (GridState)GetControlValueContaining("gTasks");
						if (objGrid != null)
							res += objGrid.Refresh(true);
					}


				}
			}



			return res;
		}

		/// <summary>
		/// Closes the popup with the key read from the gdTaskKey cell of the first selected grid
		/// row; with several rows selected, only the first counts. With none selected, a message
		/// box asks for a row and the popup stays open. If no gTasks grid is found, it returns
		/// Success without action.
		/// </summary>
		public Result OnSelectTaskDefinition()
		{
			Result res = Welririx.Core.Result.Success;
			GridState objGrid = (GridState)GetControlValueContaining("gTasks");

			if (objGrid != null)
			{

				if (objGrid.SelectedRows.Count > 0)
				{

					int intKey = Converter.CastToInt(objGrid.SelectedRows[0].Cells["gdTaskKey"].Value);

					res += CloseModalView(intKey);

				}
				else
				{
					res += OpenMessageBox("Select a row from the grid.");
				}
			}
			return res;
		}

		/// <summary>
		/// Method that decides the type of node or its siblings to update the bo
		/// </summary>
		/// <params = "sNodeId">the node id</params>
		/// <returns>void</returns>
		private void UpdateInfoPanel(string sNodeId)
		{
			// Dispatches on the node id prefix. Root, Category and Milestone nodes go straight to
			// ShowTaskGrid. Activity and Task nodes first make the bo_Activity or bo_Task
			// component match the clicked node; then Activity shows the grid and Task swaps in the
			// TaskInfo control. Ids with any other prefix do nothing.
			Result res = Welririx.Core.Result.NoDataFound;

			if (sNodeId.IndexOf("Root") == 0)
			{
				ITaskDefinitionCollection tasks =
					(ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
				tasks.Clear();
				tasks.Load();
				ShowTaskGrid(sNodeId);
				return;
			}

			if (sNodeId.IndexOf("Category") == 0)
			{
				ShowTaskGrid(sNodeId);
				return;
			}

			if (sNodeId.IndexOf("Activity") == 0)
			{
				// The activity code is the text after the first dot; for Activity.PAINT it is
				// PAINT.
				string sNewAct = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
				IActivityDefinition newAct = null;

				IActivityDefinition activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
				if (activity != null)
				{
					// The cached component is replaced only when the code differs, so clicking the
					// same activity twice reuses the loaded object. Remove comes before Add, so
					// bo_Activity keeps a single entry.
					if (activity.ActivityCode != sNewAct)
					{
						CompList.Remove(activity, bo_Activity);
						newAct = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");

						newAct.ActivityCode = sNewAct;
						newAct.LoadByID();

						CompList.Add(newAct, bo_Activity);
					}
					else
						newAct = activity;
				}
				else
				{
					newAct = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");

					newAct.ActivityCode = sNewAct;
					newAct.LoadByID();

					CompList.Add(newAct, bo_Activity);
				}
				ShowTaskGrid(sNodeId);
				return;

			}

			if (sNodeId.IndexOf("Milestone") == 0)
			{
				ShowTaskGrid(sNodeId);
				return;
			}

			if (sNodeId.IndexOf("Task") == 0)
			{
				// Same parsing as SelectTaskFromPopup: Task.42_Activity.PAINT yields key 42. An id
				// without an underscore makes Substring throw ArgumentOutOfRangeException.
				String sTaskId = sNodeId.Substring(0, sNodeId.IndexOf("_"));
				int iNewTask = int.Parse(sTaskId.Substring(sTaskId.IndexOf(".") + 1));
				ITaskDefinition newTask = null;

				ITaskDefinition oldTask =
					(ITaskDefinition)CompList.GetByID(bo_Task);
				if (oldTask != null)
				{
					// As with activities, a new TaskDefinition is loaded by key only when the key
					// changes; otherwise the cached one stays registered.
					if (oldTask.TaskDefinitionKey != iNewTask)
					{
						CompList.Remove(oldTask, bo_Task);
						newTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");

						newTask.TaskDefinitionKey = iNewTask;
						newTask.LoadByKey();

						CompList.Add(newTask, bo_Task);
					}
					else
						newTask = oldTask;
				}
				else
				{
					newTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");

					newTask.TaskDefinitionKey = iNewTask;
					newTask.LoadByKey();

					CompList.Add(newTask, bo_Task);
				}

				this.SwapView("UserControlContainer1", base.PagePath + "/TaskInfo.ascx");
			}

		}

		/// <summary>
		/// Empties the shared bo_TaskCol collection, refills it according to the node kind,
		/// re-registers it, and swaps the grid control into UserControlContainer1. Root calls Load
		/// with no criteria set here. Category gathers the milestone-linked tasks of the category's
		/// activities and of all descendant categories. Activity gathers those of one activity, and
		/// Milestone adds the tasks linked to one milestone.
		/// </summary>
		private void ShowTaskGrid(string sNodeId)
		{
			Result res = Welririx.Core.Result.NoDataFound;

			ITaskDefinitionCollection tasks =
				(ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
			tasks.Clear();

			if (sNodeId == "Root")
			{

				tasks.Load();

				if (tasks != null)
				{
					// Removing and re-adding under the same id leaves one bo_TaskCol entry that
					// points at this collection.
					CompList.Remove(tasks, bo_TaskCol);
				}
				CompList.Add(tasks, bo_TaskCol);

				res = this.SwapView("UserControlContainer1", base.PagePath + "/TaskDefnPopupGrid.ascx");
				return;
			}

			if (sNodeId.IndexOf("Category") == 0)
			{
				string sCategKey = sNodeId.Substring(sNodeId.IndexOf(".") + 1);

				//get ALL activities belonging to filtered category
				IActivityDefinitionCollection activity_defs;


				activity_defs = (IActivityDefinitionCollection)
					NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");

				activity_defs.ActivityDefinitionKey = 0;
				// The category comes from the text after the dot, so Category.7 loads the
				// activities of category 7; non-numeric text makes int.Parse throw.
				activity_defs.Category = int.Parse(sCategKey.ToString());

				res = activity_defs.Load();

				foreach (IActivityDefinition actDef in activity_defs)
				{

					res = actDef.Load();
					//ok, we got the activity now get its task definitions				
					if (res.IsSuccess)
					{
						GetTasksOfActivity(actDef.ActivityCode, tasks);
					}
				}

				//get all activities of descendant categories
				GetTasksOfChildrenCategories(int.Parse(sCategKey), tasks);

				if (tasks != null)
				{
					CompList.Remove(tasks, bo_TaskCol);
				}
				CompList.Add(tasks, bo_TaskCol);

				res = this.SwapView("UserControlContainer1", base.PagePath + "/TaskDefnPopupGrid.ascx");
				return;
			}

			if (sNodeId.IndexOf("Activity") == 0)
			{
				string sActKey = sNodeId.Substring(sNodeId.IndexOf(".") + 1);

				GetTasksOfActivity(sActKey, tasks);

				if (tasks != null)
				{
					CompList.Remove(tasks, bo_TaskCol);
				}
				CompList.Add(tasks, bo_TaskCol);

				res = this.SwapView("UserControlContainer1", base.PagePath + "/TaskDefnPopupGrid.ascx");
				return;
			}

			if (sNodeId.IndexOf("Milestone") == 0)
			{
				// The activity code is the text after the first underscore, cut at that text's
				// first dot. The milestone code is everything after the first dot of the whole
				// node id.
				string sActCode = sNodeId.Substring(sNodeId.IndexOf("_") + 1);
				string sRemove = sActCode.Substring(sActCode.IndexOf("."));
				sActCode = sActCode.Replace(sRemove, "");

				IActivityDefinition actdef = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");

				IMilestone ms = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
				if (ms != null)
				{
					ms.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					actdef.ActivityCode = sActCode;
					actdef.LoadByID();
					ms.ParentActivity = actdef;
					res = ms.Load();
					IMilestoneTaskCollection mstcol = (IMilestoneTaskCollection)
						NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
					mstcol.Milestone = ms.MilestoneKey;
					mstcol.Load();
					// Tasks are added here per milestone link, without the FindByKey check that
					// GetTasksOfActivity uses.
					foreach (IMilestoneTask mst in mstcol)
					{
						tasks.Add(mst.Task);
					}

					CompList.Remove(tasks, bo_TaskCol);
					CompList.Add(tasks, bo_TaskCol);

					res = this.SwapView("UserControlContainer1", base.PagePath + "/TaskDefnPopupGrid.ascx");
					return;
				}
			}

			if (sNodeId.IndexOf("Task") == 0)
			{
				ITaskDefinition taskdef = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
				string sTaskId = sNodeId.Substring(0, sNodeId.IndexOf("_"));
				taskdef.TaskCode = sNodeId.Substring(sTaskId.IndexOf(".") + 1);
				taskdef.LoadByID();

				res = this.SwapView("UserControlContainer1", base.PagePath + "/TaskInfo.ascx");
			}

		}

		/// <summary>
		/// Handler for expanding a tree node: loads the children of the node named in the selection
		/// state and shows an error box when the result has failed.
		/// </summary>
		public void LoadChildrenRule()
		{
			Result res = Welririx.Core.Result.Success;

			TreeSelectionState objState = GetControlValue(IDC_TASK_TREE) as TreeSelectionState;
			if (objState != null)
			{
				res = LoadChildNodes(objState.ActionNodeId);

				if (res.HasFailed)
					OpenErrorBox(res);

			}
		}


		/// <summary>
		/// Loads the child nodes of given node.
		/// </summary>
		/// <params = "sNodeId">String node id</params>
		/// <returns>
		/// Result object.
		/// </returns>
		private Result LoadChildNodes(String sNodeId)
		{
			// Queues client commands on the page instead of building nodes directly: first a reset
			// of the node, then one add per child. Root lists the subcategories of category 1 that
			// hold tasks, sorted by name, plus every activity of category 1. A Category lists its
			// subcategories and activities that hold tasks, an Activity lists its direct task
			// definitions, and a Milestone lists its linked tasks. Activity, Milestone and
			// unmatched ids return NoDataFound.
			Result res = Welririx.Core.Result.NoDataFound;

			//remove old nodes
			this.Page.AddCommand(new CmdResetNode(IDC_TASK_TREE, sNodeId));

			if (sNodeId.IndexOf("Root") == 0)
			{
				//root
				this.Page.AddCommand(new CmdResetNode(IDC_TASK_TREE, sNodeId));

				#region Activity Categories

				IActivityCategoryCollection catCol = (IActivityCategoryCollection)
					Welririx.Core.ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategoryCollection",
					null, this.CurrentUser);

				if (catCol != null)
				{
					// The root node shows the categories whose parent category is 1, ordered by
					// CategoryName.
					catCol.ParentCategory = 1;
					res = catCol.SetOrderBy("CategoryName", OrderByDirection.Ascending);
					res = catCol.Load();
					if (res.IsSuccess && res != Result.NoDataFound)
					{
						foreach (IActivityCategory cat in catCol)
						{
							res = cat.Load();
							if (res.IsSuccess)
							{
								//Only display activity categories containing activity types that contain task definitions
								if (DoesThisHaveAnyTasks("Category." + cat.CategoryKey.ToString()))
								{
									int icatKey = (int)cat.CategoryKey;
									String sCatKey = "Category." + icatKey.ToString();
									String sCatName = (String)cat.CategoryName;
									TreeNodeWeb catNode = new TreeNodeWeb(sCatKey, sCatName);
									// Category nodes get the folder icon and keep the load's
									// CategoryName order, since text sorting is turned off.
									catNode.IconUrl = "folder";
									catNode.IsSortedByText = false;
									this.Page.AddCommand(new CmdAddTreeNode(IDC_TASK_TREE, sNodeId,
										catNode));
								}
							}
						}
					}
				}
				#endregion

				#region Activity Definitions

				IActivityDefinitionCollection actCol = (IActivityDefinitionCollection)
					NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");

				if (actCol != null)
				{
					// Unlike the categories above, root-level activities are added without a
					// DoesThisHaveAnyTasks check.
					actCol.ActivityDefinitionKey = 0;
					actCol.Category = 1;

					res = actCol.Load();

					if (res.IsSuccess)
					{
						foreach (IActivityDefinition actDef in actCol)
						{
							//Go get all activities whose parent's key is 1 (the first level of Activities)
							//concatentate key and child node name as node name 				
							String sActNodeId = "Activity." + actDef.ActivityCode;
							String sActName = (String)actDef.ActivityCode;
							TreeNodeWeb actNode = new TreeNodeWeb(sActNodeId, sActName);
							actNode.IconUrl = "page";
							this.Page.AddCommand(new CmdAddTreeNode(IDC_TASK_TREE, sNodeId,
								actNode));

						}
					}
				}

				#endregion
			}
			else if (sNodeId.IndexOf("Category.") == 0)
			{
				//Category
				String sCat = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
				//remove old nodes
				this.Page.AddCommand(new CmdResetNode(IDC_TASK_TREE, sNodeId));

				IActivityCategoryCollection catCol = (IActivityCategoryCollection)
					Welririx.Core.ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategoryCollection",
					null, this.CurrentUser);

				if (catCol != null)
				{
					// Lists the child categories of the expanded one; int.Parse throws if the text
					// after the dot is not a number.
					catCol.ParentCategory = int.Parse(sCat);
					res = catCol.SetOrderBy("CategoryName", OrderByDirection.Ascending);
					res = catCol.Load();
					if (res.IsSuccess && res != Result.NoDataFound)
					{
						foreach (IActivityCategory cat in catCol)
						{
							res = cat.Load();
							if (res.IsSuccess)
							{
								//Only display activity categories containing activity types that contain task definitions
								if (DoesThisHaveAnyTasks("Category." + cat.CategoryKey.ToString()))
								{
									int icatKey = (int)cat.CategoryKey;
									String sCatKey = "Category." + icatKey.ToString();
									String sCatName = (String)cat.CategoryName;
									TreeNodeWeb catNode = new TreeNodeWeb(sCatKey, sCatName);
									catNode.IconUrl = "folder";
									catNode.IsSortedByText = false;
									this.Page.AddCommand(new CmdAddTreeNode(IDC_TASK_TREE, sNodeId,
										catNode));
								}
							}
						}
					}
				}

				IActivityDefinitionCollection actCol = (IActivityDefinitionCollection)
					NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");

				if (actCol != null)
				{
					actCol.ActivityDefinitionKey = 0;
					actCol.Category = int.Parse(sCat);
					actCol.Load();

					// Only activities that lead to tasks become child nodes of the category.
					DisplayActivitiesofGroup(sNodeId, sCat, actCol);
				}	
			}
			else if (sNodeId.IndexOf("Activity.") == 0)
			{
				LoadActivityNode(sNodeId, sNodeId.Substring(sNodeId.IndexOf(".") + 1));
			}
			else if (sNodeId.IndexOf("Milestone") == 0)
			{
				//Milestone
				String sSub = sNodeId.Substring(sNodeId.IndexOf("_") + 1);
				// Same parsing as the Milestone branch of ShowTaskGrid. If the text after the
				// underscore has no dot, Substring receives -1 and throws.
				String sRemove = sSub.Substring(sSub.IndexOf("."));
				sSub = sSub.Replace(sRemove, "");

				LoadMilestoneNode(sNodeId, sSub);
			}
			return res;

		}

		// method that determines if an activity has any task definitions related to it.  if there are,
		// the activity is placed in the treeview.
		private void DisplayActivitiesofGroup(String sNodeId, string group_code, IActivityDefinitionCollection act_types)
		{
			//for each Activity Type Definition
			String sTempNodeId;
			String sActName;
			TreeNodeWeb actNode;

			// Each qualifying activity becomes a child of sNodeId, with id Activity.<code> and the
			// code as its text.
			foreach (IActivityDefinition act in act_types)
			{
				if (DoesThisHaveAnyTasks("Activity." + act.ActivityCode))
				{
					sTempNodeId = "Activity." + act.ActivityCode;
					sActName = (String)act.ActivityCode;
					actNode = new TreeNodeWeb(sTempNodeId, sActName);
					actNode.IconUrl = "page";
					this.Page.AddCommand(new CmdAddTreeNode(IDC_TASK_TREE, sNodeId,
						actNode));
				}
			}
		}

		/// <summary>
		/// Adds one leaf node for each task definition whose parent activity is the activity named
		/// in the node id. Child ids take the form Task.&lt;key&gt;_&lt;parent id&gt;, which is how
		/// SelectTaskFromPopup and UpdateInfoPanel recover the key later. Nothing is added if the
		/// activity fails to load or has no tasks. The code is read from sNodeId rather than from
		/// the ActivityCode argument; called from LoadChildNodes, both hold the same text.
		/// </summary>
		private void LoadActivityNode(string sNodeId, string ActivityCode)
		{
			Result res = Welririx.Core.Result.NoDataFound;

			if (sNodeId.IndexOf("Activity.") == 0)
			{
				IActivityDefinition activity =
					(IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				if (activity != null)
				{
					activity.ActivityCode =
						sNodeId.Substring(sNodeId.IndexOf(".") + 1);
					res = activity.LoadByID();
					if (res.IsSuccess)
					{
						ITaskDefinitionCollection ptaskcol =
							(ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
						ptaskcol.ParentActivity = activity.ActivityDefinitionKey;
						res = ptaskcol.Load();
						if (ptaskcol.Count > 0)
						{
							foreach (ITaskDefinition ptask in ptaskcol)
							{
								String sTaskId = "Task." + ptask.TaskDefinitionKey + "_" + sNodeId;
								TreeNodeWeb taskNode = new TreeNodeWeb(sTaskId,
									ptask.TaskCode);
								taskNode.IconUrl = "none"; ;
								this.Page.AddCommand(new CmdAddTreeNode(IDC_TASK_TREE, sNodeId, taskNode));
								// Tells the tree that the new task node has no children to load.
								this.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_TASK_TREE, sTaskId));
							}
						}
					}
				}
			}
		}

		private void LoadMilestoneNode(string sNodeId, string ActivityCode)
		{
			Result res = Welririx.Core.Result.NoDataFound;

			IActivityDefinition activity =
				(IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");

			IMilestone ms = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
			if (ms != null)
			{
				ms.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
				activity.ActivityCode = ActivityCode;
				activity.LoadByID();
				ms.ParentActivity = activity;
				// The milestone is loaded by its code within the parent activity, and its
				// MilestoneKey then selects the milestone tasks, each added as a leaf with id
				// Task.<key>_<milestone node id>.
				res = ms.Load();
				IMilestoneTaskCollection mstcol = (IMilestoneTaskCollection)
					NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
				mstcol.Milestone = ms.MilestoneKey;
				res = mstcol.Load();
				foreach (IMilestoneTask mst in mstcol)
				{
					String sMilestoneId = "Task." + mst.Task.TaskDefinitionKey;
					sMilestoneId += "_" + sNodeId;
					TreeNodeWeb ptaskNode = new TreeNodeWeb(sMilestoneId,
						mst.Task.TaskCode);
					ptaskNode.IconUrl = "none";
					this.Page.AddCommand(new CmdAddTreeNode(IDC_TASK_TREE, sNodeId, ptaskNode));
					this.Page.AddCommand(new CmdNoMoreTreeNodes(IDC_TASK_TREE, sMilestoneId));
				}
			}
		}

		/// <summary>
		/// Answers whether a Category or Activity node leads to any task, searching depth first and
		/// returning at the first hit. A category qualifies when one of its activities qualifies
		/// or, failing that, when one of its child categories does, checked recursively. An
		/// activity qualifies when a task definition has it as parent, or when one of its
		/// milestones has at least one linked task. Any other prefix returns false.
		/// </summary>
		private bool DoesThisHaveAnyTasks(string sNodeId)
		{
			bool ret = false;
			Result res = Welririx.Core.Result.NoDataFound;

			if (sNodeId.IndexOf("Category.") == 0)
			{
				IActivityCategory cat = (IActivityCategory)
					Welririx.Core.ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategory",
					null, this.CurrentUser);
				string strCatKey = sNodeId.Substring(sNodeId.IndexOf(".") + 1);

				IActivityDefinitionCollection actCol = (IActivityDefinitionCollection)
					NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");

				IActivityCategoryCollection atcCol = (IActivityCategoryCollection)
					Welririx.Core.ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategoryCollection",
					null, this.CurrentUser);

				cat.CategoryKey = int.Parse(strCatKey);
				cat.LoadByKey();

				if (actCol != null)
				{
					actCol.ActivityDefinitionKey = 0;
					actCol.Category = cat.CategoryKey;
					actCol.Load();

					if (actCol.Count > 0)
					{
						sNodeId = "Activity.";
						foreach (IActivityDefinition act in actCol)
						{
							sNodeId = "Activity." + act.ActivityCode;
							ret = DoesThisHaveAnyTasks(sNodeId);
							if (ret == true)
								return true;
						}
					}

					if (atcCol != null)
					{
						atcCol.ParentCategory = cat.CategoryKey;
						res = atcCol.SetOrderBy("CategoryName",
							OrderByDirection.Ascending);
						res = atcCol.Load();

						if (atcCol.Count > 0)
						{
							foreach (IActivityCategory childCat in atcCol)
							{
								res = childCat.Load();

								if (res.IsSuccess)
								{
									if (DoesThisHaveAnyTasks("Category." + childCat.CategoryKey.ToString()))
										return true;
								}
							}
						}
					}
				}
			}
			else if (sNodeId.IndexOf("Activity.") == 0)
			{
				IActivityDefinition act = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				act.ActivityCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
				act.LoadByID();

				ITaskDefinitionCollection atdCol = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
				atdCol.ParentActivity = act.ActivityDefinitionKey;
				atdCol.Load();

				if (atdCol.Count > 0)
				{
					//have found an activity - dont care about the rest
					return true;
				}
				//else not found
				else
				{
					IMilestoneCollection mscol = (IMilestoneCollection)
						NewComponent("Welririx.WorkManagement.MilestoneCollection");
					mscol.ParentActivity = act.ActivityDefinitionKey;
					mscol.Load();

					foreach (IMilestone ms in mscol)
					{
						IMilestoneTaskCollection mstcol = (IMilestoneTaskCollection)
							NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
						mstcol.Milestone = ms.MilestoneKey;
						mstcol.Load();
						if (mstcol.Count > 0)
						{
							return true;
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Walks the subcategories of ParentCategoryKey depth first. For each subcategory, it adds
		/// the milestone-linked tasks of its activities to TaskCollection, then recurses into that
		/// subcategory's own children. The walk stops at categories whose child load yields
		/// nothing. The returned Result is the last load of this level, not a summary of the
		/// recursion.
		/// </summary>
		protected Result GetTasksOfChildrenCategories(int ParentCategoryKey,
			ITaskDefinitionCollection TaskCollection)
		{
			Result res = Result.NoDataFound;

			IActivityCategoryCollection atcCol = (IActivityCategoryCollection)
				NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");

			atcCol.ParentCategory = ParentCategoryKey;

			res = atcCol.Load();

			foreach (IActivityCategory cat in atcCol)
			{


				IActivityDefinitionCollection atdCol = (IActivityDefinitionCollection)
					NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");

				atdCol.ActivityDefinitionKey = 0;
				atdCol.Category = cat.CategoryKey;

				res = atdCol.Load();

				foreach (IActivityDefinition actDef in atdCol)
				{

					res = actDef.Load();
					//ok, we got the activity now get its task definitions				
					if (res.IsSuccess)
					{
						GetTasksOfActivity(actDef.ActivityCode, TaskCollection);
					}
				}

				GetTasksOfChildrenCategories(cat.CategoryKey,
					TaskCollection);
			}
			return res;
		}

		/// <summary>
		/// Adds to TaskCollection the tasks linked to the milestones of the activity with code
		/// ActCode; task definitions tied to the activity only through ParentActivity are not
		/// gathered here. FindByKey keeps the collection free of repeats: if task 42 is linked to
		/// two milestones, the first link adds it and the second finds it and skips. res is
		/// whatever load or Add ran last.
		/// </summary>
		protected Result GetTasksOfActivity(string ActCode, ITaskDefinitionCollection TaskCollection)
		{
			Result res = Result.NoDataFound;
			IActivityDefinition actDef = (IActivityDefinition)
				NewComponent("Welririx.WorkManagement.ActivityDefinition");
			actDef.ActivityCode = ActCode;
			res = actDef.LoadByID();

			#region Milestones
			IMilestoneCollection micol = (IMilestoneCollection)
				NewComponent("Welririx.WorkManagement.MilestoneCollection");
			micol.ParentActivity = actDef.ActivityDefinitionKey;
			res = micol.Load();
			foreach (IMilestone ms in micol)
			{
				IMilestoneTaskCollection mstcol = (IMilestoneTaskCollection)
					NewComponent("Welririx.WorkManagement.MilestoneTaskCollection");
				mstcol.Milestone = ms.MilestoneKey;
				res = mstcol.Load();
				foreach (IMilestoneTask mst in mstcol)
				{
					//find and filter - avoid dupes
					IComponent c;
					Result r = TaskCollection.FindByKey(mst.Task.TaskDefinitionKey, out c);
					if (r.IsNoDataFound)
					{
						res = TaskCollection.Add(mst.Task);
					}
				}
			}
			#endregion
			return res;
		}
	}
}
