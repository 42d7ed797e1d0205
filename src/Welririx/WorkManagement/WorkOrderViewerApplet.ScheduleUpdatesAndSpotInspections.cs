/*
 * Handles the work order viewer's schedule cleanup, schedule date updates, lookup popups, safety
 * messages, spot inspections and estimated tasks, nearly all of it working on the work order
 * component that CompList returns for bo_WorkOrder. Schedule methods walk the employee, fleet
 * equipment, plant equipment and vehicle schedule collections held in CompList and delete the rows
 * that no longer fit, each delete in its own named transaction. Popup methods call child applets
 * with an EventDelegate callback, and the Back/Return callbacks either write the chosen key into a
 * text control or reload the work order. Safety message loading fills the work order's Asset and
 * Activity collections, which AddSafetyMessageTab then counts to decide whether a tab is added.
 * Spot inspection and estimated task deletes take the first key from the grid's DeletedKeys and
 * reload the work order after commit.
 */
#region Using Directives

using System;
using System.Reflection.Emit;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.UI.Web.Util;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.WorkManagement;
using Welririx.WorkManagement.Utilities;
using Welririx.WorkManagement.Utilities.DetailPagesLoading;
using Welririx.ResourcesManager.Scheduling;
using Welririx.Search;
using Welririx.Incident;
using Welririx.AssetManagement;

#endregion

