/*
 * Drives a modal estimated-task editor for a work order. It registers a task, a work order and a
 * task definition in CompList. It then loads them from the caller's key, fills the tabs and either
 * updates an existing task or adds a new one. Adding a new task also adds resources from the task
 * definition. When an earlier approval is still pending, changes to resource grids first need the
 * user to confirm in a message box. The grid state waits in view state until the user's answer
 * comes back through a continuation method. When the task cannot be updated, the page and each
 * opened tab are locked down.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
    public class EstimatedTaskApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// Ids under which SetDefaultValues registers components in CompList. Every
        /// CompList.GetByID lookup in this class must use the same strings, or it will not find the
        /// component.
        /// </summary>
        private const string bo_TASK = "EstimatedTask";
        private const string bo_TASKDEFN = "TaskDefinition";
        private const string bo_TASKCOL = "EstimatedTaskCollection";
        private const string bo_WORKORDER = "WorkOrder";
        protected const string bo_Milestone = "Milestone";
        protected const string bo_MilestoneCol = "MilestoneCol";
        protected const string bo_MilestoneTask = "MilestoneTask";
        protected const string bo_MilestoneTaskCol = "MilestoneTaskCollection";
        /// <summary>
        /// Appended to PagePath to form both PageUrl and the page restored by UpdateTaskofActivity.
        /// </summary>
        private const string m_csDefaultPage = "/EstimatedTaskViewer.aspx";

        protected override string PageUrl
        {
            get
            {
                return PagePath + m_csDefaultPage;
            }
        }

        /// <summary>
        /// Clears CompList and registers new, empty task, work order and task definition components
        /// under their ids. The base reset runs first, and the components are registered only if
        /// that reset and the clear both succeed.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            // reset view state for all fields
            result = base.SetDefaultValues();

            if (result.IsSuccess)
            {
                // Clear out our grid
                result = CompList.Clear();

                if (result.IsSuccess)
                {
                    // Task
                    IEstimatedTask bo = (IEstimatedTask)NewComponent("Welririx.WorkManagement.EstimatedTask");
                    CompList.Add(bo, bo_TASK);

                    // Work Order
                    IWorkOrder bo10 = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    CompList.Add(bo10, bo_WORKORDER);

                    // Task Definition
                    ITaskDefinition bo177 = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
                    CompList.Add(bo177, bo_TASKDEFN);
                }
            }
            return result;
        }

        /// <summary>
        /// The Flow Request "On Close Task".
        /// </summary>
        /// <returns>Success or Failure</returns>
        public Result OnTaskClose()
        {
            return CloseView(null);
        }

        /// <summary>
        /// main entry to display this applet
        /// </summary>
        /// <returns>Success or Faiure</returns>
        public override Result InitView()
        {
            // Opens the viewer page at the same window size and title as the keyed overload,
            // without loading any data.
            return OpenModalWindow(PageUrl, 750, 561, "Estimated Task");
        }

        /// <summary>
        /// Loads data from one of three kinds of key and opens the window only if loading
        /// succeeded. Any other key type, including null, matches no branch, so the window opens
        /// with the default components.
        /// </summary>
        public override Result InitView(object objKeys)
        {
            Result result = Result.Success;
            IEstimatedTask bo = (IEstimatedTask)CompList.GetByID(bo_TASK);

            // A task object supplies only its key, and the registered task component is reloaded
            // from it.
            if (objKeys is IEstimatedTask)
            {
                IEstimatedTask bo158 = (IEstimatedTask)objKeys;
                bo.EstimatedTaskKey = bo158.EstimatedTaskKey;
                result = bo.LoadByKey();
            }
            else if (objKeys is IEstimatedTaskCollection)
            {
                #region Load some stuff for the collection.
                // For a collection, the work order is loaded by the collection's WorkOrder number.
                // The registered task component is not loaded in this case.
                IEstimatedTaskCollection oCollection =
                    (IEstimatedTaskCollection) objKeys;
                IWorkOrder p_workOrder =
                    (IWorkOrder)CompList.GetByID(bo_WORKORDER);
                p_workOrder.WorkOrderNumber = oCollection.WorkOrder;

                result = p_workOrder.LoadByKey();

                // An empty collection is seeded with one new estimated task per task definition
                // under the work order's activity definition. The collection is left alone if it
                // already holds tasks or if any load fails.
                if (result.IsSuccess && oCollection.Count == 0)
                {
                    ITaskDefinitionCollection p_aryTask =
                        (ITaskDefinitionCollection)NewComponent(
                        "Welririx.WorkManagement.TaskDefinitionCollection");

                    p_aryTask.ParentActivity =
                        p_workOrder.Activity.ActivityDefinitionKey;

                    result = p_aryTask.Load();

                    if (result.IsSuccess && p_aryTask.Count > 0)
                    {
                        IEstimatedTask p_p_task;
                        foreach(ITaskDefinition p_task in p_aryTask)
                        {
                            p_p_task = (IEstimatedTask)
                                NewComponent(
                                "Welririx.WorkManagement.EstimatedTask");

                            p_p_task.TaskCode = p_task.TaskCode;
                            p_p_task.TaskDescription = p_task.Description;
                            p_p_task.TaskOrder = p_task.TaskOrder;
                            p_p_task.WorkOrder = p_workOrder;
                            p_p_task.IsFixedCost = p_task.IsFixedCost;
                            p_p_task.Comments = p_task.Comments;
                            p_p_task.ProbabilityOfUse = p_task.ProbabilityOfUse;

                            oCollection.Add(p_p_task);
                        }
                    }
                }
                #endregion
            }
            else if (objKeys is int)
            {
                // A plain int is taken directly as the estimated task key.
                bo.EstimatedTaskKey = (int)objKeys;
                result = bo.LoadByKey();
            }

            // Open the ModalWindow
            if (result.IsSuccess)
            {
                result = OpenModalWindow(PageUrl, 750, 561, "Estimated Task");
            }

            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // PopupSession is the key written by TaskDefinitionPopupSearch, so it is cleared
            // together with the base state.
            ClearStateValue("PopupSession");
            ClearStateValue("OrigEstSource");
        }

        /// <summary>
        /// Perform the intial loading necessary when the Applet is first loaded
        /// </summary>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            TabPane tabPane = (TabPane)FindControl("tpnTaskInfo");
            EditBox ebProbabilityOfUse =
                (EditBox)FindControl("ebProbabilityOfUse");

            IEstimatedTask p_task = (IEstimatedTask)CompList.GetByID(bo_TASK);
            //Probability of Use should be displayed as a %
            ebProbabilityOfUse.Text = Convert.ToString(p_task.ProbabilityOfUse * 100);

            foreach (TabPage tabPage in tabPane.Pages)
            {
                // Each tab page is tied to this applet's instance id before any content is loaded
                // into it.
                tabPage.AppletId = Context.InstanceId;
                switch (tabPage.ID)
                {
                    case "tpgComments":
                        result = tabPage.LoadContent(PagePath + "/Comments.ascx");
                        HTMLComments ctrlHTMLComments =
                            (HTMLComments)FindControl("HTMLComments1");
                        if (ctrlHTMLComments != null)
                        {
                            // Binds the comments editor to the task's Comments property.
                            ctrlHTMLComments.Bind = "EstimatedTask.Comments";
                        }
                        result = tabPage.LoadContent(PagePath + "/Comments.ascx");
                        break;
                    default:
                        break;
                }
            }

            // Clean up comment control.
            HTMLComments ctrlHTMLComments1 =
                (HTMLComments)FindControl("HTMLComments1");
            // Forces the comments control to be editable. This runs before the permission check
            // below, so a task that cannot be updated still ends with the control disabled by
            // SetPermissions.
            if (ctrlHTMLComments1 != null)
            {
                ctrlHTMLComments1.DisabledCanEdit = false;
                ctrlHTMLComments1.ReadOnly = false;
                ctrlHTMLComments1.Enabled = true;
            }

            // For a task that cannot be updated, the accept button and header fields are locked,
            // and a localized message is shown. Both results are combined into the returned
            // result.
            if (!p_task.CanUpdateTask())
            {
                result += SetPermissions();
                
                string totalMsg = "";
                result += Core.ServerApplication.Strings.LoadLocalString(ref totalMsg, this, "CannotUpdateTaskAtMilestone");
                result += OpenMessageBox(totalMsg);

            }

            return result;
        }

        /// <summary>
        /// EventHandler to called whenever any tab pane is swapped
        /// </summary>
        public Result SwapTabPaneRule(params object[] keys)
        {
            // Starts as NoDataFound, so an unknown tab id returns that result combined with the
            // permission result.
            Result result = Result.NoDataFound;
            string contentPath="";
                
            // The first key is the id of the selected tab page, and it selects which user control
            // is loaded into it.
            string selectedTab = (string)keys[0];
            switch (selectedTab)
            {
                case "tpgComments":
                    contentPath = "/Comments.ascx";
                    break;
                case "tpgContractors":
                    contentPath = "/EstimatedTaskContractors.ascx";
                    break;
                case "tpgLabors":
                    contentPath = "/EstimatedTaskLabors.ascx";
                    break;
                case "tpgMaterial":
                    contentPath = "/EstimatedTaskMaterials.ascx";
                    break;
                case "tpgTools":
                    contentPath = "/EstimatedTaskTools.ascx";
                    break;
                case "tpgVehicles":
                    contentPath = "/EstimatedTaskVehicles.ascx";
                    break;
                case "tpgExtraItems":
                    contentPath = "/EstimatedTaskExtraItems.ascx";
                    break;
                case "tpgPlantEquipments":
                    contentPath = "/EstimatedTaskPlantEquipments.ascx";
                    break;
                case "tpgFleetEquipments":
                    contentPath = "/EstimatedTaskFleetEquipments.ascx";
                    break;
                case "tpgCompletionInfo":
                    contentPath = "/EstimatedTaskCompletionInfo.ascx";
                    break;
                default:
                    break;
            }
            if ((contentPath.Length > 0) && (contentPath != null))
            {

                result = FillTab(VContext.SourceID, selectedTab, PagePath + contentPath);
            }

            if (selectedTab == "tpgLabors")
            {
                // The labor tab also reloads the labor collection and pushes it through
                // UpdateGridRows, which may prompt about approvals.
                result += ReloadLaborCollection();
            }
            if (selectedTab == "tpgComments")
            {
                HTMLComments ctrlHTMLComments =
                (HTMLComments)FindControl("HTMLComments1");
                if (ctrlHTMLComments != null)
                {
                    // Re-enables the comments editor each time its tab is shown. SetTabPermissions
                    // runs afterwards, so it still disables the editor for a task that cannot be
                    // updated.
                    ctrlHTMLComments.DisabledCanEdit = false;
                    ctrlHTMLComments.Enabled = true;
                }
            }

            // Runs for every tab, including unknown ids, for which it changes nothing.
            result += SetTabPermissions(selectedTab);

            return result;
        }

        /// <summary>
        /// The Flow Request "Task Defn Popup Search".  Opens the
        /// Task Definition Popup to select a Task Definition.
        /// </summary>
        /// <returns>Success or Failure</returns>
        public Result TaskDefinitionPopupSearch()
        {
            Result result = Result.Success;
            //write the current applet context id to the state so the popup can write 
            // back the result.

            object[] paramsList = {true};
            // Stores this applet's source id so the popup can write its selection back.
            SaveStateValue("PopupSession", (VContext.SourceID));
            // The popup receives a single true argument and calls TaskDefinitionPopupClosed when
            // it closes.
            result = CallChildApplet(
                "Welririx.WorkManagement.TaskDefinitionPopupApplet",
                new EventDelegate(this.TaskDefinitionPopupClosed),
                paramsList);

            return result;
        }

        /// <summary>
        /// When the TaskDefinitionPopup applet closes this method is called.
        /// Loads the selected Task Definition.
        /// </summary>
        /// <param name="val"></param>
        /// <returns>Success or Failure</returns>
        public Result TaskDefinitionPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            // An empty or missing reply leaves the task unchanged and returns Success.
            if (val == null || val.Length == 0)
                return result;

            // The first value must be a boxed int task definition key, or the cast throws.
            int selectedTaskDefinitionKey = (int) val[0];

            ITaskDefinition defn = (ITaskDefinition)NewComponent(
                "Welririx.WorkManagement.TaskDefinition");
            defn.TaskDefinitionKey = selectedTaskDefinitionKey;
            result = defn.LoadByKey();

            // Timing, probability, fixed-cost, comments and code are copied from the definition
            // only when it loaded successfully.
            if (result.IsSuccess)
            {
                IEstimatedTask task = (IEstimatedTask)CompList.GetByID(bo_TASK);
                task.StandardCompletionDays = defn.StandardCompletionDays;
                task.ProbabilityOfUse = defn.ProbabilityOfUse;
                task.IsFixedCost = defn.IsFixedCost;
                task.StandardCompletionHours = defn.StandardCompletionHours;
                task.StandardCompletionMinutes = defn.StandardCompletionMinutes;
                task.Comments = defn.Comments;
                task.TaskCode = defn.TaskCode;
            }
            return result;
        }

        public Result SaveEstimatedTask()
        {
            Result result = Result.Success;
            bool bCommitSuccess = false;
            bool bUpdating = false;

            IEstimatedTask p_task = (IEstimatedTask) CompList.GetByID(bo_TASK);

            //Probability of Use is stored in the database as a %, to be converted back here
            string tempProbability = GetControlValue(GetDecoratedName("ebProbabilityOfUse")) as string;
            p_task.ProbabilityOfUse = (Convert.ToDouble(tempProbability) / 100);

            IWorkOrder p_workOrder = (IWorkOrder)CompList.GetByID(bo_WORKORDER);
            // Only a key greater than 1 is treated as a possible existing task. The work order's
            // tasks are then scanned for the same TaskCode. After the loop, bUpdating is true if a
            // match was found, or if the collection was empty and the loop never ran. It is false
            // if no match was found among the loaded tasks.
            if (p_task.EstimatedTaskKey > 1)
            {
                bUpdating = true;
                IEstimatedTaskCollection col = (IEstimatedTaskCollection)
                    NewComponent("Welririx.WorkManagement.EstimatedTaskCollection");
                col.WorkOrder = p_task.WorkOrder.WorkOrderNumber;
                col.Load();

                foreach (IEstimatedTask tempTask in col)
                {
                    if (tempTask.TaskCode == p_task.TaskCode)
                    {
                        bUpdating = true;
                        break;
                    }
                    else
                    {
                        bUpdating = false;
                    }
                }
            }

            // The update path checks page validation and the completion fields, then wraps Update
            // in the UpdateEstimatedTask transaction. The same name must be used for
            // BeginTransaction, CommitTransaction and RollBackTransaction.
            if (bUpdating)
            {
                if (ValidatePageControls())
                {
                    if (CheckCompletionInfo())
                    {
                        result += p_task.BeginTransaction("UpdateEstimatedTask");
                        if (result.IsSuccess)
                        {
                            result += p_task.Update();
                        }

                        if (result.IsSuccess)
                        {
                            bCommitSuccess = true;

                            if (result.IsSuccess)
                            {
                                result += p_task.CommitTransaction("UpdateEstimatedTask");
                                bCommitSuccess = true;
                            }
                            else
                            {
                                result += p_task.RollBackTransaction("UpdateEstimatedTask");
                                bCommitSuccess = false;
                            }
                        }
                        else
                        {
                            result += p_task.RollBackTransaction("UpdateEstimatedTask");
                            bCommitSuccess = false;
                        }

                        if (bCommitSuccess)
                        {
                            // The modal view closes only after a commit. On failure it stays open
                            // and the combined result is returned.
                            result += CloseModalView(false);
                        }
                    }
                    else
                    {
                        // The message id is also passed as the initial text before the localized
                        // string is loaded.
                        string msg = "InvalidCompletedInfo";
                        LoadLocalString(ref msg, msg);
                        OpenMessageBox(msg);
                    }

                }
            }
            else
            {
                if (ValidatePageControls())
                {
                    if (CheckCompletionInfo())
                    {
                        // A new task code must not already be used by a task of this work order.
                        // It must also exist as a task definition of the work order's activity.
                        // Each failure places a validation message on the task code box.
                        if (!DoesUnitIDExist(p_task.TaskCode))
                        {
                            if (DoesTaskDefnUnitIDExist(p_task.TaskCode))
                            {
                                p_task.WorkOrder = p_workOrder;
                                result += p_task.BeginTransaction("AddEstimatedTask");

                                if (result.IsSuccess)
                                {
                                    // Loads the matching task definition so its key can drive
                                    // AddEstimatedResources. That call also receives the work
                                    // order's planned quantity.
                                    ITaskDefinition p_taskDefn = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
                                    p_taskDefn.TaskCode = p_task.TaskCode;
                                    p_taskDefn.ParentActivity = p_workOrder.Activity;
                                    // This assignment replaces the BeginTransaction result, so
                                    // only the definition load and resource addition decide commit
                                    // or rollback.
                                    result = p_taskDefn.Load();

                                    //Add materials, tools, labours, contractors
                                    result += p_task.AddEstimatedResources(p_taskDefn.TaskDefinitionKey, p_task.WorkOrder.PlannedQuantity);

                                    if (result.IsSuccess)
                                    {
                                        if (result.IsSuccess)
                                        {
                                            result += p_task.CommitTransaction("AddEstimatedTask");
                                            bCommitSuccess = true;
                                        }
                                        else
                                        {
                                            result += p_task.RollBackTransaction("AddEstimatedTask");
                                            bCommitSuccess = false;
                                        }
                                    }
                                    else
                                    {
                                        result += p_task.RollBackTransaction("AddEstimatedTask");
                                        bCommitSuccess = false;
                                    }
                                }
                                else
                                {
                                    result += p_task.RollBackTransaction("AddEstimatedTask");
                                    bCommitSuccess = false;
                                }

                                if (bCommitSuccess)
                                {
                                    // The new task's modal view is closed only when the add
                                    // transaction committed.
                                    CloseModalView(false);
                                }
                            }
                            else
                            {
                                result = Page.AddCommand(new CmdSetValidationMsg("ebTaskCode", p_task.TaskCode + " does not exist in Activity Task Definition."));
                            }
                        }
                        else
                        {
                            result = Page.AddCommand(new CmdSetValidationMsg("ebTaskCode", p_task.TaskCode + " is already taken."));
                        }
                    }
                    else
                    {
                        string msg = "InvalidCompletedInfo";
                        LoadLocalString(ref msg, msg);
                        OpenMessageBox(msg);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The completed-by and completed-date fields must be set together or both left blank. For
        /// example, a name with the default date returns false, and an empty name with a default
        /// date returns true. If either control value is null, the check is skipped and true is
        /// returned.
        /// </summary>
        private bool CheckCompletionInfo()
        {
            bool retVal = true;
            object by = GetControlValueContaining("ebCompletedBy");
            object on = GetControlValueContaining("ebCompletedDate");
            if ((by != null) && (on != null))
            {
                string cBy = (string)by;
                DateTime cOn = (DateTime)on;
                if ((cBy == "") && (cOn == NullDefault.DateTimeDefault))
                {
                    //blank values are fine
                }
                else if ((cBy != "") && (cOn != NullDefault.DateTimeDefault))
                {
                    //values are both fine
                }
                else
                {
                    retVal = false;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Exposed as an overridable rule that simply delegates to SaveEstimatedTask.
        /// </summary>
        public virtual Result CreateTaskSaveRule()
        {
            Result result = Result.Success;
            
            result += SaveEstimatedTask();

            return result;
        }

        /// <summary>
        /// Builds a localized summary by formatting the PostTaskAdded string with the expiry date,
        /// description, time-limit text and comments, in that order. The time-limit string is
        /// itself formatted with days, hours and minutes. sTemp stays empty if the component is
        /// null or the time-limit string failed to load.
        /// </summary>
        private Result GetSummaryString(out string sTemp) 
        {
            Result res = Result.Success;

            sTemp = "";

            //Get the strings
            string sPostTaskAdded = "Post Task Added";
            res = LoadLocalString(ref sPostTaskAdded, "PostTaskAdded");

            string sTaskTimeLimit = "Task Time Limit";
            string sTaskDescription = "";
            string sTaskExpiryDate = "";
            string sTaskComment = "";

            ITaskDefinition taskDef = (ITaskDefinition)CompList.GetByID(bo_TASK);
            if (taskDef != null)
            {
                sTaskDescription = taskDef.Description;

                DateTime expiryDate = taskDef.ExpireDate;
                // A DateTime with Year 1 is the default value, so no expiry is shown and a single
                // space is used instead.
                if (expiryDate.Year > 1)
                {
                    sTaskExpiryDate = taskDef.ExpireDate.ToString();
                }
                else
                {
                    sTaskExpiryDate = " ";
                }

                sTaskComment = taskDef.Comments;
                
                res = LoadLocalString(ref sTaskTimeLimit, "TaskTimeLimit");

                //the loaded string includes replacing values
                sTaskTimeLimit = string.Format(sTaskTimeLimit,
                                                    taskDef.StandardCompletionDays,
                                                    taskDef.StandardCompletionHours,
                                                    taskDef.StandardCompletionMinutes);

                if (res.IsSuccess)
                {
                    if (res.IsSuccess)
                    {
                        sTemp = String.Format(sPostTaskAdded, sTaskExpiryDate, sTaskDescription, sTaskTimeLimit, sTaskComment);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns true only when a task definition with this code under the work order's activity
        /// loads successfully and reports IsLoaded.
        /// </summary>
        protected bool DoesTaskDefnUnitIDExist(string UnitID)
        {
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WORKORDER);
            ITaskDefinition aryTaskDefn = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");

            Result result = Result.Success;
            aryTaskDefn.TaskCode = UnitID;
            aryTaskDefn.ParentActivity = wo.Activity;
            result = aryTaskDefn.Load();

            if (result.IsSuccess && aryTaskDefn.IsLoaded)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Loads every estimated task of the registered work order and returns true at the first
        /// exact, case-sensitive TaskCode match. A failed load or an empty collection returns
        /// false.
        /// </summary>
        protected bool DoesUnitIDExist(string UnitID)
        {
            IEstimatedTaskCollection col = (IEstimatedTaskCollection)
                        NewComponent("Welririx.WorkManagement.EstimatedTaskCollection");
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WORKORDER);

            if (col != null)
            {
                Result result = Result.Success;
                col.WorkOrder = wo.WorkOrderNumber;
                result = col.Load();
                bool bSuccess;

                if (result.IsSuccess && col.Count > 0)
                {
                    foreach (IEstimatedTask o in col)
                    {
                        if (o.TaskCode == UnitID)
                        {
                            bSuccess = true;
                            return bSuccess;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

        public Result ReloadLaborCollection()
        {
            Result result = Result.Success;
            IEstimatedTask est = (IEstimatedTask)CompList.GetByID(bo_TASK);
            if (est != null)
            {
                // Reloads the labor collection from storage, then applies the labor grid's posted
                // state. The grid result replaces the load result.
                result += est.EstimatedLabors.Load();
                GridState grid = GetControlValueContaining("GridEstTaskLabor") as GridState;
                if (grid != null)
                {
                    result = UpdateGridRows(grid);
                }
            }
            return result;
        }

        /// <summary>
        /// Keys are ignored. The method only switches the view back to the default viewer page.
        /// </summary>
        public Result UpdateTaskofActivity(params Object[] Keys)
        {
            Result oResult = Result.Success;

            if (oResult.IsSuccess)
            {
                oResult = SetViewPage(PagePath + m_csDefaultPage);
            }

            return oResult;
        }

        /// <summary>
        /// When a relevant approval is still pending, the row add is deferred. The grid state is
        /// saved under "GridState", and an OK/Cancel box, with Cancel as the default button, hands
        /// the answer to AddGridRowsContinue. In that case the returned result comes only from the
        /// approval check.
        /// </summary>
        protected override Result AddGridRows(GridState grid)
        {
            Result result = Result.Success;
            if (grid != null)
            {
                bool bApprovals;
                result = CheckForApprovedApprovals(out bApprovals);
                if (bApprovals)
                {
                    string msg = "ChangingResourcesAddsApproval";
                    LoadLocalString(ref msg, msg);

                    OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.OkCancel, new EventDelegate(AddGridRowsContinue), CmdShowMessageBox.MessageBoxButton.Cancel);

                    SaveStateValue("GridState", grid);
                }
                else
                {
                    result += base.AddGridRows(grid);
                }

            }
            return result;
        }

        public Result AddGridRowsContinue(params object[] parms)
        {
            Result result = Result.Success;

            // Reads and clears the grid state saved by AddGridRows, so a second call finds nothing
            // stored.
            GridState grid = (GridState)GetStateValue("GridState");
            ClearStateValue("GridState");

            string yesOrNo = string.Empty;
            // The first parameter carries the user's answer. Only "YES", in any letter case,
            // applies the deferred rows, and grid states are refreshed either way.
            if (parms[0] != null)
                yesOrNo = Converter.CastToString(parms[0]);

            if (yesOrNo.ToUpper() == "YES")
            {
                result += base.AddGridRows(grid);
                UpdateGridStates();
            }
            else
            {
                UpdateGridStates();
            }

            return result;
        }

        /// <summary>
        /// Mirrors AddGridRows for row updates. It defers to UpdateGridRowsContinue through the
        /// same "GridState" view-state slot.
        /// </summary>
        protected override Result UpdateGridRows(GridState grid)
        {
            Result result = Result.Success;

            if (grid != null)
            {
                bool bApprovals;
                result = CheckForApprovedApprovals(out bApprovals);
                if (bApprovals)
                {
                    string msg = "ChangingResourcesAddsApproval";
                    LoadLocalString(ref msg, msg);

                    OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.OkCancel, new EventDelegate(UpdateGridRowsContinue), CmdShowMessageBox.MessageBoxButton.Cancel);

                    SaveStateValue("GridState", grid);
                }
                else
                {
                    result += base.UpdateGridRows(grid);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads and clears the state saved by UpdateGridRows, and applies the base update only on
        /// a case-insensitive "YES".
        /// </summary>
        public Result UpdateGridRowsContinue(params object[] parms)
        {
            Result result = Result.Success;

            GridState grid = (GridState)GetStateValue("GridState");
            ClearStateValue("GridState");

            string yesOrNo = string.Empty;
            if (parms[0] != null)
                yesOrNo = Converter.CastToString(parms[0]);

            if (yesOrNo.ToUpper() == "YES")
            {
                result += base.UpdateGridRows(grid);
                UpdateGridStates();
            }
            else
            {
                UpdateGridStates();
            }

            return result;
        }

        /// <summary>
        /// Sets bApprovals when the work order has a pending approval log whose type name matches
        /// the activity's or milestone's approval type. The flag is not set if another log of the
        /// same type key is already approved. For example, pending and approved logs of one type do
        /// not set it, and the scan moves on to the next log. The returned Result is always
        /// Success.
        /// </summary>
        protected Result CheckForApprovedApprovals(out bool bApprovals)
        {
            Result result = Result.Success;
            bApprovals = false;
            IEstimatedTask task = (IEstimatedTask)CompList.GetByID(bo_TASK);

            if (task != null)
            {
                foreach (IWOApprovalLog at in task.WorkOrder.WOApprovalLogs)
                {
                    //check if the Approval is in Pending status
                    if (at.Status == WOApprovalStatus.Pending)
                    {
                        if (at.ApprovalType.Name == task.WorkOrder.Activity.ApprovalType.Name ||
                        at.ApprovalType.Name == task.WorkOrder.Milestone.ApprovalType.Name)
                        {
                            bApprovals = true;
                            //check if there is any pending at son it's approved
                            foreach (IWOApprovalLog at1 in task.WorkOrder.WOApprovalLogs)
                            {
                                if (at1.ApprovalType.WOApprovalTypeKey == at.ApprovalType.WOApprovalTypeKey && at1.Status == WOApprovalStatus.Approved)
                                {
                                    bApprovals = false;
                                    break;
                                }
                            }
                        }
                    }
                    // The scan stops at the first pending approval that still needs the user to
                    // confirm.
                    if (bApprovals)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Acts only when the task cannot be updated. It disables the controls of the named tab,
        /// and the control ids must match those in that tab's user control.
        /// </summary>
        protected Result SetTabPermissions(string tabTitle)
        {
            Result res = Result.Success;
            IEstimatedTask task = (IEstimatedTask)CompList.GetByID(bo_TASK);

            if (!task.CanUpdateTask())
            {
                switch (tabTitle)
                {
                    case "tpgComments":
                        SetControlEnabled("HTMLComments1", false);
                        break;
                    case "tpgContractors":
                        SetControlEnabled("GridTaskContractor", false);
                        break;
                    case "tpgLabors":
                        SetControlEnabled("GridEstTaskLabor", false);
                        break;
                    case "tpgMaterial":
                        SetControlEnabled("GridTaskMaterial", false);
                        break;
                    case "tpgTools":
                        SetControlEnabled("GridTaskTool", false);
                        break;
                    case "tpgVehicles":
                        SetControlEnabled("GridTaskVehicle", false);
                        break;
                    case "tpgExtraItems":
                        SetControlEnabled("GridTaskExtraItem", false);
                        break;
                    case "tpgPlantEquipments":
                        SetControlEnabled("plantEquipmentsGrid", false);
                        break;
                    case "tpgFleetEquipments":
                        SetControlEnabled("fleetEquipmentsGrid", false);
                        break;
                    case "tpgCompletionInfo":
                        // The completion tab disables its date, name and comments controls
                        // together.
                        SetControlEnabled("ebCompletedDate", false);
                        SetControlEnabled("ebCompletedBy", false);
                        SetControlEnabled("HTMLComments1", false);
                        break;
                    default:
                        break;
                }
            }
            return res;
        }

        protected Result SetPermissions()
        {
            Result res = Result.Success;

            // Hides every Accept button on the navigation bar so the locked task cannot be saved
            // from it.
            NavigationBar navBar = (NavigationBar)GetByID("NavigationBar1");
            if (navBar != null)
            {
                foreach (Welririx.UI.Web.Controls.Button b in navBar.Items)
                {
                    if (b.PredefinedType == Welririx.UI.Web.Controls.Button.PredefinedButtons.Accept)
                    {
                        b.Visible = false;
                    }
                }
            }

            // Disables the header fields that SaveEstimatedTask and the definition popup would
            // otherwise change.
            SetControlEnabled("ebProbabilityOfUse", false);
            SetControlEnabled("ebTaskCode", false);
            SetControlEnabled("ebDescription", false);
            SetControlEnabled("chkBoxFixedCost", false);
            SetControlEnabled("ebDueDays", false);
            SetControlEnabled("ebDueMinutes", false);
            SetControlEnabled("ebDueHours", false);
            SetControlEnabled("HTMLComments1", false);
            return res;
        }
        private void SetControlEnabled(string ctrlName, bool enabled)
        {
            //This will be called during the link up of the Applet and, unfortunately, the out of Sequence calling
            //causes this error:  controlCollection is null
            object ctrl = FindControl(ctrlName);
            // A missing control is ignored. Only grids, edit boxes, check boxes, asset controls
            // and comment editors are changed, and any other control type is left as it is.
            if (ctrl != null)
            {
                if (ctrl is Grid)
                {
                    Grid a = (Grid)ctrl;
                    a.Enabled = enabled;
                }
                if (ctrl is EditBox)
                {
                    EditBox a = (EditBox)ctrl;
                    a.Enabled = enabled;
                }
                if (ctrl is Welririx.UI.Web.Controls.CheckBox)
                {
                    Welririx.UI.Web.Controls.CheckBox a = (Welririx.UI.Web.Controls.CheckBox)ctrl;
                    a.Enabled = enabled;
                }
                if (ctrl is AssetControl)
                {
                    AssetControl a = (AssetControl)ctrl;
                    a.Enabled = enabled;
                }
                if (ctrl is HTMLComments)
                {
                    HTMLComments a = (HTMLComments)ctrl;
                    a.Enabled = enabled;
                }
            }
        }
    }
}
