/*
 * Handles the resource and asset parts of the work order viewer: it adds tabs on demand, fills
 * them when they are shown, opens quick-link modal windows and launches child applets that work on
 * the current work order. Most tab adders check a slot in m_TabLoaded, queue a CmdAddTab on
 * "tpnWorkOrderInfo" that names this applet's moniker and a fill method such as Swap_Failures, and
 * then mark the slot so the tab is queued only once. The fill methods take either two keys ("UCC"
 * plus a container id), which swap a view into an existing container, or a tab id as the first
 * key, which is passed to FillTab with VContext.SourceID. Quick-link openers open
 * WorkOrderQuickLink.aspx and record the requested view in m_QuickLink, and ReturnFromQuickLinks
 * clears it again. Child applet callbacks and quick-link returns call ReloadWorkOrder(false) to
 * refresh the viewer.
 */
using System;
using System.Reflection;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Persistent;
using Welririx.Core.SqlObjects;
using Welririx.Core.Search;
using Welririx.Core.Documents;
using Welririx.Core.Actions;
using Welririx.Core.EmailProviders;
using Welririx.Core.List;
using Welririx.Core.AccessControl;
using Welririx.Core.Message;
using Welririx.Core.SDO;

using Welririx.Account;
using Welririx.Address;
using Welririx.Address.Views;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Views;
using Welririx.AssetManagement.Roadway;
using Welririx.AssetManagement.Signs;
using Welririx.BusinessLicense;
using Welririx.CodeTable;
using Welririx.EntityUtilityAccount;
using Welririx.EnvironmentalHealth;
using Welririx.FinancialManagement;
using Welririx.Log;
using Welririx.PermitManagement;
using Welririx.ProjectManagement;
using Welririx.PropertyUtilityAccount;
using Welririx.Resources;
using Welririx.Security;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.WorkflowEngine;
using Welririx.WorkManagement.Actions;

using Welririx.AuditTrail;
using Welririx.Core.Attachments;
using HCore = Welririx.Core;

namespace Welririx.WorkManagement
{
    public partial class WorkOrderViewerApplet : Welririx.UI.Web.InfoViewerApplet
    {
        #region Methods

        /// <summary>
        /// Adds the resource usage tab only when the user holds WorkOrder_View_Cost and the tab is
        /// not yet marked loaded. The tab names FillCostSummaryTab as its fill method instead of a
        /// Swap_ method.
        /// </summary>
        public Result AddResourceUsageTab()
        {
            Result result = Result.Success;

            if (CurrentUser.HasAccess(AccessPrivileges.WorkOrder_View_Cost) &&
                !(bool)m_TabLoaded[(int)Tabs.ResourceUsage])
            {
                string tabPaneId = "tpnWorkOrderInfo";
                string title = "";
                // A failed title lookup is added into result, but the tab is still queued with
                // whatever title holds after the call.
                result += LoadLocalString(ref title, "ResourceUsage");

                string imageUrl = "WorkOrder/15x13_Labor.gif";
                string appletId = Context.InstanceId;
                string moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
                string method = "FillCostSummaryTab";

                Page.AddCommand
                (
                    new CmdAddTab(tabPaneId, title, imageUrl, 0, appletId, moniker, method)
                );

                // Setting the flag stops later calls from queuing a second tab for the same slot.
                m_TabLoaded[(int)Tabs.ResourceUsage] = true;
            }
            return result;
        }