namespace Welririx.WorkManagement
{
    public partial class WorkOrderViewerApplet : InfoViewerApplet
    {
        #region UpdateEmpSchedule
        /// <summary>
        /// Deletes each employee schedule in m_EmpSchedule that belongs to the employee the work
        /// order is assigned to. AssignedTo is read from a separate copy loaded by work order
        /// number, not from the component in CompList, so the match uses the stored assignment
        /// rather than edits not yet saved on the screen.
        /// </summary>
        public Result UpdateEmpSchedule()
        {
            Result result = Result.Success;

            IEmployeeScheduleCollection empschedule = (IEmployeeScheduleCollection)CompList.GetByID(m_EmpSchedule);
            IWorkOrder woorder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            IWorkOrder woordertemp = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
            woordertemp.WorkOrderNumber = woorder.WorkOrderNumber;

            // The load result gates the whole loop: if the copy cannot be loaded, nothing is
            // deleted and that load result is returned.
            result = woordertemp.LoadByKey();

            if (result.IsSuccess && (empschedule != null))
            {

                // Result is reassigned at each step rather than accumulated, so the value returned
                // is the last transaction step taken, or the load result when no schedule matched.
                foreach (IEmployeeSchedule empsched in empschedule)
                {

                    if (empsched.Employee.EmployeeID == woordertemp.AssignedTo.EmployeeID)
                    {
                        // Each matching row gets its own begin, delete and commit, so rows already
                        // committed stay deleted even if a later row fails.
                        result = empsched.BeginTransaction("DeleteEmpSchedule");

                        if (result.IsSuccess)
                        {
                            result = empsched.Delete();
                            if (result.IsSuccess)
                            {
                                result = empsched.CommitTransaction("DeleteEmpSchedule");
                            }
                            else
                            {
                                // When the delete fails, the rollback's outcome becomes the result
                                // for this row.
                                result = empsched.RollBackTransaction("DeleteEmpSchedule");
                            }
                        }
                    }
                }
            }
            return result;
        }
        #endregion
        #region UpdateResourcesSchedule
        /// <summary>
        /// Removes schedule rows of all four resource types that fall outside the work order's
        /// scheduled window. For example, with a window of 08:00 to 17:00, a row from 07:30 to
        /// 10:00 is deleted because it starts early, a row from 09:00 to 18:00 is deleted because
        /// it ends late, and a row from 08:00 to 17:00 is kept because both comparisons are strict.
        /// </summary>
        public Result UpdateResourcesSchedule()
        {
            Result result = Result.Success;

            IEmployeeScheduleCollection empschedule = (IEmployeeScheduleCollection)CompList.GetByID(m_EmpSchedule);
            IWorkOrder woorder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            // This null check covers only the employee loop that follows; each later collection
            // has its own check.
            if (empschedule != null)
            foreach (IEmployeeSchedule empsched in empschedule)
            {

                // A row is removed if either end is outside the window. It is kept only when it
                // starts at or after ScheduledDateTime and finishes at or before ScheduledFinish.
                if (empsched.ScheduledStartDateTime < woorder.ScheduledDateTime || empsched.ScheduledCompletionDateTime > woorder.ScheduledFinish)
                {
                    result = empsched.BeginTransaction("DeleteEmpSchedule");

                    if (result.IsSuccess)
                    {
                        result = empsched.Delete();
                        if (result.IsSuccess)
                        {
                            result = empsched.CommitTransaction("DeleteEmpSchedule");
                        }
                        else
                        {
                            result = empsched.RollBackTransaction("DeleteEmpSchedule");
                        }
                    }
                }
            }

            // Fleet equipment rows use the same window test and per-row transaction, under their
            // own transaction name.
            IFleetEquipmentScheduleCollection feqschedule = (IFleetEquipmentScheduleCollection)CompList.GetByID(m_FeqSchedule);

            if (feqschedule != null)
            {
                foreach (IFleetEquipmentSchedule feqsched in feqschedule)
                {

                    if (feqsched.ScheduledStartDateTime < woorder.ScheduledDateTime || feqsched.ScheduledCompletionDateTime > woorder.ScheduledFinish)
                    {
                        result = feqsched.BeginTransaction("DeleteFeqSchedule");

                        if (result.IsSuccess)
                        {
                            result = feqsched.Delete();
                            if (result.IsSuccess)
                            {
                                result = feqsched.CommitTransaction("DeleteFeqSchedule");
                            }
                            else
                            {
                                result = feqsched.RollBackTransaction("DeleteFeqSchedule");
                            }
                        }
                    }
                }
            }

            // Plant equipment rows follow the same pattern as the fleet equipment rows.
            IPlantEquipmentScheduleCollection peqschedule = (IPlantEquipmentScheduleCollection)CompList.GetByID(m_PeqSchedule);

            if (peqschedule != null)
            {
                foreach (IPlantEquipmentSchedule peqsched in peqschedule)
                {

                    if (peqsched.ScheduledStartDateTime < woorder.ScheduledDateTime || peqsched.ScheduledCompletionDateTime > woorder.ScheduledFinish)
                    {
                        result = peqsched.BeginTransaction("DeletePeqSchedule");

                        if (result.IsSuccess)
                        {
                            result = peqsched.Delete();
                            if (result.IsSuccess)
                            {
                                result = peqsched.CommitTransaction("DeletePeqSchedule");
                            }
                            else
                            {
                                result = peqsched.RollBackTransaction("DeletePeqSchedule");
                            }
                        }
                    }
                }
            }

            // Vehicle rows follow the same pattern as the other resource types.
            IVehicleScheduleCollection vehschedule = (IVehicleScheduleCollection)CompList.GetByID(m_VehSchedule);

            if (vehschedule != null)
            {
                foreach (IVehicleSchedule vehsched in vehschedule)
                {

                    if (vehsched.ScheduledStartDateTime < woorder.ScheduledDateTime || vehsched.ScheduledCompletionDateTime > woorder.ScheduledFinish)
                    {
                        result = vehsched.BeginTransaction("DeleteVehSchedule");

                        if (result.IsSuccess)
                        {
                            result = vehsched.Delete();
                            if (result.IsSuccess)
                            {
                                result = vehsched.CommitTransaction("DeleteVehSchedule");
                            }
                            else
                            {
                                result = vehsched.RollBackTransaction("DeleteVehSchedule");
                            }
                        }
                    }
                }
            }
            // The result shared across all four loops is overwritten at every step, so it reflects
            // only the last row handled, or Success when no row was outside the window.
            return result;
        }
        #endregion

