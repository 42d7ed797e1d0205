using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Search;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Layout;
using Welririx.UI.Web.Util;

using Welririx.Users;
using Welririx.Asset;
using Welririx.Person;
using Welririx.Shared;

using Welririx.UI.Web.Application;
using Welririx.WorkManagement.Evaluation;
using static Welririx.UI.Web.Controls.Grid;
using Welririx.MOSS.Utility;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.RoadWayLinePlot;
using Welririx.UI.Web.Controls.RoadWaySketch;

using Welririx.WorkManagement.Consts;
using Welririx.Party;

using Welririx.UI.Web.Context;
using System.Linq;
using Welririx.Core.Entity;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for WorkOrderViewerApplet.
	/// </summary>
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{
		private enum TabPageType : int
        {
		    Applications, 
			Attachments,
			Comments,
            Failures, 
            LinkedWorkOrders, 
            Location, 
            Log, 
            PlannedTasks, 
            ResourceUsageCosts, 
            Approvals, 
            Schedules, 
            StatusChecks,
            PerfIndicators,
            EstimatedCosts,
            GroupUsageCosts,
            Information,
            CostSummary,
            SafetyMessages,
			RoadwayHistory,
			Summary,
            Warranty,
            SpotInspections,
            UsageReadings
        };

        protected string m_QuickLink = "";
        string m_SummaryTabId = "";
        string m_CurrentTabId = "";

        /// <summary>
        /// Reports through CanReload whether the caller may reload the work order. Outside edit
        /// mode a reload is always allowed. In edit mode it is allowed only when the stored copy
        /// was modified after the one held here, so unsaved edits are not thrown away for an
        /// unchanged record.
        /// </summary>
        private Result CanReloadWorkOrder(IWorkOrder WorkOrder, out bool CanReload)
        {
            CanReload = false;

            Result CR = Result.Success;
            if (EditMode)
            {
                // Numbers of 1 or less are never looked up, so CanReload stays false for them in
                // edit mode.
                if (WorkOrder.WorkOrderNumber > 1)
                {
                    IWorkOrder CurrentWorkOrder = NewComponent<IWorkOrder>();
                    CurrentWorkOrder.WorkOrderNumber = WorkOrder.WorkOrderNumber;
                    CR += CurrentWorkOrder.LoadByKey();
                    // A missing record counts as success but leaves CanReload false. A failed load
                    // is added to the returned Result.
                    if ((CR.IsSuccess) && (!CR.IsNoDataFound))
                    {
                        // Strictly greater, so equal timestamps do not allow a reload.
                        if (CurrentWorkOrder.LastModifiedDateTime > WorkOrder.LastModifiedDateTime)
                        {
                            CanReload = true; 
                        }
                    }
                }
            }
            else
            {
                CanReload = true; 
            }

            return CR;
        }

        /// <summary>
        /// Retrieves whether there are Issue xWarehouse transactions
        /// based on config file settings ... also retrieves the costing method
        /// in use
        /// </summary>
        public bool CanAddResourceUsage()
        {
            bool inlineExists = false;
            // No Checks is set as the default if no configuration is  in place
            string costingMethod = "No Checks";            
            ResourceUsageConfig costingConfig = (ResourceUsageConfig)ServerApplication.ConfigContext.GetConfig("ResourceUsage");

            if (costingConfig != null)
            {
                // Retrieve the section we are operating within
                SectionConfigElement workOrderSection =
                    costingConfig.Config.GetSectionWorkOrder();

                if (workOrderSection != null)
                {
                    costingMethod = workOrderSection.CostingMethod.Type;
                    // No Checks is default
                    if (costingMethod == null || costingMethod == "") { costingMethod = "No Checks"; }

                    // Save the value to session state
                    SaveStateValue("CostingMethod", costingMethod);

                    string name;
                    int id;
                    // Loop through the items in the configuration
                    foreach (ItemConfigElement item in
                        workOrderSection.Menu.Items)
                    {
                        name = item.Name;
                        id = item.AccessId;
                        // Under "Auto Record", Materials also needs the issue-transaction right.
                        // Without that right the item is skipped even if its own AccessId is
                        // granted.
                        if (name == "Materials" &&
                            costingMethod == "Auto Record" &&
                            this.CurrentUser.HasAccess(CreateIssTranAccessID) == false)
                        {
                            continue;
                        }
                        // If inline has access, then return true
                        if (this.CurrentUser.HasAccess(id))
                        {
                            inlineExists = true;
                            // The first accessible item settles the result, so the remaining items
                            // are not checked.
                            break;
                        }
                    }
                }
            }

            return inlineExists;
        }

        /// <summary>
        /// Called from the toolbar to change the activity code.
        /// </summary>
        public Result ChangeActivityCode()
        {
            Result result = Result.Success;

            // if trying to change activity code while editing do not offer service
            if (EditMode)
            {
                // You may not change the activity code while this workorder is in edit mode.
                string sMsg = LoadLocalString("CannotChangeActivityCode");
                result += OpenMessageBox(sMsg);
            }
            else
            {
                IWorkOrder WorkOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

                // When the work order is not found in CompList, nothing happens and success is
                // returned.
                if ((WorkOrder != null) && (result.IsSuccess))
                {
                    result += CallChildApplet(
                        "Welririx.WorkManagement.ChangeWorkOrderActivityCodeApplet",
                        new EventDelegate(ChangeWOActivityCodeClosed),
                        new object[] { WorkOrder });
                }
            }

            return result;
        }

        /// <summary>
        /// Called after child applet ( for changing activity code) closes.
        /// Reload the workorder, if the returned value is true.
        /// </summary>
        public Result ChangeWOActivityCodeClosed(params object[] val)
        {
            Result result = Result.Success;

            // When val is non-null but empty, val[0] throws IndexOutOfRangeException.
            if (val != null && val[0] is bool && (bool)val[0])
            {
                // The false argument is passed through to ReloadWorkOrder.
                result += ReloadWorkOrder(false);
            }

            return result;
        }
    }
} // namespace Welririx.WorkManagement