        /// <summary>
        /// Opens the shared quick-link window at the shared size and title, then records "Failures"
        /// in m_QuickLink. ReturnFromQuickLinks resets that value when it receives a non-empty
        /// parameter array.
        /// </summary>
        public Result AddFailures()
        {
            Result result = Result.Success;

            result += OpenModalWindow(PagePath + "/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidth, m_QuickLinkWindowHeight, m_QuickLinkWindowTitle);
            m_QuickLink = "Failures";

            return result;
        }

        /// <summary>
        /// Same add-once pattern as AddResourceUsageTab, but with no access check, and
        /// Swap_Failures as the fill method.
        /// </summary>
        public Result AddFailuresTab()
        {
            Result result = Result.Success;

            if (!(bool)m_TabLoaded[(int)Tabs.Failures])
            {
                string tabPaneId = "tpnWorkOrderInfo";
                string title = "";
                result += LoadLocalString(ref title, "Failures");

                string imageUrl = "WorkOrder/15x13_Failures.gif";
                string appletId = Context.InstanceId;
                string moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
                string method = "Swap_Failures";

                Page.AddCommand
                (
                    new CmdAddTab(tabPaneId, title, imageUrl, 0, appletId, moniker, method)
                );

                m_TabLoaded[(int)Tabs.Failures] = true;
            }
            return result;
        }

        /// <summary>
        /// Expects at least one key. A call with two keys whose first key is not "UCC" still takes
        /// the FillTab branch and uses keys[0] as the tab id.
        /// </summary>
        public Result Swap_Failures(params object[] keys)
        {
            Result result = Result.Success;

            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                result += SwapView(keys[1].ToString(), PagePath + "/WorkOrderViewerFailures.ascx");
            }
            else
            {
                result += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/WorkOrderViewerFailures.ascx");
            }

            // The workflow default string for "FailureInformation" decides whether the failures
            // grid stays editable.
            string tfDefaultString;
            result += GetWorkFlowDefaultString("FailureInformation", out tfDefaultString);

            // datagrid's read only from the workflow definition
            Grid gFailures = (Grid)this.FindControl("gFailures");
            // The grid is locked only when every step so far succeeded. A failed fill or workflow
            // lookup leaves the grid's add, delete and edit settings as the view created them.
            if (gFailures != null &&
                result.IsSuccess)
            {
                // Only this exact value turns off add, delete and edit. Any other string leaves
                // the grid editable.
                if (tfDefaultString == "CreateFailureInfoDisplayOnly")
                {
                    gFailures.CanAdd = false;
                    gFailures.CanDelete = false;
                    gFailures.CanEdit = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Moves the info pane to the linked work orders tab. Unlike the tab adders, it passes the
        /// pane id through GetDecoratedName before building CmdSetCurrentTab.
        /// </summary>
        public Result AddLinkedWorkOrders()
        {
            Result result = Result.Success;

            string tabPaneId = GetDecoratedName("tpnWorkOrderInfo");
            string tabId = m_LinkedWorkOrdersTabId;

            result += Page.AddCommand
            (
                new CmdSetCurrentTab(tabPaneId, tabId)
            );

            return result;
        }

        /// <summary>
        /// Add-once pattern for the linked work orders tab, with Swap_LinkedWorkOrders as its fill
        /// method.
        /// </summary>
        public Result AddLinkedWorkOrdersTab()
        {
            Result result = Result.Success;

            if (!(bool)m_TabLoaded[(int)Tabs.LinkedWorkOrders])
            {
                string tabPaneId = "tpnWorkOrderInfo";
                string title = "";
                result += LoadLocalString(ref title, "LinkedWorkOrders");

                string imageUrl = "WorkOrder/15x13_LinkedWorkOrders.gif";
                string appletId = Context.InstanceId;
                string moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
                string method = "Swap_LinkedWorkOrders";

                Page.AddCommand
                (
                    new CmdAddTab(tabPaneId, title, imageUrl, 0, appletId, moniker, method)
                );

                m_TabLoaded[(int)Tabs.LinkedWorkOrders] = true;
            }

            return result;
        }

        /// <summary>
        /// Uses the same key convention as Swap_Failures and reads the workflow string keyed by
        /// bo_Activities.
        /// </summary>
        public Result Swap_LinkedWorkOrders(params object[] keys)
        {
            Result result = Result.Success;

            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                result += SwapView(keys[1].ToString(), PagePath + "/LinkedWorkOrdersGrid.ascx");
            }
            else
            {
                result += FillTab(VContext.SourceID, (string)keys[0], PagePath + "/LinkedWorkOrdersGrid.ascx");
            }

            string tfDefaultString;
            result += GetWorkFlowDefaultString(WorkOrderViewerApplet.bo_Activities, out tfDefaultString);

            // The collection reload and the read-only settings both depend on gdLinkedGrid1 being
            // found. If the grid is absent, neither happens.
            Grid grdLinkedWorkOrders = (Grid)this.FindControl("gdLinkedGrid1");
            if (grdLinkedWorkOrders != null)
            {
                result = ReloadLinkedWorkOrderCollection();
                // Every two-key call, such as ("UCC", containerId), makes the grid read-only, so
                // the grid is locked whenever it is hosted in a container. A single-key tab fill
                // locks it only when the workflow says display-only.
                if (tfDefaultString == "CreateLinkedActivitiesDisplayOnly" || keys.Length == 2)
                {
                    grdLinkedWorkOrders.CanAdd = false;
                    grdLinkedWorkOrders.CanDelete = false;
                    grdLinkedWorkOrders.CanEdit = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Add-once pattern for the planned tasks tab, with Swap_PlannedTasks as its fill method.
        /// </summary>
        public Result AddPlannedTaskTab()
        {
            Result result = Result.Success;

            if (!(bool)m_TabLoaded[(int)Tabs.PlannedTasks])
            {
                string tabPaneId = "tpnWorkOrderInfo";
                string title = "";
                result += LoadLocalString(ref title, "PlannedTasks");

                string imageUrl = "WorkOrder/15x13_Tasks.gif";
                string appletId = Context.InstanceId;
                string moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
                string method = "Swap_PlannedTasks";

                Page.AddCommand
                (
                    new CmdAddTab(tabPaneId, title, imageUrl, 0, appletId, moniker, method)
                );

                m_TabLoaded[(int)Tabs.PlannedTasks] = true;
            }

            return result;
        }

        /// <summary>
        /// Fills or swaps in the estimated task grid, binds it to the work order, applies the
        /// workflow lock, and then reloads the estimated task collection.
        /// </summary>
        public Result Swap_PlannedTasks(params object[] keys)
        {
            Result result = Result.Success;

            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                result += SwapView(keys[1].ToString(), PagePath + "/EstimatedTaskGrid.ascx");
            }
            else
            {
                result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/EstimatedTaskGrid.ascx");
            }

            string tfDefaultString;
            result += GetWorkFlowDefaultString("EstimatedTasks", out tfDefaultString);

            Grid EstTasksGrid = (Grid)this.FindControl("EstTasksGrid");
            if (EstTasksGrid != null)
            {
                // Binding runs before the lock, so the grid receives its data even when it ends up
                // display-only.
                result += PerformWorkOrderBinding(EstTasksGrid);
                // "CreateTasksDisplayOnly" is the only value that locks the planned tasks grid.
                if (tfDefaultString == "CreateTasksDisplayOnly")
                {
                    EstTasksGrid.CanAdd = false;
                    EstTasksGrid.CanDelete = false;
                    EstTasksGrid.CanEdit = false;
                }
            }

            // Runs whether or not EstTasksGrid was found, so the collection is refreshed even when
            // the grid is missing.
            result += ReloadEstimatedTaskCollection();

            return result;
        }

        /// <summary>
        /// Hands the current work order to WorkOrderCostsAddApplet. ReturnFromAddResourceUsage is
        /// registered as the callback, so the viewer reloads when the child applet returns.
        /// </summary>
        public Result AddResourceUsages()
        {
            Result result = Result.Success;
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            result = CallChildApplet("Welririx.WorkManagement.WorkOrderCostsAddApplet", new EventDelegate(ReturnFromAddResourceUsage), true, wo);
            return result;
        }

        /// <summary>
        /// Ignores the returned parameters and always reloads the work order with false.
        /// </summary>
        public Result ReturnFromAddResourceUsage(params object[] parameters)
        {
            Result result = Result.Success;
            result += ReloadWorkOrder(false);
            return result;
        }

        /// <summary>
        /// Opens the shared quick-link window for schedules. The value "Schedules" in m_QuickLink
        /// tells this applet which view was requested.
        /// </summary>
        public Result AddSchedules()
        {
            Result result = Result.Success;

            result += OpenModalWindow(PagePath + "/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidth, m_QuickLinkWindowHeight, m_QuickLinkWindowTitle);
            m_QuickLink = "Schedules";

            return result;
        }

        /// <summary>
        /// Add-once pattern for the schedule tab, with Swap_Schedules as its fill method.
        /// </summary>
        public Result AddSchedulesTab()
        {
            Result result = Result.Success;

            if (!(bool)m_TabLoaded[(int)Tabs.Schedule])
            {
                string tabPaneId = "tpnWorkOrderInfo";
                string title = "";
                result += LoadLocalString(ref title, "Schedule");

                string imageUrl = "WorkOrder/15x13_Schedule.gif";
                string appletId = Context.InstanceId;
                string moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
                string method = "Swap_Schedules";

                Page.AddCommand
                (
                    new CmdAddTab(tabPaneId, title, imageUrl, 0, appletId, moniker, method)
                );

                m_TabLoaded[(int)Tabs.Schedule] = true;
            }

            return result;
        }

        /// <summary>
        /// Reacts only to a non-null, non-empty parameter array. A null or empty return leaves
        /// m_QuickLink set and skips the reload.
        /// </summary>
        public Result ReturnFromQuickLinks(params object[] parameters)
        {
            Result result = Result.Success;

            if (parameters != null &&
                parameters.Length > 0)
            {
                m_QuickLink = "";
                result += ReloadWorkOrder(false);
            }

            return result;
        }

        /// <summary>
        /// Uses a fixed 800 by 436 window instead of the shared quick-link size. The title is
        /// loaded from the "CostSummary" resource key.
        /// </summary>
        public Result OpenCostSummary()
        {
            Result result = Result.Success;

            string header = "CostSummary";
            // header starts out holding the resource key and is passed by reference, so it
            // receives the localized text used as the window title.
            result += LoadLocalString(ref header, header);

            result += OpenModalWindow(PagePath + "/WorkOrderQuickLink.aspx", 800, 436, header);
            m_QuickLink = "CostSummary";

            return result;
        }

        /// <summary>
        /// Opens a small fixed 280 by 186 window for assignment and records "Assign" as the quick
        /// link.
        /// </summary>
        public Result OpenAssignPopup()
        {
            Result result = Result.Success;

            string header = "AssignLink";
            result += LoadLocalString(ref header, header);

            result += OpenModalWindow(PagePath + "/WorkOrderQuickLink.aspx", 280, 186, header);
            m_QuickLink = "Assign";

            return result;
        }

        /// <summary>
        /// Acts only on the ("UCC", containerId) form. A single tab id key does nothing and returns
        /// success.
        /// </summary>
        public Result Swap_AssignPopup(params object[] keys)
        {
            Result result = Result.Success;
            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                result += SwapView(keys[1].ToString(), PagePath + "/WorkOrderViewerAssign.ascx");

                // Assumes the swapped-in WorkOrderViewerAssign.ascx view provides the nbQuickLink
                // navigation bar.
                NavigationBar nbQuickLink = (NavigationBar)FindControl("nbQuickLink");

                // The Save button is built at run time and placed first in the bar. Its click runs
                // the "SaveFromQuickLink" rule.
                Button btnSave = new Button();
                btnSave.PredefinedType = Button.PredefinedButtons.Save;
                btnSave.ID = "Button3";
                btnSave.ClickRuleId = "SaveFromQuickLink";
                nbQuickLink.Items.AddAtBeginning(btnSave);
            }

            return result;
        }

        /// <summary>
        /// Opens the quick-link window for planned tasks and stores "PlannedTask" (singular) in
        /// m_QuickLink, which differs from the tab's "PlannedTasks" resource key.
        /// </summary>
        public Result OpenPlannedTasks()
        {
            Result result = Result.Success;

            string header = "PlannedTasks";
            result += LoadLocalString(ref header, header);

            result += OpenModalWindow(PagePath + "/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidth, m_QuickLinkWindowHeight, header);
            m_QuickLink = "PlannedTask";

            return result;
        }

        /// <summary>
        /// Stamps the start time with the server's current time, then validates and saves. The
        /// viewer reloads only when the save succeeds.
        /// </summary>
        public Result OnStartNow()
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            wo.StartDateTime = ServerApplication.GetDateNow();
            result += wo.ValidateAndUpdate();
            if (result.IsSuccess)
            {
                result += ReloadWorkOrder(false);
            }

            return result;
        }

        /// <summary>
        /// Stamps completion with the server's current time and the current user's employee id,
        /// then saves through UpdateRule.
        /// </summary>
        public Result OnCloseNow()
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // The original completion time and employee id are captured before overwriting, so
            // they can be restored after a failed update.
            DateTime origCompletedDateTime = wo.CompletedDateTime;
            string origCompletedByEmployeeID = wo.CompletedBy.EmployeeID;
            wo.CompletedDateTime = ServerApplication.GetDateNow();
            wo.CompletedBy.EmployeeID = CurrentUser.Employee.EmployeeID;

            bool updateSucceeded = false;
            result += UpdateRule(out updateSucceeded);
            // Restoring both fields when updateSucceeded is false keeps a failed save from leaving
            // the new completion values on the work order object.
            if (!updateSucceeded)
            {
                wo.CompletedDateTime = origCompletedDateTime;
                wo.CompletedBy.EmployeeID = origCompletedByEmployeeID; 
            }

            return result;
        }

        /// <summary>
        /// Returns the short date text, or a localized "Today", "Tomorrow" or "Yesterday" relative
        /// to the server's current date. The out flag is true only when the short date text is
        /// kept.
        /// </summary>
        protected string GetDateString(DateTime dt, out bool UsingShortDateString)
        {
            string dateString = DateUtils.ToShortDateString(dt);
            // Both sides are compared as calendar days, because .Date drops the time. For example,
            // with today as day D, a value at 23:50 on day D+1 minus one day lands on day D, so
            // the result is "Tomorrow".
            DateTime today = ServerApplication.GetDateToday().Date;   
            UsingShortDateString = true;

            // The null default date never gets a relative word. It returns the short date form of
            // that default with the flag still true.
            if (dt != NullDefault.DateTimeDefault)
            {
                if (dt.Date == today)
                {
                    LoadLocalString(ref dateString, "Today");
                    UsingShortDateString = false;
                }
                else
                {
                    DateTime nextDate = dt.AddDays(-1);
                    if (nextDate.Date == today)
                    {
                        LoadLocalString(ref dateString, "Tomorrow");
                        UsingShortDateString = false;
                    }
                    else if (dt.AddDays(1).Date == today)
                    {
                        LoadLocalString(ref dateString, "Yesterday");
                        UsingShortDateString = false;
                    }
                }
            }

            return dateString;
        }

        /// <summary>
        /// This and the following OnSelect handlers only record which tab is current in
        /// m_CurrentTabId. They load nothing and always return success.
        /// </summary>
        public Result OnSelectLocationTab()
        {
            m_CurrentTabId = m_AddressAndLocationTabId;
            return Result.Success;
        }

        public Result OnSelectCommentsTab()
        {
            m_CurrentTabId = m_CommentsTabId;
            return Result.Success;
        }

        public Result OnSelectFailuresTab()
        {
            m_CurrentTabId = m_FailuresTabId;
            return Result.Success;
        }

        public Result OnSelectLinkedWorkOrdersTab()
        {
            m_CurrentTabId = m_LinkedWorkOrdersTabId;
            return Result.Success;
        }

        public Result OnSelectLogTab()
        {
            m_CurrentTabId = m_LogTabId;
            return Result.Success;
        }

        public Result OnSelectResourceUsageTab()
        {
            m_CurrentTabId = m_ResourceUsageTabId;
            return Result.Success;
        }

        public Result OnSelectSchedulesTab()
        {
            m_CurrentTabId = m_SchedulesTabId;
            return Result.Success;
        }

        public Result OnSelectStatusChecksTab()
        {
            m_CurrentTabId = m_StatusChecksTabId;
            return Result.Success;
        }

        public Result OnSelectPlannedTasksTab()
        {
            m_CurrentTabId = m_PlannedTasksTabId;
            return Result.Success;
        }

        public Result OnSelectInformationTab()
        {
            m_CurrentTabId = m_InformationTabId;
            return Result.Success;
        }

        public Result OnSelectAttachmentsTab()
        {
            m_CurrentTabId = m_AttachmentsTabId;
            return Result.Success;
        }

        public Result OnSelectApplicationsTab()
        {
            m_CurrentTabId = m_ApplicationsTabId;
            return Result.Success;
        }

        public Result OnSelectApprovalsTab()
        {
            m_CurrentTabId = m_ApprovalsTabId;
            return Result.Success;
        }

        public Result OnSelectSafetyMessagesTab()
        {
            m_CurrentTabId = m_SafetyMessagesTabId;
            return Result.Success;
        }

        public Result OnSelectRoadwayHistoryTab()
        {
            m_CurrentTabId = m_RoadwayHistoryTabId;
            return Result.Success;
        }

        public Result OnSelectPerformanceIndicatorsTab()
        {
            m_CurrentTabId = m_PerformanceIndicatorsTabId;
            return Result.Success;
        }

        public Result OnSelectWarrantyTab()
        {
            m_CurrentTabId = m_WarrantyTabId;
            return Result.Success;
        }

        /// <summary>
        /// Maps a tab id to its m_TabLoaded slot by checking whether each stored tab id field
        /// contains the given text, in the order listed, and the first match wins. An id that
        /// matches no field returns true, so it counts as loaded.
        /// </summary>
        private bool IsTabIdLoaded(string tabId)
        {
            bool isTabIdLoaded = true;

            // Contains is a substring test, so an empty tabId matches the first field and returns
            // the Warranty flag. A short id that is part of several stored ids resolves to
            // whichever field comes first in this chain.
            if (m_WarrantyTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Warranty];
            else if (m_PerformanceIndicatorsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.PerformanceInformation];
            else if (m_RoadwayHistoryTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.RoadwayHistory];
            else if (m_SafetyMessagesTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.SafetyMessages];
            else if (m_ApprovalsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.GroupApprovals];
            else if (m_ApplicationsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.GroupPermits];
            else if (m_AttachmentsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.GroupInformation];
            else if (m_InformationTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Information];
            else if (m_PlannedTasksTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.PlannedTasks];
            else if (m_StatusChecksTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.StatusChecks];
            else if (m_SchedulesTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Schedule];
            else if (m_ResourceUsageTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.ResourceUsage];
            else if (m_LogTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Log];
            else if (m_LinkedWorkOrdersTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.LinkedWorkOrders];
            else if (m_FailuresTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Failures];
            else if (m_CommentsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Comments];
            else if (m_AddressAndLocationTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.AddressAndLocation];
            else if (m_SummaryTabIdDefault.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.Summary]; 
            else if (m_EstimatedCostsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.EstimatedCosts];
            else if (m_GroupCostsTabId.Contains(tabId))
                isTabIdLoaded = (bool)m_TabLoaded[(int)Tabs.GroupCosts];
            return isTabIdLoaded;
        }

        /// <summary>
        /// Unlike the CmdAddTab methods, this builds a TabPage on the server and adds it straight
        /// to the pane found under its decorated id. It runs only when DisplayUsageReadingsTab
        /// allows it.
        /// </summary>
        private Result AddUsageReadingsTab()
        {
            Result result = Result.Success;

            if (DisplayUsageReadingsTab())
            {
                TabPane TPSummary = (TabPane)this.FindControl(GetDecoratedName("tpnWorkOrderInfo"));
                // If the pane is not found, no page is added, the UsageReadings flag stays unset,
                // and the method still returns success.
                if (TPSummary != null)
                {
                    TabPage page = new TabPage();
                    page.TabId = m_UsageReadingsTabId;
                    page.ID = m_UsageReadingsTabId;
                    page.Method = "SwapTab_Usage";
                    page.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
                    page.Title = LoadLocalString("UsageReadings");
                    page.AppletId = VContext.InstanceId;
                    TPSummary.Pages.Add(page);
                    m_TabLoaded[(int)Tabs.UsageReadings] = true;
                }
            }           

            return result;
        }

        /// <summary>
        /// Hosts an asset usage readings child applet for the work order's asset. In the "UCC" form
        /// it goes into the given container; otherwise the tab is filled with
        /// WorkOrderViewerUsageReadings.ascx first and the applet goes into that view's
        /// uccUsageGrid container.
        /// </summary>
        public Result SwapTab_Usage(params object[] keys)
        {
            Result result = Result.Success;
            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                IWorkOrder wo = CompList.GetById<IWorkOrder>(bo_WorkOrder);

                // result is still success at this point, so only a missing work order skips
                // hosting the applet.
                if (result.IsSuccess && wo != null)
                {
                    bool hasAssetEditRights = GetAssetEditRights(wo.Asset);
                    string AssetUsageAppletMoniker = GetUsageReadingsApplet(wo.Asset);
                    // Passes the asset key and work order number as the applet's data, along with
                    // the edit rights computed for the asset's type.
                    result += AddChildAppletEx(null, AssetUsageAppletMoniker, keys[1].ToString(), null, wo.Asset.AssetKey, wo.WorkOrderNumber, 1, hasAssetEditRights);
                }
            }
            else
            {
                CmdFillTab swapTab = new CmdFillTab(VContext.SourceID, (string)keys[0], PagePath + "/WorkOrderViewerUsageReadings.ascx", false, "");
                result = Page.AddCommand(swapTab);
                if (result.IsSuccess)
                {
                    // Child controls are preloaded before the FindControl call below, so the
                    // uccUsageGrid container from the freshly filled view can be located.
                    result = swapTab.PreloadChildControls();
                }

                UserControlContainer anchorUsageGrid = (UserControlContainer)this.FindControl("uccUsageGrid");
                IWorkOrder wo = CompList.GetById<IWorkOrder>(bo_WorkOrder);

                if (result.IsSuccess && wo != null)
                {
                    bool hasAssetEditRights = GetAssetEditRights(wo.Asset);
                    string AssetUsageAppletMoniker = GetUsageReadingsApplet(wo.Asset);
                    result += AddChildAppletEx(null, AssetUsageAppletMoniker, anchorUsageGrid.ClientID, null, wo.Asset.AssetKey, wo.WorkOrderNumber, 1, hasAssetEditRights);
                }
            }

            return result;
        }

        /// <summary>
        /// Chooses the usage readings applet by asset type. Sewer, storm and water meters each have
        /// one applet for users licensed for "Water Meter Management" and another for unlicensed
        /// users, and every other type gets AssetUsageApplet. For example, a storm meter with the
        /// license gets STMTReadingsApplet.
        /// </summary>
        private string GetUsageReadingsApplet(IAsset asset)
        {
            string AssetUsageAppletMoniker = "Welririx.AssetManagement.AssetUsageApplet";
            if( asset.AssetType.AssetType == AssetTypeType.AssetType_SewerMeter ) 
            {
                if( CurrentUser.HasLicense("Water Meter Management") )
                {
                    AssetUsageAppletMoniker = "Welririx.AssetManagement.SMTRReadingsApplet";
                }
                else
                {
                    AssetUsageAppletMoniker = "Welririx.AssetManagement.SewerMeterReadingsApplet";
                }
            }
            else if (asset.AssetType.AssetType == AssetTypeType.AssetType_StormMeter ) 
            {
                if( CurrentUser.HasLicense("Water Meter Management") )
                {
                    AssetUsageAppletMoniker = "Welririx.AssetManagement.STMTReadingsApplet";
                }
                else
                {
                    AssetUsageAppletMoniker = "Welririx.AssetManagement.StormMeterReadingsApplet";
                }
            }
            else if (asset.AssetType.AssetType == AssetTypeType.AssetType_WaterMeter ) 
            {
                if( CurrentUser.HasLicense("Water Meter Management") )
                {
                    AssetUsageAppletMoniker = "Welririx.AssetManagement.WMTRReadingsApplet";
                }
                else
                {
                    AssetUsageAppletMoniker = "Welririx.AssetManagement.WaterMeterReadingsApplet";
                }
            }
            else
            {
                AssetUsageAppletMoniker = "Welririx.AssetManagement.AssetUsageApplet";
            }

            return AssetUsageAppletMoniker;
        }


        /// <summary>
        /// Opens the quick-link window at the wider m_QuickLinkWindowWidthUsage and records
        /// "UsageReading" as the quick link.
        /// </summary>
        public Result AddUsageReading()
        {
             Result result = Result.Success;

            result += OpenModalWindow(PagePath + "/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidthUsage, m_QuickLinkWindowHeight, m_QuickLinkWindowTitle);
            m_QuickLink = "UsageReading";

            return result;
        }

        /// <summary>
        /// The tab needs all of the following: the activity shows usage details, an asset is
        /// attached, the asset type supports usage, and the user has View access to that type.
        /// </summary>
        private bool DisplayUsageReadingsTab()
        {
            bool display = true;

            IWorkOrder wo = CompList.GetById<IWorkOrder>(bo_WorkOrder);

            if (!wo.Activity.ShowUsageDetails)
            {
                return false;
            }

            // no Asset attached - don't show
            if (wo.Asset.AssetKey <= 1)
            {
                return false;
            }

            // if Asset Type does not support usage then don't show
            if (!wo.Asset.AssetType.DoesSupportUsage())
            {
                return false;
            }

            // if they don't have View access to this asset type don't show
            if (!(wo.Asset.AssetType.HasAccess("View")))
            {
                return false;
            }

            // Only the non-classic layout also requires recorded usage. A TotalUsage of 0 hides
            // the tab there, while the classic layout still shows it.
            if( !m_SummaryPreferences.m_UseClassicLayout && wo.Asset.Detail.GetProperty<double>("TotalUsage") <= 0)
            {
                return false;
            }

            return display;
        }

        /// <summary>
        /// Mirrors DisplayUsageReadingsTab for the non-classic layout, but also needs Edit access.
        /// It is never shown in the classic layout.
        /// </summary>
        private bool DisplayUsageReadingsQuickLink()
        {
            bool display = true;

            IWorkOrder wo = CompList.GetById<IWorkOrder>(bo_WorkOrder);

            if (m_SummaryPreferences.m_UseClassicLayout)
            {
                return false;
            }

            if( !wo.Activity.ShowUsageDetails)
            {
                return false;
            }

            // no Asset attached - don't show
            if( wo.Asset.AssetKey <= 1)
            {
                return false;
            }

            // if Asset Type does not support usage then don't show
            if (!wo.Asset.AssetType.DoesSupportUsage())
            {
                return false;
            }

            // if they don't have Edit access to this asset type don't show
            if ( !(wo.Asset.AssetType.HasAccess("Edit")))
            {
                return false;
            }

            // if they don't have View access to this asset type don't show
            if (!(wo.Asset.AssetType.HasAccess("View")))
            {
                return false;
            }

            // The quick link appears only when TotalUsage is 0 or less. With both View and Edit
            // rights in the non-classic layout, an eligible asset therefore shows either the tab
            // (usage above 0) or this quick link, never both.
            if (wo.Asset.Detail.GetProperty<double>("TotalUsage") > 0)
            {
                return false;
            }

            return display;
        }

        /// <summary>
        /// Returns false when no asset is attached (key 1 or less). Otherwise the result depends on
        /// the user holding the asset type's EditAccessId.
        /// </summary>
        private bool GetAssetEditRights(IAsset asset)
        {
            bool hasAssetEditRights = false;
            if (asset.AssetKey > 1)
            {
                hasAssetEditRights = CurrentUser.HasAccess(asset.AssetType.EditAccessId);
            }
            return hasAssetEditRights;
        }

        /// <summary>
        /// After the base deletion succeeds, the work order is refreshed only when the attachments
        /// quick link is not the active one, HasInformation("Attachments") returns false, and no
        /// EDMS provider names are configured.
        /// </summary>
        public override Result DeleteAttachment(params object[] vals)
        {
            Result result = Result.Success;
            result += base.DeleteAttachment(vals);
            if (result.IsSuccess)
            {
                bool hasInformation = false;
                if (m_QuickLink != "Attachments" &&
                    !HasInformation("Attachments"))
                {
                    hasInformation = true;
                    // The catalog collection is created only to list EDMS providers. Any provider
                    // name at all suppresses the refresh.
                    IAttachmentsCatalogCollection catalogCollection = (IAttachmentsCatalogCollection)NewComponent("Welririx.Core.Attachments.AttachmentsCatalogCollection");
                    if (catalogCollection.GetEDMSProviderNames().Count > 0)
                    {
                        hasInformation = false;
                    }

                    if (hasInformation)
                    {
                        result += RefreshWorkOrder();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Passes the current work order to the applet named by _createStandardWorkOrderMoniker
        /// with no callback, so the viewer is not reloaded when that applet closes.
        /// </summary>
        public Result CreateStandardWorkOrder()
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if( wo != null )
            {
                result += CallChildApplet(_createStandardWorkOrderMoniker, null, wo, true);
            }

            return result;
        }

        /// <summary>
        /// Duplicating is refused in edit mode with the localized "CannotDuplicate" message.
        /// Otherwise the current work order is handed to CreateWorkOrderApplet.
        /// </summary>
        public Result DuplicateWorkOrder()
        {
            Result result = Result.Success;

            if (EditMode)
            {
                //Add in the warnings or errors
                string message = "";
                result += LoadLocalString(ref message, "CannotDuplicate");
                result += OpenMessageBox(message);
            }
            else
            {
                IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
                if (wo != null && result.IsSuccess)
                {
                    result += OpenApplet("Welririx.WorkManagement.CreateWorkOrderApplet", wo);
                }
            }

            return result;
        }

        //delegate for child applets
        public Result ReloadWorkOrder(params object[] Val)
        {
            // The arguments passed back by the child applet are ignored, and the reload always
            // uses false.
            Result result = Result.Success;
            result += ReloadWorkOrder(false);
            return result;
        }

        /// <summary>
        /// Runs only when an asset is attached (key above 1) and the asset type returns a non-empty
        /// install moniker. The work order's address key is passed along with the asset key, and
        /// the viewer reloads when the child applet returns.
        /// </summary>
        public Result InstallAsset()
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null && wo.Asset.AssetKey > 1)
            {
                string assetMoniker = wo.Asset.AssetType.InstallAssetMoniker();
                int addressKey = wo.Address.AddressKey;
                if (!string.IsNullOrEmpty(assetMoniker))
                {
                    result += CallChildApplet(assetMoniker, new EventDelegate(ReloadWorkOrder), wo.Asset.AssetKey, addressKey);
                }
            }
            return result;
        }

        /// <summary>
        /// Same guards as InstallAsset, using the exchange moniker and passing only the asset key.
        /// </summary>
        public Result ExchangeAsset()
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null && wo.Asset.AssetKey > 1)
            {
                string assetMoniker = wo.Asset.AssetType.ExchangeAssetMoniker();
                if (!string.IsNullOrEmpty(assetMoniker))
                {
                    result += CallChildApplet(assetMoniker, new EventDelegate(ReloadWorkOrder), wo.Asset.AssetKey);
                }
            }
            return result;
        }

        /// <summary>
        /// Same guards as ExchangeAsset, using the asset type's remove moniker and reloading the
        /// work order on return.
        /// </summary>
        public Result RemoveAsset()
        {
            Result result = Result.Success;

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (wo != null && wo.Asset.AssetKey > 1)
            {
                string assetMoniker = wo.Asset.AssetType.RemoveAssetMoniker();
                if (!string.IsNullOrEmpty(assetMoniker))
                {
                    result += CallChildApplet(assetMoniker, new EventDelegate(ReloadWorkOrder), wo.Asset.AssetKey);
                }
            }
            return result;
        } 
        #endregion
    }
}