        #region UpdateScheduleDates
        /// <summary>
        /// Notify from the SchedulerApplet to update the dates in the WorkOrder.
        /// </summary>
        /// <param name="args">Start and Stop date and time of the scheduled activity</param>
        /// <returns>Result</returns>
        public Result UpdateScheduleDates(params object[] args)
        {
            // Copies the scheduled start and finish from a work order passed by the scheduler,
            // saves them, and then refreshes the schedule grids.
            Result result = Result.Success;
            // This is the WorkOrder type
            string type = "Welririx.WorkManagement.WorkOrder";
            // Set only when the dates were taken from a work order object, so only that path
            // reaches the save below.
            bool proceedToSave = false;

            IWorkOrder newWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
            IWorkOrder wOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            if (wOrder != null)
            {
                // args[0] is matched by the full name of its runtime type against the WorkOrder
                // type string, so a work order object of any other concrete type does not match.
                if (args.Length > 0 && args[0].GetType().ToString() == type)
                {
                    if (args[0].GetType().ToString() == type)
                    {
                        newWO = (IWorkOrder)args[0];
                        wOrder.ScheduledDateTime = newWO.ScheduledDateTime;
                        wOrder.ScheduledFinish = newWO.ScheduledFinish;
                        proceedToSave = true;
                    }
                    else
                    {
                        int woNumber = Converter.CastToInt(args[0].ToString());

                        newWO.WorkOrderNumber = woNumber;
                        result = newWO.LoadByKey();

                        if (result.IsSuccess)
                        {
                            wOrder.ScheduledDateTime = newWO.ScheduledDateTime;
                            wOrder.ScheduledFinish = newWO.ScheduledFinish;
                        }
                    }
                }
                if (proceedToSave)
                {
                    // The milestone key is captured before saving so that a milestone change made
                    // during ValidateAndUpdate can be detected afterwards.
                    int lastMilestoneKey = wOrder.Milestone.MilestoneKey;

                    result = wOrder.BeginTransaction("UpdateWO");
                    if (result.IsSuccess)
                    {
                        // Results are combined with += here, so a validation failure is carried
                        // into the returned result along with the rollback's outcome.
                        result += wOrder.ValidateAndUpdate();

                        if (result.IsSuccess)
                        {
                            result += wOrder.CommitTransaction("UpdateWO");
                        }
                        else
                        {
                            result += wOrder.RollBackTransaction("UpdateWO");
                        }
                    }
                    // The full work order reload happens only after a successful save that moved
                    // the milestone. When the milestone is unchanged, only the grids below are
                    // refreshed.
                    if (result.IsSuccess && wOrder.Milestone.MilestoneKey != lastMilestoneKey)
                    {
                        result += ReloadWorkOrder(false);
                    }
                }
            }
            // The grids are reloaded in every case, including when no work order is in CompList or
            // nothing was saved.
            result += LoadSchedulesGrids();

            //Call UpdateGridStates to save states before re-opening
            UpdateGridStates();

            return result;
        }
        #endregion

        /// <summary>
        /// Reads the request number currently typed in the ebRequestNumber control, converts it to
        /// an int, and passes it to the service request lookup as its starting key.
        /// BackFromRequestPopup receives the selection.
        /// </summary>
        public Result OnRequestPopup()
        {
            Result result = Result.Success;
            int refRequestKey = Converter.CastToInt(GetControlValueContaining("ebRequestNumber"));

            result = CallChildApplet("Welririx.CRM.SRLookupApplet", new EventDelegate(BackFromRequestPopup), false, false, refRequestKey);

            return result;
        }

        /// <summary>
        /// Callback for the request lookup. It acts only when the first argument is a GridState
        /// with a selected key, writes that key as text into ebRequestNumber, and returns Success
        /// in every case.
        /// </summary>
        public Result BackFromRequestPopup(params object[] info)
        {
            Result retResult = Result.Success;
            // Get selected code as GridState
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState gState = info[0] as GridState;
                if (gState.SelectedKey != null)
                {
                    string refRequestKey = gState.SelectedKey.ToString();
                    SetControlValueContaining("ebRequestNumber", refRequestKey);
                }
            }

            return retResult;
        }

        /// <summary>
        /// Opens the incident lookup. BackFromIncidentPopup writes the chosen incident into the
        /// ebIncident control.
        /// </summary>
        public Result OnPopupIncident()
        {
            Result result = Result.Success;
            result = CallChildApplet("Welririx.Incident.LookupIncidentApplet",
                new EventDelegate(BackFromIncidentPopup),
                true);
            return result;
        }

