/*
 * Serves as the shared base for work-management screens that browse and edit activity definitions
 * through a tree control and a swappable information panel. Tree expansion (LoadChildrenRule) and
 * node clicks (OnClickNodeRule, UpdateInfoPanel) dispatch on node-id prefixes such as "Category.",
 * "Activity.", "WorkFlowStatus." and "MilestoneCode_", so the id formats built by the tree loaders
 * are the contract the parsers depend on. Methods pass data to each other through state values
 * ("CurrentPage", "ActivityCode", "ActivityKey", "MilestoneKey", "KeyWord") and through business
 * objects registered in CompList under the bo_ constant keys, so a value usually has to be saved
 * or registered before the method that reads it runs. Tree changes are queued as commands with
 * Page.AddCommand, and panel contents change through SwapView into "UserControlContainer1". Most
 * saves and deletes are wrapped in named transactions that are committed on success and rolled
 * back on failure.
 */
#region Uinty
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Welririx.AssetManagement;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.WorkManagement.Utility;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Handlers;
using Welririx.Parcel;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Utility;
using Welririx.WorkManagement;
using Welririx.UI.Web.Events;
using System.Data;
using System.Diagnostics;
using Welririx.AssetManagement.Utility;
#endregion

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Derives from ChildVisualApplet and adds the activity-tree, milestone, status-check,
    /// supported-asset, safety-message and standard-work-order handlers used by derived applets and
    /// their pages; the grid add, bind, delete and rearrange overrides layer safety-message and
    /// milestone ordering on top of the base behaviour.
    /// </summary>
    public class WorkManagementBaseApplet : ChildVisualApplet
    {
        #region State Value Properties

        //Stores the current Add or Update action.  This is used in the child pages.
        protected string CurrentAction
        {
            // Returns an empty string instead of null when no action has been saved, so callers
            // can call IndexOf("CreateWorkOrder") on it without a null check.
            get
            {
                string csVal = (string)GetStateValue("CurrentAction");
                if (csVal == null) { csVal = ""; }
                return csVal;
            }
            set
            {
                SaveStateValue("CurrentAction", value);
            }
        }
        //Stores the current page that is being displayed.  This is used in the child pages.
        protected string CurrentPage
        {
            // Maps a missing value to an empty string like CurrentAction. Many methods read the
            // same "CurrentPage" key directly through GetStateValue and do not get this
            // null-to-empty mapping.
            get
            {
                string csVal = (string)GetStateValue("CurrentPage");
                if(csVal == null) { csVal = ""; }
                return csVal;
            }
            set{
                SaveStateValue("CurrentPage", value);
            }
        }
        /// <summary>
        /// Runs the base cleanup first, then removes the four keys listed below. Other keys written
        /// in this class, such as "ActivityCode", "ActivityKey", "MilestoneKey" and "KeyWord", are
        /// not removed by this override.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue("CurrentAction");
            ClearStateValue("CurrentPage");
            ClearStateValue("ExpandTreeMode");
            ClearStateValue("StandardWorkOrderKey");

        }
        #endregion
        #region Update Information Panel
        /// <summary>
        /// Bases on what node in the treeview is selected, determines what information to display in the
        /// infomation panel UserControlContainer
        /// </summary>
        /// <param name="sNodeId">The selected node id of the Activity Tree</param>
        protected void UpdateInfoPanel(string sNodeId)
        {
            // Starts as NoDataFound and is overwritten by whichever load or view swap runs last;
            // the method returns nothing, so the value is only used inside. The branches test
            // prefixes with IndexOf(...) == 0, and their order matters: "ActivityDetails." and
            // "ActivityTasks." must be tested before the bare "Activity" prefix, which would
            // otherwise capture them.
            Result oResult = Result.NoDataFound;

            try
            {
                // A root id loads a freshly created activity collection with no category filter
                // set and shows it in the activity grid.
                if (sNodeId.IndexOf("Root") == 0)
                {
                    //set the default information to view the activity list
                    IActivityDefinitionCollection ActivityTypeList = (IActivityDefinitionCollection)NewComponent(typeof(ActivityDefinitionCollection).FullName);
                    //Load the collection as a clean build
                    oResult = ActivityTypeList.Load();

                    // ShowActivityTypeGrid registers this collection under "ActivityType" before
                    // the grid control is swapped in.
                    ShowActivityTypeGrid(ActivityTypeList);
                }
                else if (sNodeId.IndexOf("Category.") == 0)
                {
                    //set the default information to view the activity list
                    string currentMode = (string)GetStateValue("CurrentPage");
                    // The category view is only built on the activity definition page or while a
                    // work order is being created; on other pages a category click leaves the
                    // panel unchanged. currentMode comes straight from state, so a missing
                    // "CurrentPage" makes CompareTo throw, and the catch below turns that into a
                    // critical Result.
                    if (currentMode.CompareTo("ActivityDefinition.aspx") == 0 || currentMode.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder")>-1)
                    {
                        // The key is the text after the first '.', e.g. "Category.42" gives "42";
                        // Int32.Parse throws on non-numeric text, which the catch below handles.
                        string CategoryKey = sNodeId.Substring(sNodeId.IndexOf(".") + 1);

                        IActivityDefinitionCollection ActivityTypeList = (IActivityDefinitionCollection)NewComponent(typeof(ActivityDefinitionCollection).FullName);
                        ActivityTypeList.Category = Int32.Parse(CategoryKey);
                        oResult = ActivityTypeList.Load();                    
                        // Appends the activities of every descendant category to the same
                        // collection, so the grid for category 42 lists its own activities
                        // followed by those of its subcategories, depth first.
                        GetActivitiesofChildrenCategories(Int32.Parse(CategoryKey), ActivityTypeList);
                        ShowActivityTypeGrid(ActivityTypeList);

                    }

                }
                else if (sNodeId.IndexOf("ActivityDetails.") == 0)
                {
                    // ParseActCode drops an "(Expired)" marker from the id so the stored code
                    // matches the database code. The view is swapped before the detail types are
                    // loaded; ShowActivityDetailsGrid swaps the same control again at its end.
                    string sActCode = ParseActCode(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    oResult = SwapView("UserControlContainer1", PagePath + "/ActivityDetailsGrid.ascx");

                    // A null component is treated as an expired session: HandleSessionExpiration
                    // shows a message and closes the view.
                    IActivityDetailTypeCollection sTypeColl = (IActivityDetailTypeCollection)NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
                    if (sTypeColl == null)
                    {
                        oResult = this.HandleSessionExpiration();
                    }
                    else
                    {
                        oResult = sTypeColl.Clear();
                        if (oResult.IsSuccess)
                        {
                            // need to get the milestone key
                            IMilestone sActivity = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
                            sActivity.Clear();
                            sActivity.ParentActivity.ActivityCode = sActCode;
                            oResult = sActivity.ParentActivity.LoadByID();
                            // Without a found activity the detail types are not reloaded, and
                            // whatever collection was registered under bo_MSDetailTypeCol before
                            // stays in place.
                            if (oResult.IsSuccess && !oResult.IsNoDataFound)
                            {
                                sTypeColl.Activity = sActivity.ParentActivity.ActivityDefinitionKey;
                                oResult = sTypeColl.Load();
                                if (oResult.IsSuccess)
                                {
                                    // Remove then Add replaces any detail-type collection already
                                    // registered under bo_MSDetailTypeCol, so later readers of
                                    // that key get the one just loaded.
                                    if (sTypeColl != null)
                                        CompList.Remove(sTypeColl, bo_MSDetailTypeCol);
                                    CompList.Add(sTypeColl, bo_MSDetailTypeCol);

                                    // pass it in order for the control to be rebuild based on the activity details.
                                    ShowActivityDetailsGrid(sNodeId);
                                }
                            }
                        }
                    }
                }
                else if (sNodeId.IndexOf("ActivityTasks.") == 0)
                {
                    // ShowTaskGrid reads "ActivityKey" from state, so the key of the clicked
                    // activity has to be saved before it is called.
                    string sActCode = ParseActCode(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    // get the act key
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();

                    // The two conditions together save the key whenever it is missing or differs;
                    // when it already matches, the stored value is left as it is.
                    if (GetStateValue("ActivityKey") == null)
                    {
                        SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    }
                    else if (oAct.ActivityDefinitionKey != (int)GetStateValue("ActivityKey"))
                    {
                        SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    }

                    // ShowTaskGrid receives the whole id; its "ActivityTask" prefix selects the
                    // activity-wide task list rather than a milestone's tasks.
                    ShowTaskGrid(sNodeId);
                }
                else if (sNodeId.IndexOf("Activity") == 0)
                {
                    // currentMode decides which panel is shown once the activity is loaded; unlike
                    // the CurrentPage property, it is null when no page has been saved.
                    string currentMode =(string) GetStateValue("CurrentPage");

                    string sActCode = ParseActCode(sNodeId);

                    SaveStateValue("ActivityCode", sActCode);

                    //make sure we dont load the Activity from the db twice!
                    IActivityDefinition Activity = null;
                    // The activity registered under bo_Activity is shared with most other methods
                    // here. If it already holds this code it is reloaded in place; otherwise it is
                    // removed and a newly loaded component is registered under the same key.
                    // "ActivityKey" is only refreshed in the replace path.
                    IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);

                    if (oActivity != null)
                    {
                        if (oActivity.ActivityCode != sActCode)
                        {
                            CompList.Remove(oActivity, bo_Activity);
                            Activity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                            Activity.ActivityCode = sActCode;
                            Activity.LoadByID();

                            this.SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);
                            
                            CompList.Add(Activity, bo_Activity);
                        }
                        else
                        {
                            Activity = oActivity;
                            oResult = Activity.LoadByID();
                        }
                    }
                    else
                    {
                        Activity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                        Activity.ActivityCode = sActCode;
                        Activity.LoadByID();

                        CompList.Add(Activity, bo_Activity);
                    }

                    // On the definition page the safety messages are loaded into the registered
                    // activity (LoadSafetyMessageCollection reads bo_Activity, which was just
                    // updated) before ActivityInfo.ascx is shown. During work-order creation the
                    // work-order info panel is shown instead.
                    if (currentMode.CompareTo("ActivityDefinition.aspx") == 0)
                    {
                        oResult = oResult + LoadSafetyMessageCollection(); //calling the method to load safety messages
                        oResult = oResult + SwapView("UserControlContainer1", PagePath + "/ActivityInfo.ascx");

                    }
                    else if (currentMode.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1)
                    {
                       // set the form values for the activity
                        oResult = SwapView("UserControlContainer1", PagePath + "/WorkOrderInfoPanel.ascx");
                        
                    }
                }
                else if (sNodeId.IndexOf("SupportedAssets.") == 0)
                {
                    // The SupportedAssets, AffectedIndexes and WorkFlowStatus branches save the
                    // code and key first because ShowSupportedAssetsGrid, ShowAffectedIndexesGrid
                    // and ShowMilestonesGrid read "ActivityCode" from state and reload the
                    // registered activity from it.
                    string sActCode = ParseActCode(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();
                    SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    ShowSupportedAssetsGrid();

                }
                else if (sNodeId.IndexOf("AffectedIndexes.") == 0)
                {
                    string sActCode = ParseActCode(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();
                    SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    ShowAffectedIndexesGrid();

                }
                else if (sNodeId.IndexOf("ActivitiesConstraints.") == 0)
                {
                    // The grid control is swapped in before LoadActivityConstraints looks it up
                    // with FindControl; if the control is not found, that method adds no rows.
                    string sActCode = ParseActCode(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    // this is suppose to make it not flash at all.
                    oResult = SwapView("UserControlContainer1", PagePath + "/ActivityConstraintsGrid.ascx");
                    LoadActivityConstraints(sNodeId);
                }
                else if (sNodeId.IndexOf("WorkFlowStatus.") == 0)
                {
                    string sActCode = ParseActCode(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oResult = oAct.LoadByID();
                    SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    ShowMilestonesGrid();

                }
                else if (sNodeId.IndexOf("WorkFlowItems") == 0)
                {
                    // Ids of the form "WorkFlowItems_<activity>.<milestone>" come from
                    // LoadWorkFlowStatusCode; ParseActivityCodeFromString returns the part between
                    // '_' and '.', e.g. "WorkFlowItems_PAINT.M1" gives "PAINT". LoadWorkFlowItems
                    // parses the same id again to load the activity and milestone.
                    string sActCode = ParseActivityCodeFromString(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();
                    oResult = SwapView("UserControlContainer1", PagePath + "/WorkFlowItemsGrid.ascx");
                    LoadWorkFlowItems(sNodeId);
                }
                else if (sNodeId.IndexOf("MilestoneTasks") == 0)
                {
                    // For "MilestoneTasks_PAINT.M1" the activity code is "PAINT" and the milestone
                    // code, taken after the first '.', is "M1". Both keys are saved before
                    // ShowTaskGrid, which reads "ActivityKey" and reloads the milestone from the
                    // same id.
                    string sActCode = ParseActivityCodeFromString(sNodeId);
                    string sMSCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                    SaveStateValue("ActivityCode", sActCode);
                    SaveStateValue("MilestoneCode", sMSCode);
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();
                    SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);

                    // The milestone is looked up by code under the activity loaded just above, and
                    // its key is saved as "MilestoneKey".
                    IMilestone oMS = (IMilestone)NewComponent(typeof(Milestone).FullName);
                    oMS.ParentActivity = oAct;
                    oMS.Code = sMSCode;
                    oMS.Load();
                    SaveStateValue("MilestoneKey", oMS.MilestoneKey);

                    ShowTaskGrid(sNodeId);
                }
                else if (sNodeId.IndexOf("LinkedActivities") == 0)
                {
                    // Only the activity code is stored; the linked-activities control is swapped
                    // in without loading any data here.
                    string sActCode = ParseActivityCodeFromString(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    oResult = SwapView("UserControlContainer1", PagePath + "/LinkedActivitiesGrid.ascx");
                }
                else if (sNodeId.IndexOf("Detail") == 0)
                {
                    // here we have to handle when it is Actcode.Mcode being passed in
                    string sActCode = ParseActivityCodeFromString(sNodeId);
                    // The milestone code is the text after the first '.', e.g. "Detail_PAINT.M1"
                    // gives "M1"; the activity part comes from ParseActivityCodeFromString just
                    // above.
                    string sMCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                    SaveStateValue("ActivityCode", sActCode);
                    // DetailsGrid.ascx is swapped in before the data is loaded; ShowDetailsGrid
                    // swaps it again once the detail links are registered.
                    oResult = SwapView("UserControlContainer1", PagePath + "/DetailsGrid.ascx");

                    
                    // As in the ActivityDetails branch, a null component is handled as an expired
                    // session.
                    IActivityDetailTypeCollection sTypeColl = (IActivityDetailTypeCollection)NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
                    if (sTypeColl == null)
                    {
                        oResult = this.HandleSessionExpiration();
                    }
                    else
                    {
                        oResult = sTypeColl.Clear();
                        if (oResult.IsSuccess)
                        {
                            // need to get the milestone key
                            IMilestone sActivity = (IMilestone)NewComponent(typeof(Milestone).FullName);
                            sActivity.Clear();
                            sActivity.ParentActivity.ActivityCode = sActCode;
                            oResult = sActivity.ParentActivity.LoadByID();
                            sActivity.Code = sMCode;
                            // The milestone is loaded by code after its parent activity has been
                            // loaded; only when it is found are the detail types loaded and
                            // ShowDetailsGrid called.
                            oResult = sActivity.LoadByID();
                            if (oResult.IsSuccess && !oResult.IsNoDataFound )
                            {
                                // The detail-type collection's Activity filter is given the
                                // parent activity key, as in the ActivityDetails branch.
                                sTypeColl.Activity = sActivity.ParentActivity.ActivityDefinitionKey;
                                oResult = sTypeColl.Load();
                                if (oResult.IsSuccess)
                                {
                                    if (sTypeColl != null)
                                        CompList.Remove(sTypeColl, bo_MSDetailTypeCol);
                                    CompList.Add(sTypeColl, bo_MSDetailTypeCol);

                                    // pass it in order for the control to be rebuild based on the activity details.
                                    ShowDetailsGrid(sMCode, sActivity.ParentActivity.ActivityDefinitionKey);
                                }
                            }
                        }
                    }
                }
                else if (sNodeId.IndexOf("Status") == 0)
                {
                    // The status-check grid needs "ActivityKey" in state; ShowSCGrid reloads the
                    // parent activity by that key and the milestone from the text after the first
                    // '.' of the id.
                    string sActCode = ParseActivityCodeFromString(sNodeId);
                    SaveStateValue("ActivityCode", sActCode);
                    IActivityDefinition oAct = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();
                    SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    ShowSCGrid(sNodeId);
                }
                else if (sNodeId.IndexOf("SOP_") == 0)
                {
                    // Standard operating procedure nodes are handled entirely by
                    // LoadSOPofMilestone, which saves the activity code and key itself.
                    LoadSOPofMilestone(sNodeId);
                }
                else if (sNodeId.IndexOf("MilestoneCode_") == 0)
                {
                    // Only runs when a milestone is already registered under bo_Milestone; the
                    // registered object is cleared and reloaded in place, so later readers of
                    // bo_Milestone get this milestone.
                    IMilestone oMilestone = (IMilestone)CompList.GetByID(bo_Milestone);

                    if (oMilestone != null)
                    {
                        string sActCode = ParseActivityCodeFromString(sNodeId);
                        SaveStateValue("ActivityCode", sActCode);
                        
                        oMilestone.Clear();
                        // The milestone code is the text after the first '.', e.g.
                        // "MilestoneCode_PAINT.M1" gives "M1".
                        oMilestone.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                        oMilestone.ParentActivity.ActivityCode = sActCode;
                        oMilestone.ParentActivity.LoadByID();

                        //load the collection with the brand new Milestone and the previously load activity.
                        oResult = oMilestone.Load();
                        
                        oResult = SwapView("UserControlContainer1", PagePath + "/MilestoneView.ascx");
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception in any branch above is turned into a critical Result instead of
                // propagating, and processing continues with the reload below.
                oResult = new Result(this, 1057, ResultSeverity.Critical, "There was an error while loading this node", exc);
            }

            // After any branch the registered activity is reloaded from the "ActivityCode" state
            // value, so it ends up matching the last code saved. The reload is skipped when no
            // string code has been saved.
            IActivityDefinition oActCode = CompList.GetByID(bo_Activity) as IActivityDefinition;

            if (GetStateValue("ActivityCode") is string)
            {
                oActCode.ActivityCode = GetStateValue("ActivityCode").ToString();

                oResult = oResult + oActCode.LoadByID();
            }
        }
        /// <summary>
        /// The Activity Midlet uses 3 screens (Work Order info Panel, Work flow status and detail grid) so this is use 
        /// to update the viewer screen when the user clicks the a node within the tree.
        /// </summary>
        /// <param name="sNodeId">The selected node id of the Activity Tree</param>
        protected void UpdateWorkOrderInfoPanel(string sNodeId)
        {
            // Handles clicks while a work order is being created: an "Activity" node fills the
            // ebActivityCode and ebStandardWorkOrder edit boxes, and any other node clears them.
            // oResult is gathered but not returned.
            Result oResult = Result.NoDataFound;
            if (sNodeId.IndexOf("Activity") == 0)
            {
                string currentMode = (string)GetStateValue("CurrentPage");

                // Takes everything after the first '.' without the "(Expired)" stripping that
                // ParseActCode applies, so the saved code is the id text as it stands.
                string sActCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);

                SaveStateValue("ActivityCode", sActCode);

                //make sure we dont load the Activity from the db twice!
                IActivityDefinition Activity = null;
                // Same reuse rule as in UpdateInfoPanel: the registered activity is reloaded in
                // place when its code matches, and replaced by a new registered component
                // otherwise.
                IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);

                if (oActivity != null)
                {
                    if (oActivity.ActivityCode != sActCode)
                    {
                        CompList.Remove(oActivity, bo_Activity);
                        Activity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                        Activity.ActivityCode = sActCode;
                        Activity.LoadByID();

                        this.SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);

                        CompList.Add(Activity, bo_Activity);

                    }
                    else
                    {
                        Activity = oActivity;
                        oResult = Activity.LoadByID();

                    }
                }
                else
                {
                    Activity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
                    
                    Activity.ActivityCode = sActCode;
                    Activity.LoadByID();
                    CompList.Add(Activity, bo_Activity);
                }

                string ctrlName = "";
                // GetControlName resolves the partial name to the full control key ending with it,
                // or "" when no such control value exists.
                ctrlName = GetControlName("ebActivityCode");

                // The edit box gets the code of the loaded activity, not the raw id text.
                oResult = SetControlValue(ctrlName, Activity.ActivityCode);
                //Store Activity's Standard work order  key
                SaveStateValue("StandardWorkOrderKey", Activity.StandardWorkOrder.StandardWorkOrderKey);
                // Key 1 is what ValidStandardWorkOrder stores as the no-value key, so only keys
                // above 1 have a name to show; otherwise the box is cleared.
                if(Activity.StandardWorkOrder.StandardWorkOrderKey > 1)
                {
                // set the form values for the activity
                //based on the Activity.StandardWorkOrder.StandardWorkOrderKey
                ctrlName = GetControlName("ebStandardWorkOrder");
                oResult = oResult + SetControlValue(ctrlName, Activity.StandardWorkOrder.Name);
                }
                else
                {
                ctrlName = GetControlName("ebStandardWorkOrder");
                oResult = oResult + SetControlValue(ctrlName, "");
                }
            }
            else
            {
                // For other nodes both boxes are cleared and the registered activity's comments
                // are emptied; an activity has to be registered under bo_Activity for this.
                string ctrlName = "";
                ctrlName = GetControlName("ebActivityCode");

                oResult = oResult + SetControlValue(ctrlName, "");
                IActivityDefinition oAct = (IActivityDefinition)CompList.GetByID(bo_Activity);
                oAct.Comments = "";
                ctrlName = GetControlName("ebStandardWorkOrder");
                oResult = oResult + SetControlValue(ctrlName, "");
            }
        }

        /// <summary>
        /// Loads the work flow items in the Activity Constraints
        /// </summary>
        /// <param name="sNodeId">the node id that was selected (has the activity code associated with it)</param>
        public Result LoadWorkFlowItems(string sNodeId)
        {
            // Builds one row per configured work-flow item in ActivityViewerWorkflowGrid, each
            // with a create-option and an edit-option value list, preselecting what is stored for
            // the milestone named in the node id. The returned Result is that of the last call
            // made.
            Result oResult = Result.Success;

            if (oResult.IsSuccess)
            {
                // The grid is located among the page's controls; when it is not found the method
                // returns Success without doing anything.
                Grid ctrlGrid = (Grid)FindControl("ActivityViewerWorkflowGrid");
                if (ctrlGrid != null)
                {
                    // The work-flow configuration has to be saved in state under
                    // "_WorkFlowConfig"; its Items list decides how many rows are created and in
                    // which order.
                    WorkFlowConfig WFConfig = (WorkFlowConfig)GetStateValue("_WorkFlowConfig");
                    if (WFConfig != null)
                    {
                        // Both the activity and the milestone have to be registered already; they
                        // are reloaded in place from the node id, e.g. "WorkFlowItems_PAINT.M1"
                        // loads activity "PAINT" and then milestone "M1" of that activity.
                        IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                        IMilestone Milestone = (IMilestone)CompList.GetByID(bo_Milestone);
                        Activity.ActivityCode = ParseActivityCodeFromString(sNodeId);
                        oResult = Activity.LoadByID();
                        if (oResult.IsSuccess && !oResult.IsNoDataFound)
                        {
                            Milestone.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                            Milestone.ParentActivity = Activity;
                            oResult = Milestone.Load();
                        }
                        // The ActivityWorkFlowCol component is reused for every item: it is
                        // cleared, filtered by milestone key and item id, loaded, and cleared
                        // again after the row is filled.
                        IActivityWorkFlowCollection oMSColl = (IActivityWorkFlowCollection)CompList.GetByID("ActivityWorkFlowCol");
                        oMSColl.Clear();
                        int ictr = 0;
                        // A failed activity or milestone load ends the method before any rows are
                        // added.
                        if (!oResult.IsSuccess)
                            return oResult;

                        for (; ictr < WFConfig.Items.Count; ictr++)
                        {
                            int MatchDefaultIndex = 0;
                            int MatchIndex = 0;
                            string CreateOptionDefaultVal = "";
                            string CreateOptionVal = "";

                            // Each iteration adds its row first and then fills its cells; the row
                            // key returned by AddRow addresses every later cell call for this
                            // item.
                            string sRowKey = ctrlGrid.AddRow();
                            WorkFlowItem WFItem = (WorkFlowItem)WFConfig.Items[ictr];
                            string ItemName = WFItem.DisplayName;
                            string ItemID = WFItem.ID;

                            // Filtering by the milestone key and the current item id means the
                            // loaded records belong to this one item.
                            oMSColl.Milestone = Milestone.MilestoneKey;
                            oMSColl.WorkFlowItem = WFItem.ID;
                            oResult = oMSColl.LoadByKey();

                            System.Collections.Specialized.ListDictionary CreateOptionList = new System.Collections.Specialized.ListDictionary();
                            System.Collections.Specialized.ListDictionary EditOptionList = new System.Collections.Specialized.ListDictionary();

                            ctrlGrid.SetCellData(sRowKey, "gcWorkFlowItem", ItemName);
                            ctrlGrid.SetCellData(sRowKey, "gcWorkFlowItemID", ItemID);

                            // The first list entry is the localized "Default" text formatted with
                            // the default option's display value and keyed "Default_Create"; if
                            // the localized text is empty, no default entry is added.
                            // ListDictionary rejects duplicate keys, so the display texts within
                            // an item, including the formatted default, have to differ.
                            for (; MatchDefaultIndex < WFItem.CreateOptions.Count; MatchDefaultIndex++)
                            {
                                WorkFlowCreateOption CreateOption = (WorkFlowCreateOption)WFItem.CreateOptions[MatchDefaultIndex];
                                if (CreateOption.ID == WFItem.DefaultCreate)
                                {
                                    // The localized "Default" text is used as a format string with
                                    // the option's display value as argument {0}.
                                    string DefaultText = "Default";
                                    oResult = LoadLocalString(ref DefaultText, "Default");
                                    if (DefaultText != null && DefaultText.Length > 0)
                                    {
                                        DefaultText = String.Format(DefaultText, CreateOption.ItemValue);
                                        CreateOptionList.Add(DefaultText, "Default_Create");
                                    }
                                    break;

                                }
                            }
                            // The index is reset so this second pass lists every create option,
                            // keyed by its display value with the option id as value.
                            MatchDefaultIndex = 0;
                            for (; MatchDefaultIndex < WFItem.CreateOptions.Count; MatchDefaultIndex++)
                            {
                                WorkFlowCreateOption CreateOption = (WorkFlowCreateOption)WFItem.CreateOptions[MatchDefaultIndex];
                                CreateOptionList.Add(CreateOption.ItemValue, CreateOption.ID);
                            }

                            // Edit options follow the same pattern: an optional formatted default
                            // entry keyed "Default_Edit", then every edit option.
                            for (; MatchIndex < WFItem.EditOptions.Count; MatchIndex++)
                            {
                                WorkFlowEditOption EditOption = (WorkFlowEditOption)WFItem.EditOptions[MatchIndex];
                                if (EditOption.ID == WFItem.DefaultEdit)
                                {
                                    string EditDefaultText = "Default";
                                    oResult = LoadLocalString(ref EditDefaultText, "Default");
                                    if (EditDefaultText != null && EditDefaultText.Length > 0)
                                    {
                                        EditDefaultText = String.Format(EditDefaultText, EditOption.ItemValue);
                                        EditOptionList.Add(EditDefaultText, "Default_Edit");
                                    }
                                    break;
                                }
                            }

                            MatchIndex = 0;

                            for (; MatchIndex < WFItem.EditOptions.Count; MatchIndex++)
                            {
                                WorkFlowEditOption EditOption = (WorkFlowEditOption)WFItem.EditOptions[MatchIndex];
                                EditOptionList.Add(EditOption.ItemValue, EditOption.ID);
                            }
                            // The stored record for this item decides the selection. An option
                            // string of three or more characters is used as it is; a shorter one,
                            // e.g. "" or "1", falls back to the default entry. With no stored
                            // records both lists select their defaults; if records exist but none
                            // matches this item, both selections stay empty.
                            // CreateOptionDefaultVal carries the edit-list selection.
                            if (oMSColl.Count > 0)
                            {
                                foreach (IActivityWorkFlow Item in oMSColl)
                                {
                                    // The break below ends the scan at the first record for this
                                    // item, so later records for the same item are not read.
                                    if (Item.WorkFlowItem == ItemID)
                                    {

                                        if (Item.CreateOption.Length > 2)
                                        {
                                            CreateOptionVal = Item.CreateOption;
                                        }
                                        else
                                        {
                                            CreateOptionVal = "Default_Create";
                                        }

                                        if (Item.EditOption.Length > 2)
                                        {
                                            CreateOptionDefaultVal = Item.EditOption;
                                            break;
                                        }
                                        else
                                        {
                                            CreateOptionDefaultVal = "Default_Edit";
                                            break;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                CreateOptionVal = "Default_Create";
                                CreateOptionDefaultVal = "Default_Edit";
                            }

                            // Clearing here leaves the shared collection empty for the next item
                            // and after the method ends.
                            oMSColl.Clear();
                            ctrlGrid.SetCellValueList(sRowKey, "gcCreateOption", CreateOptionList, CreateOptionVal);
                            ctrlGrid.SetCellValueList(sRowKey, "gcEditOption", EditOptionList, CreateOptionDefaultVal);

                        }
                    }
                }
            }

            return oResult;
        }
        #endregion
        

        #region Displayer Methods
        
        // Loads and displays the activity type grid
        protected void ShowActivityTypeGrid(IActivityDefinitionCollection ActivityType)
        {
            //Load the child collection
            Result oResult = Result.NoDataFound;
            
            // Registers the given collection under "ActivityType", removing any earlier one first,
            // and then swaps in ActivityGrid.ascx.
            IActivityDefinitionCollection ActTypeCol = (IActivityDefinitionCollection)CompList.GetByID("ActivityType");

            if (ActTypeCol != null)
            {
                CompList.Remove(ActTypeCol, "ActivityType");
            }
            CompList.Add(ActivityType, "ActivityType");

            SwapView("UserControlContainer1", PagePath + "/ActivityGrid.ascx");
        }
        /// <summary>
        /// Loads the milestone details page
        /// </summary>
        /// <param name="milestoneCode"></param>
        protected void ShowDetailsGrid(string milestoneCode, int actDefnKey)
        {
            // Uses the registered milestone when there is one, otherwise a new unregistered
            // component, and reloads it by code under the activity with the given key. The detail
            // links of that milestone are registered under bo_MSDetailLinkCol, which
            // GridRearrangeClosed saves when "MilestoneDetailsGrid1" rows are reordered.
            // DetailsGrid.ascx is swapped in even when the loads fail, as long as both components
            // exist.
            Result oResult = Result.NoDataFound;
            //Modify the child collection
            IMilestone Milestone = (IMilestone)CompList.GetByID(bo_Milestone);

            IActivityDefinition ParentActivity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
            
            
            if (Milestone == null)
            {
                Milestone = (IMilestone)NewComponent(typeof(Milestone).FullName);
            }
            if ((Milestone != null) && (ParentActivity != null))
            {

                ParentActivity.ActivityDefinitionKey = actDefnKey;
                oResult = ParentActivity.LoadByKey();
                if (oResult.IsSuccess && !oResult.IsNoDataFound)
                {
                    Milestone.Code = milestoneCode;
                    Milestone.ParentActivity = ParentActivity;
                    oResult = Milestone.Load();
                    
                }

                // The link collection is only loaded and registered when the activity and
                // milestone loads succeeded with data; otherwise the previously registered links
                // stay in place.
                IMStoneDetailLinkCollection MStonDetailLinkCol = (IMStoneDetailLinkCollection)
                        NewComponent(typeof(MStoneDetailLinkCollection).FullName);

                if ((oResult.IsSuccess) && (!oResult.IsNoDataFound))
                {
                    MStonDetailLinkCol.MilestoneKey = Milestone.MilestoneKey;
                    oResult = MStonDetailLinkCol.Load();
                    if (oResult.IsSuccess)
                    {
                        if (MStonDetailLinkCol != null)
                            CompList.Remove(MStonDetailLinkCol, bo_MSDetailLinkCol);
                        CompList.Add(MStonDetailLinkCol, bo_MSDetailLinkCol);
                    }
                }

                

                oResult = SwapView("UserControlContainer1", PagePath + "/DetailsGrid.ascx");

            }
            

        }

        /// <summary>
        /// Same flow as ShowDetailsGrid, but the parent activity key comes from the "ActivityKey"
        /// state value, which has to hold an int for the cast, and the collection registered is the
        /// activity's detail types under bo_MSDetailTypeCol. The milestone code is the text after
        /// the first '.' of the node id.
        /// </summary>
        protected void ShowActivityDetailsGrid(string NodeID)
        {
            
            Result oResult = Result.NoDataFound;
            //Modify the child collection
             IMilestone Milestone = (IMilestone)CompList.GetByID(bo_Milestone);

            
            IActivityDefinition ParentActivity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);
            
            if (Milestone == null)
            {
                Milestone = (IMilestone)NewComponent(typeof(Milestone).FullName);
            }
            if ((Milestone != null) && (ParentActivity != null))
            {
                int actDefnKey = (int)GetStateValue("ActivityKey");
                ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
                oResult = ParentActivity.LoadByKey();
                if (oResult.IsSuccess && !oResult.IsNoDataFound)
                {
                    Milestone.Code = NodeID.Substring(NodeID.IndexOf(".") + 1);
                    Milestone.ParentActivity = ParentActivity;
                    oResult = Milestone.Load();
                }

                IActivityDetailTypeCollection MStonDetailLinkCol = (IActivityDetailTypeCollection)
                        NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");

                if ((oResult.IsSuccess) && (!oResult.IsNoDataFound))
                {
                    MStonDetailLinkCol.Activity = ParentActivity.ActivityDefinitionKey;
                    oResult = MStonDetailLinkCol.Load();
                    if (oResult.IsSuccess)
                    {
                        if (MStonDetailLinkCol != null)
                            CompList.Remove(MStonDetailLinkCol, bo_MSDetailTypeCol);
                        CompList.Add(MStonDetailLinkCol, bo_MSDetailTypeCol);
                    }
                }

                oResult = SwapView("UserControlContainer1", PagePath + "/ActivityDetailsGrid.ascx");

            }
            
            
            
        }

        //displays task grid
        protected void ShowTaskGrid(string NodeID)
        {
            // Requires "ActivityKey" in state and a task collection registered under bo_TaskCol,
            // which is cleared and refilled in place. Ids starting with "MilestoneTask" show that
            // milestone's tasks, and ids starting with "ActivityTask" show all tasks of the
            // activity.
            Result oResult = Result.NoDataFound;
            //Modify the child collection
            IMilestone Milestone = (IMilestone)CompList.GetByID(bo_Milestone);

            IActivityDefinition ParentActivity = (IActivityDefinition)NewComponent(typeof(ActivityDefinition).FullName);


            if (Milestone == null)
            {
                Milestone = (IMilestone)NewComponent(typeof(Milestone).FullName);                
            }

            if ((Milestone != null) && (ParentActivity != null))
            {

                int actDefnKey = (int)GetStateValue("ActivityKey"); 

                
                ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
                oResult = ParentActivity.LoadByKey();

                if (oResult.IsSuccess && !oResult.IsNoDataFound)
                {
                    ITaskDefinitionCollection TaskDefCol = (ITaskDefinitionCollection)CompList.GetByID(bo_TaskCol);
                    TaskDefCol.Clear();

                    // bo_MilestoneTask is "MilestoneTask", which matches ids such as
                    // "MilestoneTasks_PAINT.M1"; the milestone code after the first '.' is "M1".
                    if (NodeID.IndexOf(bo_MilestoneTask) == 0)
                    {
                        Milestone.Code = NodeID.Substring(NodeID.IndexOf(".") + 1);
                        Milestone.ParentActivity = ParentActivity;
                        oResult = Milestone.Load();
                        
                        IMilestoneTaskCollection MStoneTaskCol = (IMilestoneTaskCollection)NewComponent(typeof(MilestoneTaskCollection).FullName);
                        MStoneTaskCol.Milestone = Milestone.MilestoneKey;
                       
                        MStoneTaskCol.Load();

                        if (MStoneTaskCol != null)
                        {
                            // Milestone tasks are copied one by one into the shared task
                            // collection, so TasksMilestoneGrid.ascx works from the same
                            // registered collection as the activity task view.
                            foreach (IMilestoneTask MStoneTask in MStoneTaskCol)
                            {
                                TaskDefCol.Add(MStoneTask.Task);
                            }
                        }
                    
                    oResult = SwapView("UserControlContainer1", PagePath + "/TasksMilestoneGrid.ascx");
                    }
                    else if (NodeID.IndexOf("ActivityTask") == 0)
                    {
                    
                        TaskDefCol.ParentActivity = ParentActivity.ActivityDefinitionKey;
                        TaskDefCol.Load();
                        oResult = SwapView("UserControlContainer1", PagePath + "/TasksGrid.ascx");
                    }

                    // Remove then Add re-registers the same collection object under bo_TaskCol.
                    if (TaskDefCol != null)
                    CompList.Remove(TaskDefCol, bo_TaskCol);
                    CompList.Add(TaskDefCol, bo_TaskCol);
                }
            }
        }
        
        // displays the milestones grid
        protected void ShowMilestonesGrid()
        {
            // Reloads the registered activity from the "ActivityCode" state value, then loads its
            // Milestones collection filtered by activity key and registers it under
            // bo_MilestoneCol. GridRearrangeClosed saves that same registered collection when
            // MilestoneGrid1 rows are reordered, so the grid and the save share one object.
            Result oResult = Result.NoDataFound;
            string sActCode =(string) GetStateValue("ActivityCode");
            
            IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
            Activity.ActivityCode = sActCode;
            Activity.LoadByID();

            IMilestoneCollection MStoneCol = (IMilestoneCollection)
                CompList.GetByID(bo_MilestoneCol);

            MStoneCol = Activity.Milestones;
            MStoneCol.ParentActivity = Activity.ActivityDefinitionKey;
            oResult = MStoneCol.Load();
            
            if (MStoneCol != null)
                CompList.Remove(MStoneCol, bo_MilestoneCol);
            CompList.Add(MStoneCol, bo_MilestoneCol);

            SwapView("UserControlContainer1", PagePath + "/MilestoneGrid.ascx"); 
        }
        
        // displays the supported assets grid
        protected void ShowSupportedAssetsGrid()
        {
            // Uses the registered activity's AllowedAssets collection, loads it for the activity
            // key and registers it under bo_ActivityAssetTypeCol; ReloadSupportedAssetsCollection
            // later clears and reloads that registered object after an edit or delete.
            Result oResult = Result.NoDataFound;
            string sActCode = (string)GetStateValue("ActivityCode");

            IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
            Activity.ActivityCode = sActCode;
            Activity.LoadByID();

            IActivityAssetTypeCollection ActivityAssetTypeCol = (IActivityAssetTypeCollection)
                CompList.GetByID(bo_ActivityAssetTypeCol);

            ActivityAssetTypeCol = Activity.AllowedAssets;
            ActivityAssetTypeCol.Activity = Activity.ActivityDefinitionKey;
            oResult = ActivityAssetTypeCol.Load();
            
            if (ActivityAssetTypeCol != null)
                CompList.Remove(ActivityAssetTypeCol, bo_ActivityAssetTypeCol);
            CompList.Add(ActivityAssetTypeCol, bo_ActivityAssetTypeCol);

            SwapView("UserControlContainer1", PagePath + "/SupportedAssetsGrid.ascx"); 
        }



        // displays the Affected Indexes grid
        protected void ShowAffectedIndexesGrid()
        {
            // Unlike the other grids, the affected-indexes collection is not created here: one has
            // to be registered already under bo_AffectedIndexesColl, and it is refiltered by the
            // activity key and reloaded.
            Result oResult = Result.NoDataFound;
            string sActCode = (string)GetStateValue("ActivityCode");

            IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
            Activity.ActivityCode = sActCode;
            Activity.LoadByID();

            IAffectedIndexesCollection AffectedIndexCol = (IAffectedIndexesCollection)
                CompList.GetByID(bo_AffectedIndexesColl);

            AffectedIndexCol.Activity = Activity.ActivityDefinitionKey;
            oResult = AffectedIndexCol.Load();
            
            if (AffectedIndexCol != null)
                CompList.Remove(AffectedIndexCol, bo_AffectedIndexesColl);
            CompList.Add(AffectedIndexCol, bo_AffectedIndexesColl);

            SwapView("UserControlContainer1", PagePath + "/AffectedIndexesGrid.ascx"); 
        }

		/// <summary>
		/// Needs a registered milestone; without one nothing is loaded and no view is swapped. The
		/// milestone is reloaded under the activity whose key is in "ActivityKey", its key is saved
		/// as "MilestoneKey", and its status checks are loaded into the collection registered under
		/// bo_StatusCheckCol. The status-check grid is swapped in even when the milestone lookup
		/// fails.
		/// </summary>
		protected void ShowSCGrid(string NodeID)
		{
            Result oResult = Result.NoDataFound;
			IMilestone Milestone = (IMilestone)CompList.GetByID(bo_Milestone);
            IActivityDefinition ParentActivity = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
			if(Milestone != null && ParentActivity!= null)
			{
				ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
				oResult = ParentActivity.LoadByKey();
				if (oResult.IsSuccess && !oResult.IsNoDataFound)
				{
                    Milestone.Code = NodeID.Substring(NodeID.IndexOf(".") + 1);
					Milestone.ParentActivity = ParentActivity;
					oResult = Milestone.Load();
                }
				
				if (oResult.IsSuccess && !oResult.IsNoDataFound)
				{
					SaveStateValue("MilestoneKey", Milestone.MilestoneKey);
                    // An existing registered collection is cleared and reused; otherwise a new one
                    // is created and registered, and the remove-then-add below re-registers it in
                    // either case.
                    IStatusCheckCollection SCCol = (IStatusCheckCollection)CompList.GetByID(bo_StatusCheckCol);
					if(SCCol != null )
					{
						SCCol.Clear();
					}
					else
					{
						SCCol = (IStatusCheckCollection)NewComponent(typeof(StatusCheckCollection).FullName);
						CompList.Add(SCCol, bo_StatusCheckCol);
					}
						
					SCCol.Milestone = Milestone.MilestoneKey;
					SCCol.Load();
					if (SCCol != null)
						CompList.Remove(SCCol, bo_StatusCheckCol);
					CompList.Add(SCCol, bo_StatusCheckCol);


				}
				oResult = SwapView("UserControlContainer1", PagePath + "/StatusChecksGrid.ascx");
			}
						
		}
		#endregion
        #region Tree Methods
        //This method is called by the child class to populate all the child nodes of a 
        //parent passed into the method
        /// <summary>
        /// This method populates the child nodes based off an input item in the treeview.
        /// </summary>
        /// <param name="strNodeId">The parent id of the child nodes</param>
        /// <returns>A result object that indicates the status of populating the child nodes</returns>
        protected Result PopulateChildNodes(string strNodeId)
        {
            // Expands one category level of the activity tree. strNodeId is "Root" or a numeric
            // category key, the root category key being 1 (m_ROOT_DB_KEY). Subcategory nodes and
            // then activity nodes are queued as page commands, and which of them appear and which
            // get context menus depends on "CurrentPage" and CurrentAction. A collection that
            // cannot be created ends the method with a localized message.
            Result oResult = Result.Success;
            string sSelectedCategory = "";
            bool bHasChildren = false;
            bool sActivityExpired = false;

            // KeyWord is saved by SearchForActivityCode; a non-empty value switches the activity
            // listing below to keyword filtering on the definition page.
            string keyWord = (string)GetStateValue("KeyWord");
            int intNodeKey = 0;

            // Maps the id to a database key and a tree node id: "Root" gives key 1 and node
            // "Root", "42" gives key 42 and node "Category.42". Non-numeric text makes Int32.Parse
            // throw.
            if (strNodeId == "Root")
            {
                // get the root node
                intNodeKey = 1;
                sSelectedCategory = "Root";
            }
            else
            {
                // get the parent node
                intNodeKey = Int32.Parse(strNodeId);
                sSelectedCategory = "Category." + strNodeId;
            }

            // The node is reset before its children are added, and every later step only runs when
            // queuing the reset succeeded.
            oResult = Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, sSelectedCategory));
            if (oResult.IsSuccess)
            {
                // Collections are created through ServerApplication with the current user; a null
                // result stops the method with a localized message.
                IActivityCategoryCollection sCategoryCol = (IActivityCategoryCollection)ServerApplication.NewComponent(
                    "Welririx.WorkManagement.ActivityCategoryCollection", null, CurrentUser);

                if (sCategoryCol == null)
                {
                    string message = "Failed To Create Collection";
                    oResult = LoadLocalString(ref message, "FailedToCreateActivityCategoryCollection");
                    oResult = OpenMessageBox(message);
                    return oResult;
                }

                // Subcategories are loaded in ascending name order and added in that order, with
                // IsSortedByText set false on the nodes below.
                sCategoryCol.ParentCategory = intNodeKey;
                oResult = sCategoryCol.SetOrderBy("CategoryName", OrderByDirection.Ascending);
                oResult = sCategoryCol.Load();
                // We also need to add the categories below this Root
                if (oResult.IsSuccess && sCategoryCol.Count > 0)
                {
                    foreach (IActivityCategory oACat in sCategoryCol)
                    {
                        int sCatKey = oACat.CategoryKey;
                        string sParntNodeID = "Category." + sCatKey.ToString();
                        string sCatName = oACat.CategoryName;

                        // A new menu collection per category; entries are only added on the
                        // activity definition page, and each is gated by CurrentUser.HasAccess
                        // with the number shown.
                        MenuCommandCollection mcCol = new MenuCommandCollection();
                        string currPage = (string)GetStateValue("CurrentPage");
                        // currPage comes from state without a null check, so "CurrentPage" has to
                        // be saved before expansion. On the definition page every subcategory is
                        // added, and one with no children is marked as having no more nodes.
                        if (currPage.CompareTo("ActivityDefinition.aspx") == 0)
                        {
                            string CreateText = "Create A Category";
                            oResult = LoadLocalString(ref CreateText, "CreateCategory");
                            if (CurrentUser.HasAccess(1788))
                            {
                                mcCol.Add(new MenuCommand(CreateText, "OnAddCategory"));
                            }
                            string UpdateText = "Rename Category";
                            oResult = LoadLocalString(ref UpdateText, "RenameCategory");
                            if (CurrentUser.HasAccess(1788))
                            {
                                mcCol.Add(new MenuCommand(UpdateText, "OnUpdateCategory"));
                            }
                            string DeleteText = "Delete Category";
                            oResult = LoadLocalString(ref DeleteText, "DeleteCategory");
                            if (CurrentUser.HasAccess(1788))
                            {
                                mcCol.Add(new MenuCommand(DeleteText, "OnDeleteCategory"));
                            }
                            string CreateActivityRule = "Create Activity Code";
                            oResult = LoadLocalString(ref CreateActivityRule, "CreateActivityCode");
                            if (CurrentUser.HasAccess(1785))
                            {
                                mcCol.Add(new MenuCommand(CreateActivityRule, "CreateActivityRule"));
                            }
                            //add command to populate the child node of this node
                            CmdAddTreeContextMenuCommands cmdTreeMenu = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, sParntNodeID, true, mcCol);
                            // The category node id is "Category.<key>", the form LoadChildrenRule
                            // and UpdateInfoPanel recognize.
                            TreeNodeWeb ndWeb1 = new TreeNodeWeb(sParntNodeID, sCatName);
                            ndWeb1.IconUrl = "folder";
							ndWeb1.IsSortedByText = false;
                            oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sSelectedCategory, ndWeb1));
                            if (oResult.IsSuccess)
                            {
                                oResult = Page.AddCommand(cmdTreeMenu);
                            }
                            // The no-more-nodes marker is only queued when adding the node and its
                            // menu succeeded.
                            if (oResult.IsSuccess && (HasChildNodes(sCatKey) == false))
                            {
                                oResult = Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));
                            }
                        }
						// On the creation step, during a create-work-order action and in the two
						// popups, a category is only added when HasChildNodes finds something
						// usable under it; the category popup also adds empty categories and marks
						// them as leaves.
						if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder")>-1 || currPage.CompareTo("ActivityDefinitionPopup.aspx") == 0 || currPage.CompareTo("ActCategoryPopup.aspx") == 0)
                        {
                            TreeNodeWeb ndWeb1 = new TreeNodeWeb(sParntNodeID, sCatName);
                            ndWeb1.IconUrl = "folder";
                            ndWeb1.IsSortedByText = false;
                            if (oResult.IsSuccess)
                            {
                                // Categories without usable content are not listed on these pages.
                                if (HasChildNodes(sCatKey) == true)
                                {
                                    oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sSelectedCategory, ndWeb1));
                                }
                                else if (currPage.CompareTo("ActCategoryPopup.aspx") == 0)
                                {
                                    oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sSelectedCategory, ndWeb1));
                                    oResult = Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));
                                }
                            }
                        }
                    }
                }
                /// Handle the activities of this category
                IActivityDefinitionCollection AllActivity = (IActivityDefinitionCollection)ServerApplication.NewComponent(
                                "Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);

                if (AllActivity == null)
                {
                    string message = "Failed To Create ActivityDefinitionCollection";
                    oResult = LoadLocalString(ref message, "FailedToCreateActivityDefinitionCollection");
                    oResult = oResult + OpenMessageBox(message);
                    return oResult;
                }
                
                // The keyword filter applies only on the activity definition page: activities in
                // this category whose description or code contains the keyword and that are not
                // expired. Elsewhere, or with no keyword, every activity of the category is loaded
                // in code order.
                if (keyWord != null && keyWord != "" && ((string)GetStateValue("CurrentPage")).CompareTo("ActivityDefinition.aspx") == 0)
                {
                    oResult = AllActivity.SetOrderBy("ActivityCode", OrderByDirection.Ascending);
                    oResult = AllActivity.Load<IActivityDefinition>(x =>
                        (x.Description.Contains(keyWord) || x.ActivityCode.Contains(keyWord))
                        && x.Category.CategoryKey == intNodeKey
                        && (x.ExpireDate > ServerApplication.GetDateNow() || x.ExpireDate == null));
                }
                else
                {
                    // The category filter is set before ordering and loading.
                    AllActivity.Category = intNodeKey;
                    oResult = AllActivity.SetOrderBy("ActivityCode", OrderByDirection.Ascending);
                    oResult = AllActivity.Load();
                }
                if (oResult.IsSuccess && (AllActivity.Count > 0))
                {
                    foreach (IActivityDefinition Activity in AllActivity)
                    {
                        // Both flags are reset per activity so one activity's result does not
                        // carry into the next.
                        bHasChildren = false;
                        sActivityExpired = false;
                        if (oResult.IsSuccess)
                        {
                            string currPage = (string)GetStateValue("CurrentPage");
                            
                            // On creation pages and popups an activity is offered only when it has
                            // not expired and either allows no asset types or allows an asset type
                            // with work-order Create access on CreateWorkOrderStep1.aspx, or
                            // Modify access on the other pages of this group. On other pages the
                            // asset and expiry checks are skipped.
                            if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1 || currPage.CompareTo("ActivityDefinitionPopup.aspx") == 0 || currPage.CompareTo("ActCategoryPopup.aspx") == 0)
                            {
                                
                                // DateTime(1,1,1) equals DateTime.MinValue and stands for an unset
                                // expire date, which counts as not expired.
                                System.DateTime nowDate = ServerApplication.GetDateNow();
                                System.DateTime nullDate = new System.DateTime(1,1,1);
                                
                                if (Activity.ExpireDate.CompareTo(nullDate) == 0 || Activity.ExpireDate.CompareTo(nowDate) > 0)
                                {                                        
                                    IActivityAssetTypeCollection ActAssetTypeCol = (IActivityAssetTypeCollection)NewComponent(
                                        "Welririx.WorkManagement.ActivityAssetTypeCollection");

                                    if (ActAssetTypeCol != null)
                                    {
                                        ActAssetTypeCol.Activity = Activity.ActivityDefinitionKey;
                                        // If this load fails, bHasChildren stays false and the
                                        // activity is not added.
                                        oResult = oResult + ActAssetTypeCol.Load();
                                        if (oResult.IsSuccess)
                                        {
                                            // An activity with no allowed asset types counts as
                                            // usable here.
                                            if (ActAssetTypeCol.Count == 0)
                                            {
                                                bHasChildren = true;
                                            }
                                            else
                                            {
                                                foreach (IActivityAssetType ActAssetType in ActAssetTypeCol)
                                                {
                                                    // The access right depends on the page: Create on
                                                    // the creation step, Modify on the other pages in
                                                    // this branch.
                                                    if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0)
                                                    {
                                                        if (ActAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Create))
                                                        {
                                                            bHasChildren = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ActAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Modify))
                                                        {
                                                            bHasChildren = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                bHasChildren = true;
                            }

                            if (bHasChildren)
                            {
                                

                                string actCode = Activity.ActivityCode;
                                MenuCommandCollection mcCol = new MenuCommandCollection();
                                // An activity whose expire date is set and not in the future gets
                                // the localized "Expired" text appended to its code; the suffix
                                // becomes part of the node id and label, so parsers such as
                                // ParseActCode have to remove it again.
                                if (Activity.ExpireDate <= ServerApplication.GetDateNow() && Activity.ExpireDate > NullDefault.DateTimeDefault)
                                {
                                    sActivityExpired = true;
                                    string Expired = "Expired";
                                    LoadLocalString(ref Expired, Expired);
                                    actCode = actCode + Expired;
                                }
                                // Open and Move entries are added for every listed activity on the
                                // definition page; Delete needs an access check, and Duplicate is
                                // offered only for activities that have not expired.
                                if (currPage.CompareTo("ActivityDefinition.aspx") == 0)
                                {

                                    string OpenActTypeRule = "Open Activity Code";
                                    oResult = LoadLocalString(ref OpenActTypeRule, "OpenActivityCode");
                                    mcCol.Add(new MenuCommand(OpenActTypeRule, "OpenActivityNodeRule"));
                                    string MoveActTypeRule = "Move Activity Code";
                                    oResult = LoadLocalString(ref MoveActTypeRule, "MoveActivityCode");
                                    mcCol.Add(new MenuCommand(MoveActTypeRule, "MoveActivityNodeRule"));
                                    string DeleteActTypeRule = "Delete Activity Code";
                                    oResult = LoadLocalString(ref DeleteActTypeRule, "DeleteActivityCode");
                                    if (CurrentUser.HasAccess(1787))
                                    {
                                        mcCol.Add(new MenuCommand(DeleteActTypeRule, "OnDeleteActivityNodeRule"));
                                    }
                                    if (!sActivityExpired)
                                    {
                                        string DuplicateActCode = "Duplicate Activity";
                                        oResult = LoadLocalString(ref DuplicateActCode, "DuplicateActivity");
                                        mcCol.Add(new MenuCommand(DuplicateActCode, "DuplicateActivityNodeRule"));
                                    }
                                }
                                string description = Activity.Description;
                                string sDesc = "";
                                // The label is the code plus " - " and the description cut to 50
                                // characters with "..." appended; e.g. a 60-character description
                                // shows its first 50 characters then "...", and an empty
                                // description leaves the code alone.
                                if (description.Length > 0)
                                {
                                    sDesc = sDesc + " - ";
                                    if (description.Length > 50)
                                    {
                                        sDesc = sDesc + description.Substring(0, 50) + "...";
                                    }
                                    else
                                    {
                                        sDesc = sDesc + description;
                                    }
                                }

                                
                                
                                // The menu command is created even when mcCol is empty, which is
                                // the case on every page except the definition page.
                                CmdAddTreeContextMenuCommands cmdTreeMenuCo = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, "Activity." + actCode, true, mcCol);

                                // The node id and the label both include the expired suffix when
                                // there is one.
                                TreeNodeWeb ndAct = new TreeNodeWeb("Activity." + actCode, actCode + sDesc);
                                ndAct.IconUrl = "page";
                                ndAct.IsSortedByText = false;

                                oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sSelectedCategory, ndAct));
                                // On creation pages and popups activity nodes are marked as having
                                // no further nodes.
                                if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1 || currPage.CompareTo("ActivityDefinitionPopup.aspx") == 0 || currPage.CompareTo("ActCategoryPopup.aspx") == 0)
                                {
                                    Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, "Activity." + actCode));
                                }
                                if (oResult.IsSuccess)
                                {
                                    // The menu is attached only after the node was queued
                                    // successfully.
                                    oResult = Page.AddCommand(cmdTreeMenuCo);
                                }
                            }
                        }
                    }
                }
            }
            return oResult;
        }
        /// <summary>
        /// This method populates the child nodes of any input activity node
        /// Populates only the Activity Nodes and the Category Nodes that are keyword matched
        /// </summary>
        /// <param name="strNodeId">The parent id of the child nodes</param>
        /// <returns>A result object indicating the status of populating the child nodes</returns>
        protected Result PopulateSpecificChildNodes(string strNodeId)
        {
            // Variant of PopulateChildNodes used when the registered work order already has an
            // asset type (see LoadChildrenRule): category nodes are added only when HasChildNodes
            // is true, and activity nodes only when they fit that asset type. No context menu
            // entries are filled in.
            Result oResult = Result.Success;
            string sSelectedCategory = "";
            int intNodeKey = 0;
            // The work order has to be registered under bo_WorkOrder; its asset type is compared
            // with each activity's allowed asset types below.
            IWorkOrder wk =(IWorkOrder) CompList.GetByID(bo_WorkOrder);
            
            if (strNodeId == "Root")
            {
                intNodeKey = 1;
                sSelectedCategory = "Root";
            }
            else
            {
                // Same id-to-key mapping as PopulateChildNodes: "Root" is key 1 and a number is
                // used as the category key.
                intNodeKey = Int32.Parse(strNodeId);
                sSelectedCategory = "Category." + strNodeId;
            }
            bool bHasChildren = false;

            TreeNodeWeb ndWeb1;
            TreeNodeWeb ndAct;
            string sParntNodeID;
            oResult = Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, sSelectedCategory));

            if (oResult.IsSuccess)
            {

                IActivityCategoryCollection sCategoryCol = (IActivityCategoryCollection)ServerApplication.NewComponent(
                    "Welririx.WorkManagement.ActivityCategoryCollection", null, CurrentUser);

                if (sCategoryCol == null)
                {
                    string message = "Failed To Create ActivityCategoryCollection";
                    oResult = LoadLocalString(ref message, "FailedToCreateActivityCategoryCollection");
                    oResult = OpenMessageBox(message);
                    return oResult;
                }

                // Subcategories are ordered by name.
                sCategoryCol.ParentCategory = intNodeKey;
                oResult = sCategoryCol.SetOrderBy("CategoryName", OrderByDirection.Ascending);
                oResult = sCategoryCol.Load();
                if (oResult.IsSuccess && sCategoryCol.Count > 0)
                {
                    foreach (IActivityCategory oACat in sCategoryCol)
                    {
                        // Each category is loaded again before use, and a category whose load
                        // fails is skipped.
                        oResult = oACat.Load();
                        if(oResult.IsSuccess)
						{
							int sCatKey = oACat.CategoryKey;							
							sParntNodeID = "Category." + sCatKey.ToString();
							string sCatName = oACat.CategoryName;
							MenuCommandCollection mcCol = new MenuCommandCollection();

							ndWeb1 = new TreeNodeWeb(sParntNodeID, sCatName);
							ndWeb1.IconUrl = "folder";
							ndWeb1.IsSortedByText = false;

							
							// Unlike the general listing, no menus are attached and categories
							// without children are left out.
							if (oResult.IsSuccess && (HasChildNodes(sCatKey) == true))
							{
								oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sSelectedCategory, ndWeb1));
							}
						}
                    }
                } 
                IActivityDefinitionCollection Activity = (IActivityDefinitionCollection)ServerApplication.NewComponent(
                                "Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);

                if (Activity == null)
                {
                    string message = "Failed To Create ActivityDefinitionCollection";
                    oResult = LoadLocalString(ref message, "FailedToCreateActivityDefinitionCollection");
                    oResult = oResult + OpenMessageBox(message);
                    return oResult;
                }
                
                Activity.Category = intNodeKey;
                oResult = Activity.SetOrderBy("ActivityCode", OrderByDirection.Ascending);

                oResult = Activity.Load();
                
                if (oResult.IsSuccess && (Activity.Count > 0))
                {
                    // The two dates are taken once for the whole loop.
                    System.DateTime nowDate = ServerApplication.GetDateNow();
                    System.DateTime nullDate = new System.DateTime(1,1,1);
                    
                    foreach (IActivityDefinition ActDefinition in Activity)
                    {
                        bHasChildren = false;
                        // Each activity is loaded in full before its checks; a failed load skips
                        // it.
                        oResult = ActDefinition.Load();

                        if (oResult.IsSuccess)
                        {
                            
                            
                            string currPage = (string)GetStateValue("CurrentPage");
                            // Activities are only offered on creation pages: outside them
                            // bHasChildren stays false and no activity nodes are added. An
                            // unexpired activity qualifies when it allows no asset types or allows
                            // the work order's asset type.
                            if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1)
                            {
                                
                                if (ActDefinition.ExpireDate.CompareTo(nullDate) == 0 || ActDefinition.ExpireDate.CompareTo(nowDate) > 0)
                                {

                                    IActivityAssetTypeCollection ActAssetTypeCol = (IActivityAssetTypeCollection)NewComponent(
                                        "Welririx.WorkManagement.ActivityAssetTypeCollection");

                                    if (ActAssetTypeCol != null)
                                    {
                                        ActAssetTypeCol.Activity = ActDefinition.ActivityDefinitionKey;
                                        oResult = oResult + ActAssetTypeCol.Load();
                                        if (oResult.IsSuccess)
                                        {
                                            if (ActAssetTypeCol.Count == 0)
                                            {
                                                bHasChildren = true;
                                            }
                                            else
                                            {
                                                foreach (IActivityAssetType ActAssetType in ActAssetTypeCol)
                                                {
                                                    // Compares the asset type value of each allowed
                                                    // entry with the work order's; e.g. a work order for
                                                    // asset type 12 accepts an activity that lists 12
                                                    // among its allowed types.
                                                    if (ActAssetType.AssetType.AssetType == wk.AssetType.AssetType)
                                                    {
                                                        bHasChildren = true;
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (bHasChildren)
                            {

                                string actCode = ActDefinition.ActivityCode;
                                MenuCommandCollection mcCol = new MenuCommandCollection();
                                // Same expired marking as PopulateChildNodes, but no menu entries
                                // are added, so cmdTreeMenuCo carries an empty menu.
                                if (ActDefinition.ExpireDate <= ServerApplication.GetDateNow() && ActDefinition.ExpireDate > NullDefault.DateTimeDefault)
                                {
                                    string Expired = "Expired";
                                    LoadLocalString(ref Expired, Expired);
                                    actCode = actCode + Expired;
                                }
                                

                                string description = ActDefinition.Description;
                                string sDesc = "";
                                if (description.Length > 0)
                                {
                                    sDesc = sDesc + " - ";
                                    if (description.Length > 50)
                                    {
                                        sDesc = sDesc + description.Substring(0, 50) + "...";
                                    }
                                    else
                                    {
                                        sDesc = sDesc + description;
                                    }
                                }


                                CmdAddTreeContextMenuCommands cmdTreeMenuCo = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, "Activity." + actCode, true, mcCol);

                                ndAct = new TreeNodeWeb("Activity." + actCode, actCode + sDesc);
                                ndAct.IconUrl = "page";
                                ndAct.IsSortedByText = false;
                                oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sSelectedCategory, ndAct));
                                
                                // Activity nodes are marked as having no further nodes on creation
                                // pages.
                                if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1)
                                {
                                    Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, "Activity." + actCode));
                                }

                                if (oResult.IsSuccess)
                                {
                                    oResult = Page.AddCommand(cmdTreeMenuCo);
                                }
                            }
                        }
                    }
                }
            }
            return oResult;
        }
        //Determines if a specific node has child nodes
        protected bool HasChildNodes(int iNodeKey)
        {
            // Answers whether a category has anything worth expanding. On the creation step and
            // the definition popup subcategories are checked recursively; DateTime(1,1,1) marks an
            // unset expire date. A collection that cannot be created shows a message and yields
            // false. Every call loads collections, and PopulateChildNodes calls it once per listed
            // category, so a deep tree is walked once per child node.
            System.DateTime nowDate = ServerApplication.GetDateNow();
            System.DateTime nullDate = new System.DateTime(1,1,1);

            Result oResult = Result.Success;
            bool blHasChildren = false;
            //check for child categories first
            string currentPage = (string)GetStateValue("CurrentPage");
            // May be null; a null work order, or one whose asset type has no component type code,
            // switches the asset check below to work-order access rights.
            IWorkOrder wk = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            IActivityCategoryCollection sCategoryCol = (IActivityCategoryCollection)ServerApplication.NewComponent(
                                    "Welririx.WorkManagement.ActivityCategoryCollection", null, CurrentUser);
            if (sCategoryCol == null)
            {
                string message = "Failed To Create ActivityCategoryCollection";
                oResult = LoadLocalString(ref message, "FailedToCreateActivityCategoryCollection");
                oResult = OpenMessageBox(message);
                return blHasChildren;
            }
            // No ordering is set because only the presence and contents of subcategories matter
            // here.
            sCategoryCol.ParentCategory = iNodeKey;
            oResult = sCategoryCol.Load();
            if (oResult.IsSuccess && sCategoryCol.Count > 0)
            {
                // On other pages any subcategory counts; on these two pages a subcategory counts
                // only if it has children itself. E.g. a category whose only subcategory is empty
                // falls through to the check of its own activities.
                if (currentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || currentPage.CompareTo("ActivityDefinitionPopup.aspx") == 0)
                {
                    foreach (IActivityCategory Category in sCategoryCol)
                    {
                        // Recursion goes one category level deeper per call and stops at
                        // categories that have no subcategories.
                        if (HasChildNodes(Category.CategoryKey) == true)
                        {
                            blHasChildren = true;
                            break;
                        }
                    }
                }
                else
                    blHasChildren = true;
            }

            //Now check the Activity Definition rules
            if (blHasChildren == false)
            {
                // Reached only when no qualifying subcategory was found.
                IActivityDefinitionCollection Activity = (IActivityDefinitionCollection)ServerApplication.NewComponent(
                                "Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);

                if (Activity == null)
                {
                    string message = "Failed To Create ActivityDefinitionCollection";
                    oResult = LoadLocalString(ref message, "FailedToCreateActivityDefinitionCollection");
                    oResult = oResult + OpenMessageBox(message);
                    return blHasChildren;
                }
                
                Activity.Category = iNodeKey;

                oResult = Activity.Load();
                if (oResult.IsSuccess && Activity.Count > 0)
                {
                    // On creation pages and popups an activity counts only if it is unexpired and
                    // either allows no asset types, matches the work order's component type code,
                    // or, without a work-order asset type, allows an asset type with Create access
                    // on CreateWorkOrderStep1.aspx or Modify access elsewhere. On other pages any
                    // activity in the category counts.
                    if (currentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1 || currentPage.CompareTo("ActivityDefinitionPopup.aspx") == 0 || currentPage.CompareTo("ActCategoryPopup.aspx") == 0)
                    {
                        foreach (IActivityDefinition ActDefinition in Activity)
                        {
                            // Stops scanning activities as soon as one qualifying activity has
                            // been found.
                            if (blHasChildren == true)
                                break;

                            IActivityAssetTypeCollection ActAssetTypeCol = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");

                            if (ActAssetTypeCol != null)
                            {
                                ActAssetTypeCol.Activity = ActDefinition.ActivityDefinitionKey;
                                oResult = oResult + ActAssetTypeCol.Load();
                                if (oResult.IsSuccess)
                                {
                                    if (ActAssetTypeCol.Count == 0)
                                    {
                                        // An activity without allowed asset types counts only if
                                        // it has not expired.
                                        if (ActDefinition.ExpireDate.CompareTo(nullDate) == 0 || ActDefinition.ExpireDate.CompareTo(nowDate) > 0)
                                        {
                                            blHasChildren = true;
                                        }
                                    }
                                    else
                                    {
                                        foreach (IActivityAssetType ActAssetType in ActAssetTypeCol)
                                        {                                            
                                            // With a registered work order whose asset type has a
                                            // component type code, allowed asset types are matched
                                            // by component type code.
                                            if (wk != null && wk.AssetType.ComponentTypeCode.Length > 0)
                                            {

                                                if (wk.AssetType.ComponentTypeCode == ActAssetType.AssetType.ComponentTypeCode)
                                                {
                                                    if (ActDefinition.ExpireDate.CompareTo(nullDate) == 0 || ActDefinition.ExpireDate.CompareTo(nowDate) > 0)
                                                    {
                                                        blHasChildren = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Otherwise the user's work-order access decides:
                                                // Create on CreateWorkOrderStep1.aspx, Modify on the
                                                // other pages of this branch.
                                                if (currentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0)
                                                {
                                                    if (ActAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Create))
                                                    {
                                                        if (ActDefinition.ExpireDate.CompareTo(nullDate) == 0 || ActDefinition.ExpireDate.CompareTo(nowDate) > 0)
                                                        {
                                                            blHasChildren = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    if (ActAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Modify))
                                                    {
                                                        if (ActDefinition.ExpireDate.CompareTo(nullDate) == 0 || ActDefinition.ExpireDate.CompareTo(nowDate) > 0)
                                                        {
                                                            blHasChildren = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        blHasChildren = true;
                    }
                }
            }

            return blHasChildren;

        }
        //checks the action to make and calls the appropiate method based off the check
        /// <summary>
        /// Checks the action and calls the tree population functions based on the 
        /// tree state that was returned from the treeview
        /// </summary>
        protected void LoadChildrenRule()
        {
            // Handles a tree expand request: the prefix of the tree's ActionNodeId picks the
            // loader that queues the child nodes. Only the category branch stores a Result, so
            // only its failures open the error box.
            Result oResult = Result.Success;

            //see if this was called by the grid
            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            // A null selection state means no tree value was posted, and nothing is loaded.
            if (selectionState != null)
            {
                // The activity code passed on is the raw text after the first '.', including any
                // expired suffix; LoadActivityNode uses it as it stands in the child ids.
                if (selectionState.ActionNodeId.IndexOf("Activity.") == 0)
                {
                    LoadActivityNode(selectionState.ActionNodeId, selectionState.ActionNodeId.Substring(selectionState.ActionNodeId.IndexOf(".") + 1));
                }
                else if (selectionState.ActionNodeId.IndexOf("Category.") == 0)
                {
                    string sParentCat = selectionState.ActionNodeId.Substring(selectionState.ActionNodeId.IndexOf(".") + 1);
                    IWorkOrder sWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                    // Without a work order, or when its asset type has no component type code, the
                    // general population runs; otherwise only categories and activities fitting
                    // that asset type are added.
                    if (sWorkOrder == null || sWorkOrder.AssetType.ComponentTypeCode.Length == 0)
                    {
                        oResult = PopulateChildNodes(sParentCat);
                    }
                    else
                    {
                        oResult = PopulateSpecificChildNodes(sParentCat);
                    }

                }
                else if (selectionState.ActionNodeId.IndexOf("GeneralInfo.") == 0)
                {
                    LoadActivityGeneralInfoNode(selectionState.ActionNodeId);
                }
                else if (selectionState.ActionNodeId.IndexOf("WorkFlowStatus.") == 0)
                {
                    // WorkFlowStatus nodes are filled by LoadMilestoneNode, which also refreshes
                    // the panel.
                    LoadMilestoneNode(selectionState.ActionNodeId);
                }
                else if (selectionState.ActionNodeId.IndexOf("MilestoneCode_") == 0)
                {
                    // Milestone nodes get their fixed task, constraint, status-check, detail and
                    // SOP children from LoadWorkFlowStatusCode.
                    LoadWorkFlowStatusCode(selectionState.ActionNodeId);
                }
                else if (selectionState.ActionNodeId.IndexOf("MilestoneTasks_") == 0)
                {
                    LoadTasksofMilestone(selectionState.ActionNodeId);
                }
                else if (selectionState.ActionNodeId.IndexOf("Checks_") == 0)
                {
                    LoadSCsofMilestone(selectionState.ActionNodeId);
                }
                else
                {
                    // Any other id, including "Root", repopulates the root level.
                    PopulateChildNodes("Root");
                }
                if (oResult.HasFailed)
                    OpenErrorBox(oResult);

            }
        }
        //Loads the activity node
        protected void LoadActivityNode(string sNodeId, string ActivityCode)
        {
            // Queues the fixed child nodes of an activity: supported assets, tasks, details,
            // affected indexes, constraints and milestones, each id being a prefix plus the
            // activity code. The registered activity is reloaded from the node id and its key
            // saved as "ActivityKey" for the panel methods that read it.
            Result oResult = Result.Success;
            if (sNodeId.IndexOf("Activity.") == 0)
            {
                IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                TreeNodeWeb ndWeb;
                string sParntNodeID;
                Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, sNodeId));

                // ParseActCode strips any expired marker from the id suffix.
                Activity.ActivityCode = ParseActCode(sNodeId);


                Activity.LoadByID();

                this.SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);

                //Activity supported asset types node
                sParntNodeID = "SupportedAssets." + ActivityCode;
                // These five children are leaves; clicks on them are handled by UpdateInfoPanel,
                // which parses the activity code back out with ParseActCode.
                ndWeb = new TreeNodeWeb(sParntNodeID, "Supported Assets");
                ndWeb.IconUrl = "none";
                Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb));
                Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                //Activity tasks node
                sParntNodeID = "ActivityTasks." + ActivityCode;
                ndWeb = new TreeNodeWeb(sParntNodeID, "Activity Tasks");
                ndWeb.IconUrl = "none";
                Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb));
                Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                //Activity detail node
                sParntNodeID = "ActivityDetails." + ActivityCode;
                ndWeb = new TreeNodeWeb(sParntNodeID, "Activity Details");
                ndWeb.IconUrl = "none";
                Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb));
                Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                //Activity Affected Indexes node
                sParntNodeID = "AffectedIndexes." + ActivityCode;
                ndWeb = new TreeNodeWeb(sParntNodeID, "Affected Indexes");
                ndWeb.IconUrl = "none";
                Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb));
                Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                //Activity Constraints node
                sParntNodeID = "ActivitiesConstraints." + ActivityCode;
                ndWeb = new TreeNodeWeb(sParntNodeID, "Activity Constraints");
                ndWeb.IconUrl = "none";
                Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb));
                Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                //Milestones node
                sParntNodeID = "WorkFlowStatus." + ActivityCode;
                // The milestones node carries a single menu entry naming OnAddMilestoneCode.
                MenuCommandCollection oMenuCol = new MenuCommandCollection();
                oMenuCol.Add(new MenuCommand("Create a Milestone", "OnAddMilestoneCode"));
                CmdAddTreeContextMenuCommands cmdMenu = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, sParntNodeID, true, oMenuCol);

                ndWeb = new TreeNodeWeb(sParntNodeID, "Milestones");
                ndWeb.IconUrl = "none";
				ndWeb.IsSortedByText = false;
                oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb));
                if (oResult.IsSuccess)
                {
                    oResult = Page.AddCommand(cmdMenu);
                }
                // The milestones node is marked as a leaf only when the activity has no
                // milestones; otherwise LoadChildrenRule can expand it through LoadMilestoneNode.
                IMilestoneCollection ActMSCol = (IMilestoneCollection)NewComponent(typeof(MilestoneCollection).FullName);
                ActMSCol.ParentActivity = Activity.ActivityDefinitionKey;
                ActMSCol.Load();
                if (ActMSCol.Count == 0)
                {
                    oResult = Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));
                }
            }

        }
        
        /// <summary>
        /// This method loads the child nodes of the pasted node and refreshes the information panel.
        /// </summary>
        /// <param name="Keys">unused parameters</param>
        public void LoadMilestoneNode(params Object[] Keys)
        {

            // Callback form named when a modal view closes with "LoadMilestoneNode" (see
            // OnSaveMilestoneCode and OnCloseMilestoneForm); it rebuilds the paste node and
            // refreshes the panel.
            string CurrentPage = (string)GetStateValue("CurrentPage");
            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            // PasteNodeId is a string, so overload resolution calls LoadMilestoneNode(string)
            // rather than this method again.
            LoadMilestoneNode(selectionState.PasteNodeId);            
            // On the creation step the panel is refreshed from the action node; on other pages
            // from the paste node.
            if (CurrentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0)
            {
                UpdateWorkOrderInfoPanel(selectionState.ActionNodeId);
            }
            else
            {
                UpdateInfoPanel(selectionState.PasteNodeId);
            }
             
         
        }

        /// <summary>
        /// This method loads the child nodes from the infomation in the Node Id.
        /// </summary>
        /// <param name="sNodeId">The parent node id</param>
        public void LoadMilestoneNode(string sNodeId)
        {
            // Expands a "WorkFlowStatus" node into one child per milestone of the activity and
            // then refreshes the panel for the same node. Ids with other prefixes are ignored.
            Result oResult = Result.Success;
            string CurrentPage = (string)GetStateValue("CurrentPage");

            if (sNodeId.IndexOf("WorkFlowStatus") == 0)
            {
                //get the Activity
                IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                Activity.ActivityCode = ParseActCode(sNodeId);
                Activity.LoadByID();
                this.SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);
                Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, sNodeId));

                // The filter is read back from "ActivityKey", which was saved from the activity
                // loaded just above.
                IMilestoneCollection MileStoneCol = (IMilestoneCollection)NewComponent(typeof(MilestoneCollection).FullName);
                MileStoneCol.ParentActivity = (int)GetStateValue("ActivityKey");
                
                // Milestones are listed by MilestoneOrder, the value OnSaveMilestoneCode sets for
                // new milestones.
                MileStoneCol.SetOrderBy("MilestoneOrder", OrderByDirection.Ascending);
                MileStoneCol.Load();

                //Now build the tree nodes
                foreach (IMilestone MileStone in MileStoneCol)
                {
                    // Child ids are "MilestoneCode_" + activity code + "." + milestone code, e.g.
                    // "MilestoneCode_PAINT.M1"; LoadWorkFlowStatusCode and UpdateInfoPanel split
                    // them with ParseActivityCodeFromString and the text after the first '.'.
                    // Milestone nodes are not marked as leaves, so they can be expanded.
                    string sParntNodeID = "MilestoneCode_" + Activity.ActivityCode + "." + MileStone.Code;
                    MenuCommandCollection mcCol = new MenuCommandCollection();
                    string EditText = "EditMilestone";
                    oResult = LoadLocalString(ref EditText, "EditMilestone");
                    mcCol.Add(new MenuCommand(EditText, "OnUpdateMilestone"));
                    string DeleteText = "Delete Milestone";
                    oResult = LoadLocalString(ref DeleteText, "DeleteMilestone");
                    mcCol.Add(new MenuCommand(DeleteText, "OnDeleteMilestone"));

                    CmdAddTreeContextMenuCommands cmdTreeMenu = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, sParntNodeID, true, mcCol);

                    TreeNodeWeb ndWeb1 = new TreeNodeWeb(sParntNodeID, MileStone.Code);
                    ndWeb1.IconUrl = "page";

                    oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb1));
                    if (oResult.IsSuccess)
                    {
                        oResult = Page.AddCommand(cmdTreeMenu);
                    }
                }

                // The panel update shows the milestones grid through the "WorkFlowStatus." branch
                // of UpdateInfoPanel.
                if (CurrentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0)
                {
                    UpdateWorkOrderInfoPanel(sNodeId);
                }
                else
                {
                    UpdateInfoPanel(sNodeId);
                }
            }
        }
        /// <summary>
        /// Parses the node id for the activity Id (it will parse out the grayed out (Expired) if it is an 
        /// expired activity
        /// </summary>
        /// <param name="sNodeId">the input node id</param>
        /// <returns>activity id text string</returns>
        public string ParseActCode(string sNodeId)
        {
            // Returns the text after the first '.', or the whole id when there is no '.'; e.g.
            // "Activity.PAINT" gives "PAINT".
            string sActCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
            // Only a marker found after position 0 is stripped. The cut drops the marker and the
            // one character before it, then trims: "PAINT (Expired)" gives "PAINT".
            if (sActCode.IndexOf("(Expired)") > 0)
            {
                sActCode = sActCode.Substring(0, (sActCode.IndexOf("(Expired)") - 1));
                sActCode = sActCode.Trim();
            }
            return sActCode;

        }
        /// <summary>
        /// Parses the activity code out of the input node id
        /// </summary>
        /// <param name="sNodeId"></param>
        /// <returns></returns>
        public string ParseActivityCodeFromString(string sNodeId)
        {
            // Extracts the activity part of ids shaped "<prefix>_<activity>.<milestone>".
            Result oResult = Result.Success;
            // Text after the first '_': "SOP_PAINT.M1" gives "PAINT.M1". Without a '_', IndexOf is
            // -1 and the whole id is used.
            string sActCode = sNodeId.Substring(sNodeId.IndexOf("_") + 1);
            // MSCode keeps the '.' and everything after it, here ".M1"; when no '.' follows,
            // Substring(-1) throws ArgumentOutOfRangeException.
            string MSCode = sActCode.Substring(sActCode.IndexOf("."));
            // When "Expired" occurs after position 0, the text is cut two characters before it and
            // trimmed.
            if (sActCode.IndexOf("Expired") > 0)
            {
                sActCode = sActCode.Substring(0, (sActCode.IndexOf("Expired") - 2));
                sActCode = sActCode.Trim();
            }
            // Removing MSCode leaves the activity code: "PAINT.M1" minus ".M1" gives "PAINT".
            sActCode = sActCode.Replace(MSCode, "");
            return sActCode;
        }
        /// <summary>
        /// This method loads the child nodes from the infomation in the Node Id.
        /// </summary>
        /// <param name="sNodeId">The parent node id</param>
        protected void LoadWorkFlowStatusCode(string sNodeId)
        {
            // Expands a "MilestoneCode_<activity>.<milestone>" node into its fixed children:
            // tasks, constraints, status checks, detail types and standard operating procedures.
            // The registered milestone is reused when present, otherwise a new unregistered one is
            // loaded.
            Result oResult = Result.Success;
            if (sNodeId.IndexOf("MilestoneCode") == 0)
            {
                // The activity code is the part between '_' and '.', and the milestone code the
                // text after the first '.'.
                IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                Activity.ActivityCode = ParseActivityCodeFromString(sNodeId);
                Activity.LoadByID();
                IMilestone oMilestone = (IMilestone)CompList.GetByID(bo_Milestone);
                if (oMilestone == null)
                {
                    oMilestone = (IMilestone)NewComponent(typeof(Milestone).FullName);
                }

                oMilestone.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                oMilestone.ParentActivity = Activity;
                oResult = oMilestone.Load();

                // MilestoneKey is saved even when the milestone load fails, in which case no
                // children are added and the node is not reset.
                this.SaveStateValue("MilestoneKey", oMilestone.MilestoneKey);

                if (oResult.IsSuccess && !oResult.IsNoDataFound)
                {
                    string sParntNodeID;
                    TreeNodeWeb ndWeb1;

                    // Children are only added after a successful milestone load, beginning with a
                    // reset of this node.
                    Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, sNodeId));

                    //task check

                    sParntNodeID = "MilestoneTasks_" + Activity.ActivityCode + "." + oMilestone.Code;
                    // Child ids follow the same "<prefix>_<activity>.<milestone>" pattern, e.g.
                    // "MilestoneTasks_PAINT.M1", so ParseActivityCodeFromString can read them
                    // back.
                    ndWeb1 = new TreeNodeWeb(sParntNodeID, "Tasks");
                    ndWeb1.IconUrl = "none";

                    oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb1));
                    if (oResult.IsSuccess)
                    {
                        // The tasks node is marked as a leaf only when this collection comes back
                        // empty; otherwise it stays expandable through LoadTasksofMilestone.
                        ITaskDefinitionCollection MStoneTaskCol = (ITaskDefinitionCollection)NewComponent(typeof(TaskDefinitionCollection).FullName);
                        MStoneTaskCol.LoadByKey();

                        if (MStoneTaskCol.Count == 0)
                        {
                            Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));
                        }
                    }


                    ////constraints
                    sParntNodeID = "WorkFlowItems_" + Activity.ActivityCode + "." + oMilestone.Code;
                    // Constraints, status checks, detail types and SOP nodes are leaves; clicks on
                    // them reach UpdateInfoPanel through their "WorkFlowItems", "Status", "Detail"
                    // and "SOP_" prefixes.
                    ndWeb1 = new TreeNodeWeb(sParntNodeID, "Constraints");
                    ndWeb1.IconUrl = "none";
                    Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb1));
                    Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                    ////status check
                    sParntNodeID = "Status_" + Activity.ActivityCode + "." + oMilestone.Code;
                    ndWeb1 = new TreeNodeWeb(sParntNodeID, "Status Checks");
                    ndWeb1.IconUrl = "none";
                    Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb1));
                    Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                    // Detail and SOP nodes are built from a table of prefix and label pairs; both
                    // are leaves and get no IconUrl.
                    foreach (string[] node in new string[][] { new string[] { "Detail_", "Detail Types" }, new string[] { "SOP_", "Standard Operating Procedures" } })
                    {
                        sParntNodeID = node[0] + Activity.ActivityCode + "." + oMilestone.Code;
                        Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, new TreeNodeWeb(sParntNodeID, node[1])));
                        Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));
                    }

                }
            }
        }
        /// <summary>
        /// This method loads the child nodes from the infomation in the Node Id.
        /// </summary>
        /// <param name="sNodeId">The parent node id</param>
        protected void LoadActivityGeneralInfoNode(string sNodeId)
        {
            // Adds a single leaf "SupportedAssets.<code>" under a "GeneralInfo." node; the code is
            // the raw text after the first '.'.
            if (sNodeId.IndexOf("GeneralInfo.") == 0)
            {
                string sActCode = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, sNodeId));
                string sParntNodeID = "SupportedAssets." + sActCode;
                TreeNodeWeb ndWeb1 = new TreeNodeWeb(sParntNodeID, "Supported Assets");
                ndWeb1.IconUrl = "none";
                Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb1));
                Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));
            }
        }
        /// <summary>
        /// This method populates the task child nodes of a milestone node.
        /// </summary>
        /// <param name="sNodeId">The milestone tasks node id to get the child nodes of</param>
        protected void LoadTasksofMilestone(string sNodeId)
        {
            // Expands a "MilestoneTasks_" node into one leaf per task of the milestone, with ids
            // "TaskCode_<activity>.<task code>". The activity and milestone are reloaded in place
            // and both have to be registered already.
            Result oResult = Result.Success;
            if (sNodeId.IndexOf("MilestoneTasks_") == 0)
            {
                //get the Activity
                IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                Activity.ActivityCode = ParseActivityCodeFromString(sNodeId);
                Activity.LoadByID();
                // Both values are saved for the task-grid methods that read them from state.
                SaveStateValue("ActivityCode", Activity.ActivityCode);
                this.SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);

                IMilestone oMilestone = (IMilestone)CompList.GetByID(bo_Milestone);
                // The milestone code is the text after the first '.', e.g. "M1" from
                // "MilestoneTasks_PAINT.M1".
                oMilestone.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                oMilestone.ParentActivity = Activity;
                oMilestone.Load();

                ITaskDefinitionCollection oTaskCol = (ITaskDefinitionCollection)NewComponent ( "Welririx.WorkManagement.TaskDefinitionCollection");
                IMilestoneTaskCollection MStoneTaskCol = (IMilestoneTaskCollection)NewComponent(typeof(MilestoneTaskCollection).FullName);
                MStoneTaskCol.Milestone = oMilestone.MilestoneKey;
                MStoneTaskCol.Load();
                // Tasks are gathered into a fresh TaskDefinitionCollection in the order the
                // milestone-task collection returns them.
                foreach (IMilestoneTask MStoneTask in MStoneTaskCol)
                {
                    oTaskCol.Add(MStoneTask.Task);
                }

                foreach (ITaskDefinition oTask in oTaskCol)
                {
                    // Task nodes are leaves, so expansion stops at this level.
                    string sParntNodeID = "TaskCode_" + Activity.ActivityCode + "." + oTask.TaskCode;
                    TreeNodeWeb ndWeb1 = new TreeNodeWeb(sParntNodeID, oTask.TaskCode);
                    ndWeb1.IconUrl = "page";
                    Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, sNodeId, ndWeb1));
                    Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, sParntNodeID));

                } 

            }
        }
        #endregion        
        #region EventMethod Calls
        /// <summary>
        /// Method that is used to display a read only side panel for activity, followed by WorkFlow and 
        /// Details/Task infomation
        /// </summary>
        public void OnClickNodeRule()
        {
            // Handles a node click: the creation step and the two popups use the work-order panel,
            // other pages the full information panel.
            Result oResult = Result.Success;

            // A null selection state (no tree value posted) leaves the panel unchanged.
            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            if (selectionState != null)
            {
                string currPage = (string)GetStateValue("CurrentPage");
                if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || currPage.CompareTo("ActivityDefinitionPopup.aspx") == 0 || currPage.CompareTo("ActCategoryPopup.aspx") == 0)
                {
                    UpdateWorkOrderInfoPanel(selectionState.ActionNodeId);
                }
                else
                {
                    UpdateInfoPanel(selectionState.ActionNodeId);
                }
            }
        }
        //This method calls the appropiate methods to populate the node and update the information panel 
        //using the key passed in.  This is set up for when a certain ActivityCode is entered in the 
        //ActivitySearch applet, whose key is then returned and this method called.
        public void OnClickNodeRule(int Key)
        {
            // Used when an activity key arrives from elsewhere: it loads the activity by key into
            // the registered activity, expands the activity's category or the root, and refreshes
            // the panel for the selected node. Only runs when the selected node id starts with
            // "Activity".
            Result oResult = Result.Success;

            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            if ((selectionState != null) && (selectionState.ActionNodeId.IndexOf("Activity") == 0))
            {
                //need to actually populate the parent node.
                string currPage = (string)GetStateValue("CurrentPage");
                // The key is loaded into the registered activity, replacing whatever it held.
                IActivityDefinition sAct = (IActivityDefinition)CompList.GetByID(bo_Activity);
                sAct.ActivityDefinitionKey = Key;
                sAct.LoadByKey();
                if (currPage.CompareTo("CreateWorkOrderStep1.aspx") == 0)
                {
                    // A category key above 1 is a non-root category and is expanded; key 1 falls
                    // back to repopulating "Root".
                    if (sAct.Category.CategoryKey > 1)
                    {
                        PopulateChildNodes(sAct.Category.CategoryKey.ToString());
                    }
                    else
                    {
                        PopulateChildNodes("Root");
                    }
                    UpdateWorkOrderInfoPanel(selectionState.ActionNodeId);
                }
                else
                {
                    if (sAct.Category.CategoryKey > 1)
                    {
                        PopulateChildNodes(sAct.Category.CategoryKey.ToString());
                    }
                    else
                    {
                        // At the root on pages other than the creation step, a saved keyword
                        // rebuilds the root as a search result instead of the plain listing.
                        string sKeyWord = (string)GetStateValue("KeyWord");

                        if (sKeyWord != null)
                        {
                            // The root is reset before the search so that the search results are
                            // added to an emptied root.
                            Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, "Root"));                            
                            SearchForActivityCode(sKeyWord);
                        }
                        else
                        {
                            PopulateChildNodes("Root");
                        }
                    }
                    UpdateInfoPanel(selectionState.ActionNodeId);
                }
            }
        }
		/// <summary>
        /// A method to return the ActivityCode control value
        /// </summary>
        /// <returns>Activity Code Control Value</returns>
        protected virtual string GetActivityCode()
        {
            // Reads the first control value whose name contains "ebActivityCode"; derived applets
            // can override it to take the keyword from elsewhere.
            string sKeyWord = GetControlValueContaining<string>("ebActivityCode");
            return sKeyWord;
        }


        /// <summary>
        /// Method that puts the results from the search into the map, setting the selected node in the tree.
        /// </summary>
        public Result SearchForActivityCode()
        {
            // Resets the root node and runs the keyword search on the current activity-code text;
            // an empty keyword repopulates the plain root listing.
            Result oResult = Result.Success;
            string sKeyWord = "";
            Page.AddCommand(new CmdResetNode(IDC_ACTIVITY_TREE, "Root"));
            sKeyWord = GetActivityCode();
            return SearchForActivityCode(sKeyWord);
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// This method will return a string of values that are comma separated specifying the filtered asset
        /// types.  This method will also update the asset ID with what the first valid asset ID is
        /// </summary>
        /// <param name="sAssetTypes">the current value of the assets types</param>
        /// <returns>string of values that are comma separated and will replace the asset type value</returns>
        protected string SecureAssetTypesForActivityDefinition(string sAssetTypes)
        {
            // Starts with an empty match list and a new asset-type collection; the overload below
            // builds the list.
            List<int> MatchList = new List<int>();
            IActivityAssetTypeCollection AssetCol = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");        
            return SecureAssetTypesForActivityDefinition(sAssetTypes,MatchList,AssetCol);        
        }
        /// <summary>
        /// Builds a comma-separated list of asset type ids the user may modify work orders for. The
        /// activity comes from the registered work order when its activity key is above 1,
        /// otherwise from the registered activity; if it allows no asset types, every purchased
        /// asset type is considered. E.g. allowed types 5, 7 and 5 again, all with Modify access,
        /// give "5,7". Without a work order or collection, or when a load fails, sAssetTypes comes
        /// back unchanged.
        /// </summary>
        protected string SecureAssetTypesForActivityDefinition(string sAssetTypes, IList<int> oMatchList, IActivityAssetTypeCollection AssetCol)
        {
            Result oResult = Result.Success;
            IWorkOrder wk = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
            if (wk != null && AssetCol != null)
            {
                // A work-order activity key of 1 or below falls back to the registered activity.
                if (wk.Activity.ActivityDefinitionKey > 1)
                {
                    AssetCol.Activity = wk.Activity.ActivityDefinitionKey;
                }
                else
                {
                    AssetCol.Activity = Activity.ActivityDefinitionKey;
                }

                oResult = oResult + AssetCol.Load();
                if (oResult.IsSuccess)
                {
                    StringBuilder sActTypes = new StringBuilder();
                    if (AssetCol.Count > 0)
                    {
                        foreach (IActivityAssetType sType in AssetCol)
                        {
                            // An asset type already in oMatchList is skipped, so ids collected by
                            // earlier calls sharing the list are not repeated.
                            if (sType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Modify) && !oMatchList.Contains(sType.AssetType.AssetType))
                            {
                                if (sActTypes.Length > 0)
                                    sActTypes.Append(",");

                                sActTypes.Append(sType.AssetType.AssetType.ToString());
                                oMatchList.Add(sType.AssetType.AssetType);
                            }
                        }
                    }
                    else
                    {
                        // With no allowed asset types, every purchased asset type the user can
                        // modify work orders for is listed.
                        IAssetTypeCollection sAssTypeCol = ServerApplication.NewComponent<IAssetTypeCollection>();
                        oResult = oResult + sAssTypeCol.Load();
                        if (oResult.IsSuccess)
                        {
                            IEnumerable<IAssetType> oCustAsTypeCol = sAssTypeCol.PurchasedAssetTypes;

                            foreach (IAssetType mType in oCustAsTypeCol)
                            {
                                if (mType.HasWorkOrderAccess(AssetTypeAccessType.Modify) && !oMatchList.Contains(mType.AssetType))
                                {
                                    if (sActTypes.Length > 0)
                                        sActTypes.Append(",");

                                    sActTypes.Append(mType.AssetType.ToString());
                                    oMatchList.Add(mType.AssetType);
                                }

                            }
                        }
                    }
                    // The input is replaced only after a successful load, and becomes an empty
                    // string when nothing qualifies.
                    sAssetTypes = sActTypes.ToString();
                }
            }
            return sAssetTypes;
        }
        /// <summary>
        /// This method will search for all activitie that match yuor keyword in the category notes.  
        /// </summary>
        /// <param name="sKeyWord">keyword that you're searching for</param>
        /// <param name="objMatchList">the list values that we want to match</param>
        /// <param name="objParentListArray">the arrayList of stacks of the parent tree of what we matched</param>
        /// <returns>Result indicating the success of the search</returns>
        protected Result SearchByCategory(string sKeyWord, ArrayList objMatchList, ArrayList objParentListArray)
        {
            // Searches categories by name; for each hit the category key goes into the match list
            // and SearchParentNodes adds the path above it. The returned Result is that of the
            // last parent search, or Success when nothing matched or the component could not be
            // created.
            Result sResult = Result.Success;
            //use the category collection created to search for the category and see what activity code it has, and continue down from there.
            IActivityCategory ActivityCatCol = (IActivityCategory)ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategory", null, CurrentUser);
            if (ActivityCatCol != null)
            {
                //load the components with the search results.
                DataSetPager CatDSPager = ActivityCatCol.SearchByName(sKeyWord);
                // Only the first table of the pager is read; CATKEY is the matched category and
                // PARENT its parent.
                if (CatDSPager != null && CatDSPager.Tables.Count > 0)
                {
                    foreach (DataRow CatKeyRow in CatDSPager.Tables[0].Rows)
                    {
                        int CatKey = CurrentUser.GetProvider().GetInt(CatKeyRow["CATKEY"]);
                        // The matched category's own key goes into the match list and the path
                        // starts at its parent, so ExpandTree fills the parent, which then lists
                        // the matched category; the matched category itself is not expanded.
                        objMatchList.Add(CatKey);
                        int parent = CurrentUser.UsersDefaultProvider.GetInt(CatKeyRow["PARENT"]);
                        sResult = SearchParentNodes(parent, objMatchList, objParentListArray);                        
                    }
                }
            }
            return sResult;
        }
        /// <summary>
        /// This method searches for all activities that match your activity description keyword and populates the correct nodes
        /// </summary>
        /// <param name="sKeyWord">keyword that is being search</param>
        /// <param name="objMatchList">a list that take each node that is a match</param>
        /// <param name="objParentListArray">a list that contains a list of each node that is a match</param>
        /// <returns>Result indicating the success of the search</returns>
        protected Result SearchByDescription(string sKeyWord, ArrayList objMatchList, ArrayList objParentListArray)
        {
            // Like SearchByCategory, but matching activity descriptions: each hit adds
            // "Activity.<code>" to the match list and the path of its category to the parent list.
            // PopulateSelectedChildNodes later matches those strings without regard to case.
            Result sResult = Result.Success;
            //use the Activity definition collection, and Activity Category key to search for ActCodes that may match your search, and the cat key
            IActivityDefinitionCollection ActivityDefnCol = (IActivityDefinitionCollection)ServerApplication.NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);
            if (ActivityDefnCol != null)
            {
                //load the components with the search results.
                DataSetPager ActDSPager = ActivityDefnCol.SearchByDescription(sKeyWord);
                if (ActDSPager != null && ActDSPager.Tables.Count > 0)
                {
                    foreach (DataRow ActKeyRow in ActDSPager.Tables[0].Rows)
                    {
                        // ACTCODE becomes the activity match string and CATEGORY the category
                        // whose path is built, so ExpandTree fills that category and it then lists
                        // the activity.
                        objMatchList.Add("Activity." + ActKeyRow["ACTCODE"].ToString());
                        int parent = CurrentUser.GetProvider().GetInt(ActKeyRow["CATEGORY"]);
                        sResult = SearchParentNodes(parent, objMatchList, objParentListArray);

                    }
                }
            }
            return sResult;
        }
        /// <summary>
        /// This method searches the activity definition table for any keyword matches and adds the nodes to the
        /// match list
        /// </summary>
        /// <param name="sKeyWord">keyword that is being search</param>
        /// <param name="objMatchList">a list that take each node that is a match</param>
        /// <param name="objParentListArray">a list that contains a list of each node that is a match</param>
        /// <returns>Result indicating the success of the search</returns>
        protected Result SearchByType(string sKeyWord, ArrayList objMatchList, ArrayList objParentListArray)
        {
            // Keyword search over activity definitions. An activity matches when it allows no
            // asset types, or an allowed asset type grants work-order Create access on
            // CreateWorkOrderStep1.aspx or Modify access on other pages. In creation mode
            // activities whose set expire date is not in the future are skipped. Each match adds
            // "Activity.<code>" and the path of its category.
            Result sResult = Result.Success;
            //use the Activity definition collection, and Activity Category key to search for ActCodes that may match your search, and the cat key
            IActivityDefinitionCollection ActivityDefnCol = (IActivityDefinitionCollection)ServerApplication.NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);
            if (ActivityDefnCol != null)
            {
                //load the components with the search results.
                sResult = ActivityDefnCol.LoadByKeyWord(sKeyWord);
                // NoDataFound is compared by code, so a keyword without hits adds nothing.
                if (sResult.IsSuccess && sResult.Code != Result.NoDataFound.Code)
                {
                    foreach (IActivityDefinition oAct in ActivityDefnCol)
                    {
                        // Read per activity; it decides both the access right and the expiry rule.
                        string sCurrentPage = (string)GetStateValue("CurrentPage");
                        bool match = false;
                        foreach (IActivityAssetType ActAssetType in oAct.AllowedAssets)
                        {
                            if (((sCurrentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0) && (ActAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Create)))
                                || ((sCurrentPage.CompareTo("CreateWorkOrderStep1.aspx") != 0) && (ActAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Modify))))
                            {
                                match = true;
                            }
                        }
                        if (oAct.AllowedAssets.Count == 0)
                        {
                            match = true;
                        }
                        if (match)
                        {
                            if (sCurrentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder") > -1)
                            {
                                System.DateTime nowDate = ServerApplication.GetDateNow();
                                System.DateTime nullDate = new System.DateTime(1, 1, 1);
                                // DateTime(1,1,1) marks an unset expire date, which is never
                                // skipped; e.g. an activity that expired yesterday is skipped, one
                                // expiring tomorrow is kept.
                                if (oAct.ExpireDate.CompareTo(nullDate) != 0)
                                {
                                    if (oAct.ExpireDate.CompareTo(nowDate) <= 0)
                                        continue;
                                }
                                objMatchList.Add("Activity." + oAct.ActivityCode);
                                int parent = oAct.Category.CategoryKey;
                                sResult = SearchParentNodes(parent, objMatchList, objParentListArray);
                            }
                            else
                            {
                                objMatchList.Add("Activity." + oAct.ActivityCode);
                                int parent = oAct.Category.CategoryKey;
                                sResult = SearchParentNodes(parent, objMatchList, objParentListArray);
                            }
                        }
                    }
                }
            }
            return sResult;
        }
        /// <summary>
        /// This method searches the activity definition table for any keyword matches and adds the nodes to the
        /// match list
        /// </summary>
        /// <param name="sKeyWord">keyword that is being search</param>
        /// <param name="objMatchList">a list that take each node that is a match</param>
        /// <param name="objParentListArray">a list that contains a list of each node that is a match</param>
        /// <returns>Result indicating the success of the search</returns>
        protected Result SearchByAssetType(string sKeyWord, int iAssetType, ArrayList objMatchList, ArrayList objParentListArray)
        {
            // Keyword search limited to one asset type: an activity matches when it allows no
            // asset types or allows iAssetType. Expired activities are skipped in creation mode as
            // in SearchByType.
            Result sResult = Result.Success;
            //use the Activity definition collection, and Activity Category key to search for ActCodes that may match your search, and the cat key
            IActivityAssetTypeCollection oActAssetTypeCol = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
            IActivityDefinitionCollection ActivityDefnCol = (IActivityDefinitionCollection)ServerApplication.NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);
            if (ActivityDefnCol != null)
            {
                //load the components with the search results.
                sResult = sResult + ActivityDefnCol.LoadByKeyWord(sKeyWord);

                if (sResult.IsSuccess && sResult.Code != Result.NoDataFound.Code)
                {
                    foreach (IActivityDefinition oAct in ActivityDefnCol)
                    {
                        // The single asset-type collection is cleared before each activity so
                        // entries of the previous activity are not part of the check.
                        sResult = sResult + oActAssetTypeCol.Clear();
                        oActAssetTypeCol.Activity = oAct.ActivityDefinitionKey;
                        sResult = sResult + oActAssetTypeCol.Load();
                        bool match = true;
                        if (oActAssetTypeCol.Count > 0)
                        {
                            match = false;
                            foreach (IActivityAssetType act in oActAssetTypeCol)
                            {
                                if (act.AssetType.AssetType == iAssetType)
                                {
                                    match = true;
                                    break;
                                }
                            }
                        }
                        
                        if (match)
                        {
                            // This local named Page hides the inherited Page member inside the
                            // block.
                            string Page = (string)GetStateValue("CurrentPage");
                            if (Page.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentAction.IndexOf("CreateWorkOrder")>-1 )
                            {
                                System.DateTime nowDate = ServerApplication.GetDateNow();
                                System.DateTime nullDate = new System.DateTime(1, 1, 1);
                                if (oAct.ExpireDate.CompareTo(nullDate) != 0)
                                {
                                    if (oAct.ExpireDate.CompareTo(nowDate) <= 0)
                                        continue;
                                }
                                objMatchList.Add("Activity." + oAct.ActivityCode);
                                int parent = oAct.Category.CategoryKey;
                                sResult = SearchParentNodes(parent, objMatchList, objParentListArray);
                            }
                            else
                            {
                                objMatchList.Add("Activity." + oAct.ActivityCode);
                                int parent = oAct.Category.CategoryKey;
                                sResult = SearchParentNodes(parent, objMatchList, objParentListArray);
                            }
                        }
                    }
                }
            }
            return sResult;
        }
        /// <summary>
        /// This method will populate all parent nodes based on the list of nodes that have a match in the search.
        /// </summary>
        /// <param name="objParentListArray">the list of the parent objects nodes</param>
        /// <param name="objMatchList">the list of objects that had a match</param>
        /// <returns>Result indicating the success of the get</returns>
        protected Result ExpandTree(ArrayList objParentListArray, ArrayList objMatchList)
        {
            // Final step of the keyword search: rebuilds the tree top-down from the parent stacks
            // built by SearchParentNodes, populating each category at most once.
            Result sResult = Result.Success;
            ///final search step load the activities that have matches.
            int currNode = 0;
            // Category keys already populated; matches that share ancestors have each of those
            // categories filled only once.
            ArrayList nodesHit = new ArrayList();
            // The loop stops at the first failed population and returns that failure.
            for (int i = 0; sResult.IsSuccess && i < objParentListArray.Count; i++)
            {
                Stack oParentments = (Stack)objParentListArray[i];
                object Parent;
                // Each stack holds the starting category at the bottom and the root at the top, so
                // popping yields the root first. For category 42 under 7 under the root the pops
                // are 1, 7, "Category.42", and Root, Category.7 and Category.42 are populated in
                // that order, so each parent node exists before its children are added. The stacks
                // are consumed as they are read.
                while (oParentments.Count > 0 && (Parent = oParentments.Pop()) != null)
                {
                    string storenode = Parent.ToString();
                    // Entries are either "Category.N" strings or plain int keys; both become the
                    // int N.
                    if (storenode.StartsWith("Category"))
                    {
                        storenode = storenode.Substring(storenode.IndexOf(".") + 1);
                        currNode = Int32.Parse(storenode);
                    }
                    else
                    {
                        currNode = (int)Parent;
                    }
                    if (!nodesHit.Contains(currNode))
                    {
                        string sCat;
                        // Key 1 is the root category and uses the "Root" node id.
                        if (currNode == 1)
                        {
                            sCat = "Root";
                        }
                        else
                        {
                            sCat = "Category." + currNode.ToString();
                        }
                        sResult = PopulateSelectedChildNodes(sCat, objMatchList);
                        if (sResult.IsSuccess == false)
                            break;
                        nodesHit.Add(currNode);
                    }
                }
            }
            return sResult;
        }
        /// <summary>
        /// This method will search for all parent nodes that relate to your search criteria
        /// </summary>
        /// <param name="oMatchList">the list of objects to match against</param>
        /// <param name="objParentListArray">the list of the parent objects that are potential matches</param>
        /// <returns>Result inidcating the success of the search</returns>
        protected Result SearchParentNodes(int intCatNodeID, ArrayList oMatchList, ArrayList objParentListArray)
        {
            // Builds one stack describing the path from a category up to the root and records
            // every category on it in the match list, so PopulateSelectedChildNodes will show
            // them.
            Result sResult = Result.Success;
            Stack oParentments = new Stack();
            if (oParentments != null)
            {
                String ParentNode = "Category." + intCatNodeID;
                // The starting category is pushed as "Category.N", except key 1 or below, which is
                // pushed as the int itself.
                if (intCatNodeID > 1)
                {
                    oParentments.Push(ParentNode);
                }
                else
                {
                    oParentments.Push(intCatNodeID);
                }

                // Each category key on the path enters the match list once;
                // PopulateSelectedChildNodes shows only categories found there.
                if (!oMatchList.Contains(intCatNodeID))
                    oMatchList.Add(intCatNodeID);

                IActivityCategory oActCat = (IActivityCategory)ServerApplication.NewComponent("Welririx.WorkManagement.ActivityCategory", null, CurrentUser);
                if (oActCat != null)
                {
                    int currCatKey = intCatNodeID;
                    // Walks up by loading each category and pushing its parent key until the root
                    // key 1 is reached; e.g. 42 with parent 7 with parent 1 pushes "Category.42",
                    // 7, 1. A failed or empty load stops the walk early, leaving a partial path.
                    while (currCatKey > 1)
                    {
                        oActCat.CategoryKey = currCatKey;
                        sResult = oActCat.LoadByKey();
                        if (sResult.IsSuccess && sResult.Code != Result.NoDataFound.Code)
                        {
                            currCatKey = oActCat.ParentCategory.CategoryKey;
                            oParentments.Push(currCatKey);
                            if (!oMatchList.Contains(currCatKey))
                                oMatchList.Add(currCatKey);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // The stack is added even when the walk stopped early.
                objParentListArray.Add(oParentments);
            }
            else
            {
                sResult = new Result(-3044002, Welririx.Core.ResultSeverity.Error, "Failed to instantiate a parent list");
            }

            return sResult;
        }
        /// <summary>
        /// This method populates the child nodes of any input activity node
        /// Populates only the Activity Nodes and the Category Nodes that are keyword matched
        /// </summary>
        /// <param name="strNodeId">The parent id of the child nodes</param>
        /// <param name="objMatchList">a list of the Activity objects</param>
        /// <returns>A result object indicating the status of populating the child nodes</returns>
        protected Result PopulateSelectedChildNodes(string strNodeId, ArrayList objMatchList)
        {
            // Search-mode counterpart of PopulateChildNodes: under the given node only
            // subcategories whose key is in the match list, and activities whose "Activity.<code>"
            // is in it (ignoring case), are added. The node is not reset here; the search entry
            // points reset the root before ExpandTree calls this.
            Result oResult = Result.Success;
            string CurrentPage = (string)GetStateValue("CurrentPage");
            int intNodeKey = 0;
            if (strNodeId == "Root")
            {
                intNodeKey = 1;
            }
            else
            {
                // The key is the text after the first '.', e.g. "Category.42" gives 42.
                string Cat = strNodeId.Substring(strNodeId.IndexOf(".") + 1);
                intNodeKey = Int32.Parse(Cat);
            }


            // A missing component becomes error -3044003
            // (ActivityTypeErrors.BadActivityCategoryCollection), and both listing steps are
            // skipped.
            IActivityCategoryCollection IActCatCollection = (IActivityCategoryCollection)NewComponent("Welririx.WorkManagement.ActivityCategoryCollection", CurrentUser);
            if (IActCatCollection == null)
            {
                oResult = new Result(-3044003, Welririx.Core.ResultSeverity.Error, "Failed to create ActivityCategoryCollection component");
            }
            if (oResult.IsSuccess)
            {
                IActCatCollection.ParentCategory = intNodeKey;
                oResult = IActCatCollection.Load();
            }

            if (oResult.IsSuccess && oResult.Code != Result.NoDataFound.Code)
            {
                foreach (IActivityCategory ActCategory in IActCatCollection)
                {
                    int currCatKey = ActCategory.CategoryKey;
                    // ArrayList.Contains compares boxed ints with Equals, so a category key added
                    // as an int by SearchParentNodes matches here, while "Category.N" strings do
                    // not.
                    if (objMatchList.Contains(currCatKey))
                    {
                        string catName = ActCategory.CategoryName;
                        TreeNodeWeb ndWeb1 = new TreeNodeWeb("Category." + currCatKey.ToString(), catName);
                        ndWeb1.IconUrl = "folder";
						// Unlike the normal listing, search results are sorted by node text.
						ndWeb1.IsSortedByText = true;
                        oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, strNodeId, ndWeb1));
                        MenuCommandCollection mcCol = new MenuCommandCollection();
                        string CreateText = "Create A Category";
                        oResult = LoadLocalString(ref CreateText, "CreateCategory");
                        mcCol.Add(new MenuCommand(CreateText, "OnAddCategory"));
                        string UpdateText = "Rename Category";
                        oResult = LoadLocalString(ref UpdateText, "RenameCategory");
                        mcCol.Add(new MenuCommand(UpdateText, "OnUpdateCategory"));
                        string DeleteText = "Delete Category";
                        oResult = LoadLocalString(ref DeleteText, "DeleteCategory");
                        mcCol.Add(new MenuCommand(DeleteText, "OnDeleteCategory"));
                        string CreateActivityRule = "Create Activity Code";
                        oResult = LoadLocalString(ref CreateActivityRule, "CreateActivityCode");
                        mcCol.Add(new MenuCommand(CreateActivityRule, "CreateActivityRule"));

                        // The menu entries are built for every matched category but attached only
                        // on the definition page.
                        if (CurrentPage.CompareTo("ActivityDefinition.aspx") == 0)
                        {
                            //add command to populate the child node of this node
                            CmdAddTreeContextMenuCommands cmdTreeMenu = new CmdAddTreeContextMenuCommands(
                                IDC_ACTIVITY_TREE, "Category." + currCatKey.ToString(), true, mcCol);
                            oResult = Page.AddCommand(cmdTreeMenu);
                        }

                        // Matched categories with nothing under them are marked as leaves.
                        if (oResult.IsSuccess && (HasChildNodes(currCatKey) == false))
                        {
                            oResult = Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, "Category." + currCatKey.ToString()));
                        }
                    }
                }
            }

            IActivityDefinitionCollection ActDefnCollection = null;
            if (oResult.IsSuccess)
            {
                ActDefnCollection = (IActivityDefinitionCollection)ServerApplication.NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection", null, CurrentUser);
            }
            if (oResult.IsSuccess)
            {
                ActDefnCollection.Category = intNodeKey;
                oResult = ActDefnCollection.Load();
            }

            if (oResult.IsSuccess && oResult != Result.NoDataFound)
            {
                foreach (IActivityDefinition oAct in ActDefnCollection)
                {
                    string currActCode = oAct.ActivityCode;
                    if (InsensitiveContains(objMatchList, "Activity." + currActCode))
                    {
                        // The match test uses the plain code; the expired suffix is added
                        // afterwards and becomes part of the node id and label.
                        if (oAct.ExpireDate <= ServerApplication.GetDateNow() && oAct.ExpireDate > NullDefault.DateTimeDefault)
                        {
                            string Expired = "Expired";
                            LoadLocalString(ref Expired, Expired);
                            currActCode = currActCode + Expired;
                        }
                        string description = oAct.Description;
                        string sDesc = "";
                        if (description.Length > 0)
                        {
                            sDesc = sDesc + " - ";
                            if (description.Length > 50)
                            {
                                sDesc = sDesc + description.Substring(0, 50) + "...";
                            }
                            else
                            {
                                sDesc = sDesc + description;
                            }
                        }
                        TreeNodeWeb ndWeb3 = new TreeNodeWeb("Activity." + currActCode, currActCode + sDesc);
                        ndWeb3.IconUrl = "page";
						ndWeb3.IsSortedByText = true;

                        oResult = Page.AddCommand(new CmdAddTreeNode(IDC_ACTIVITY_TREE, strNodeId, ndWeb3));

                        MenuCommandCollection mcCol = new MenuCommandCollection();
                        string OpenActTypeRule = "Open Activity Code";
                        oResult = LoadLocalString(ref OpenActTypeRule, "OpenActivityCode");
                        mcCol.Add(new MenuCommand(OpenActTypeRule, "OpenActivityNodeRule"));
                        string DeleteActTypeRule = "Delete Activity Code";
                        oResult = LoadLocalString(ref DeleteActTypeRule, "DeleteActivityCode");
                        mcCol.Add(new MenuCommand(DeleteActTypeRule, "DeleteActivityNodeRule"));

                        if (CurrentPage.CompareTo("ActivityDefinition.aspx") == 0)
                        {
                            CmdAddTreeContextMenuCommands cmdTreeMenuCo = new CmdAddTreeContextMenuCommands(IDC_ACTIVITY_TREE, "Activity." + currActCode, true, mcCol);
                            oResult = Page.AddCommand(cmdTreeMenuCo);
                        }

                        if (CurrentPage.CompareTo("CreateWorkOrderStep1.aspx") == 0 || CurrentPage.CompareTo("ActivityDefinitionPopup.aspx") == 0 || CurrentPage.CompareTo("ActCategoryPopup.aspx") == 0)
                        {
                            if (oResult.IsSuccess)
                            {
                                oResult = Page.AddCommand(new CmdNoMoreTreeNodes(IDC_ACTIVITY_TREE, "Activity." + currActCode));
                            }
                        }
                        
                        // Records that the tree was built by a search; CleanUpStateSettings clears
                        // "ExpandTreeMode".
                        SaveStateValue("ExpandTreeMode", "Search");
                    }
                }
            }
            return oResult;
        }
        /// <summary>
        /// Method to determine if a string is contained within a list, using a case insensitive methodology.
        /// </summary>
        /// <param name="objList">List of objects to search through</param>
        /// <param name="objVal">string, object we are trying to find</param>
        /// <returns>Object has been found.</returns>
        protected bool InsensitiveContains(ArrayList objList, object objVal)
        {
            // Compares upper-cased ToString forms, so "activity.paint" matches "Activity.PAINT";
            // int entries are compared by their decimal text. A null objVal or list entry throws.
            string strVal = objVal.ToString().ToUpper();
            foreach (object Node in objList)
            {
                if (strVal == Node.ToString().ToUpper())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Populates the Activity Definition Collection of all activities recurrsively located in the tree
        /// </summary>
        /// <param name="ParentCategoryKey">ParentCategory Key</param>
        /// <param name="ActivityCol">This represents your collection that is populated</param>
        /// <returns></returns>
        protected Result GetActivitiesofChildrenCategories(int ParentCategoryKey, IActivityDefinitionCollection ActivityCol)
        {
            // Walks the categories below ParentCategoryKey depth first, loading each activity of a
            // child category in full and appending it to ActivityCol before descending into that
            // child. The returned Result is the last one from this level; results of deeper levels
            // are not kept.
            Result sResult = Result.NoDataFound;
            IActivityCategoryCollection CatgCols = (IActivityCategoryCollection)NewComponent("Welririx.WorkManagement.ActivityCategoryCollection");
            CatgCols.ParentCategory = ParentCategoryKey;
            sResult = CatgCols.Load();
            foreach (IActivityCategory ActCat in CatgCols)
            {
                IActivityDefinitionCollection ActDefnCols = (IActivityDefinitionCollection)NewComponent("Welririx.WorkManagement.ActivityDefinitionCollection");
                ActDefnCols.ActivityDefinitionKey = 0;
                ActDefnCols.Category = ActCat.CategoryKey;
                sResult = ActDefnCols.Load();
                foreach (IActivityDefinition ActDefn in ActDefnCols)
                {
                    sResult = ActDefn.Load();
                    if (sResult.IsSuccess)
                        ActivityCol.Add(ActDefn);
                }
                // For a parent with children B and C, where B has a child D, activities are
                // appended in the order B, D, C; the parent's own activities are not added here.
                GetActivitiesofChildrenCategories(ActCat.CategoryKey, ActivityCol);
            }
            return sResult;
        }
        /// <summary>
        /// Method that uses a partial name to find the control required to be accessed.
        /// </summary>
        /// <param name="sName">string, partial name of the control</param>
        /// <returns>string, the name of the control</returns>
        protected string GetControlName(string sName)
        {
            // Finds the full control key that ends with sName; the first matching key in
            // enumeration order is returned, and "" when none matches.
            string ctrlName = "";

            IDictionaryEnumerator oKeyEnum = VContext.ControlValues.GetEnumerator();
            if (oKeyEnum != null)
            {
                while (oKeyEnum.MoveNext())
                {
                    if (oKeyEnum.Key.ToString().EndsWith(sName))
                    {
                        ctrlName = oKeyEnum.Key.ToString();
                        break;
                    }
                }
            }

            return ctrlName;
        }
        /// <summary>
        /// This method handles the error event where the session is expired.
        /// </summary>
        /// <returns></returns>
        protected Result HandleSessionExpiration()
        {
            // Shows the localized session-expired message and closes the view only when the
            // message box could be opened.
            Result oResult = Result.Success;
            string message = "Session Expired";

            oResult = LoadLocalString(ref message, "SessionExpired");

            oResult = OpenMessageBox(message);

            if (oResult.IsSuccess)
            {
                oResult = CloseView();
            }

            return oResult;
        }
        /// <summary>
        /// This method checks for invalid characters in the title or description
        /// </summary>
        /// <returns></returns>
        public bool CheckForInvalidCharacters(string TextToCheck)
        {
            // Returns true when the text has neither '.' nor '_', and false after showing a
            // localized message otherwise. Both characters separate parts of tree node ids
            // ("Category.42", "MilestoneCode_PAINT.M1"), which the parsers here split at the first
            // occurrence. E.g. "M.1" and "M_1" return false, "M1" returns true. A null text
            // throws.
            Result oResult = Result.Success;
            bool matchFound = true;
            int intPos = -1;

            intPos = TextToCheck.IndexOf(".");
            if (intPos >= 0)
            {
                matchFound = false;
            }
            else
            {
                intPos = TextToCheck.IndexOf("_");
                if (intPos >= 0)
                {
                    matchFound = false;
                }
            }

            if (matchFound == false)
            {
                string invalidCharMsg = "Invalid Character";
                oResult = LoadLocalString(ref invalidCharMsg, "InvalidCharacter");
                // The message box is skipped when the localized text is empty, but false is still
                // returned.
                if (invalidCharMsg != null && invalidCharMsg.Length > 0)
                {
                    oResult = OpenMessageBox(invalidCharMsg);
                }
            }

            return matchFound;
        }

        /// <summary>
        /// Fills ActivityViewerWorkflowGrid like LoadWorkFlowItems, but the stored selections come
        /// from the activity's constraints instead of a milestone's work-flow records, and the
        /// activity code is read from the "ActivityCode" state value. The constraint collection
        /// registered under bo_ActConstraintCol is cleared, refiltered by activity key and item,
        /// and reloaded for each row.
        /// </summary>
        public Result LoadActivityConstraints(string sNodeId)
        {
            Result oResult = Result.Success;

            if (oResult.IsSuccess)
            {
                // Uses the same grid and configuration state as LoadWorkFlowItems and adds rows
                // without clearing the grid first.
                Grid ctrlGrid = (Grid)FindControl("ActivityViewerWorkflowGrid");
                if (ctrlGrid != null)
                {
                    WorkFlowConfig WFConfig = (WorkFlowConfig)GetStateValue("_WorkFlowConfig");
                    if (WFConfig != null)
                    {
                        IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                        // The state value has to be present; ToString on a missing value throws.
                        Activity.ActivityCode = GetStateValue("ActivityCode").ToString();
                        oResult = Activity.LoadByID();
                        IActivityConstraintCollection oActConsCol = (IActivityConstraintCollection)CompList.GetByID(bo_ActConstraintCol);
                        oActConsCol.Clear();
                        int ictr = 0;
                        // A failed activity load ends the method before any rows are added.
                        if (!oResult.IsSuccess)
                            return oResult;

                        for (; ictr < WFConfig.Items.Count; ictr++)
                        {
                            int MatchDefaultIndex = 0;
                            int MatchIndex = 0;
                            string CreateOptionDefaultVal = "";
                            string CreateOptionVal = "";

                            string sRowKey = ctrlGrid.AddRow();
                            WorkFlowItem WFItem = (WorkFlowItem)WFConfig.Items[ictr];
                            string ItemName = WFItem.DisplayName;
                            string ItemID = WFItem.ID;

                            // Each row reloads the constraints of this activity for this one
                            // work-flow item.
                            oActConsCol.Activity = Activity.ActivityDefinitionKey;
                            oActConsCol.WorkFlowItem = WFItem.ID;
                            oResult = oActConsCol.Load();

                            System.Collections.Specialized.ListDictionary CreateOptionList = new System.Collections.Specialized.ListDictionary();
                            System.Collections.Specialized.ListDictionary EditOptionList = new System.Collections.Specialized.ListDictionary();

                            ctrlGrid.SetCellData(sRowKey, "gcWorkFlowItem", ItemName);
                            ctrlGrid.SetCellData(sRowKey, "gcWorkFlowItemID", ItemID);

                            // Option lists are built as in LoadWorkFlowItems: an optional
                            // formatted default entry, then every option keyed by its display
                            // text.
                            for (; MatchDefaultIndex < WFItem.CreateOptions.Count; MatchDefaultIndex++)
                            {
                                WorkFlowCreateOption CreateOption = (WorkFlowCreateOption)WFItem.CreateOptions[MatchDefaultIndex];
                                if (CreateOption.ID == WFItem.DefaultCreate)
                                {
                                    string DefaultText = "Default";
                                    oResult = LoadLocalString(ref DefaultText, "Default");
                                    if (DefaultText != null && DefaultText.Length > 0)
                                    {
                                        DefaultText = String.Format(DefaultText, CreateOption.ItemValue);
                                        CreateOptionList.Add(DefaultText, "Default_Create");
                                    }
                                    break;

                                }
                            }
                            MatchDefaultIndex = 0;
                            for (; MatchDefaultIndex < WFItem.CreateOptions.Count; MatchDefaultIndex++)
                            {
                                WorkFlowCreateOption CreateOption = (WorkFlowCreateOption)WFItem.CreateOptions[MatchDefaultIndex];
                                CreateOptionList.Add(CreateOption.ItemValue, CreateOption.ID);
                            }

                            for (; MatchIndex < WFItem.EditOptions.Count; MatchIndex++)
                            {
                                WorkFlowEditOption EditOption = (WorkFlowEditOption)WFItem.EditOptions[MatchIndex];
                                if (EditOption.ID == WFItem.DefaultEdit)
                                {
                                    string EditDefaultText = "Default";
                                    oResult = LoadLocalString(ref EditDefaultText, "Default");
                                    if (EditDefaultText != null && EditDefaultText.Length > 0)
                                    {
                                        EditDefaultText = String.Format(EditDefaultText, EditOption.ItemValue);
                                        EditOptionList.Add(EditDefaultText, "Default_Edit");
                                    }
                                    break;
                                }
                            }

                            MatchIndex = 0;

                            for (; MatchIndex < WFItem.EditOptions.Count; MatchIndex++)
                            {
                                WorkFlowEditOption EditOption = (WorkFlowEditOption)WFItem.EditOptions[MatchIndex];
                                EditOptionList.Add(EditOption.ItemValue, EditOption.ID);
                            }
                            // A stored option of three or more characters is preselected, anything
                            // shorter selects the default entry, and with no stored constraints
                            // both lists select their defaults.
                            if (oActConsCol.Count > 0)
                            {
                                foreach (IActivityConstraint Item in oActConsCol)
                                {
                                    if (Item.WorkFlowItem == ItemID)
                                    {

                                        if (Item.CreateOption.Length > 2)
                                        {
                                            CreateOptionVal = Item.CreateOption;
                                        }
                                        else
                                        {
                                            CreateOptionVal = "Default_Create";
                                        }

                                        if (Item.EditOption.Length > 2)
                                        {
                                            CreateOptionDefaultVal = Item.EditOption;
                                            break;
                                        }
                                        else
                                        {
                                            CreateOptionDefaultVal = "Default_Edit";
                                            break;
                                        }
                                    }

                                }
                            }
                            else
                            {
                                CreateOptionVal = "Default_Create";
                                CreateOptionDefaultVal = "Default_Edit";
                            }

                            oActConsCol.Clear();                            
                            ctrlGrid.SetCellValueList(sRowKey, "gcCreateOption", CreateOptionList, CreateOptionVal);
                            ctrlGrid.SetCellValueList(sRowKey, "gcEditOption", EditOptionList, CreateOptionDefaultVal);

                        }
                    }
                }
            }

            return oResult;
        }
        #endregion
        #region Search
        /// <summary>
        /// Searches and populates all the nodes and child nodes from the provided keywork.
        /// 
        /// This method will populate all nodes that contain the search criteria.
        /// It will recurssively search a 4 step for all BO that match the serch criteria
        /// passed in.  It first gets all the node keys that are match, then all the parents
        /// of the node keys.  Then it expands, goes to level 1 and builds the tree recurssively 
        /// from the top down.
        /// </summary>
        /// <param name="sKeyWord">string value that we wish to search with.</param>
        private Result SearchForActivityCode(string sKeyWord)
        {
            // The keyword is saved to "KeyWord" before anything else because PopulateChildNodes
            // and OnClickNodeRule(int) read it; a null or empty keyword falls back to the plain
            // root listing.
            Result sResult = Result.Success;
            //save the format and the collection.
            this.SaveStateValue("KeyWord", sKeyWord);
            if ((sKeyWord == "") || (sKeyWord == null))
            {
                sResult = PopulateChildNodes("Root");
                return sResult;
            }

            ArrayList objMatchList = new ArrayList();
            if (objMatchList != null)
            {
                ArrayList objParentListArray = new ArrayList();
                if (objParentListArray != null)
                {
                    // The search mode comes from the ddbSearchBy control text; Enum.Parse accepts
                    // names such as "Category" or numeric text such as "2" and throws
                    // ArgumentException for anything else. Without the control, "All" is used.
                    string sSearchByType = "All";
                    if (GetControlValue("ddbSearchBy") != null)
                    {
                        sSearchByType = GetControlValue("ddbSearchBy").ToString();
                    }
                    SearchBy dbSearchBy = (WorkManagementBaseApplet.SearchBy)Enum.Parse(typeof(SearchBy), sSearchByType);
                    // All runs the type search and then, if it succeeded, the description search,
                    // sharing one match list so both sets of activities appear.
                    if (dbSearchBy == SearchBy.All)
                    {
                        sResult = SearchByType(sKeyWord, objMatchList, objParentListArray);
                        if (sResult.IsSuccess)
                            sResult = SearchByDescription(sKeyWord, objMatchList, objParentListArray);
                    }
                    else if (dbSearchBy == SearchBy.Category)
                    {
                        sResult = SearchByCategory(sKeyWord, objMatchList, objParentListArray);
                    }
                    else if (dbSearchBy == SearchBy.Type)
                    {
                        sResult = SearchByType(sKeyWord, objMatchList, objParentListArray);
                    }
                    else if (dbSearchBy == SearchBy.Description)
                    {
                        sResult = SearchByDescription(sKeyWord, objMatchList, objParentListArray);
                    }
                    // The tree is expanded only after the search steps succeeded.
                    if (sResult.IsSuccess)
                    {
                        sResult = ExpandTree(objParentListArray, objMatchList);
                    }
                }
                else
                {
                    sResult = new Result(-3044001, Welririx.Core.ResultSeverity.Error, "Could not instantiate a parent list");
                }
            }
            else
            {
                sResult = new Result(-3044000, Welririx.Core.ResultSeverity.Error, "Could not instantiate a match list");
            }

            return sResult;
        }

        #endregion
        #region Supported Assets Methods

        /// <summary>
        /// Adds the action called from the map
        /// </summary>
        public void AddSupportedAsset()
        {
            // Opens ActivityAssetApplet for a new or selected supported asset of the registered
            // activity; ReloadSupportedAssetsCollection runs when that applet closes.
            Result oResult = Result.Success;

            //Get the selected Activity Code
            IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);

            // A new asset-type record is registered under bo_ActivityAssetType on each call, tied
            // to the activity's key, with key 0 for a new record.
            IActivityAssetType ActivityAssetType = (IActivityAssetType)NewComponent(typeof(ActivityAssetType).FullName);
            CompList.Add(ActivityAssetType, bo_ActivityAssetType);

            if ((Activity != null) && (ActivityAssetType != null) && oResult.IsSuccess)
            {


                int actAssetTypeKey = 0;
                ActivityAssetType.Activity.ActivityDefinitionKey = Activity.ActivityDefinitionKey;
                ActivityAssetType.ActivityAssetTypeKey = actAssetTypeKey;

                // The grid's control key is found by its suffix "SupportedAssetsGrid1".
                string ctrlGrid = GetControlName("SupportedAssetsGrid1");
                GridState tranGrid = GetControlValue(ctrlGrid) as GridState;
                if (tranGrid != null)
                {
                    string primColName = "";
                    foreach (GridState.GridRow gr in tranGrid.UpdatedRows)
                    {
                        if (tranGrid.PrimaryColumn != null)
                        {
                            foreach (GridState.GridCell gc in gr.Cells)
                            {
                                primColName = gc.Column.DisplayName;
                                if (primColName.CompareTo("Col1") == 0)
                                {
                                    actAssetTypeKey = Int32.Parse((gc.Value).ToString());
                                }
                            }
                        }
                    }

                    // When a grid row is selected, its key replaces the 0 and that record is
                    // loaded, so the child applet receives the loaded record.
                    if (tranGrid.SelectedKey != null)
                    {
                        ActivityAssetType.ActivityAssetTypeKey = Int32.Parse((tranGrid.SelectedKey).ToString());
                        ActivityAssetType.LoadByKey();
                    }
                }
                // The applet gets the record as its only argument.
                oResult = CallChildApplet(
                    "Welririx.WorkManagement.ActivityAssetApplet",
                    new EventDelegate(ReloadSupportedAssetsCollection),
                    new object[] { ActivityAssetType });


            }
        }

        /// <summary>
        /// Updates the supported Asset from the Map
        /// </summary>
        /// <returns></returns>
        public Result UpdateSupportedAsset(params object[] Keys)
        {
            // Keys[0] has to be the boxed int key of the supported-asset record; it is loaded and,
            // on success, passed to ActivityAssetApplet with ReloadSupportedAssetsCollection as
            // the close callback.
            Result oResult = Result.Success;

            string sActCode = (string)GetStateValue("ActivityCode");
            //Get the selected Activity Code
            IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);

            IActivityAssetType ActivityAssetType = (IActivityAssetType)NewComponent(typeof(ActivityAssetType).FullName);
            CompList.Add(ActivityAssetType, bo_ActivityAssetType);

            if ((Activity != null) && (ActivityAssetType != null) && oResult.IsSuccess)
            {
                int actAssetTypeKey = 0;

                ActivityAssetType.Activity.ActivityDefinitionKey = Activity.ActivityDefinitionKey;
                ActivityAssetType.ActivityAssetTypeKey = actAssetTypeKey;
                ActivityAssetType.ActivityAssetTypeKey = (int)Keys[0];
                oResult = ActivityAssetType.LoadByKey();

                if (oResult.IsSuccess)
                {
                    oResult = CallChildApplet(
                        "Welririx.WorkManagement.ActivityAssetApplet",
                        new EventDelegate(ReloadSupportedAssetsCollection),
                        new object[] { ActivityAssetType });
                }
            }
            return oResult;
        }

        /// <summary>
        /// this method reloads the supported assets collection object after an modification is made in the 
        /// supported assets grid screen.
        /// </summary>
        /// <returns></returns>
        public Result ReloadSupportedAssetsCollection(params object[] Asset)
        {
            // Refreshes the collection registered by ShowSupportedAssetsGrid: it is cleared,
            // refiltered by the "ActivityKey" state value and reloaded, and then the grid state is
            // refreshed. A missing collection is treated as an expired session. The Asset
            // arguments are not read.
            Result oResult = Result.Success;

            IActivityAssetTypeCollection oActAssetTypeCol = (IActivityAssetTypeCollection)CompList.GetByID(bo_ActivityAssetTypeCol);
            if (oActAssetTypeCol == null)
            {
                oResult = HandleSessionExpiration();
            }
            else
            {
                oResult = oActAssetTypeCol.Clear();
                if (oResult.IsSuccess)
                {
                    int ParentActKey = (int)GetStateValue("ActivityKey");
                    // The cast requires "ActivityKey" to hold an int, as saved by LoadActivityNode
                    // and the panel branches.
                    oActAssetTypeCol.Activity = (int)GetStateValue("ActivityKey");
                    oResult = oActAssetTypeCol.Load();
                    if (oResult.IsSuccess)
                    {
                        oResult = SetAssetGridStateProperty();
                    }
                }
            }
            return oResult;
        }
        /// <summary>
        /// this method sets the collection of supported assets, and ensures the current selected
        /// row matches up against the list of supported assets.  This is important as the grid
        /// is constantly reloaded to update view changes, this method will select the correct row
        /// and mark it as the selected one
        /// </summary>
        /// <returns></returns>
        private Result SetAssetGridStateProperty()
        {
            // Asks the supported-assets grid state to refresh; nothing happens when no control key
            // ends with "SupportedAssetsGrid1".
            Result oResult = Result.Success;
            string ctrlGrid = GetControlName("SupportedAssetsGrid1");
            GridState oGridState = GetControlValue(ctrlGrid) as GridState;
            if (oGridState != null)
            {
                oGridState.Refresh(true);
            }
            return oResult;
        }

        /// <summary>
        /// Called from the Child page
        /// </summary>
        /// <param name="Keys"></param>
        /// <returns></returns>
        public Result DeleteSupportedAssetofActivity(params object[] Keys)
        {
            // Deletes the record whose key is the first deleted key of the supported-assets grid,
            // inside the "DeleteAsset" transaction: commit after a successful delete, rollback
            // when begin or delete fails. The collection is reloaded on every path, including when
            // the record was not found. The grid state and at least one deleted key have to exist.
            Result oResult = Result.Success;
            //Get the asset type action object.
            IActivityAssetType ActivityAssetType = (IActivityAssetType)
                ServerApplication.NewComponent(typeof(ActivityAssetType).FullName, null, CurrentUser);

            int AssetTypeKey = 0;
            string ctrlGrid = GetControlName("SupportedAssetsGrid1");
            GridState oGridState = GetControlValue(ctrlGrid) as GridState;
            // Only the first deleted key is handled, and its text has to parse as an int.
            AssetTypeKey = Int32.Parse(oGridState.DeletedKeys[0].ToString());
            ActivityAssetType.ActivityAssetTypeKey = AssetTypeKey;
            oResult = ActivityAssetType.LoadByKey();

            if (oResult.IsSuccess && oResult.Code != Result.NoDataFound.Code)
            {
                // The transaction is begun on the record's own provider and committed or rolled
                // back there under the same name.
                oResult = ActivityAssetType.GetProvider().BeginTransaction("DeleteAsset");
                
                if (oResult.IsSuccess)
                {
                    oResult = ActivityAssetType.Delete();
                    
                    }

                if (oResult.IsSuccess)
                {
                    oResult = oResult + ActivityAssetType.GetProvider().Commit("DeleteAsset");
                    if (oResult.IsSuccess)
                    {
                        oResult = oResult + ReloadSupportedAssetsCollection();
                    }
                }
                else
                {
                    oResult = oResult + ActivityAssetType.GetProvider().Rollback("DeleteAsset");
                    oResult = oResult + ReloadSupportedAssetsCollection();
                }
            }
            else
            {
                // A missing record still reloads the collection so the grid is refreshed.
                oResult = ReloadSupportedAssetsCollection();
            }
            return oResult;
        }
        /// <summary>
        /// This method populates the collection objects with the list of supported assets
        /// </summary>
        /// <returns></returns>
        protected Result LoadSupportedAssets()
        {
            // Passing null makes the params array itself null, which
            // ReloadSupportedAssetsCollection does not read.
            Result oResult = Result.Success;

            oResult = ReloadSupportedAssetsCollection(null);
            return oResult;
        }

        /// <summary>
        /// This method sets the active state of the grid.  The active state of the grid is where 
        /// you can control where the grid is set to 
        /// </summary>
        /// <returns>result if the command was successful</returns>
        protected Result SetSupportedAssetGridStateProperty()
        {
            // Same refresh as SetAssetGridStateProperty, reachable from derived classes.
            Result oResult = Result.Success;
            string ctrlGrid = GetControlName("SupportedAssetsGrid1");
            GridState oGridState = GetControlValue(ctrlGrid) as GridState;

            if (oGridState != null)
            {
                oGridState.Refresh(true);
            }
            return oResult;
        }

        /// <summary>
        /// For component types other than "Blank" and "101", or a null type, the ebUnitType edit
        /// box in the swapped view gets "default" as its Bind and Moniker values. The box has to
        /// exist in view.Content, since FindControl's result is used directly.
        /// </summary>
        protected Result MuckWithPropertiesOfSwapedFields(string sCompType, CmdSwapView view)
        {

            Result oResult = Result.Success;

            if ((sCompType == null) ||
                ((sCompType.CompareTo("Blank") != 0) && (sCompType.CompareTo("101") != 0)))
            {
                GetDecoratedName("ebUnitType");
                EditBox actUnitTypeEditBox = ((EditBox)view.Content.FindControl("ebUnitType"));
                actUnitTypeEditBox.Bind = "default";
                actUnitTypeEditBox.Moniker = "default";
            }
            return oResult;
        }
        /// <summary>
        /// //This method will return whether or not the asset type has a matching unit type (
        /// for those asset types associated with that activity.  This method will compare values of the unit type of that 
        /// activity and compare it to the unit type on the asset type for that specific asset and return true / false
        /// </summary>
        /// <returns>boolean as to outcome</returns>
        public bool ValidateAssetUnitType()
        {
            // Checks the registered work order's asset against its activity's allowed asset types.
            // True when the work order's asset type has no component type code or the activity
            // allows no asset types; otherwise true only if an allowed entry with the same
            // component type code has the asset's unit type or an empty unit type. A failed load
            // returns false.
            Result oResult = Result.Success;
            bool bMatchingUnitType = false;
            IWorkOrder oWkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // The work order has to be registered under bo_WorkOrder.
            if (oWkOrder.AssetType.ComponentTypeCode.Length > 0)
            {
                IActivityAssetTypeCollection oActAssetCol = (IActivityAssetTypeCollection)NewComponent(typeof(ActivityAssetTypeCollection).FullName);
                if (oActAssetCol != null)
                {
                    oActAssetCol.Activity = oWkOrder.Activity.ActivityDefinitionKey;
                    oResult = oResult + oActAssetCol.Load();
                    if (oResult.IsSuccess)
                    {
                        if (oActAssetCol.Count > 0)
                        {
                            foreach (IActivityAssetType ActAsset in oActAssetCol)
                            {
                                // Once a match is found, later entries cannot set the flag back to
                                // false.
                                if (bMatchingUnitType == false)
                                {
                                    if (ActAsset.AssetType.ComponentTypeCode == oWkOrder.AssetType.ComponentTypeCode)
                                    {
                                        if (ActAsset.UnitType == oWkOrder.Asset.UnitType)
                                        {
                                            bMatchingUnitType = true;
                                        }
                                        else if (ActAsset.UnitType == "")
                                        {
                                            bMatchingUnitType = true;
                                        }
                                        else
                                        {
                                            bMatchingUnitType = false;
                                        }
                                    }
                                }

                            }
                        }
                        else
                        {
                            bMatchingUnitType = true;
                        }
                    }
                }
            }
            else
            {
                bMatchingUnitType = true;
            }

            return bMatchingUnitType;
        }

        #endregion
        #region Standard Operation Procedure Methods

        /// <summary>
        /// This method displays the SOP UserControl.  It loads the MilestoneKey into
        /// a session object used by the child page SOP.aspx
        /// </summary>
        public Result OnEditSOP()
        {
            // Opens SOP.aspx in a 700 by 536 modal window for the registered milestone. When the
            // action node is an SOP node, the activity is reloaded from it and "ActivityKey" and
            // "NodeID" (the paste node) are saved first; "MilestoneKey", "CurrentPage" and
            // "CurrentMode" are saved just before opening.
            Result oResult = Result.Success;
            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            if (selectionState.ActionNodeId.Length > 0)
            {
                if (selectionState.ActionNodeId.IndexOf("SOP") == 0)
                {
                    string sActCode = selectionState.ActionNodeId;
                    IActivityDefinition oAct = (IActivityDefinition)CompList.GetByID(bo_Activity);
                    sActCode = ParseActivityCodeFromString(sActCode);
                    oAct.ActivityCode = sActCode;
                    oAct.LoadByID();
                    this.SaveStateValue("ActivityKey", oAct.ActivityDefinitionKey);
                    SaveStateValue("NodeID", selectionState.PasteNodeId);
                }
            }
            IMilestone oMStone = (IMilestone)CompList.GetByID(bo_Milestone);

            // Without a registered milestone the window is not opened and Success is returned.
            if (oMStone != null && oResult.IsSuccess)
            {
                SaveStateValue("MilestoneKey", oMStone.MilestoneKey);

                SaveStateValue("CurrentPage", "SOP.aspx");
                SaveStateValue("CurrentMode", "Add");
                string Title = "Standard Operating Procedures";
                oResult = LoadLocalString(ref Title, "StandardOperatingProcedures");
                oResult = OpenModalWindow(PagePath + "/SOP.aspx", 700, 536, Title);
            }

            return oResult;
        }

        /// <summary>
        /// This method saves the edited Milestone SOP
        /// </summary>
        public Result OnSaveSOP()
        {
            // Saves the registered milestone inside "UpdateMS"; a failure rolls back and shows a
            // message. The modal closes in both cases, naming LoadSOPofMilestone with the
            // "CurrentMilestone" state value.
            Result oResult = Result.Success;
            IMilestone oMStone = (IMilestone)CompList.GetByID(bo_Milestone);
          
            oResult = oResult + oMStone.GetProvider().BeginTransaction("UpdateMS");
            oResult = oMStone.Update();
            if (oResult.IsSuccess)
            {
                oResult = oResult + oMStone.GetProvider().Commit("UpdateMS");
            }
            else
            {
                oMStone.GetProvider().Rollback("UpdateMS");
                string sMsg = "Update Failed";
                oResult = oResult + LoadLocalString(ref sMsg, "UpdateProcedureFailed");
                OpenMessageBox(sMsg);
            }
            oResult = CloseModalView("LoadSOPofMilestone", (string)GetStateValue("CurrentMilestone"));
            return oResult;
        }

        /// <summary>
        /// operates the methods necessary to load and create the control for the actual SOP form.
        /// </summary>
        /// <param name="val">parameters that will default to null</param>

        public void LoadSOPofMilestone(params Object[] val)
        {
            // Callback form: reads the tree's action node and calls the string overload, which
            // overload resolution picks for a string argument.
            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            LoadSOPofMilestone(selectionState.ActionNodeId);
        }
        /// <summary>
        /// This method loads the Standard Operation Procedure Items (text ...) of a milestone from tree node.
        /// </summary>
        /// <param name="sNodeId">A string value containing the node </param>
        protected void LoadSOPofMilestone(string sNodeId)
        {
            // For "SOP_<activity>.<milestone>" ids, reloads the registered activity and milestone,
            // saves the activity code and key, and swaps in SOP.ascx. Both objects have to be
            // registered already.
            Result oResult = Result.Success;            
            if (sNodeId.IndexOf("SOP_") == 0)
            {
                IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                Activity.ActivityCode = ParseActivityCodeFromString(sNodeId);
                Activity.LoadByID();
                this.SaveStateValue("ActivityCode", Activity.ActivityCode);
                
                this.SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);
                IMilestone oMilestone = (IMilestone)CompList.GetByID(bo_Milestone);
                oMilestone.Code = sNodeId.Substring(sNodeId.IndexOf(".") + 1);
                oMilestone.ParentActivity = Activity;
                oMilestone.Load();
                SwapView("UserControlContainer1", PagePath + "/SOP.ascx");
            }
        }
        #endregion Standard Operation Procedure Methods
        #region Milestone Methods
        /// <summary>
        /// Opens a new electronic view to collect information from the user
        /// </summary>
        public Result OnAddMilestoneCode()
        {
            // Prepares the registered milestone for a new entry and opens MilestoneForm.aspx in a
            // 580 by 536 modal window in "Add" mode. When a paste node exists and the action node
            // is a work-flow node, the activity is loaded from the text after its first '.' and
            // its key saved for OnSaveMilestoneCode.
            Result oResult = Result.Success;
            TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
            if (selectionState.PasteNodeId.Length > 0 && selectionState.ActionNodeId.IndexOf("WorkFlow") == 0)
            {
                string sActCode = selectionState.ActionNodeId.Substring(selectionState.ActionNodeId.IndexOf(".") + 1);
                IActivityDefinition Activity = (IActivityDefinition)CompList.GetByID(bo_Activity);
                Activity.ActivityCode = sActCode;
                Activity.LoadByID();
                SaveStateValue("ActivityKey", Activity.ActivityDefinitionKey);
            }
                                 
            IMilestone oMStone = (IMilestone)CompList.GetByID(bo_Milestone);
            if (oMStone != null)
            {
                // Clearing the registered milestone gives the form an empty record;
                // OnSaveMilestoneCode later fills and adds this same object.
                oResult = oMStone.Clear();
                if (oResult.IsSuccess)
                {
                    SaveStateValue("CurrentPage", "MilestoneForm.aspx");
                    SaveStateValue("CurrentMode", "Add");
                    string Title = bo_Milestone;
                    // The title is looked up with the bo_Milestone text as both default and string
                    // id.
                    oResult = LoadLocalString(ref Title, bo_Milestone);
                    oResult = OpenModalWindow(PagePath + "/MilestoneForm.aspx", 580, 536, Title);
                }
            }

            return oResult;
        }

        /// <summary>
        /// Method that is called from the web form.  This method will save Milestone code
        /// </summary>
        public Result OnSaveMilestoneCode()
        {
            // Saves the milestone form in "Update" or "Add" mode after normalizing the formula and
            // next-milestone fields, then closes the modal naming LoadMilestoneNode so the
            // milestones node is rebuilt. A duplicate code or failed page validation returns
            // without closing.
            Result oResult = Result.Success;
            IMilestone oMile = (IMilestone)CompList.GetByID(bo_Milestone);
            // An empty progression formula is set to handler key 1 and event key 1.
            if (oMile.ProgressionFormula.HandlerDisplayName.Length == 0)
            {
                oMile.ProgressionFormula.HandlerKey = 1;
                oMile.ProgressionFormula.Event.EventKey = 1;
            }

            //If there is a A next Milestone, we need to clear out the Activity Code
            //If thre is not one, we clear out the collection.
            if (oMile.NextMilestone.Code != null && oMile.NextMilestone.Code.Length > 0)
            {
                // A next milestone given by code is tied to the same activity through
                // "ActivityKey"; without a code it is cleared.
                oMile.NextMilestone.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
            }
            else
            {                
                oMile.NextMilestone.Clear();
            }

            // Nothing is saved and the modal stays open when page validation fails.
            if (ValidatePageControls())
            {
                string sCode = (string)GetControlValue("ebMilestoneCode");
                sCode = sCode.Trim();
                // In Update mode this state value has to be present, since ToLower is called on
                // it.
                string sMilestoneCode = (string)GetStateValue("MilestoneCode");
                string CurrentMode = (string)GetStateValue("CurrentMode");
                if (CurrentMode == "Update")
                {
                    // Only a changed code, compared ignoring case, is checked against the
                    // activity's existing codes; e.g. "m1" to "M1" counts as unchanged and this
                    // method does not assign the new spelling, while "M2" fails when "M2" already
                    // exists.
                    if (sCode.ToLower().CompareTo(sMilestoneCode.ToLower()) != 0)
                    {
                        IMilestone oMile2 = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
                        oMile2.Code = sCode;
                        oMile2.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
                        // A separate object is used for the lookup so the milestone being edited
                        // keeps its values.
                        oResult = oMile2.Load();

                        if (oResult.IsSuccess && oResult != Result.NoDataFound)
                        {
                            //tell the user that this is a duplicate code.
                            string msg2 = "Milestone Code already exists.";
                            oResult = LoadLocalString(ref msg2, "MilestoneCodeExists");
                            if (msg2 != null && msg2.Length > 0)
                            {
                                msg2 = String.Format(msg2, sCode);
                            }
                            oResult = OpenMessageBox(msg2);
                            return oResult;
                        }
                        oMile.Code = sCode;
                    }


                    // The update runs inside "UpdateMS"; a failure rolls back and shows a message.
                    oResult = oResult + oMile.GetProvider().BeginTransaction("UpdateMS");
                    if (oResult.IsSuccess)
                    {
                        oResult = oMile.Update();
                    }

                    if (oResult.IsSuccess)
                    {
                        oResult = oResult + oMile.GetProvider().Commit("UpdateMS");
                    }
                    else
                    {
                        oMile.GetProvider().Rollback("UpdateMS");
                        string msg2 = "Milestone Update Failed";
                        oResult = LoadLocalString(ref msg2, "MilestoneUpdateFailed");
                        OpenMessageBox(msg2);
                    }
                }
                else if (CurrentMode == "Add")
                {
                    // Loading into oMile itself doubles as the duplicate check: finding data means
                    // the code already exists for this activity.
                    if (oMile != null)
                    {
                        oMile.Code = sCode;
                        oMile.ParentActivity.ActivityDefinitionKey = (int)GetStateValue("ActivityKey");
                        oResult = oMile.Load();
                    }
                    if(oResult.IsSuccess && oResult != Result.NoDataFound)
                    {
                        //tell the user that this is a duplicate code.
                        string msg2 = "Milestone Code Exists";
                        oResult = LoadLocalString(ref msg2, "MilestoneCodeExists");
                        if (msg2 != null && msg2.Length > 0)
                        {
                            msg2 = String.Format(msg2, sCode);
                        }
                        oResult = OpenMessageBox(msg2);
                        return oResult;
                    }
                    // New milestones go last: with three existing milestones the new one gets
                    // MilestoneOrder 4.
                    IMilestoneCollection AllMilestone = (IMilestoneCollection)
                                ServerApplication.NewComponent(typeof(MilestoneCollection).FullName, null, CurrentUser);

                    if (AllMilestone != null)
                    {
                        AllMilestone.ParentActivity = (int)GetStateValue("ActivityKey");
                        oResult = AllMilestone.Load();
                        if (oResult.IsSuccess)
                        {
                            // start with the 0 base
                            oMile.MilestoneOrder = AllMilestone.Count + 1;
                            
                        }
                    }
                    // A next milestone given by code is loaded under the same parent activity.
                    if (oMile.NextMilestone.Code != null && oMile.NextMilestone.Code.Length > 0)
                    {
                        oMile.NextMilestone.ParentActivity = oMile.ParentActivity;
                        oResult += oMile.NextMilestone.ParentActivity.LoadByKey();
                        if (oResult.IsSuccess)
                        {
                            oResult += oMile.NextMilestone.LoadByID();
                        }
                    }

                    // Errors so far are shown, but the add is still attempted.
                    if (oResult.HasFailed)
                    {
                        OpenErrorBox(oResult);
                    }

                    oResult = oResult + oMile.GetProvider().BeginTransaction("AddMS");
                    if (oResult.IsSuccess)
                    {
                        oResult = oMile.Add();
                    }

                    if (oResult.IsSuccess)
                    {
                        oResult = oResult + oMile.GetProvider().Commit("AddMS");
                    }
                    else
                    {
                        oMile.GetProvider().Rollback("AddMS");
                        string msg2 = "Milestone Add Failed";
                        oResult = LoadLocalString(ref msg2, "MilestoneAddFailed");
                        OpenMessageBox(msg2);

                    }
                }
                // The callback id "WorkFlowStatus.<code>" is the form LoadMilestoneNode(string)
                // expects.
                string sActCode = "WorkFlowStatus." + oMile.ParentActivity.ActivityCode;
                oResult = CloseModalView("LoadMilestoneNode", sActCode);
            }
            return oResult;
        }

        /// <summary>
        /// Closes the MilestoneApplet
        /// </summary>
        /// <returns></returns>
        public Result OnCloseMilestoneForm()
        {
            // Closes the form naming LoadMilestoneNode without an id argument.
            Result oResult = Result.Success;
            oResult = CloseModalView("LoadMilestoneNode");
            return oResult;
        }

        /// <summary>
        /// Called from gd_WorkFlowCondition after the rows have been rearranged
        /// </summary>
        public override Result GridRearrangeClosed(params object[] args)
        {
            // After rows are reordered, the collection behind the grid is saved with UpdateAll
            // inside a transaction: milestones under bo_MilestoneCol for "MilestoneGrid1", detail
            // links under bo_MSDetailLinkCol for "MilestoneDetailsGrid1", and the activity's
            // safety messages for "gdSafetyMessage". The base handler runs afterwards in every
            // case. args[0] has to be a GridState.
            Result oResult = Result.Success;
            if (args.Length > 0)
            {
                GridState GS = args[0] as GridState;
                if (GS.ID.IndexOf("MilestoneGrid1") >= 0)
                {
                    IMilestoneCollection msColl = (IMilestoneCollection)CompList.GetByID(bo_MilestoneCol);
                    if (msColl != null)
                    {
                        oResult = msColl.BeginTransaction("SaveOrders");
                        oResult = msColl.UpdateAll();
                        if (oResult.IsSuccess)
                        {
                            oResult = oResult + msColl.CommitTransaction("SaveOrders");
                        }
                        else
                        {
                            oResult = oResult + msColl.RollBackTransaction("SaveOrders");
                        }
                    }
                }
                else if (GS.ID.IndexOf("MilestoneDetailsGrid1") >= 0)
                {
                    IMStoneDetailLinkCollection mStonDetColl = (IMStoneDetailLinkCollection)CompList.GetByID(bo_MSDetailLinkCol);

                    if (mStonDetColl != null)
                    {
                        // In this branch the update runs only after the transaction began
                        // successfully.
                        oResult = mStonDetColl.BeginTransaction("SaveOrder");
                        if (oResult.IsSuccess)
                        {
                            oResult = oResult + mStonDetColl.UpdateAll();
                            if (oResult.IsSuccess)
                            {
                                oResult = oResult + mStonDetColl.CommitTransaction("SaveOrder");
                            }
                            else
                            {
                                oResult = oResult + mStonDetColl.RollBackTransaction("SaveOrder");
                            }
                        }
                    }
                }
                // here we implement the sort for the safety message.
                else if (GS.ID.IndexOf("gdSafetyMessage") > -1)
                {
                    oResult = oResult + ActivityGridRearrangeClosed();                    
                }
            }
            oResult = oResult + base.GridRearrangeClosed(args);
            return oResult;
        }

        /// <summary>
        /// Method to Update Milestone within Work Order.(Original Method)
        /// </summary>
        /// <returns></returns>
        public Result OnMilestoneCodeChange()
        {
            // Copies the work order's milestone code into the registered milestone, reloads it and
            // assigns it back to the work order. "CurrentMilestone" is updated, and when the code
            // differs from its previous value and is not empty the page switches to
            // CreateWorkOrder.aspx.
            Result oResult = Result.Success;
            string sPageToView = @"/CreateWorkOrder.aspx";
            IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (oWorkOrder != null)
            {
                IMilestone oMStone = (IMilestone)CompList.GetByID(bo_Milestone);
                if (oMStone != null)
                {
                    oMStone.Code = oWorkOrder.Milestone.Code;
                    oResult = oMStone.LoadByID();
                    if ( oResult.IsSuccess || !oResult.IsNoDataFound )
                    {
                        
                        string sMSBK = (string)GetStateValue("CurrentMilestone");
                        oWorkOrder.Milestone = oMStone;
                        SaveStateValue("CurrentMilestone", oMStone.Code);
                        if ((oMStone.Code != sMSBK) && (oMStone.Code.Length > 0))
                        {
                            SaveStateValue("CurrentPage", "CreateWorkOrder.aspx");
                            SetViewPage(PagePath + sPageToView);
                        }
                    }
                }
            }

            return oResult;

        }

        /// <summary>
        /// Opens a new electronic view to collect information from the user
        /// </summary>
        public Result MStonePopupSearch()
        {
            // Saves the current source id as "PopupSession" and opens MilestonePopupApplet with
            // the registered activity's key; MStonePopupClosed receives the selection.
            IActivityDefinition oActDefinition = (IActivityDefinition)CompList.GetByID(bo_Activity);
            Result oResult = Result.Success;
            SaveStateValue("PopupSession", this.VContext.SourceID);
            oResult = CallChildApplet(
                "Welririx.WorkManagement.MilestonePopupApplet",
                new EventDelegate(MStonePopupClosed),
                new object[] { oActDefinition.ActivityDefinitionKey });

            return oResult;



        }

        /// <summary>
        /// Update the Milestone key for the WO form.
        /// </summary>
        /// <param name="val"></param>
        public Result MStonePopupClosed(params object[] val)
        {
            // Uses the first argument as the chosen milestone key, or 1 when the popup returned
            // nothing. The loaded milestone goes to the registered work order and the ebMilestone
            // box, and OnMilestoneCodeChange then reloads it by code and may switch pages.
            Result oResult = Result.Success;
            IWorkOrder ObjWO = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            IMilestone oMStone = (IMilestone)NewComponent("Welririx.WorkManagement.Milestone");
            if (val.Length > 0)
            {
                // The argument is parsed from its text, so any value whose ToString is an int
                // works.
                oMStone.MilestoneKey = Int32.Parse(val[0].ToString());
            }
            else
            {
                oMStone.MilestoneKey = 1;
            }
            
            oResult = oMStone.LoadByKey();
            ObjWO.Milestone = oMStone;
            string ctrlName = "";
            ctrlName = GetControlName("ebMilestone");
            
            oResult = SetControlValue(ctrlName, oMStone.Code);
            OnMilestoneCodeChange();
            return oResult;
        }

        #endregion Milestone Methods
        #region Status Check Methods
        
        private Result LoadSCsofMilestone(string sNodeId)
        {
            Result oResult = Result.Success;

            return oResult;
        }

        //To add Status Check
		public Result StatusCheckAdd()
		{
			// For a selected "Status_<activity>.<milestone>" node, loads that milestone, registers
			// a new status check under bo_StatusCheck tied to it, sets mode "Add" and opens
			// MilestoneStatusCheck.aspx in a 600 by 486 modal window. OnStatusCheckSave later
			// reads the same registered object and mode.
			Result oResult = Result.Success;
			string msg = "";
			TreeSelectionState selectionState = GetControlValue(IDC_ACTIVITY_TREE) as TreeSelectionState;
			// With no selection state nothing happens and Success is returned.
			if (selectionState == null)
            {
                return oResult;
            }

			msg = selectionState.ActionNodeId;
			IMilestone Milestone = (IMilestone)NewComponent(typeof(Milestone).FullName);
			// An id like "Status_PAINT.M1" gives milestone "M1" and activity "PAINT".
			Milestone.Code = msg.Substring(msg.IndexOf(".") + 1);
			Milestone.ParentActivity.ActivityCode = ParseActivityCodeFromString(msg);
			oResult = Milestone.ParentActivity.LoadByID();
			oResult = Milestone.Load();
			if (oResult.IsSuccess)
			{
				IStatusCheck StatusCheck = (IStatusCheck)NewComponent(typeof(StatusCheck).FullName);
				if (StatusCheck != null)
				{
					CompList.Add(StatusCheck, bo_StatusCheck);
					StatusCheck.Milestone.MilestoneKey = Milestone.MilestoneKey;
					SaveStateValue("CurrentStatusCheckMode", "Add");
					string title = "Status Check";
					oResult = LoadLocalString(ref title, bo_StatusCheck);
					oResult = OpenModalWindow(PagePath + "/MilestoneStatusCheck.aspx", 600, 486, title);
				}
			}
			return oResult;
		}
		/// <summary>
		/// Saves the registered status check in the mode stored by StatusCheckAdd or
		/// StatusCheckUpdate. An empty formula becomes handler key 1, otherwise the formula is
		/// looked up by its display name. A check with the same title under the same milestone but
		/// a different key blocks the save with a validation message.
		/// </summary>
		public virtual Result OnStatusCheckSave()
		{
			Result oResult = Result.Success;
			// TransGood is set true only when a duplicate title is found, and then the save is
			// skipped.
			Boolean TransGood = false;
			
			if (ValidatePageControls())
			{
                string csMode = (string)GetStateValue("CurrentStatusCheckMode");
                IStatusCheck StatusCheck = (IStatusCheck)CompList.GetByID(bo_StatusCheck);
				if (StatusCheck != null)
				{
					// GetFormulaString reads the raw control value by suffix; an empty value
					// clears the formula before the display name is applied.
					if (GetFormulaString("ebFormula") == "")
					{
						StatusCheck.CheckFormula.Clear();						
					}
					string sFormula= (string)GetControlValue("ebFormula");
					StatusCheck.CheckFormula.HandlerDisplayName = sFormula;
					//Clear the Formula conditions
					if (sFormula.Length == 0)
					{
						StatusCheck.CheckFormula.HandlerKey = 1;
						StatusCheck.CheckFormula.LoadByKey();
					}
					else
					{
						oResult = StatusCheck.CheckFormula.LoadByID();
					}
					
					// The duplicate lookup uses a separate object so the check being edited is not
					// overwritten.
					IStatusCheck oSC = (IStatusCheck)NewComponent(typeof(StatusCheck).FullName);
					oSC.Milestone.MilestoneKey = StatusCheck.Milestone.MilestoneKey;
					oSC.CheckTitle = StatusCheck.CheckTitle;
					oResult = oResult + oSC.Load();
					if (oResult.IsSuccess && oResult.Code != Result.NoDataFound.Code)
					{
						if (oSC.StatusCheckKey != StatusCheck.StatusCheckKey)
						{
							TransGood = true;
							string TitleMsg = "DuplicateCheckTitle";
							oResult = oResult + LoadLocalString(ref TitleMsg, TitleMsg);                        
							oResult = oResult + SetValidationMessage("ebBldgCheckTitle",TitleMsg);

						}
					}

					if (!TransGood)
					{
						// The save runs inside "UpdateSC"; a failed update or add rolls it back.
						oResult = StatusCheck.BeginTransaction("UpdateSC");
						if (oResult.IsSuccess)
						{
							// Mode "Update" updates the record; any other mode adds it.
							if (csMode.CompareTo("Update") == 0)
							{
								oResult = StatusCheck.Update();
							}
							else
							{
								oResult = StatusCheck.Add();
							}
							if (oResult.IsSuccess)
							{
                                string csCurrentPage = (string)GetStateValue("CurrentPage");
								oResult = oResult + StatusCheck.CommitTransaction("UpdateSC");
								if (oResult.IsSuccess)
								{
                                    // From the activity viewer the modal just closes; from the
                                    // definition page it closes naming OnRefreshStatusCheckGrid.
                                    // On other pages no close is requested.
                                    if (csCurrentPage == "ActivityViewer.aspx")
                                    {
                                        //Close the modal since it is from the Activity Viewer
                                        oResult = oResult + CloseModalView();
                                    }
                                    else if (csCurrentPage == "ActivityDefinition.aspx")
                                    {
                                        oResult = oResult + CloseModalView("OnRefreshStatusCheckGrid");
                                    }
								}
							}
							else
							{
								StatusCheck.RollBackTransaction("UpdateSC");
							}
						}
					}
				}
			}
			return oResult;
		}
		/// <summary>
		/// Keeps the registered status check's formula in step with the ebFormula control by
		/// reloading the handler by display name for the StatusCheck type and "CheckSCFormula".
		/// </summary>
		public Result OnSCConditionFormulaChanged()
		{
			Result oResult = Result.Success;
            IStatusCheck oSC = (IStatusCheck)CompList.GetByID(bo_StatusCheck);
			if (oSC != null)
            {
                oSC.CheckFormula.HandlerDisplayName = GetControlValueContaining<string>("ebFormula");
                oResult = oSC.CheckFormula.LoadByDisplayName("Welririx.WorkManagement.StatusCheck", "CheckSCFormula");
            }
			return oResult;
		}
		/// <summary>
		/// key has to be a boxed int; keys of 1 or below are ignored. The check is loaded into the
		/// registered object (created and registered when missing), mode is set to "Update", and
		/// the form opens at 600 by 686.
		/// </summary>
		public Result StatusCheckUpdate(object key)
		{
			Result oResult = Result.Success;
			IStatusCheck StatusCheck = (IStatusCheck)CompList.GetByID(bo_StatusCheck);
			if (StatusCheck == null)
			{
				StatusCheck = (IStatusCheck)NewComponent(typeof(StatusCheck).FullName);
				CompList.Add(StatusCheck, bo_StatusCheck);
			}

			if (StatusCheck != null && (int)key > 1)
			{
				StatusCheck.StatusCheckKey = (int)key;
				oResult = StatusCheck.LoadByKey();
				if (oResult.IsSuccess && oResult != Result.NoDataFound)
				{
					SaveStateValue("CurrentStatusCheckMode", "Update");
					string msg = "Status Check";
					oResult = LoadLocalString(ref msg, bo_StatusCheck);
					oResult = OpenModalWindow(PagePath + "/MilestoneStatusCheck.aspx", 600, 686, msg);
				}
			}
			return oResult;
		}
		/// <summary>
		/// Deletes the first deleted key of the status-check grid inside "DeleteSC", rolling back
		/// on a failed delete or an exception, which is shown in an error box. Without a grid or
		/// deleted key, error 100 with a localized message is returned; a missing record shows a
		/// message instead.
		/// </summary>
		public Result StatusCheckDelete()
		{
			Result oResult = Result.Success;
			GridState oGridState = (GridState)GetControlValueContaining("StatusChecksGrid1");                        
			if (oGridState == null || oGridState.DeletedKeys.Count == 0)
			{
				string msg = "Could Not Find Grid";
				oResult = LoadLocalString(ref msg, "CouldNotFindGrid");
				return new Result(100, Welririx.Core.ResultSeverity.Error, msg);
			}
			// The deleted key has to be a boxed int.
			int key = (int)oGridState.DeletedKeys[0];
			IStatusCheck StatusCheck = (IStatusCheck)ServerApplication.NewComponent(typeof(StatusCheck).FullName, null, CurrentUser);
			if (StatusCheck != null)
			{
				StatusCheck.StatusCheckKey = key;
				oResult = StatusCheck.LoadByKey();
				if (oResult.IsSuccess && oResult != Result.NoDataFound)
				{
					oResult = StatusCheck.BeginTransaction("DeleteSC");
					if (oResult.IsSuccess)
					{
						try
						{
							oResult = StatusCheck.Delete();
							if (oResult.IsSuccess)
							{
								oResult = StatusCheck.CommitTransaction("DeleteSC");
							}
							else
							{
								StatusCheck.RollBackTransaction("DeleteSC");
							}
						}
						catch (Exception exc)
						{
							StatusCheck.RollBackTransaction("DeleteSC");
							OpenErrorBox(exc);
						}
					}
				}
				else
				{
					string msg = "No Status Check";
					oResult = LoadLocalString(ref msg, "NoStatusCheck");
					OpenMessageBox(msg);
				}
			}
			return oResult;
		}
		/// <summary>
		/// Closes the modal naming OnRefreshStatusCheckGrid; the close result is not used and
		/// Success is returned.
		/// </summary>
		public Result OnStatusCheckClose()
		{
			Result oResult = Result.Success;
			CloseModalView("OnRefreshStatusCheckGrid");
			return oResult;
		}
		/// <summary>
		/// Reloads the status checks of the registered milestone, registering a new milestone if
		/// none exists, and refreshes the grid state.
		/// </summary>
		public void OnRefreshStatusCheckGrid()
		{
			IMilestone Milestone = (IMilestone)CompList.GetByID(bo_Milestone);
			if (Milestone == null)
			{
				Milestone = (IMilestone)NewComponent(typeof(Milestone).FullName);
				CompList.Add(Milestone, bo_Milestone);
			}
			if (Milestone != null)
			{
				// The milestone's own status-check collection is cleared, refiltered by its key
				// and reloaded in place.
				Milestone.StatusCheckMilestone.Clear();
				Milestone.StatusCheckMilestone.Milestone = Milestone.MilestoneKey;
				Milestone.StatusCheckMilestone.Load();
			}
			SetSCGridStateProperty();			
		}
		/// <summary>
		/// Returns the value of the first control whose key ends with sID, as text, or "" when none
		/// matches; a null value throws in ToString.
		/// </summary>
		public string GetFormulaString(string sID)
		{
            string result = "";
			string sKey = null;
			string sVal = null;
            
            IDictionaryEnumerator oIDicEnum =VContext.ControlValues.GetEnumerator();
			if (oIDicEnum != null)
			{
				while (oIDicEnum.MoveNext())
				{
					sKey = oIDicEnum.Key.ToString();
					if (sKey.EndsWith(sID))
					{
						sVal = oIDicEnum.Value.ToString();
                        result = sVal;
                        break;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Refreshes the status-check grid state when its control is found.
		/// </summary>
		private Result SetSCGridStateProperty()
		{
            Result oResult = Result.Success;
            string ctrlGrid = GetControlName("StatusChecksGrid1");
            GridState oGridState = GetControlValue(ctrlGrid) as GridState;

            if (oGridState != null)
            {
                oGridState.Refresh(true);
            }
            return oResult;
		}
		#endregion
        #region Milestone Detail

        /// <summary>
        /// Saves the registered detail type unless the IsNew state value is true, in which case the
        /// modal just closes; that value has to be a bool. The condition formula follows the same
        /// empty-to-key-1 rule as status checks. The modal closes only after a successful update.
        /// </summary>
        public virtual  Result OnSaveDetailType()
        {
            Result oResult = Result.Success;

            if ((bool)GetStateValue(m_IsNew))
            {
                //We don't want to save the result.  ONLY the exposures have to be saved
                //So we close the modal window and return.
                this.CloseModalView(false);
            }
            else
            {
                IActivityDetailType oDT = (IActivityDetailType)CompList.GetByID(bo_MSDetailType);
                if (oDT != null)
                {
                    string sFormula = (string)GetControlValue("ebConditionFormula");
                    oDT.AddOnConditionFormula.HandlerDisplayName = sFormula;
                    //Clear the Formula conditions
                    if (sFormula.Length == 0)
                    {
                        oDT.AddOnConditionFormula.HandlerKey = 1;
                        oDT.AddOnConditionFormula.LoadByKey();
                    }
                    else
                    {
                        oResult = oDT.AddOnConditionFormula.LoadByID();
                    }

                    // The update runs inside "UpdateType": commit on success, rollback on failure.
                    oDT.BeginTransaction("UpdateType");
                    oResult = oDT.Update();

                    if (oResult.IsSuccess)
                    {
                        oDT.CommitTransaction("UpdateType");

                        // When the class name control is empty and "IsPageDeleted" is true,
                        // RemoveAgencyPageExtension is called with the class name saved in state.
                        string classFile = (string)GetControlValue(m_CLASSNAME);
                        if (classFile.Length == 0 && (bool)GetStateValue("IsPageDeleted"))
                        {
                            //This is a backup catch, in case the Agency page is removed we still need
                            //to remove the database reference.
                            RemoveAgencyPageExtension((string)GetStateValue(m_CLASSNAME));
                        }

                    }
                    else
                    {
                        oDT.RollBackTransaction("UpdateType");                        
                    }


                    if (oResult.IsSuccess)
                    {
                        oResult = oResult + this.CloseModalView();
                    }
                }

            }

            return oResult;
        }
        
        /// <summary>
        /// This method will remove the reference in the Agency page file.
        /// </summary>
        /// <param name="PageClass"></param>
        /// <returns></returns>
        [Obsolete("CSR #90437, This process is no longer required, it's now handled by the AgencyUtils Applet.")]
        protected Result RemoveAgencyPageExtension(string PageClass)
        {
            // Performs no work and returns Success.
            Result oResult = Result.Success;
            return oResult;
        }
        #endregion
        #region Safety Message
        /// <summary>
        /// For grids whose id contains "gdSafetyMessage", added rows with a past expire date are
        /// rejected before the base add. New messages (sort order 0) then get the collection count
        /// as sort order, placing them last, e.g. the fourth message gets 4, each saved in its own
        /// "SAVEPT_SAFETY" transaction. Other grids go straight to the base.
        /// </summary>
        protected override Result AddGridRows(GridState grid)
        {

            Result oResult;
            if (grid != null && grid.ID.IndexOf("gdSafetyMessage") > -1)
            {
                oResult = CheckExpireDate(grid, "gcExpireDate");

                // CheckExpireDate also returns NoDataFound when no rows were added, so nothing is
                // added then.
                if (!oResult.IsNoDataFound)
                {
                    oResult = base.AddGridRows(grid);

                    // The grid's data source has to be the safety-message collection.
                    IActivitySafetyMessageCollection oSafetyMessageCol = (IActivitySafetyMessageCollection)grid.DataSource;
                    if (oResult.IsSuccess && oSafetyMessageCol != null)
                    {
                        foreach (IActivitySafetyMessage oActivitySafetyMessage in oSafetyMessageCol)
                        {
                            if (oActivitySafetyMessage.SortOrder == 0)
                            {

                                oActivitySafetyMessage.SortOrder = oSafetyMessageCol.Count;
                                oResult = oActivitySafetyMessage.BeginTransaction("SAVEPT_SAFETY");
                                if (oResult.IsSuccess)
                                {
                                    oResult = oResult + oActivitySafetyMessage.Update();
                                    if (oResult.IsSuccess)
                                    {
                                        oResult = oResult + oActivitySafetyMessage.CommitTransaction("SAVEPT_SAFETY");
                                    }
                                    else
                                    {
                                        oResult = oResult + oActivitySafetyMessage.RollBackTransaction("SAVEPT_SAFETY");
                                    }

                                }
                            }

                        }
                    }
                }
            }
            else
            {
                oResult = base.AddGridRows(grid);
            }

            return oResult;
        }

        /// <summary>
        /// Binds the added grid rows, assigning sort orders and temporary keys to new safety messages.
        /// </summary>
        /// <param name="grid"></param>
        protected override Result BindAddedGridRows(GridState grid, out bool bContinue)
        {
            // For the grid whose id is exactly "gdSafetyMessage" (not a substring match as in
            // AddGridRows), the expire date is checked before binding, new messages get the count
            // as sort order, and messages with keys below 1000 get sequential keys 1, 2, 3 in
            // collection order. bContinue comes from the base call, or stays false when the date
            // check fails.
            Result oResult = Result.Success;
            bContinue = false;
            if (grid.ID == "gdSafetyMessage")
            {
                oResult = CheckExpireDate(grid, "gcExpireDate");

                if (!oResult.IsNoDataFound)
                {
                    oResult = oResult + base.BindAddedGridRows(grid, out bContinue);
                    int i = 1;
                    IActivitySafetyMessageCollection oSafetyMessageCol = (IActivitySafetyMessageCollection)grid.DataSource;
                    foreach(IActivitySafetyMessage oActivitySafetyMessage in oSafetyMessageCol)
                    {
                        if (oActivitySafetyMessage.SortOrder == 0)
                        {
                            oActivitySafetyMessage.SortOrder = oSafetyMessageCol.Count;
                        }
                        if (oActivitySafetyMessage.SafetyMessageKey < 1000) 
                        {
                            oActivitySafetyMessage.SafetyMessageKey = i++;
                        }
                    }
                }
            }
            else
            {
                oResult = oResult + base.BindAddedGridRows(grid, out bContinue);
            }
            return oResult;

        }

        /// <summary>
        /// For ids containing "SafetyMessage" after position 0, e.g. "gdSafetyMessage", the deleted
        /// message's sort order is read before the base delete removes it. Messages ordered after
        /// it whose task key is 1 then move up one place, each in its own transaction: deleting
        /// order 2 of 1 to 4 turns 3 and 4 into 2 and 3.
        /// </summary>
        protected override Result DeleteGridRows(GridState gs)
        {
            Result oResult = Result.Success;
            if (gs.ID.IndexOf("SafetyMessage") > 0)
            {
                int iSortOrder = 0;
                
                // Only the first deleted key is used; with none, the sort order stays 0 and every
                // message with a higher order and task key 1 moves up.
                if (gs.DeletedKeys.Count > 0)
                {
                    int iKey = (int)gs.DeletedKeys[0];
                    IActivitySafetyMessage oActivitySafetyMessage = (IActivitySafetyMessage)NewComponent(typeof(ActivitySafetyMessage).FullName);
                    if (oActivitySafetyMessage != null)
                    {
                        oActivitySafetyMessage.SafetyMessageKey = iKey;
                        oResult = oResult + oActivitySafetyMessage.Load();
                        if (oResult.IsSuccess && !oResult.IsNoDataFound)
                        {
                            iSortOrder = oActivitySafetyMessage.SortOrder;
                        }
                    }
                    

                }

                // The base delete runs between reading the old sort order and renumbering the
                // rest.
                oResult = oResult + base.DeleteGridRows(gs);

                // Here we update when the Safety Message is deleted.
                IActivitySafetyMessageCollection oSafetyMessageCol = (IActivitySafetyMessageCollection)gs.DataSource;

                foreach (IActivitySafetyMessage oActivitySafetyMessage in oSafetyMessageCol)
                {
                    if (oActivitySafetyMessage.SortOrder > iSortOrder && oActivitySafetyMessage.Task.TaskDefinitionKey == 1)
                    {
                        oResult = oResult + oActivitySafetyMessage.BeginTransaction("UPDT_SAFETYMSG");
                        oActivitySafetyMessage.SortOrder = oActivitySafetyMessage.SortOrder - 1;
                        oResult = oResult + oActivitySafetyMessage.Update();
                        if (oResult.IsSuccess)
                        {
                            oResult = oResult + oActivitySafetyMessage.CommitTransaction("UPDT_SAFETYMSG");
                        }
                        else
                        {
                            oResult = oResult + oActivitySafetyMessage.RollBackTransaction("UPDT_SAFETYMSG");
                        }
                    }
                }
            }
            else
            {
                oResult = oResult + base.DeleteGridRows(gs);
            }
            return oResult;
        }
        /// <summary>
        /// checks the expire date to ensure it is valid.
        /// </summary>
        /// <param name="grid">A grid which contains information about the safety messages - name, description etc.</param>
        /// <returns></returns>
        public Result CheckExpireDate(GridState grid, string expireColumn)
        {
            // Only the first added row is checked. Text of one character or less counts as no
            // date; longer text goes through DateTime.Parse, which throws on text it cannot parse.
            // A date before today yields NoDataFound and a validation message on "<grid
            // id>!<column>". No added rows also yields NoDataFound, which callers use to skip the
            // add.
            Result oResult = Result.Success;
            if (grid != null && grid.AddedRows.Count > 0)
            {
                string strExpDate = Converter.CastToString(grid.AddedRows[0].Cells[expireColumn].Value);
                DateTime dtExpDate = NullDefault.DateTimeDefault;

                if (strExpDate.Length > 1)
                {
                    dtExpDate = DateTime.Parse(strExpDate);
                }

                // The comparison is against the server's date for today, so a date equal to today
                // is accepted.
                if (dtExpDate < ServerApplication.GetDateToday() && dtExpDate != NullDefault.DateTimeDefault)

                {
                    oResult = Result.NoDataFound;
                    string message = "SafetyMessage_InvalidExpireDate";
                    oResult = oResult + LoadLocalString(ref message, message);
                    oResult = oResult + SetValidationMessage(grid.ID + "!" + expireColumn, message);
                }
            }
            else
            {
                oResult = Result.NoDataFound;
            }
            return oResult;
        }

        /// <summary>
        /// Saves the new order of the registered activity's safety messages with UpdateAll inside a
        /// "SafetyMessage" transaction; activities with key 1 or below are skipped.
        /// </summary>
        public Result ActivityGridRearrangeClosed()
        {
            Result oResult = Result.Success;

            IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);

            if (oActivity != null && oActivity.ActivityDefinitionKey>1)
            {
                oResult = oActivity.SafetyMessages.BeginTransaction("SafetyMessage");
                oResult = oActivity.SafetyMessages.UpdateAll();
                if (oResult.IsSuccess)
                {
                    oResult = oResult + oActivity.SafetyMessages.CommitTransaction("SafetyMessage");
                }
                else
                {
                    oResult = oResult + oActivity.SafetyMessages.RollBackTransaction("SafetyMessage");
                }
            }
            return oResult;

            
        }

		/// <summary>
		/// Loads the registered activity's safety messages filtered by activity key, keeping only
		/// messages whose own expire date, and whose code's expire date, is later than today or
		/// empty. Each nested collection joins its two conditions with Concatinator.Or and is
		/// joined to the outer filter with Concatinator.And.
		/// </summary>
		public Result LoadSafetyMessageCollection()
        {
            Result oResult = Result.Success;
            string csTag = "WorkManagement";

            IActivityDefinition oActivity = (IActivityDefinition)CompList.GetByID(bo_Activity);
            if (oActivity != null)
            {

                DBOperativeCollection whereCols = new DBOperativeCollection();

                DBOperativeCollection nestedCol1 = new DBOperativeCollection();
                DBOperativeCollection nestedCol2 = new DBOperativeCollection();

                DateTime oNowDate = ServerApplication.GetDateToday();

                whereCols.Add(new IDOperativeByCommonID(csTag, "ActivitySafetyMessage.ActivityKey", ComparisonOperator.Equals, oActivity.ActivityDefinitionKey));

                //Elimate all the expire message


                nestedCol1.Clear();

                nestedCol1.Add(new IDOperativeByCommonID(csTag, "ActivitySafetyMessage.ExpireDate", ComparisonOperator.GreaterThan, oNowDate));
                nestedCol1.Add(new IDOperativeByCommonID(csTag, "ActivitySafetyMessage.ExpireDate", ComparisonOperator.IsNull, (string)null));

                whereCols.Add(new IDOpNestCollection(nestedCol1, Concatinator.Or, Concatinator.And));


                nestedCol2.Clear();
                nestedCol2.Add(new IDOperativeByCommonID(csTag, "ActivitySafetyMessage.Code.ExpireDate",
                                     ComparisonOperator.GreaterThan, oNowDate));
                nestedCol2.Add(new IDOperativeByCommonID(csTag, "ActivitySafetyMessage.Code.ExpireDate", ComparisonOperator.IsNull, (string)null));

                whereCols.Add(new IDOpNestCollection(nestedCol2, Concatinator.Or, Concatinator.And));



                oResult = oResult + oActivity.SafetyMessages.Load(whereCols);
            }
           
            return oResult;
            
           

        }
		#endregion
        #region Activity Standard Work Orders Methods
        
		/// <summary>
		/// Opens StandardWorkOrderPopupApplet with the current standard work order text and
		/// activity code; OnStandardWorkOrderPopupClosed receives the choice. Without an activity
		/// code a validation message is put on the standard work order box instead.
		/// </summary>
		public Result OnStandardWorkOrderPopup()
		{
			Result oResult = Result.Success;

			string sCtlVal = (string)GetControlValContaining("ebStandardWorkOrder");
			string actKey = (string)GetControlValContaining("ebActivityCode");
			if (actKey != null && actKey.Length > 0)
			{
				oResult = CallChildApplet(
				"Welririx.WorkManagement.StandardWorkOrderPopupApplet",
				new EventDelegate(OnStandardWorkOrderPopupClosed),
				new object[] { sCtlVal, actKey });
			}
			else
			{
				// The validation message is attached to the decorated control name of the standard
				// work order box.
				string ctlName = GetDecoratedName("ebStandardWorkOrder");

                string msgText = NullDefault.StringDefault;
				oResult += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msgText, this, _errMsgIdCannotBeSelected);
				Page.AddCommand(new CmdSetValidationMsg(ctlName, msgText));
			}

			return oResult;
		}

		/// <summary>
		/// Expects the chosen key as a boxed int followed by its name; a single argument makes
		/// parameters[1] throw. The name goes into the edit box and the key into
		/// "StandardWorkOrderKey".
		/// </summary>
		public Result OnStandardWorkOrderPopupClosed(params object[] parameters)
		{
			Result oResult = Result.Success;
			if (parameters != null)
			{
				if (parameters.Length > 0)
				{
					int SWorkOrderKey = (int)parameters[0];
					string SWorkOrderName = parameters[1].ToString();

					string ebWOName = GetControlName("ebStandardWorkOrder");


					oResult += SetControlValue(ebWOName, SWorkOrderName);

					this.SaveStateValue("StandardWorkOrderKey", SWorkOrderKey);
				}
			}
			return oResult;
		}

		/// <summary>
		/// Checks the name in the standard work order box against activityCode. An empty box is
		/// valid and stores key 1. A name that loads and is valid for the activity stores its key;
		/// an unknown name, or one not valid for the activity, stores 1, returns false and sets a
		/// validation message.
		/// </summary>
		public bool ValidStandardWorkOrder(string activityCode)
		{
			Result oResult = Result.Success;
			bool blResult = true;
			string ebWOName = GetControlName("ebStandardWorkOrder");
			string sWOName = (string)GetControlValue(ebWOName);
			if (sWOName != null && sWOName.Length > 0)
			{
				IStandardWorkOrder sWO = (IStandardWorkOrder)NewComponent(
					"Welririx.WorkManagement.StandardWorkOrder", CurrentUser);

				sWO.Name = sWOName;
				oResult = sWO.LoadByID();
				if (oResult.IsSuccess && !oResult.IsNoDataFound)
				{
					if (sWO.ValidActivity(activityCode))
					{
						blResult = true;
						
						this.SaveStateValue("StandardWorkOrderKey", sWO.StandardWorkOrderKey);
						
					}
					else
					{
						blResult = false;
						this.SaveStateValue("StandardWorkOrderKey", 1);
						string msgText = NullDefault.StringDefault;
						oResult += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msgText, this, _errMsgIdNotValidForActivity);
						Page.AddCommand(new CmdSetValidationMsg(ebWOName, msgText));
					}
				}
				else
				{
					blResult = false;
					this.SaveStateValue("StandardWorkOrderKey", 1);
					string msgText = NullDefault.StringDefault;
					oResult += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msgText, this, _errMsgIdSWOInvalid);
					Page.AddCommand(new CmdSetValidationMsg(ebWOName, msgText));
				}
			}
			else
			{
				//Store "No Value Key" as Standard Work Order Key

				this.SaveStateValue("StandardWorkOrderKey", 1);
				
			}

			return blResult;

		}

		/// <summary>
		/// When an activity code is entered and the standard work order box is empty, the
		/// activity's default standard work order (key above 1) is filled into the box and state; a
		/// value already entered is left alone.
		/// </summary>
		public Result OnActivityChange()
		{
			Result oResult = Result.Success;
			string sWOName = "";
			string sWOVal = GetControlValContaining<string>("ebStandardWorkOrder");
			string sActVal = GetControlValContaining<string>("ebActivityCode");
			if (!String.IsNullOrEmpty(sActVal))
			{
				IActivityDefinition sAct = NewComponent<IActivityDefinition>();
				sAct.ActivityCode = sActVal;
				oResult = oResult + sAct.LoadByID();
				if (oResult.IsSuccess && !oResult.IsNoDataFound && String.IsNullOrEmpty(sWOVal) && sAct.StandardWorkOrder.StandardWorkOrderKey > 1)
				{
					//Load the standard work order and notify the user of the selection
					SaveStateValue("StandardWorkOrderKey", sAct.StandardWorkOrder.StandardWorkOrderKey);
					sWOName = GetControlName("ebStandardWorkOrder");
					oResult = oResult + SetControlValue(sWOName, sAct.StandardWorkOrder.Name);
				}
			}
			return oResult;
		}

		#endregion
        #region Fields
        #region Constants
        /// <summary>
        /// CompList keys: each bo_ constant names the slot a business object or collection is
        /// registered under, shared by the methods here and by derived applets.
        /// </summary>
        protected const string bo_Activity = "ActivityDefinition";
        protected const string bo_EstTask = "EstimatedTask";
        protected const string bo_ActivityCol = "ActivityDefinitionCol";

        protected const string bo_Task = "TaskDefinition";
        protected const string bo_TaskCol = "TaskDefinitionCollection";
        protected const string bo_CheckTaskCol = "CheckTaskDefinitionCollection";

        protected const string bo_ActivityAssetType = "ActivityAssetType";
        protected const string bo_ActivityAssetTypeCol = "ActivityAssetTypeCollection";
        protected const string bo_AssetType = "AssetType";

        protected const string bo_WorkFlow = "ActivityWorkFlow";
        protected const string bo_WorkFlowCol = "ActivityWorkFlowCol";
        protected const string bo_ActConstraintCol = "ActivityConstraintCol";
        protected const string bo_ActConstraint = "ActivityConstraint";
        protected const string bo_WFStatus = "ActivityWorkFlowStatus";
        protected const string bo_WFStatusCol = "ActivityWorkFlowStatusCol";

        protected const string bo_LinkedAct = "LinkedActivity";
        protected const string bo_LinkedActCol = "LinkedActivityCol";

        protected const string bo_WorkOrder = "WorkOrder";

        protected const string bo_Milestone = "Milestone";
        protected const string bo_MilestoneCol = "MilestoneCollection";

        protected const string bo_MilestoneTask = "MilestoneTask";
        protected const string bo_MilestoneTaskCol = "MilestoneTaskCollection";

        protected const string bo_MSDetail = "MilestoneDetail";
        protected const string bo_MSDetailCol = "MilestoneDetailCollection";

        protected const string bo_MSDetailLink = "MilestoneDetailLink";
        protected const string bo_MSDetailLinkCol = "MilestoneDetailLinkCollection";

        protected const string bo_SOP = "StandardOpProcedure";

        protected const string bo_ActCat = "ActivityCategory";
        protected const string bo_ActCatCol = "ActivityCategoryCol";

        protected const string bo_UsageReading = "UsageReading";

		public const string bo_StatusCheck = "StatusCheck";
		public const string bo_StatusCheckCol = "StatusCheckCollection";
        public const string bo_MSDetailType = "ActivityDetailType";
        public const string bo_MSDetailTypeCol = "ActivityDetailTypeCollection";
        /// <summary>
        /// bo_WOMSDetail and bo_WOMSDetailCol have the same values as bo_MSDetail and
        /// bo_MSDetailCol, so they address the same CompList slots.
        /// </summary>
        public const string bo_WOMSDetail = "MilestoneDetail";
        public const string bo_WOMSDetailCol = "MilestoneDetailCollection";

        //AffectedIndexes
        protected const string bo_AffectedIndexes = "AffectedIndexes";    // Welririx.WorkManagement.AffectedIndexes
        protected const string bo_AffectedIndexesColl = "AffectedIndexesCollection";    // Welririx.WorkManagement.AffectedIndexesCollection


        protected const string bo_ActSpotCollection = "ActivitySpotInspectionCollection"; //SPI COLLECTION
        protected const string bo_ActSpot = "ActivitySpotInspection"; //SPI

        protected const string bo_HistSpotCollection = "HistoricalSpotInspectionCollection"; //HistSPI Collection
        protected const string bo_HistSpot = "HistoricalSpotInspection"; //HistSPI 



        protected string m_AssetListID = "*";
        protected string m_AssetTypeList = "";
        protected int m_AssetTypeCode = 1;

        /// <summary>
        /// Control id of the activity tree; every tree command and TreeSelectionState read here
        /// uses it.
        /// </summary>
        protected const string IDC_ACTIVITY_TREE = "Tree1";

        /// <summary>
        /// Key of the root category; PopulateChildNodes, SearchParentNodes and ExpandTree use the
        /// literal 1 for the same root.
        /// </summary>
        protected const int m_ROOT_DB_KEY = 1;

        protected const string IDS_CREATE_ACTIVITY = "Create Activity";
        protected const string IDS_OPEN_ACTIVITY = "Open Activity";

        protected const string sNULL_DATE = "1";
        /// <summary>
        /// State key read by OnSaveDetailType; m_CLASSNAME serves there both as a control id and as
        /// a state key.
        /// </summary>
        protected const string m_IsNew = "IsNew";
        protected const string m_CLASSNAME = "ClassName";

		/// <summary>
		/// Error messages for Standard Work Order
		/// </summary>
		private const string _errMsgIdCannotBeSelected = "StandardWorkOrderCannotBeSelected";
		/// <summary>
		/// The _errMsgId constants are string-table ids loaded by the standard work order methods.
		/// </summary>
		private const string _errMsgIdNotValidForActivity = "StandardWorkOrderNotValidForActivity";
		private const string _errMsgIdSWOInvalid = "StandardWorkOrderInvalid";
        #endregion Constants
        #region Enumerations

        /// <summary>
        /// Enumerations that returns the action
        /// </summary>
        protected enum SearchBy
        {
            /// <summary>
            /// Parsed from the ddbSearchBy control text in SearchForActivityCode, which handles
            /// each of these four values.
            /// </summary>
            All = 1,
            Category = 2,
            Description = 3,
            Type = 4
        }

        #endregion Enumerations
        #endregion Fields
        #region Errors
        /// <summary>
        /// Error codes matching the literals in the search methods: -3044000 and -3044001 in
        /// SearchForActivityCode, -3044002 in SearchParentNodes, -3044003 in
        /// PopulateSelectedChildNodes.
        /// </summary>
        public struct ActivityTypeErrors
        {
            public const long NoNewMatchList = -3044000;
            public const long NoNewParentList = -3044001;
            public const long NoSearchParentList = -3044002;
            public const long BadActivityCategoryCollection = -3044003;
            public const long BadActivityCollection = -3044004;

        }
        #endregion Errors
    }
}