        /// <summary>
        /// Ignores any reply that is not a GridState with a selected key, so closing the lookup
        /// without a choice leaves ebIncident unchanged.
        /// </summary>
        public Result BackFromIncidentPopup(params object[] info)
        {
            Result retResult = Result.Success;
            // Get selected code as GridState
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState gState = info[0] as GridState;
                if (gState.SelectedKey != null)
                {
                    string incidentNumber = gState.SelectedKey.ToString();
                    SetControlValueContaining("ebIncident", incidentNumber);
                }
            }
            return retResult;
        }

        /// <summary>
        /// Opens the incident viewer for the work order's linked incident. Keys of 1 or below open
        /// nothing and return Success.
        /// </summary>
        public Result OnIncidentInfoViewer()
        {
            Result result = Result.Success;

            // Requires a work order in CompList, because Incident is read from it without a null
            // check.
            IWorkOrder wOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            int incidentKey = wOrder.Incident.IncidentKey;

            if (incidentKey > 1)
            {
                result = OpenApplet("Welririx.Incident.IncidentViewerApplet", incidentKey);
            }
            return result;
        }
        /// <summary>
        /// Adds the global work order detail pages to the group box that holds the tpnWorkOrderInfo
        /// tab pane. Nothing is added when the pane is missing or its parent is not a GroupBox.
        /// </summary>
        private Result CheckDetailPages()
        {
            Result result = Result.Success;

            IWorkOrder bowo = this.CompList.GetById<IWorkOrder>("WorkOrder");
            TabPane inspectionInfoTabs = FindControl("tpnWorkOrderInfo") as TabPane;
            if (inspectionInfoTabs != null && inspectionInfoTabs.Parent is GroupBox)
            {
                GroupBox grpDetailPage = inspectionInfoTabs.Parent as GroupBox;
                WorkOrderDetailPages detailPages = new WorkOrderDetailPages(this);
                result = detailPages.Add<IGlobalWODetailPageCollection>(bowo, "WorkOrderViewerPage.ascx", grpDetailPage, true);
            }

            return result;
        }

        /// <summary>
        /// Adds a safety message tab to the work order info pane when the work order has at least
        /// one asset or activity safety message, and only under the classic layout.
        /// </summary>
        private Result AddSafetyMessageTab()
        {
            Result result = Result.Success;
            string dynamicText = "";

            // Loading Safety Message information only when work order found.
            TabPane safetyMessageTabs = (TabPane)FindControl(GetDecoratedName("tpnWorkOrderInfo"));
            if (safetyMessageTabs != null)
            {
                //Check for the Asset and Activity collections; if collections have any values then display tab
                IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                if (workOrder != null)
                {
                    // The collections are reloaded first so that the counts checked below reflect
                    // the current expiry filters, not stale contents.
                    result += LoadSafetyMessageCollection();

                    if (workOrder.Activity.SafetyMessages.Count > 0 || workOrder.Asset.SafetyMessages.Count > 0)
                    {
                        if (m_SummaryPreferences.m_UseClassicLayout)
                        {
                            TabPage safetyMessageTab = new TabPage("tpSafetyMessage");
                            safetyMessageTab.Icon = "WorkOrder/15x13_SafetyMessage.gif";
                            // Method and Moniker route tab selection back to Swap_SafetyMessage on
                            // this applet type, and TabId lets this tab be recognised later by
                            // m_SafetyMessagesTabId.
                            safetyMessageTab.Method = "Swap_SafetyMessage";
                            safetyMessageTab.Moniker = this.GetType().ToString();
                            // The tab title comes from the localized string resource, and any
                            // failure to load it is added to the result.
                            result += LoadLocalString(ref dynamicText, "SafetyMessage_TabPaneTitle");
                            safetyMessageTab.Title = dynamicText;
                            safetyMessageTab.AppletId = VContext.InstanceId;
                            safetyMessageTab.TabId = m_SafetyMessagesTabId;
                            safetyMessageTab.OnSelectRule = "OnSelectSafetyMessagesTab";
                            safetyMessageTabs.Pages.Add(safetyMessageTab);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Fills the selected tab with the safety message user control and then reloads the
        /// messages it displays. keys[0] must be the target tab id as a string, because it is cast
        /// without a check.
        /// </summary>
        public Result Swap_SafetyMessage(params object[] keys)
        {
            Result result = Result.Success;

            result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/" + "WorkOrderViewerSafetyMessage.ascx");
            result += LoadSafetyMessageCollection();

            return result;
        }

        /// <summary>
        /// Loads the asset safety messages and the activity safety messages that are still in force
        /// for the current work order, then filters the activity messages by the work order's
        /// estimated tasks.
        /// </summary>
        public Result LoadSafetyMessageCollection()
        {
            Result result = Result.Success;

            // get the selected work order
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (workOrder != null)
            {
                /*
                * Where Statement
                *  1 Asset AssetSafetyMessage.AssetKey = Activity.AssetKey and 
                *  2 Asset (AssetSafetyMessage.ExpireDate > GetDate or AssetSafetyMessage.ExpireDate IS NULL) and 
                *  3 SafetyMessage (AssetSafetyMessage.ExpireDate > GetDate or AssetSafetyMessage.ExpireDate IS NULL)
                */

                DBOperativeCollection dbAssets = new DBOperativeCollection();
                DBOperativeCollection assetlineCollection = new DBOperativeCollection();
                DBOperativeCollection assetin2Collection = new DBOperativeCollection();
                DBOperativeCollection activitylineCollection2 = new DBOperativeCollection();
                DBOperativeCollection whereStatement = new DBOperativeCollection();
                // Every expiry test below compares against this single server date, so all filters
                // use the same cutoff.
                DateTime now = ServerApplication.GetDateToday();

                // Restricts asset messages to the work order's asset.
                dbAssets.Add(new IDOperativeByCommonID("AssetManagement", "AssetSafetyMessages.Asset", ComparisonOperator.Equals, workOrder.Asset.AssetKey));

                //1AND N(2OR3)
                assetlineCollection.Clear();
                assetlineCollection.Add(new IDOperativeByCommonID("AssetManagement", "AssetSafetyMessages.ExpireDate", ComparisonOperator.GreaterThan, now));
                assetlineCollection.Add(new IDOperativeByCommonID("AssetManagement", "AssetSafetyMessages.ExpireDate", ComparisonOperator.IsNullOrEmpty, null));
                // Each nested group accepts a message whose ExpireDate is either later than today
                // or empty. For example, with today as the cutoff, a message that expired
                // yesterday is excluded, while one with no expiry date is kept.
                dbAssets.Add(new IDOpNestCollection(assetlineCollection, Concatinator.And, Concatinator.Or));

                assetin2Collection.Clear();
                // The same in-force test is applied to the linked Code's own ExpireDate, so both
                // the message link and its code must be unexpired.
                assetin2Collection.Add(new IDOperativeByCommonID("AssetManagement", "AssetSafetyMessages.Code.ExpireDate", ComparisonOperator.GreaterThan, now));
                assetin2Collection.Add(new IDOperativeByCommonID("AssetManagement", "AssetSafetyMessages.Code.ExpireDate", ComparisonOperator.IsNullOrEmpty, null));
                dbAssets.Add(new IDOpNestCollection(assetin2Collection, Concatinator.And, Concatinator.Or));

                result += workOrder.Asset.SafetyMessages.Load(dbAssets);

                // if task level code
                /*
                    Where Statement
                * 1 Activity (ActivitySafetyMessage.ActivityKey = Activity.ActivityKey and 
                * 2 Activity (ActivitySafetyMessage.ExpireDate > GetDate or ActivitySafetyMessage.ExpireDate IS NULL) and 
                * 3 SafetyMessage (ActivitySafetyMessage.ExpireDate > GetDate or ActivitySafetyMessage.ExpireDate IS NULL))
                *  
                */
                DBOperativeCollection activity = new DBOperativeCollection();

                // Activity messages are matched on the activity definition key, so all work orders
                // that share an activity definition share these messages.
                activity.Add(new IDOperativeByCommonID("WorkManagement", "ActivitySafetyMessage.ActivityKey", ComparisonOperator.Equals, workOrder.Activity.ActivityDefinitionKey));

                //2AND 3
                activitylineCollection2.Clear();
                activitylineCollection2.Add(new IDOperativeByCommonID("WorkManagement", "ActivitySafetyMessage.ExpireDate", ComparisonOperator.GreaterThan, now));
                activitylineCollection2.Add(new IDOperativeByCommonID("WorkManagement", "ActivitySafetyMessage.ExpireDate", ComparisonOperator.IsNullOrEmpty, null));
                activity.Add(new IDOpNestCollection(activitylineCollection2, Concatinator.And, Concatinator.Or));


                whereStatement.Clear();
                whereStatement.Add(new IDOperativeByCommonID("WorkManagement", "ActivitySafetyMessage.Code.ExpireDate", ComparisonOperator.GreaterThan, now));
                whereStatement.Add(new IDOperativeByCommonID("WorkManagement", "ActivitySafetyMessage.Code.ExpireDate", ComparisonOperator.IsNullOrEmpty, null));
                activity.Add(new IDOpNestCollection(whereStatement, Concatinator.And, Concatinator.Or));


                // Loading collection of tasklevel code safey messages
                IActivitySafetyMessageCollection activitySafetyMessageRecordSet =
                        NewComponent<IActivitySafetyMessageCollection>();

                // The activity messages are loaded into a separate record set so they can be
                // filtered before being copied into the work order's collection.
                result += activitySafetyMessageRecordSet.Load(activity);

                // The collection is cleared before refilling, so repeated calls do not pile up
                // duplicate entries.
                result += workOrder.Activity.SafetyMessages.Clear();


                // When the work order has estimated tasks, a message is kept if its task code is
                // empty or matches any task's code, and the break stops it from being added twice.
                // For example, with tasks A and B, messages coded A, C and empty keep A and empty.
                // With no tasks, only messages with an empty code are kept.
                foreach (IActivitySafetyMessage workorderActivitySafetyMessage in activitySafetyMessageRecordSet)
                {
                    if (workOrder.EstimatedTasks.Count > 0)
                    {
                        foreach (IEstimatedTask workOrderEstimatedTask in workOrder.EstimatedTasks)                        
                        {
                            if (workorderActivitySafetyMessage.Task.TaskCode == workOrderEstimatedTask.TaskCode
                                || workorderActivitySafetyMessage.Task.TaskCode.Length == 0)
                            {
                                workOrder.Activity.SafetyMessages.Add(workorderActivitySafetyMessage);
                                break;
                            }
                        }
                    }
                    else if (workorderActivitySafetyMessage.Task.TaskCode.Length == 0)
                    {
                        workOrder.Activity.SafetyMessages.Add(workorderActivitySafetyMessage);
                    }
                }

            }
            return result;
        }

        #region LoadHistSpotInspectionCollection
        /// <summary>
        /// Reloads the historical spot inspections for the current work order and refreshes the
        /// historical spot grid from them. The grid update and the work order reload run only when
        /// the load succeeded and the grid state exists.
        /// </summary>
        public Result LoadHistSpotInspectionCollection()
        {
            Result retResult = Result.Success;

            IWorkOrder wOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            if (wOrder != null)
            {
                IHistoricalSpotInspectionDetailCollection histSpotInspections;

                histSpotInspections = (IHistoricalSpotInspectionDetailCollection)CompList.GetByID(bo_HistSpotColl);

                if (histSpotInspections != null)
                {
                    // The collection is filtered by assigning the work order number to its
                    // WorkOrder property before Load.
                    histSpotInspections.WorkOrder = wOrder.WorkOrderNumber;
                    retResult += histSpotInspections.Load();

                    if (retResult.IsSuccess)
                    {
                        GridState histSpotGridState = GetControlValueContaining(GetDecoratedName("gHistoricalSpotGrid")) as GridState;
                        if (histSpotGridState != null)
                        {
                            retResult = UpdateGridRows(histSpotGridState);
                            if (retResult.IsSuccess)
                            {
                                // The work order is reloaded after the grid rows are updated, and
                                // this reload's result is not added to retResult.
                                wOrder.Load();
                            }
                        }
                    }
                }
            }
            return retResult;
        }

        #endregion

        #region AddSpotInspectiontoWorkOrder
        /// <summary>
        /// Opens the spot inspection edit applet for a new record with key 0 that is linked to the
        /// current work order. ReturnFromHistoricalSpotPopup reloads the work order when the applet
        /// returns.
        /// </summary>
        public Result AddSpotInspectiontoWorkOrder()
        {
            Result retResult = Result.Success;

            IHistoricalSpotInspectionDetail newHistSpot = this.NewComponent<IHistoricalSpotInspectionDetail>();

            if (newHistSpot != null && retResult.IsSuccess)
            {
                int spotKey = 0;
                IWorkOrder wOrder = CompList.GetById<IWorkOrder>(bo_WorkOrder);
                newHistSpot.SpotInspectionKey = spotKey;
                newHistSpot.WorkOrder = wOrder;

                retResult += CallChildApplet("Welririx.WorkManagement.HistoricalSpotInspectionEditApplet", new EventDelegate(ReturnFromHistoricalSpotPopup), newHistSpot);
            }

            return retResult;
        }
        #endregion

        #region UpdateHistorySpotInspection
        /// <summary>
        /// Keys[0] must be a boxed int because of the direct cast. The spot inspection component in
        /// CompList under bo_HistSpot is given this key and reloaded, so its previous contents are
        /// replaced before it is handed to the edit applet.
        /// </summary>
        public Result UpdateHistorySpotInspection(params object[] Keys)
        {
            Result retResult = Result.Success;


            if (Keys != null && Keys.Length > 0)
            {
                IHistoricalSpotInspectionDetail HistSpot = CompList.GetById<IHistoricalSpotInspectionDetail>(bo_HistSpot);
                HistSpot.SpotInspectionKey = (int)Keys[0];
                retResult = HistSpot.LoadByKey();

                if (retResult.IsSuccess)
                {
                    retResult = CallChildApplet("Welririx.WorkManagement.HistoricalSpotInspectionEditApplet", new EventDelegate(ReturnFromHistoricalSpotPopup), HistSpot);
                }
            }

            return retResult;
        }
        #endregion

        #region DeleteHistorySpotInspection
        /// <summary>
        /// Deletes the spot inspection named by the first entry in the grid's DeletedKeys. This
        /// requires a grid state with at least one deleted key, and that key must parse as an int.
        /// </summary>
        public Result DeleteHistorySpotInspection()
        {
            Result retResult = Result.Success;

            //Get the selected row in the grid
            IHistoricalSpotInspectionDetail objHistSpot = this.NewComponent<IHistoricalSpotInspectionDetail>();

            int spotNum = 0;

            objHistSpot.SpotInspectionKey = spotNum;

            string strGridName = GetControlName("gHistoricalSpotGrid");
            GridState gState = GetControlValue(strGridName) as GridState;

            spotNum = int.Parse(gState.DeletedKeys[0].ToString());

            objHistSpot.SpotInspectionKey = spotNum;
            objHistSpot.LoadByKey();

            if (retResult.IsSuccess && retResult.Code != Result.NoDataFound.Code)
            {
                // The delete runs inside the DeleteHistSpot transaction, and a failure at any step
                // rolls that transaction back.
                retResult = objHistSpot.BeginTransaction("DeleteHistSpot");
                if (retResult.IsSuccess)
                {
                    if (retResult.IsSuccess)
                    {
                        retResult += objHistSpot.Delete();
                    }

                    if (retResult.IsSuccess)
                    {
                        retResult += objHistSpot.CommitTransaction("DeleteHistSpot");

                        // The work order is reloaded only after a successful commit, so the screen
                        // reflects the removal.
                        retResult += ReloadWorkOrder(false);
                    }
                    else
                    {
                        retResult += objHistSpot.RollBackTransaction("DeleteHistSpot");
                    }
                }
                else
                {
                    retResult += objHistSpot.RollBackTransaction("DeleteHistSpot");
                }
            }

            return retResult;
        }
        #endregion

        #region ReturnFromHistoricalSpotPopup
        /// <summary>
        /// Callback for the spot inspection edit applet. It ignores whatever the applet returns and
        /// reloads the work order unconditionally.
        /// </summary>
        public Result ReturnFromHistoricalSpotPopup(params object[] val)
        {
            Result retResult = Result.Success;
            retResult += ReloadWorkOrder(false);
            return retResult;
        }
        #endregion

        #region AddEstTaskToActivity
        /// <summary>
        /// Enable to launch the Task Definitions from the Activity Tree node
        /// </summary>
        public void AddEstTaskToActivity()
        {
            // Opens the task definition popup with the work order number and activity code, but
            // only when an estimated task collection is registered in CompList. The Result is
            // discarded because the method returns void.
            Result retResult = Result.Success;
            IEstimatedTaskCollection estTaskColl = (IEstimatedTaskCollection)CompList.GetByID(bo_EstTaskColl);

            if (estTaskColl != null && retResult.IsSuccess)
            {

                IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

                retResult += CallChildApplet("Welririx.WorkManagement.TaskDefinitionPopupApplet",
                                              new EventDelegate(ReturnFromEstimatedTaskPopup),
                                              wo.WorkOrderNumber, wo.Activity.ActivityCode);
            }
        }
        #endregion

        #region UpdateEstTaskOfActivity
        /// <summary>
        /// Update the selected Record to in the Activity Grid
        /// </summary>
        /// <param name="Keys">Keys</param>
        public void UpdateEstTaskOfActivity(params object[] Keys)
        {
            // Loads the estimated task whose key is in Keys[0], which must be a boxed int, and
            // opens it in the estimated task applet only if the load succeeded.
            Result retResult = Result.Success;

            if (Keys != null && Keys.Length > 0)
            {
                IEstimatedTask estTask = (IEstimatedTask)NewComponent("Welririx.WorkManagement.EstimatedTask");
                estTask.EstimatedTaskKey = (int)Keys[0];
                retResult = estTask.LoadByKey();

                if (retResult.IsSuccess)
                {
                    retResult = CallChildApplet("Welririx.WorkManagement.EstimatedTaskApplet",
                        new EventDelegate(ReturnFromEstimatedTaskCollection), estTask);
                }
            }

        }
        #endregion

        #region DeleteEstTaskOfActivity
        /// <summary>
        /// Delete the selected Record to in the Activity Grid
        /// </summary>
        public Result DeleteEstTaskOfActivity()
        {
            // Deletes the estimated task named by the first key in EstTasksGrid's DeletedKeys,
            // then recalculates the work order's estimated cost before reloading it.
            Result retResult = Result.Success;

            //Get the selected row in the grid
            IEstimatedTask estTask = (IEstimatedTask)NewComponent("Welririx.WorkManagement.EstimatedTask");

            int taskNum = 0;

            estTask.EstimatedTaskKey = taskNum;

            string strGridName = GetControlName("EstTasksGrid");
            GridState gState = GetControlValue(strGridName) as GridState;

            // Requires the grid state to hold at least one deleted key that parses as an int.
            taskNum = int.Parse(gState.DeletedKeys[0].ToString());

            estTask.EstimatedTaskKey = taskNum;
            estTask.LoadByKey();

            if (retResult.IsSuccess && retResult.Code != Result.NoDataFound.Code)
            {
                retResult = estTask.BeginTransaction("DeleteEstTask");
                if (retResult.IsSuccess)
                {
                    if (retResult.IsSuccess)
                    {
                        retResult += estTask.Delete();
                    }

                    if (retResult.IsSuccess)
                    {
                        retResult += estTask.CommitTransaction("DeleteEstTask");

                        IWorkOrder wOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

                        // The cost update runs only for work order numbers above 1, and only when
                        // the reload returned data.
                        if (wOrder.WorkOrderNumber > 1)
                        {
                            retResult += wOrder.Load();

                            if (retResult.IsSuccess && !retResult.IsNoDataFound)
                            {
                                retResult += wOrder.UpdateEstimatedCost(true);
                            }
                        }

                        // ReloadWorkOrder runs after every successful commit, whether or not the
                        // cost update ran.
                        retResult += ReloadWorkOrder(false);
                    }
                    else
                    {
                        retResult += estTask.RollBackTransaction("DeleteEstTask");
                    }
                }
                else
                {
                    retResult += estTask.RollBackTransaction("DeleteEstTask");
                }

            }

            return retResult;
        }
        #endregion
    }
}
