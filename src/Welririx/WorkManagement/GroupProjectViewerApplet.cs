/*
 * Drives a web viewer for a group project, a record that gathers many work orders. It loads the
 * project and a status-filtered work order grid, and it creates new work orders from a template
 * order, an activity and a picked list of assets. It also attaches, detaches and deletes existing
 * orders, spreads costs over selected orders by count, length or area, and fills employee and
 * equipment schedule grids. SetDefaultValues registers the shared components in CompList under
 * bind names, and the later handlers fetch them back by those names, so it has to run first. State
 * values carry data from a handler that opens a popup or child applet to the callback that
 * receives its answer, such as a pending cost distribution or the chosen standard work order key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Xml;

using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Strings;
using Welririx.Core.Business;
using Welririx.Core.SharedUtilities;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
using Welririx.Utilities;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Street;
using Welririx.AssetManagement.Sewer;
using Welririx.AssetManagement.Roadway;
using Welririx.AssetManagement.Storm;
using Welririx.AssetManagement.Water;
using Welririx.AssetManagement.Reservoir;
using Welririx.AssetManagement.UsageArea;
using Welririx.AssetManagement.Railway;
using Welririx.AssetManagement.Park;
using Welririx.AssetManagement.Plant;
using Welririx.AssetManagement.IndWaste;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.DigitalSite.Map.Applet;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// The public rules and callbacks reach the viewer's data through three shared places:
    /// components registered in CompList, values saved with SaveStateValue, and page controls read
    /// by name such as gdSearch, gridGroupAssets, ebActivityCode, ebStandardWorkOrder and
    /// ebWorkOrderStatus. A handler that opens a child applet or message box names its callback
    /// through EventDelegate, and the work continues in that callback. Data the callback needs is
    /// therefore stored in state values, not kept in locals.
    /// </summary>
    public class GroupProjectViewerApplet : InfoViewerApplet
    {
        #region Member variables and definitions
        /// <summary>
        /// Supplies the bind names under which components are registered in CompList and the page
        /// paths used to build URLs, so SetDefaultValues and every later GetByID call resolve to
        /// the same component.
        /// </summary>
        private GroupProjectAppletInfo Info = new GroupProjectAppletInfo();

        /// <summary>
        /// CompList IDs of the four schedule collections. SetDefaultValues registers the
        /// collections under these names and LoadSchedulesGrids looks them up with the same
        /// constants.
        /// </summary>
        private const string m_EmpSchedule = "EmployeeSchedules";
        private const string m_FeqSchedule = "FleetEqSchedules";
        private const string m_PeqSchedule = "PlantEqSchedules";
        private const string m_VehSchedule = "VehicleSchedules";

        /// <summary>
        /// State keys for a pending cost distribution: the distribution type, the DataTable of
        /// selected work orders, the costing method and the selected row count. The distribution
        /// rules write them before asking for confirmation, ReturnFromGPDistSummary reads them when
        /// the answer comes back, and CleanUpStateSettings clears them.
        /// </summary>
        private const string m_SVDISTTYPE = "SVDISTTYPE";
        private const string m_SVDISTDT = "SVDISTDT";
        private const string m_SVCOSTING = "SVCOSTING";
        private const string m_SVLENGTH = "SVLENGTH";

        /// <summary>
        /// Resource IDs passed to LoadLocalString for messages on the standard work order box. One
        /// is used when no activity code has been entered yet, one when the chosen standard work
        /// order does not accept the activity, and one when no standard work order with the typed
        /// name loads.
        /// </summary>
        private const string _errMsgIdCannotBeSelected = "StandardWorkOrderCannotBeSelected";
        private const string _errMsgIdNotValidForActivity = "StandardWorkOrderNotValidForActivity";
        private const string _errMsgIdSWOInvalid = "StandardWorkOrderInvalid";

        protected string m_AssetListID = "*";
        protected string m_AssetTypeList = "";
        protected int m_AssetTypeCode = 1;

        #endregion


        #region Properties
        /// <summary>
        /// The Page path.
        /// </summary>
        protected override string PageUrl
        {
            // Concatenates the base page path, the group project folder and the viewer page name
            // from Info. InitView() sets the result as the view page, and InitView(object) opens
            // it in an 800 by 636 window.
            get
            {
                return PagePath + Info.Page_GroupProjectPagePath + Info.Page_GroupProjectViewer;
            }
        }
        
        protected string MenuConfigFile
        {
            get
            {
                return "Costing.config";
            }
        }

        protected string AssetTypes
        {
            // Reads the comma-separated list of asset type codes saved by LoadSelectedActivity or
            // ActivityDefinitionPopupClosed. SelectAssetsPopup passes this list to the asset
            // lookup applet.
            get
            {
                //  Secured Asset Type List
                string assetTypes = (string)GetStateValue("AssetTypes");

                // If there's not a string, create one. 
                if (assetTypes == null)
                {
                    // When nothing has been saved yet, for example before any activity is chosen,
                    // the getter yields an empty string, so callers never receive null.
                    assetTypes = "";
                }

                return assetTypes;
            }
            set
            {
                // Kept in state rather than in a field so the list is still there when a later
                // handler reads it, until CleanUpStateSettings clears the AssetTypes key.
                this.SaveStateValue("AssetTypes", value);
            }
        }
        #endregion
        
        /// <summary>
        /// Cleans up the state setting that is stored in the parent. These settings are available at any time in a session.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Base settings are cleared first, then each state key this class writes: the group
            // key, the asset type list, the popup source, the four distribution keys and the
            // standard work order key. A new key saved elsewhere in the class has to be added here
            // as well.
            base.CleanUpStateSettings();
            ClearStateValue("gpKey");
            ClearStateValue("AssetTypes");
            ClearStateValue("SessionSource");

            ClearStateValue(m_SVDISTTYPE);
            ClearStateValue(m_SVDISTDT);
            ClearStateValue(m_SVCOSTING);
            ClearStateValue(m_SVLENGTH);
            ClearStateValue("StandardWorkOrderKey");
        }

        /// <summary>
        /// Sets the default values.
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result rslt = Result.Success;

            try
            {
                // The base defaults must succeed before any component is registered; on failure
                // rslt is returned with CompList as the base left it.
                rslt = base.SetDefaultValues();

                if (rslt.IsSuccess)
                {
                    // Add the Group Project.
                    IGroupProject oGroupProject = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
                    // The group project is registered empty. InitView(object) later sets its key
                    // and loads it, and the rules fetch it back by Info.Bind_GroupProject.
                    CompList.Add(oGroupProject, Info.Bind_GroupProject);

                    // Add the working Work Order.
                    IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    // The working work order acts as a template for new orders. Auto-loading is
                    // off so that a key is never fetched just by setting it.
                    oWorkOrder.AutoLoad = false;
                    CompList.Add(oWorkOrder, Info.Bind_WorkOrder);

                    // Add the Group filter WOs.
                    IWorkOrderCollection oGroupWO = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                    // Parent collection for newly created orders: OnSelectActivityAndAssets calls
                    // NewChild on it for each order it creates from the template.
                    CompList.Add(oGroupWO, Info.Bind_GroupWorkOrders);

                    // Addd the "WorkOrders" search grid.
                    IWorkOrderCollection oWOs = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                    // Collection behind the search grid, registered under the literal ID
                    // WorkOrders. LoadWorkOrders and PopulateSearchGridFromMap fetch it with the
                    // same literal, so all three must use the same text.
                    CompList.Add(oWOs, "WorkOrders");

                    //  Add the selected Activity.
                    IActivityDefinition oActivity = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
                    oActivity.AutoLoad = false;
                    // Holds the activity picked in the activity popup. AutoLoad is off, so setting
                    // its code in ActivityDefinitionPopupClosed does not fetch it until Load is
                    // called there.
                    CompList.Add(oActivity, Info.Bind_Activity);

                    //  Add the selected Assets
                    IAssetGroupItemCollection oAssets = (IAssetGroupItemCollection)NewComponent("Welririx.AssetManagement.AssetGroupItemCollection");
                    oAssets.AutoLoad = false;
                    // The selected asset list starts empty, is filled row by row in
                    // AddSelectedAssets and is emptied by AddNewWORule. AutoLoad is off for the
                    // same reason as for the activity.
                    CompList.Add(oAssets, Info.Bind_SelectedAssets);

                    IEmployeeScheduleCollection oEmpSchedule = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
                    // The four schedule collections are registered with no filter. They hold data
                    // only after LoadSchedulesGrids sets each one's GroupProject key and loads it.
                    CompList.Add(oEmpSchedule, m_EmpSchedule);
                    IFleetEquipmentScheduleCollection oFeqSchedule = (IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");
                    CompList.Add(oFeqSchedule, m_FeqSchedule);
                    IPlantEquipmentScheduleCollection oPeqSchedule = (IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");
                    CompList.Add(oPeqSchedule, m_PeqSchedule);
                    IVehicleScheduleCollection oVehSchedule = (IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");
                    CompList.Add(oVehSchedule, m_VehSchedule);
                }
            }
            catch (Exception ex)
            {
                // The exception is shown in an error box and is not folded into rslt, so the
                // caller receives whatever the last completed step returned.
                OpenErrorBox(ex);
            }

            return rslt;
        }

        #region Initialize Methods

        /// <summary>
        /// Load an Infoviewer to make a Lookup selection later.
        /// </summary>
        /// <returns></returns>
        public override Result InitView() 
        {
            // Only points the view at PageUrl. Unlike the overload that takes a key, it sets and
            // loads no group project.
            return SetViewPage(PageUrl);
        }

        /// <summary>
        /// Completes the given Work Orders.
        /// </summary>
        /// <param name="piWorkOrders">Created Work Orders.</param>
        /// <returns></returns>
        public Result InitView(ComponentList piWorkOrders) 
        {
            // Stamps each order in the list as completed now by the current user's employee and
            // saves it through ValidateAndUpdate. Results are summed with +=, so a failed order
            // does not stop later ones from being updated, and the combined Result reports any
            // failure.
            Result rslt = Result.Success;

            // Each entry's Value is cast to IWorkOrder; an entry of any other type throws
            // InvalidCastException.
            foreach (DictionaryEntry oDE in piWorkOrders) 
            {
                IWorkOrder oWorkOrder = (IWorkOrder)(oDE.Value);
                oWorkOrder.CompletedDateTime = ServerApplication.GetDateNow();
                oWorkOrder.CompletedBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
                rslt += oWorkOrder.ValidateAndUpdate();
            }
            return rslt;
        }

        /// <summary>
        /// Initialize the applet.
        /// </summary>
        /// <param name="key">A group key</param>
        /// <returns></returns>
        public override Result InitView(object key)
        {

            // The raw key is stored under gpKey before loading, so it is in state even when the
            // load below finds nothing.
            SaveStateValue("gpKey", key);

            Result rslt = InitInfoViewer(key, Info.Bind_GroupProject);

            IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
            // The key arrives as an object and is turned into the integer GroupProjectKey with
            // Converter.CastToInt before LoadByKey.
            oGroupProject.GroupProjectKey = Converter.CastToInt(key);
            rslt += oGroupProject.LoadByKey();

            // The grid and the window are set up only when the project loaded and a row was found.
            // A key with no project returns the load Result without opening anything.
            if (rslt.IsSuccess == true && !rslt.IsNoDataFound)
            {
                //  Default the selection filter to the "ALL" option.
                string sWOStatus = "";

                //  Attempt to load the Preference.
                if (null != Preferences["WorkOrderStatus"])
                {
                    // The user's last status filter, which OnReloadWorkOrders writes. An empty
                    // string means all work orders of the project.
                    sWOStatus = Preferences["WorkOrderStatus"].ToString();
                }

                //  Load the filtered WOs.
                rslt += LoadWorkOrders(sWOStatus, true);

                // The Result is assigned, not added, so the returned Result reflects only
                // OpenWindow and drops any outcome of loading the work orders.
                rslt = OpenWindow(PageUrl, 800, 636);
            }

            return rslt;
        }

        /// <summary>
        /// Use this to load Object and do any actual initilziation needed after the constructor
        /// has been called and after the object has been added to IDispatcher's ObjectList.
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result rslt = Result.Success;
            
            // When the current view page is CreateGroupActivityAssets.aspx, base loading and
            // schedule loading are both skipped and Success is returned.
            if (Page.ViewPage != "CreateGroupActivityAssets.aspx")
            {
                rslt = base.InitialLoad();
                // Schedules load only after the base load succeeded.
                if (rslt.IsSuccess)
                {
                    //  Load the Schedule grids.
                    rslt += LoadSchedulesGrids();
                }
            }
            return rslt;
        }

        protected override Result InitialLoad(string p_id)
        {
            Result rslt = Result.Success;

            //  Attempt to load the filter.
            if (null != Preferences["WorkOrderStatus"])
            {
                // Get the field.
                EditBox ebWorkOrderStatus = (EditBox)FindControl("ebWorkOrderStatus");
                // If the status box is not among the current controls, the preference is simply
                // not shown.
                if (null != ebWorkOrderStatus)
                {
                    ebWorkOrderStatus.Text = (Preferences["WorkOrderStatus"]).ToString();
                }
            }

            // Base loading runs after the box is filled, whatever happened to the box. The status
            // filter is only displayed here, not applied to the grid.
            return base.InitialLoad(p_id);
        }

        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result rslt = Result.Success;

            // After the base class moves to the next record, the schedules, the usage tab and the
            // work order grid are reloaded in that order for the new group project. Because rslt
            // is only ever added to, once one step fails the later steps are skipped.
            rslt = base.InfoNextButtonClicked(val, windowClosed);
            if (rslt.IsSuccess)
            {
                //  Load the Schedule grids.
                rslt += LoadSchedulesGrids();
            }
            if (rslt.IsSuccess)
            {
                //  Load the Usage tab.
                rslt += LoadResourceUsage();
            }
            if (rslt.IsSuccess) 
            {
                //  Default the selection filter to the "ALL" option.
                string sWOStatus = "";

                //  Attempt to load the Preference.
                if (null != Preferences["WorkOrderStatus"])
                {
                    sWOStatus = (Preferences["WorkOrderStatus"]).ToString();
                }

                //  Load the filtered WOs.
                rslt += LoadWorkOrders(sWOStatus, false);

            }

            return rslt;

        }
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result rslt = Result.Success;

            // Runs the same reload sequence as InfoNextButtonClicked after the base class moves to
            // the previous record. The paging handler is not attached again here.
            rslt = base.InfoPreviousButtonClicked(val, windowClosed);
            if (rslt.IsSuccess)
            {
                //  Load the Schedule grids.
                rslt += LoadSchedulesGrids();
            }
            if (rslt.IsSuccess)
            {
                //  Load the Usage tab.
                rslt += LoadResourceUsage();
            }
            if (rslt.IsSuccess)
            {
                //  Default the selection filter to the "ALL" option.
                string sWOStatus = "";

                //  Attempt to load the Preference.
                if (null != Preferences["WorkOrderStatus"])
                {
                    sWOStatus = (Preferences["WorkOrderStatus"]).ToString();
                }

                //  Load the filtered WOs.
                rslt += LoadWorkOrders(sWOStatus, false);

            }


            return rslt;
        }

        #endregion
        #region Client Accessible Rules
        /// <summary>
        /// Standard Close Rule, we just fall through to the default to clear up
        /// controls, send close node to parent applet, etc.
        /// </summary>
        /// <returns></returns>
        public Result CloseRule()
        {
            // Defers entirely to DefaultCloseRule.
            return DefaultCloseRule();
        }

        /// <summary>
        /// Update the record.
        /// </summary>
        /// <returns></returns>
        public Result UpdateRule()
        {
            Result rslt = Result.Success;

            // Saves the fields already bound onto the group project. If no group project is
            // registered, nothing is written and Success is returned without any message.
            IGroupProject oGroupProject = (IGroupProject)this.CompList.GetByID(Info.Bind_GroupProject);
            if (null != oGroupProject)
            {
                //BEGIN TRANSACTION====================================================
                rslt = oGroupProject.BeginTransaction("UpdateGroupProject");
                if (rslt.IsSuccess)
                {
                    // Update runs only inside an open transaction; a failed begin goes straight to
                    // the failure message below.
                    rslt += oGroupProject.Update();

                    if (rslt.IsSuccess)
                    {
                        // Everything is done. It's safe to commit.
                        rslt += oGroupProject.CommitTransaction("UpdateGroupProject");

                        // If things went well, pop in a success message.
                        rslt += base.Page.AddCommand(new CmdUpdateRecordSuccess());
                    }
                    else
                    {
                        // If something mucked things up--roll back all CUD operations.
                        rslt += oGroupProject.RollBackTransaction("UpdateGroupProject");
                    }
                }
                //END TRANSACTION======================================================
            }
            if (rslt.HasFailed)
            {
                // Any failure in begin, update, commit or rollback shows this generic message, in
                // addition to returning the failed Result.
                base.OpenMessageBox("Unable to update data.");
            }

            return rslt;
        }

        /// <summary>
        /// Pop some Lookups up.
        /// </summary>
        /// <returns></returns>
        public Result AddNewWORule()
        {
            // Clearing the template order and the selected asset list makes the
            // activity-and-assets window start blank instead of showing values from a previous
            // add.
            IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
            if (null != oWorkOrder)
            {
                oWorkOrder.Clear();
            }

            IAssetGroupItemCollection oGroupAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
            if (null != oGroupAssets)
            {
                oGroupAssets.Clear();
            }

            // Opens the modal at 730 by 561. The work orders themselves are created later by
            // OnSelectActivityAndAssets, which reads the template and the asset list this rule
            // just cleared.
            Result rslt = OpenModalWindow(base.PagePath + Info.Page_GroupProjectPagePath + Info.Page_CreateGroupActivityAssets, 730, 561, "Add Activities and Assets");

            return rslt;
        }

        /// <summary>
        /// Create a Work Order with this Activity and Assest.
        /// </summary>
        /// <returns></returns>
        public Result OnSelectActivityAndAssets()
        {
            // Child applet validation must pass with a severity of exactly Information. A success
            // with any other severity skips the whole creation.
            Result rslt = ValidateChildApplets();
            if (rslt.IsSuccess && rslt.Severity == ResultSeverity.Information) 
            {
                //Ok, load up the new Activity.
                rslt += LoadSelectedActivity();

                //  Grab the selected Group Assets.
                GridState gridGroupAssets = (GridState)GetControlValue("gridGroupAssets");

                // Fetches the parent collection that new orders are created in and the template
                // whose fields each new order copies.
                IWorkOrderCollection oGroupWO = (IWorkOrderCollection)CompList.GetByID(Info.Bind_GroupWorkOrders);
                IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
                // Page control validation runs only when the template exists; if it fails, the
                // rule ends with the Result gathered so far.
                if (null != oWorkOrder && this.ValidatePageControls())
                {
                    // The asset grid's data source is the selected-asset collection that
                    // AddSelectedAssets fills. Its count decides between a single order and one
                    // order per asset.
                    IAssetGroupItemCollection oGroupAsset = (IAssetGroupItemCollection)gridGroupAssets.DataSource;
                    string sActivityCode = oWorkOrder.Activity.ActivityCode;

                    // ValidStandardWorkOrder checks the standard work order box against this
                    // activity and, as a side effect, stores StandardWorkOrderKey in state. The
                    // read a few lines below depends on that key, so the two calls must stay in
                    // this order. A false return creates nothing and leaves rslt unchanged,
                    // because the validation message has already been queued.
                    if (ValidStandardWorkOrder(sActivityCode))
                    {
                        bool bCheckCreateWO = false;
                        string sBadAsset = null;
                        string sBadActivityCode = null;

                        IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
                        // ValidStandardWorkOrder stores 1 when no valid standard work order is
                        // chosen, so only a key above 1 is treated as a real choice below.
                        int iStandardWorkOrderKey = Converter.CastToInt(GetStateValue("StandardWorkOrderKey"));

                        if (null != oGroupProject)
                        {
                            //  If no assets... just one WO
                            if (oGroupAsset.Count == 0)
                            {
                                // NewChild creates the order inside the group work order
                                // collection; a null child skips creation without any message.
                                IWorkOrder oNewWorkOrder = (IWorkOrder)oGroupWO.NewChild();
                                if (oNewWorkOrder != null)
                                {
                                    // Copies the template's fields into the new order before the
                                    // quantity based on the activity is set.
                                    rslt += oNewWorkOrder.CopyFrom(oWorkOrder);

                                    //  Based on the activity, we may need to initialize some values.
                                    if (rslt.IsSuccess)
                                    {
                                        // Planned quantity comes from the activity's average
                                        // production per order when that value is positive, so 250
                                        // gives 250; zero or a negative value gives 1. In both
                                        // cases the unit is the activity's average daily
                                        // production unit.
                                        if (oWorkOrder.Activity.AverageProductionPerWorkOrder > 0)
                                        {
                                            oNewWorkOrder.PlannedQuantity = oWorkOrder.Activity.AverageProductionPerWorkOrder;
                                        }
                                        else
                                        {
                                            oNewWorkOrder.PlannedQuantity = 1;
                                        }
                                        oNewWorkOrder.UnitOfMeasure = oWorkOrder.Activity.AverageDailyProductionUnit;
                                    }

                                    //BEGIN TRANSACTION====================================================
                                    if (rslt.IsSuccess) 
                                    {
                                        // Each created order has its own AddNewWO transaction, so
                                        // an order that is already committed stays committed even
                                        // if a later step fails.
                                        rslt += oNewWorkOrder.BeginTransaction("AddNewWO");
                                    }

                                    if (rslt.IsSuccess)
                                    {
                                        oNewWorkOrder.GroupProject = oGroupProject;
                                        // With a chosen standard work order key, for example 12,
                                        // the order is added through Add(12). A key of 0 or 1 uses
                                        // the plain Add.
                                        if (iStandardWorkOrderKey > 1)
                                        {
                                            rslt += oNewWorkOrder.Add(iStandardWorkOrderKey);
                                        } else 
                                        {
                                            rslt += oNewWorkOrder.Add();
                                        }
                                    }

                                    if (rslt.IsSuccess)
                                    {
                                        rslt += oNewWorkOrder.CommitTransaction("AddNewWO");
                                        if (rslt.IsSuccess)
                                        {
                                            // Estimated costs are computed only after the commit,
                                            // on a copy of the order loaded by its number. rslt is
                                            // replaced by that result, so a commit warning is not
                                            // carried further.
                                            rslt = CalculateEstimatedCosts(oNewWorkOrder.WorkOrderNumber);
                                        }
                                    }
                                    else
                                    {
                                        // Reached when any earlier step failed; the rollback uses
                                        // the same AddNewWO name.
                                        rslt += oNewWorkOrder.RollBackTransaction("AddNewWO");
                                    }
                                    //END TRANSACTION======================================================
                                }
                            }
                            else
                            {
                                //  If Assets, one WO per asset!
                                foreach (IAssetGroupItem oAsset in oGroupAsset) 
                                {
                                    
                                    bool bValidAsset = false;
                                    // A new collection is created for each asset and filtered
                                    // first by the activity alone.
                                    IActivityAssetTypeCollection oActivityAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
                                    oActivityAssetTypes.Activity = oWorkOrder.Activity.ActivityDefinitionKey;

                                    //  Check to see if there are any Asset Type selections... then Check to see if this asset has met the selection!
                                    Result oResult = oActivityAssetTypes.Load();
                                    // An activity with no asset type rows accepts any asset.
                                    // Otherwise the asset's own type is added to the filter and
                                    // the collection is reloaded, and a found row means that type
                                    // is allowed. For example, an activity that lists only types 3
                                    // and 7 accepts an asset of type 7 and rejects one of type 5.
                                    if (oResult.IsSuccess && oResult.IsNoDataFound == true) 
                                    {
                                        bValidAsset = true;
                                    } else 
                                    {
                                        oActivityAssetTypes.AssetType = oAsset.Asset.AssetType.AssetType;
                                        oResult += oActivityAssetTypes.Load();
                                        // The second load's outcome is added into rslt, so the
                                        // type check can fail the whole rule as well as reject the
                                        // asset.
                                        rslt += oResult;

                                        if (oResult.IsSuccess == true && oResult != Result.NoDataFound) 
                                        {
                                            bValidAsset = true;
                                        }
                                    }
                                    if (bValidAsset)
                                    {
                                        IWorkOrder oNewWorkOrder = (IWorkOrder)oGroupWO.NewChild();
                                        if (oNewWorkOrder != null)
                                        {
                                            rslt += oNewWorkOrder.CopyFrom(oWorkOrder);
                                            // The address key is set to 1 after the copy,
                                            // replacing whatever address the template carried.
                                            oNewWorkOrder.Address.AddressKey = 1;

                                            //  A little different than single work orders.  Each
                                            //  Asset should populate data in the Work Order, default address, etc.

                                            if (rslt.IsSuccess)
                                            {
                                                // Fields taken from the group item for each asset:
                                                // the asset key, the asset type, and the linear from
                                                // and to offsets kept on the item.
                                                oNewWorkOrder.Asset.AssetKey = oAsset.Asset.AssetKey;
                                                oNewWorkOrder.AssetType = oAsset.Asset.AssetType;
                                                oNewWorkOrder.LinearFromFeet = oAsset.FeetFromEntity;
                                                // Meters are derived with the standard factor of
                                                // 0.3048 meters per foot, so an item 100 feet from
                                                // its start gives 30.48 meters.
                                                oNewWorkOrder.LinearFromMeters = oAsset.FeetFromEntity * 0.3048;
                                                oNewWorkOrder.LinearToFeet = oAsset.FeetToEntity;
                                                oNewWorkOrder.LinearToMeters = oAsset.FeetToEntity * 0.3048;

                                                //  Based on the activity, we may need to initialize some values.
                                                if (oWorkOrder.Activity.AverageProductionPerWorkOrder > 0)
                                                {
                                                    oNewWorkOrder.PlannedQuantity = oWorkOrder.Activity.AverageProductionPerWorkOrder;
                                                }
                                                else
                                                {
                                                    oNewWorkOrder.PlannedQuantity = 1;
                                                }
                                                oNewWorkOrder.UnitOfMeasure = oWorkOrder.Activity.AverageDailyProductionUnit;

                                            }

                                            //BEGIN TRANSACTION====================================================
                                            if (rslt.IsSuccess)
                                            {
                                                // Once rslt has failed for an earlier asset, later
                                                // assets still get a child and a copy but skip the
                                                // transaction and the Add.
                                                rslt += oNewWorkOrder.BeginTransaction("AddNewWO");
                                            }

                                            if (rslt.IsSuccess)
                                            {
                                                oNewWorkOrder.GroupProject = oGroupProject;
                                                if (iStandardWorkOrderKey > 1)
                                                {
                                                    rslt += oNewWorkOrder.Add(iStandardWorkOrderKey);
                                                }
                                                else
                                                {
                                                    rslt += oNewWorkOrder.Add();
                                                }
                                            }

                                            if (rslt.IsSuccess)
                                            {
                                                rslt += oNewWorkOrder.CommitTransaction("AddNewWO");
                                                if (rslt.IsSuccess)
                                                {
                                                    rslt = CalculateEstimatedCosts(oNewWorkOrder.WorkOrderNumber);
                                                }
                                            }
                                            else
                                            {
                                                rslt += oNewWorkOrder.RollBackTransaction("AddNewWO");
                                            }
                                            //END TRANSACTION======================================================

                                        }
                                    }
                                    else
                                    {
                                        // The first asset whose type the activity does not allow
                                        // ends the loop. Orders already committed for earlier
                                        // assets remain, and no order is made for this asset or
                                        // any later one.
                                        bCheckCreateWO = true;
                                        sBadAsset = oAsset.Asset.ID;
                                        sBadActivityCode = oWorkOrder.Activity.ActivityCode;
                                        break;
                                    }
                                }
                            }
                            if (bCheckCreateWO)
                            {
                                // The message names only the first rejected asset and its activity
                                // code, and the grid refresh and modal close below are skipped.
                                rslt += OpenMessageBox("Asset " + sBadAsset + " is not valid for activity " + sBadActivityCode + ".  No work order will be created for this asset and this activity.");
                            }
                            else if (rslt.IsSuccess)
                            {
                                //  Grab the new list in the object since we can't blow away the old one.
                                oGroupProject.LoadByKey();

                                //  ReFresh the grid, set selections.
                                Result oRslt = this.CloseModalView("RefreshMainGrid");
                                rslt += oRslt;
                            }
                        }
                    }
                }
            }
            return rslt;
        }

        /// <summary>
        /// Loads the work order by number into a new work order component, so the shared
        /// template is left as it was. It adds up estimated costs from the activity's task definitions and
        /// saves EstimatedCost in a provider transaction. Nothing is written when the total is 0 or
        /// less, or when the activity has no tasks.
        /// </summary>
        public Result CalculateEstimatedCosts(int woNumber)
        {
            Result rslt = Result.Success;
            double dblCost = 0.0;

            // A separate component is loaded by number, so the template and the group collection
            // are left untouched.
            IWorkOrder oworkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
            
            oworkOrder.WorkOrderNumber = woNumber;

            rslt = oworkOrder.LoadByKey();

            // Work continues only when the order exists and has an activity code. An order with an
            // empty code returns the Result of LoadByKey.
            if (rslt.IsSuccess && rslt.IsNoDataFound == false 
                && oworkOrder.Activity.ActivityCode != string.Empty)
            {

                ITaskDefinitionCollection oTaskDefinitions = (ITaskDefinitionCollection)NewComponent("Welririx.WorkManagement.TaskDefinitionCollection");
                // Task definitions are selected by the activity's definition key, not by its code.
                oTaskDefinitions.ParentActivity = oworkOrder.Activity.ActivityDefinitionKey;

                rslt = oTaskDefinitions.Load();

                if (rslt.IsSuccess
                    && oTaskDefinitions.Count > 0)
                {
                    // AddEstCosts accumulates into dblCost through the ref parameter, starting
                    // from the 0.0 set above.
                    rslt += oTaskDefinitions.AddEstCosts(ref dblCost, oworkOrder);


                    if (rslt.IsSuccess && dblCost > 0 && rslt.IsSuccess)
                    {
                        // Uses the provider's own transaction named UpdateWO, paired below with a
                        // Commit or Rollback of the same name.
                        rslt = oworkOrder.GetProvider().BeginTransaction("UpdateWO");
                        if (rslt.IsSuccess)
                        {
                            // The double total is converted to decimal for storage, so a sum of
                            // 1234.5 becomes 1234.5m.
                            oworkOrder.EstimatedCost = Convert.ToDecimal(dblCost);
                            rslt = oworkOrder.Update();
                            if (rslt.IsSuccess)
                            {
                                rslt += oworkOrder.GetProvider().Commit("UpdateWO");
                            }
                            else
                            {
                                rslt += oworkOrder.GetProvider().Rollback("UpdateWO");
                            }
                        }
                    }
                }
            }
            return rslt;
        }

        public Result RefreshMainGrid()
        {
            Result rslt = Result.Success;
            // Reloads through OnReloadWorkOrders, so the current text of the status box decides
            // the filter. OnSelectActivityAndAssets passes this method's name to CloseModalView.
            rslt = OnReloadWorkOrders();

            return rslt;
        }

        public Result LoadSelectedActivity()
        {
            Result rslt = Result.Success;
            //Ok, load up the new Activity.
            IWorkOrder oWorkOrder = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
            // Loads the template order's activity through LoadByID. On success, the allowed asset
            // types are recomputed from that activity.
            rslt += oWorkOrder.Activity.LoadByID();
            if (rslt.IsSuccess)
            {
                //Fetch the valid valid asset types for this activity.
                AssetTypes = SecureAssetTypesForActivityDefinition("");
            }
            else
            {
                // A failed activity load puts a validation message on the activity code box and
                // leaves AssetTypes as it was.
                rslt += base.Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName("ebActivityCode"), "Invalid Activity name."));
            }
            return rslt;
        }

        public Result ActivityDefinitionPopupSearch()
        {
            Result rslt = Result.Success;

            // Whatever is typed in the activity code box is passed as the first popup argument.
            object oActivityCode = GetControlValue("ebActivityCode");
            object[] passInfo = new object[] { oActivityCode };

            // Records which source opened the popup under SessionSource; CleanUpStateSettings
            // clears this key.
            SaveStateValue("SessionSource", VContext.SourceID);

            // The popup answers through ActivityDefinitionPopupClosed.
            rslt = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new EventDelegate(this.ActivityDefinitionPopupClosed), passInfo);
            return rslt;
        }

        public Result ActivityDefinitionPopupClosed(params object[] objs)
        {
            Result rslt = Result.Success;
            // Only a string first argument is handled. Null, no arguments or an empty code leave
            // everything as it was and return Success.
            if (objs != null && objs.Length > 0 && objs[0] is string)
            {
                string sActivityCode = (string)objs[0];
                if (sActivityCode.Length > 0)
                {
                    //  Load up the new Activity.
                    IActivityDefinition newActivity = (IActivityDefinition)CompList.GetByID(Info.Bind_Activity);
                    IWorkOrder workorder = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
                    if (null != newActivity && null != workorder)
                    {
                        newActivity.ActivityCode = sActivityCode;
                        // The standalone activity and the template's activity are both set to the
                        // chosen code and loaded, so the template carries the activity's data into
                        // the orders created later.
                        newActivity.Load();
                        //  Update the Work Order Default Activity.
                        workorder.Activity.ActivityCode = sActivityCode;
                        workorder.Activity.Load();

                        // A milestone key of 0 is replaced by 1 before the milestone is tied to
                        // the new activity's definition key.
                        if (workorder.Milestone.MilestoneKey == 0)
                        {
                            workorder.Milestone.MilestoneKey = 1;
                        }

                        workorder.Milestone.ParentActivity.ActivityDefinitionKey = newActivity.ActivityDefinitionKey;
                        //  Update the valid asset types for the activity.
                        AssetTypes = SecureAssetTypesForActivityDefinition("");

                        // The milestone box is enabled only once an activity is chosen. The
                        // standard work order box is then filled with the name of the activity's
                        // default standard work order.
                        rslt += EnableControl("ebMilestone", true);

                        rslt += SetControlValueContaining("ebStandardWorkOrder", workorder.Activity.StandardWorkOrder.Name );

                    }
                    else
                    {
                        // Replaces rslt with a fatal result when either component is missing from
                        // CompList.
                        rslt = new Result(Info.Error_null_object, ResultSeverity.FATAL, "The activity or workorder object is undefined.");
                    }
                }
            }

            return rslt;
        }

        /// <summary>
        /// Builds a comma-separated list of asset type codes for the template order's activity. It
        /// keeps only types for which the user has work order insert access and skips repeats. When
        /// the activity lists no types, every purchased asset type is checked instead. For example,
        /// rows for types 3, 7 and 3, with access on both types, give "3,7". When the work order
        /// component is missing or a load fails, asset_types is returned exactly as passed in.
        /// </summary>
        protected string SecureAssetTypesForActivityDefinition(string asset_types)
        {
            Result rslt = Result.Success;

            IWorkOrder oWO = (IWorkOrder)CompList.GetByID(Info.Bind_WorkOrder);
            // Tracks the codes already appended, so a type listed twice appears only once.
            IList<Int32> sAssetTypeCode = new List<Int32>();

            if (oWO != null)
            {
                IActivityAssetTypeCollection oAssetTypes = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
                if (oAssetTypes != null)
                {
                    oAssetTypes.Activity = oWO.Activity.ActivityDefinitionKey;

                    rslt += oAssetTypes.Load();
                    if (rslt.IsSuccess)
                    {
                        // The capacity argument is the row count and is only a sizing hint; the
                        // builder grows as codes are appended.
                        StringBuilder sValidAssetTypes = new StringBuilder(oAssetTypes.Count);

                        if (oAssetTypes.Count > 0)
                        {
                            foreach (IActivityAssetType oAssetType in oAssetTypes)
                            {
                                if (oAssetType.AssetType.HasWorkOrderAccess(AssetTypeAccessType.Insert) && !sAssetTypeCode.Contains(oAssetType.AssetType.AssetType))
                                {
                                    // A comma is written before every code except the first.
                                    if (sValidAssetTypes.Length > 0)
                                    {
                                        sValidAssetTypes.Append(",");
                                    }

                                    sValidAssetTypes.Append(oAssetType.AssetType.AssetType.ToString());
                                    sAssetTypeCode.Add(oAssetType.AssetType.AssetType);
                                }
                            }
                        }
                        else
                        {
                            // With no activity rows, the code falls back to all purchased asset
                            // types, using the same access and duplicate checks.
                            IAssetTypeCollection oAssetTypesAll = ServerApplication.NewComponent<IAssetTypeCollection>();
                            rslt += oAssetTypesAll.Load();
                            if (rslt.IsSuccess)
                            {
                                foreach (IAssetType oAssetType in oAssetTypesAll.PurchasedAssetTypes)
                                {
                                    if (oAssetType.HasWorkOrderAccess(AssetTypeAccessType.Insert) && !sAssetTypeCode.Contains(oAssetType.AssetType))
                                    {
                                        if (sValidAssetTypes.Length > 0)
                                        {
                                            sValidAssetTypes.Append(",");
                                        }

                                        sValidAssetTypes.Append(oAssetType.AssetType.ToString());
                                        sAssetTypeCode.Add(oAssetType.AssetType);
                                    }
                                }
                            }
                        }
                        // The argument is replaced only after a successful load, even when the
                        // resulting list is empty.
                        asset_types = sValidAssetTypes.ToString();
                    }
                }
            }
            return asset_types;
        }


        public Result SelectAssetsPopup()
        {
            // The activity is reloaded first so that AssetTypes matches the current activity
            // before the lookup opens; its Result is combined with the result of the popup call.
            Result rslt = LoadSelectedActivity();

            // The lookup receives two boolean flags and the comma-separated list of allowed types.
            object[] passInfo = new object[] { true, false, AssetTypes };

            SaveStateValue("SessionSource", VContext.SourceID);

            // The selected rows come back through AddSelectedAssets.
            rslt += CallChildApplet("Welririx.AssetManagement.AssetLookupApplet", new EventDelegate(this.AddSelectedAssets), passInfo);
            
            return rslt;
        }

        public Result AddSelectedAssets(params object[] objs)
        {
            // Starts as NoDataFound, so a call without a GridState argument returns NoDataFound
            // rather than Success.
            Result rslt = Result.NoDataFound;
            //param[0] is the grid state of the selected assets.
            if (objs != null && objs.Length > 0 && objs[0] is GridState)
            {
                GridState gsClickedAssets = (GridState)objs[0];

                //Populate the Selected Asset grid from the AssetLookupApplet - OnAddRecords
                //This list was not passed back to the caller, so I'll have to 
                //create the object model that properly applies to the purpose of this parent.

                IAssetGroupItemCollection oGroupAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
                if (null != oGroupAssets)
                {
                    // Each selected lookup row becomes one new group item appended to the
                    // selected-asset collection.
                    foreach (GridState.GridRow oRow in gsClickedAssets.SelectedRows)
                    {
                        // The count is read for each row, so after an append the next row sees the
                        // larger count.
                        int iNextComponentOrder = oGroupAssets.Count;
                        Result rs = Result.Success;

                        IAssetGroupItem oAsset = (IAssetGroupItem)NewComponent("Welririx.AssetManagement.AssetGroupItem");
                        if (null != oAsset)
                        {
                            oAsset.AutoLoad = false;
                            //First set up the standard stuff.
                            foreach (GridState.GridCell col in oRow.Cells)
                            {
                                // The first cell bound to a name ending in .AssetKey or rwKey
                                // supplies the asset key. That asset is loaded and the search of
                                // the row stops there.
                                if (col.Column.Bind != null && col.Column.Bind.ToString().Length > 0)
                                {
                                    //  Find whichever column is AssetKey or rwKey.
                                    if (col.Column.Bind.ToString().EndsWith(".AssetKey") || col.Column.Bind.ToString().EndsWith("rwKey"))
                                    {
                                        oAsset.Asset.AssetKey = Converter.CastToInt(col.Value);
                                        rs = oAsset.Asset.LoadByKey();
                                        rslt += rs;

                                        break;
                                    }
                                }
                            }
                            //If we can't load the data associated with this key... skip it.
                            if (rs.IsSuccess && rs.IsNoDataFound == false)
                            {
                                //if Chart specific fields exist... Add it to the list too.
                                int iTypeCode = oAsset.Asset.AssetType.AssetType;
                                // For linear asset types, other cells of the same row fill the
                                // unit IDs, the parallel line number, ID2 or the roadway offsets.
                                // Other types keep only the loaded asset.
                                switch (iTypeCode)
                                {
                                    case AssetTypeFactory.INDWASTE_MAIN_TYPE_ID:
                                    case AssetTypeFactory.SEWER_MAIN_TYPE_ID:
                                    case AssetTypeFactory.STORM_MAIN_TYPE_ID:
                                    case AssetTypeFactory.STORM_CHANNEL_TYPE_ID:
                                    case AssetTypeFactory.ST_SEGMENT_TYPE_ID:
                                    case AssetTypeFactory.RR_SEGMENT_TYPE_ID:
                                    case AssetTypeFactory.WATER_MAIN_TYPE_ID:
                                    case 96:
                                    case AssetTypeFactory.ROADWAY_TYPE_ID:
                                        foreach (GridState.GridCell col in oRow.Cells)
                                        {
                                            string asset_id = col.Column.Bind.ToString();

                                            if (iTypeCode == AssetTypeFactory.INDWASTE_MAIN_TYPE_ID || iTypeCode == AssetTypeFactory.SEWER_MAIN_TYPE_ID || iTypeCode == AssetTypeFactory.STORM_MAIN_TYPE_ID || iTypeCode == AssetTypeFactory.STORM_CHANNEL_TYPE_ID || iTypeCode == AssetTypeFactory.WATER_MAIN_TYPE_ID)
                                            {
                                                // IndexOf greater than 0 requires the text to appear
                                                // after the first character, which matches binds
                                                // where a prefix comes before .UnitIDAsset.ID.
                                                if (asset_id.IndexOf(".UnitIDAsset.ID") > 0)
                                                {
                                                    oAsset.Asset.UnitIDAsset.ID = Converter.CastToString(col.Value);
                                                }
                                                else if (asset_id.IndexOf(".UnitID2Asset.ID") > 0)
                                                {
                                                    oAsset.Asset.UnitID2Asset.ID = Converter.CastToString(col.Value);
                                                }
                                                else if (asset_id.IndexOf(".ParallelLineNumber") > 0)
                                                {
                                                    oAsset.Asset.ParallelLineNumber = Converter.CastToString(col.Value);
                                                }
                                            }

                                            // Segment assets have an ID2 value.
                                            if (iTypeCode == AssetTypeFactory.ST_SEGMENT_TYPE_ID || iTypeCode == AssetTypeFactory.RR_SEGMENT_TYPE_ID)
                                            {
                                                if (asset_id.IndexOf(".ID2") > 0)
                                                {
                                                    oAsset.Asset.ID2 = Converter.CastToString(col.Value);
                                                }
                                            }

                                            // A roadway has a from offset, a to offset and a Roadway feature.
                                            else if (iTypeCode == AssetTypeFactory.ROADWAY_TYPE_ID) 
                                            {
                                                // Roadway offsets come from the cells bound exactly
                                                // to fromFt and toFt. OnSelectActivityAndAssets
                                                // later copies them into each new order's linear
                                                // fields.
                                                if (asset_id == "fromFt")
                                                {
                                                    oAsset.FeetFromEntity = Converter.CastToDouble(col.Value);
                                                }
                                                else if (asset_id == "toFt")
                                                {
                                                    oAsset.FeetToEntity = Converter.CastToDouble(col.Value);
                                                }
                                                else if (asset_id.EndsWith(".RoadwayFeature"))
                                                {
                                                    oAsset.RoadwayFeature = Converter.CastToInt(col.Value);
                                                }
                                            }
                                        }

                                        break;
                                    default:
                                        break;
                                }

                                // The group item key is the asset key itself.
                                oAsset.GroupItemKey = oAsset.Asset.AssetKey;
                                // The pre-increment makes the order numbers start at 1: with two
                                // items already in the list, the new item gets 3.
                                oAsset.ComponentOrder = ++iNextComponentOrder;
                                oGroupAssets.Add(oAsset);
                            }
                        }
                    }

                    //  Done, refresh the attached grid.
                    GridState grid = (GridState)GetControlValue("gridGroupAssets");
                    if (null != grid) 
                    {
                        // The grid is refreshed once after all rows are processed, even when none
                        // were added.
                        grid.Refresh(true);
                    }

                }
            }
            return rslt;
        }

        public Result DeleteSelectedAsset()
        {
            Result rslt = Result.Success;

            GridState oGridGroupAssets = (GridState)GetControlValue("gridGroupAssets");

            if (null != oGridGroupAssets)
            {
                //  Grab the key of the asset that was deleted from the "ValidatingRow" event.

                int assetKey = 0;
                try
                {
                    // Only the first deleted key is read. Any exception while reading it, such as
                    // one raised by an empty key list, turns rslt into a fatal result.
                    assetKey = Converter.CastToInt(oGridGroupAssets.DeletedKeys[0]);
                }
                catch (Exception ex)
                {
                    rslt = new Result(this, Info.Error_in_asset_key, ResultSeverity.FATAL, "Failed to obtain the delete key value.", ex);
                }

                // assetKey stays 0 after a failure, so nothing is removed. Keys of 0 and 1 are
                // never removed.
                if (assetKey > 1)
                {
                    //  Remove the asset from the list.
                    IAssetGroupItemCollection oGroupAssets = (IAssetGroupItemCollection)CompList.GetByID(Info.Bind_SelectedAssets);
                    if (null != oGroupAssets)
                    {
                        rslt += oGroupAssets.RemoveByKey(assetKey);

                    }
                }
            }

            return rslt;
        }
        #endregion
        #region Work Orders.

        /// <summary>
        /// Pop up a query applet to find the right work orders.
        /// </summary>
        /// <returns></returns>
        public Result AddExistWORule()
        {
            Result rslt = Result.Success;

            // The lookup answers through AfterLookupWorkOrders.
            rslt = CallChildApplet("Welririx.WorkManagement.GroupProjectWorkOrderLookupApplet", new EventDelegate(this.AfterLookupWorkOrders));

            return rslt;
        }

        /// <summary>
        /// Attaches the looked up Work Orders to the Group Project.
        /// param[0] is the returned string of valid WorkOrder IDs.
        /// </summary>
        /// <param name="parms"></param>
        /// <returns></returns>
        public Result AfterLookupWorkOrders(params object[] parms)
        {
            Result rslt = Result.Success;
            Result rs = Result.Success;

            IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
            if (null != oGroupProject)
            {
                GridState gridSearch = (GridState)GetControlValueContaining("gdSearch");

                // parms[0] is a colon-separated list of order numbers, so "101:102" gives two
                // orders. Int32.Parse throws on an empty or non-numeric piece, such as the empty
                // middle piece of "101::102".
                if (parms.Length > 0)
                {
                    string[] wlist = ((string)parms[0]).Split(':');
                    foreach (string wid in wlist)
                    {
                        //  Load the Work Order.
                        IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                        oWorkOrder.WorkOrderNumber = Int32.Parse(wid.ToString());

                        // An order that fails to load adds its failure to rslt and is skipped.
                        rs = oWorkOrder.LoadByKey();
                        if (rs.IsSuccess)
                        {
                            // The order joins the project's collection in memory and is then
                            // saved, with its GroupProject set, in its own UpdateWO transaction.
                            rslt += oGroupProject.WorkOrders.Add(oWorkOrder);
                            // fk_WOSET.
                            oWorkOrder.BeginTransaction("UpdateWO");
                            oWorkOrder.GroupProject = oGroupProject;
                            rslt += oWorkOrder.Update();

                            // rslt covers all the orders, so after one failure every later order
                            // goes to the rollback branch.
                            if (rslt.IsSuccess)
                            {
                                rslt += oWorkOrder.CommitTransaction("UpdateWO");
                            }
                            else
                            {
                                rslt += oWorkOrder.RollBackTransaction("UpdateWO");
                            }
                        }
                        else
                        {
                            rslt += rs;
                        }
                    }

                }

                //Refresh the Main grid.
                rslt += RefreshMainGrid();
            }

            return rslt;
        }


        /// <summary>
        /// Delete the Work Order from the list of selected Work Orders.
        /// </summary>
        /// <returns></returns>
        public Result DetachWORule()
        {
            Result rslt = Result.Success;

            GridState gridSearch = (GridState)GetControlValueContaining("gdSearch");
            // Nothing is detached without a selection; the user gets a message instead.
            if (gridSearch.SelectedRows.Count > 0)
            {
                IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);

                foreach (GridState.GridRow oRow in gridSearch.SelectedRows)
                {
                    // gcWorkOrderKey holds the order number used as the load key.
                    int iWorkOrderID = Converter.CastToInt(oRow.Cells["gcWorkOrderKey"].Value);


                    IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    oWorkOrder.WorkOrderNumber = iWorkOrderID;
                    // Once a row has failed, later rows are no longer loaded or changed.
                    if (rslt.IsSuccess)
                    {
                        rslt = oWorkOrder.LoadByKey();
                        if (rslt.IsSuccess && rslt.IsNoDataFound == false)
                        {
                            // Removes the order from the project's collection in memory; that
                            // collection is saved by the WorkOrders Update below.
                            rslt += oGroupProject.WorkOrders.Remove(oWorkOrder); // fk_WOSET.


                            int iGsk = oWorkOrder.GeneratingGroupMaintenanceSchedule.GroupScheduleKey;
                            // For an order generated by a group maintenance schedule (a key above
                            // 1), the schedule and its work orders are loaded and this order is
                            // removed from that loaded list.
                            if (iGsk > 1)
                            {
                                IGroupScheduledMaintenance oGroupMaintenanceSchedule = (IGroupScheduledMaintenance)ServerApplication.NewComponent("Welririx.AssetManagement.GroupScheduledMaintenance", CurrentUser);
                                oGroupMaintenanceSchedule.GroupScheduleKey = iGsk;
                                rslt += oGroupMaintenanceSchedule.LoadByKey();
                                if (rslt.IsSuccess)
                                {
                                    IWorkOrderCollection oWorkOrders = (IWorkOrderCollection)ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrderCollection", CurrentUser);
                                    oWorkOrders.GeneratingGroupMaintenanceSchedule = iGsk;
                                    rslt += oWorkOrders.Load();
                                    if (rslt.IsSuccess)
                                    {
                                        oWorkOrders.Remove(oWorkOrder);
                                    }
                                }
                            }

                            // A second copy is loaded by number for the detach itself. Its group
                            // project is cleared and its schedule key set to 1, and it is then
                            // saved in a gpwoUpdate transaction.
                            IWorkOrder oWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                            oWO.WorkOrderNumber = oWorkOrder.WorkOrderNumber;
                            rslt = oWO.LoadByKey();
                            if (rslt.IsSuccess)
                            {
                                oWO.GroupProject = null;
                                oWO.GeneratingGroupMaintenanceSchedule.GroupScheduleKey = 1;
                                rslt += oWO.BeginTransaction("gpwoUpdate");
                                if (rslt.IsSuccess)
                                {
                                    rslt += oWO.Update();
                                }
                                if (rslt.IsSuccess)
                                {
                                    rslt += oWO.CommitTransaction("gpwoUpdate");
                                }
                                else
                                {
                                    rslt += oWO.RollBackTransaction("gpwoUpdate");
                                }
                                if (!rslt.IsSuccess)
                                {
                                    // A failed save names the order in a message, and the code
                                    // then goes on to the project update.
                                    rslt += OpenMessageBox("Could not update Work Order #" + oWorkOrder.WorkOrderNumber);
                                }
                            }
                        }
                    }
                    // The project's work order collection is saved in its own gpUpdate
                    // transaction, once per selected row.
                    rslt += oGroupProject.WorkOrders.BeginTransaction("gpUpdate");
                    if (rslt.IsSuccess) 
                    {
                        rslt += oGroupProject.WorkOrders.Update();
                    }
                    if (rslt.IsSuccess)
                    {
                        rslt += oGroupProject.WorkOrders.CommitTransaction("gpUpdate");
                    }
                    else
                    {
                        rslt += oGroupProject.WorkOrders.RollBackTransaction("gpUpdate");
                    }
                    if (!rslt.IsSuccess)
                    {
                        rslt += OpenMessageBox("Could not update group project.");
                    }
                }
                // The grid is reloaded once, after all rows.
                rslt += RefreshMainGrid();

            }
            else
            {
                rslt += OpenMessageBox("Select rows before choosing Detach.");
            }

            return rslt;
        }

        public Result SelectAllRows()
        {
            Result rslt = Result.Success;

            IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
            GridState gridSearch = (GridState)GetControlValueContaining("gdSearch");
            // Selects rows from 0 up to the total count reported by the project's work order
            // collection, then redraws the grid.
            rslt = gridSearch.SelectRows(0, oGroupProject.WorkOrders.GetTotalCount());

            rslt += gridSearch.Refresh(true);

            return rslt;
        }

        /// <summary>
        /// Asks for confirmation to distribute the costs evenly over the selected Work Orders.
        /// </summary>
        /// <returns></returns>
        public Result DistributeCostWOByCountRule() 
        {
            // Prepares a count-based distribution for confirmation: one table row per selected
            // work order, carrying only its number and a measure of 0. The answer to the Yes/No
            // box arrives in ReturnFromGPDistSummary, which reads the state saved here.
            Result rslt = Result.Success;

            GridState grid = (GridState)GetControlValueContaining("gdSearch");
            IWorkOrder oWorkOrder = (IWorkOrder)ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrder", CurrentUser);

            int iGroupLength = 0;

            //Build and add columns to the datatable here. This datatable will hold the user selections.
            DataTable oWorkOrderGrp = new DataTable("dtWO_Info");
            // The table has the same column names as the length table; in this rule only gcHistKey
            // and gcMeasure are filled.
            oWorkOrderGrp.Columns.Add(new DataColumn("gcHistKey", typeof(Int32)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcAssetKey", typeof(Int32)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcAsset", typeof(String)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcMeasure", typeof(double)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcUOM", typeof(String)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcSummaryCost", typeof(Double)));
            oWorkOrderGrp.AcceptChanges();

            if (grid.SelectedRows.Count > 0)
            {
                // The selected row count, for example 4, is stored under m_SVLENGTH and later
                // passed to DistributeCosts.
                iGroupLength = grid.SelectedRows.Count;
                foreach (GridState.GridRow row in grid.SelectedRows)
                {
                    DataRow newRow = oWorkOrderGrp.NewRow();
                    newRow["gcHistKey"] = Converter.CastToInt(row.Cells["gcWorkOrderKey"].Value);
                    newRow["gcMeasure"] = 0;
                    oWorkOrderGrp.Rows.Add(newRow);
                }

                if (rslt.IsSuccess)
                {
                    IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);

                    if (null != oGroupProject)
                    {
                        // Type, table and row count are saved before the prompt because the
                        // confirmation callback reads them from state. No costing method is saved
                        // on this path.
                        SaveStateValue(m_SVDISTTYPE, DistributionType.Count);
                        SaveStateValue(m_SVDISTDT, oWorkOrderGrp);
                        SaveStateValue(m_SVLENGTH, iGroupLength);

                        string sMsg = "";
                        sMsg += LoadLocalString("ConfirmByCount");
                        // The Yes/No box reports its answer to ReturnFromGPDistSummary, where Yes
                        // starts the distribution.
                        this.OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxType.YesNo, this.ReturnFromGPDistSummary, CmdShowMessageBox.MessageBoxButton.Ok);

                    }
                }
            }
            else
            {
                rslt += OpenMessageBox("Select rows before Distributing costs.");
            }
            return rslt;
        }

        /// <summary>
        /// Distributes the costs over the selected Work Orders by the length of their assets.
        /// </summary>
        /// <returns></returns>
        public Result DistributeCostWOByLengthRule()
        {
            // Builds one table row per selected work order, holding the length of its asset and
            // the unit of that length, and checks whether the asset types and the units agree. It
            // then has GroupProject.DisplayCostDistribution fill the table and opens the
            // distribution summary, whose answer goes to ReturnFromGPDistSummary.
            Result rslt = Result.Success;
            GridState grid = (GridState)GetControlValueContaining("gdSearch");
            // One work order component is reused for every row, with its number changed before
            // each load.
            IWorkOrder oWorkOrder = ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrder", CurrentUser) as IWorkOrder;

            //Build and add columns to the datatable here. This datatable will hold the user selections.
            DataTable oWorkOrderGrp = new DataTable("dtWO_Info");
            oWorkOrderGrp.Columns.Add(new DataColumn("gcHistKey", typeof(Int32)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcAssetKey", typeof(Int32)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcAsset", typeof(String)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcMeasure", typeof(double)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcUOM", typeof(String)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcSummaryCost", typeof(float)));
            oWorkOrderGrp.AcceptChanges();

            DataRow newRow;

            // Three checks are made over all rows: whether the units are all equal, whether the
            // asset types are all equal, and whether at least one row has a positive measure.
            bool bUOMMatch = true;
            bool bMeasureMatch = true;
            bool bMeasureConfigYes = false;
            
            int assettype = 0;
            // The literal UOM marks that no unit has been seen yet. The first asset's unit
            // replaces it and later units are compared with that one, so Feet, Feet, Meters sets
            // bUOMMatch to false.
            string unitOfMeasure = "UOM";
            string costingMethod = "";
            int iGroupLength = 0;

            if (grid.SelectedRows.Count > 0)
            {
                iGroupLength = grid.SelectedRows.Count;

                // The costing method comes from the group project section of the ResourceUsage
                // configuration. An empty or null value becomes No Checks, and a missing
                // configuration or section leaves it empty.
                ResourceUsageConfig RUConfig = (ResourceUsageConfig)ServerApplication.ConfigContext.GetConfig("ResourceUsage");

                if (null != RUConfig)
                {
                    SectionConfigElement elmSection = RUConfig.Config.GetSectionGroupProject();
                    if(null != elmSection)
                    {
                        costingMethod = elmSection.CostingMethod.Type;
                        if (costingMethod == null || costingMethod == "")
                        {
                            costingMethod = "No Checks";
                        }
                    }
                }
                
                
                foreach (GridState.GridRow row in grid.SelectedRows)
                {
                    oWorkOrder.WorkOrderNumber = Converter.CastToInt(row.Cells["gcWorkOrderKey"].Value);
                    
                    // rslt covers all rows. After a failed load, that row and every later row are
                    // added with only the order number, and the summary is not opened.
                    rslt += oWorkOrder.LoadByKey();

                    newRow = oWorkOrderGrp.NewRow();
                    newRow["gcSummaryCost"] = 0;
                    newRow["gcMeasure"] = 0;

                    if (null != oWorkOrder && rslt.IsSuccess)
                    {
                        // The first order seen fixes the reference asset type, even when that
                        // order has no asset.
                        if (assettype == 0)
                        {
                            assettype = oWorkOrder.Asset.AssetType.AssetType;
                        }

                        // Orders without an asset skip the switch and keep a measure of 0 and no
                        // unit.
                        if (oWorkOrder.Asset.AssetType.AssetType.Equals(AssetTypeFactory.NONE_ASSET_ID) == false)
                        {
                            // Any order whose asset type differs from the reference clears
                            // bMeasureMatch.
                            if (oWorkOrder.Asset.AssetType.AssetType.Equals(assettype) == false)
                            {
                                bMeasureMatch = false;
                            }

                            //  Store the UOM and the length of each asset into the datatable.
                            switch (oWorkOrder.Asset.AssetType.AssetType)
                            {
                                // Each case loads the asset's own component by key and copies its
                                // length unit, ID and key into the row. It stores the length when
                                // that is positive, which sets bMeasureConfigYes; a length of 0 or
                                // less stores 0.
                                case AssetTypeFactory.LANDSCAPE_TYPE_ID:
                                    ILandscape oLandscape = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Landscape", CurrentUser) as ILandscape;
                                    oLandscape.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oLandscape.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oLandscape.LengthUnitOfMeasure;
                                    }

                                    if (unitOfMeasure.Equals(oLandscape.LengthUnitOfMeasure) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oLandscape.LengthUnitOfMeasure;
                                    newRow["gcAsset"] = oLandscape.ID;
                                    newRow["gcAssetKey"] = oLandscape.AssetKey;

                                    if (oLandscape.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oLandscape.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }

                                    break;
                                case AssetTypeFactory.STR_APPURTENANCE_TYPE_ID:
                                    IStreetAppurtenance oStrAppurt = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetAppurtenance", CurrentUser) as IStreetAppurtenance;
                                    oStrAppurt.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStrAppurt.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStrAppurt.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStrAppurt.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oStrAppurt.LengthUOM;
                                    newRow["gcAsset"] = oStrAppurt.ID;
                                    newRow["gcAssetKey"] = oStrAppurt.AssetKey;
                                    if (oStrAppurt.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oStrAppurt.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }

                                    break;
                                // Mains use the pipe length and its unit in place of a general
                                // length field.
                                case AssetTypeFactory.SEWER_MAIN_TYPE_ID:
                                    ISewerMain oSewerMain = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMain", CurrentUser) as ISewerMain;
                                    oSewerMain.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSewerMain.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oSewerMain.PipeLengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oSewerMain.PipeLengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oSewerMain.PipeLengthUOM;
                                    newRow["gcAsset"] = oSewerMain.ID;
                                    newRow["gcAssetKey"] = oSewerMain.AssetKey;
                                    if (oSewerMain.PipeLength > 0)
                                    {
                                        newRow["gcMeasure"] = oSewerMain.PipeLength;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.SEWER_SERVICE_LINE_TYPE_ID:
                                    ISewerServiceLine oSewerSer = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerServiceLine", CurrentUser) as ISewerServiceLine;
                                    oSewerSer.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSewerSer.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oSewerSer.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oSewerSer.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oSewerSer.LengthUOM;
                                    newRow["gcAsset"] = oSewerSer.ID;
                                    newRow["gcAssetKey"] = oSewerSer.AssetKey;
                                    if (oSewerSer.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oSewerSer.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.STORM_CHANNEL_TYPE_ID:
                                    IStormChannel oStormChannel = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormChannel", CurrentUser) as IStormChannel;
                                    oStormChannel.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStormChannel.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStormChannel.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStormChannel.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                        break;
                                    }

                                    newRow["gcUOM"] = oStormChannel.LengthUOM;
                                    newRow["gcAsset"] = oStormChannel.ID;
                                    newRow["gcAssetKey"] = oStormChannel.AssetKey;
                                    if (oStormChannel.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oStormChannel.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.STORM_MAIN_TYPE_ID:
                                    IStormMain oStorm = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMain", CurrentUser) as IStormMain;
                                    oStorm.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStorm.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStorm.PipeLengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStorm.PipeLengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oStorm.PipeLengthUOM;
                                    newRow["gcAsset"] = oStorm.ID;
                                    newRow["gcAssetKey"] = oStorm.AssetKey;
                                    if (oStorm.PipeLength > 0)
                                    {
                                        newRow["gcMeasure"] = oStorm.PipeLength;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.STORM_SERVICE_LINE_TYPE_ID:
                                    IStormServiceLine oStormSer = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormServiceLine", CurrentUser) as IStormServiceLine;
                                    oStormSer.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStormSer.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStormSer.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStormSer.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oStormSer.LengthUOM;
                                    newRow["gcAsset"] = oStormSer.ID;
                                    newRow["gcAssetKey"] = oStormSer.AssetKey;
                                    if (oStormSer.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oStormSer.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.WATER_MAIN_TYPE_ID:
                                    IWaterMain oWaterMain = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMain", CurrentUser) as IWaterMain;
                                    oWaterMain.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oWaterMain.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oWaterMain.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oWaterMain.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oWaterMain.LengthUOM;
                                    newRow["gcAsset"] = oWaterMain.ID;
                                    newRow["gcAssetKey"] = oWaterMain.AssetKey;
                                    if (oWaterMain.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oWaterMain.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.WATER_SERVICE_LINE_TYPE_ID:
                                    IWaterServiceLine oWaterSer = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterServiceLine", CurrentUser) as IWaterServiceLine;
                                    oWaterSer.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oWaterSer.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oWaterSer.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oWaterSer.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oWaterSer.LengthUOM;
                                    newRow["gcAsset"] = oWaterSer.ID;
                                    newRow["gcAssetKey"] = oWaterSer.AssetKey;
                                    if (oWaterSer.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oWaterSer.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                // In the length rule a bridge uses its length alone; the area rule
                                // multiplies that length by the deck width.
                                case AssetTypeFactory.BRIDGE_TYPE_ID:
                                    IBridge oBridge = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Bridge", CurrentUser) as IBridge;
                                    oBridge.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oBridge.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oBridge.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oBridge.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oBridge.LengthUOM;
                                    newRow["gcAsset"] = oBridge.ID;
                                    newRow["gcAssetKey"] = oBridge.AssetKey;
                                    if (oBridge.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oBridge.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.ST_SEGMENT_TYPE_ID:
                                    IStreetSegment oStrSegment = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetSegment", CurrentUser) as IStreetSegment;
                                    oStrSegment.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStrSegment.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStrSegment.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStrSegment.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oStrSegment.LengthUOM;
                                    newRow["gcAsset"] = oStrSegment.ID;
                                    newRow["gcAssetKey"] = oStrSegment.AssetKey;
                                    if (oStrSegment.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oStrSegment.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.SEWER_MISC_TYPE_ID:
                                    ISewerMiscellaneous oSewerMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMiscellaneous", CurrentUser) as ISewerMiscellaneous;
                                    oSewerMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSewerMisc.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oSewerMisc.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oSewerMisc.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oSewerMisc.LengthUOM;
                                    newRow["gcAsset"] = oSewerMisc.ID;
                                    newRow["gcAssetKey"] = oSewerMisc.AssetKey;
                                    if (oSewerMisc.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oSewerMisc.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.WATER_MISC_TYPE_ID:
                                    IWaterMiscellaneous oWaterMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMiscellaneous", CurrentUser) as IWaterMiscellaneous;
                                    oWaterMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oWaterMisc.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure =  oWaterMisc.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oWaterMisc.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oWaterMisc.LengthUOM;
                                    newRow["gcAsset"] = oWaterMisc.ID;
                                    newRow["gcAssetKey"] = oWaterMisc.AssetKey;
                                    if (oWaterMisc.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oWaterMisc.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.STORM_MISC_TYPE_ID:
                                    IStormMiscellaneous oStormMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMiscellaneous", CurrentUser) as IStormMiscellaneous;
                                    oStormMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStormMisc.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStormMisc.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStormMisc.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oStormMisc.LengthUOM;
                                    newRow["gcAsset"] = oStormMisc.ID;
                                    newRow["gcAssetKey"] = oStormMisc.AssetKey;
                                    if (oStormMisc.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oStormMisc.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.PLANT_TYPE_ID:
                                    IPlantMiscellaneous oPlantMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Plant.PlantMiscellaneous", CurrentUser) as IPlantMiscellaneous;
                                    oPlantMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oPlantMisc.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oPlantMisc.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oPlantMisc.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oPlantMisc.LengthUOM;
                                    newRow["gcAsset"] = oPlantMisc.ID;
                                    newRow["gcAssetKey"] = oPlantMisc.AssetKey;
                                    if (oPlantMisc.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oPlantMisc.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.INDWASTE_MAIN_TYPE_ID:
                                    IIndWasteMain oIndWasteMain = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteMain ", CurrentUser) as IIndWasteMain;
                                    oIndWasteMain.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oIndWasteMain.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oIndWasteMain.PipeLengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oIndWasteMain.PipeLengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oIndWasteMain.PipeLengthUOM;
                                    newRow["gcAsset"] = oIndWasteMain.ID;
                                    newRow["gcAssetKey"] = oIndWasteMain.AssetKey;
                                    if (oIndWasteMain.PipeLength > 0)
                                    {
                                        newRow["gcMeasure"] = oIndWasteMain.PipeLength;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.INDWASTE_MISC_TYPE_ID:
                                    IIndWasteMiscellaneous oIndWasteMisc = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteMiscellaneous", CurrentUser) as IIndWasteMiscellaneous;
                                    oIndWasteMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oIndWasteMisc.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oIndWasteMisc.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oIndWasteMisc.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oIndWasteMisc.LengthUOM;
                                    newRow["gcAsset"] = oIndWasteMisc.ID;
                                    newRow["gcAssetKey"] = oIndWasteMisc.AssetKey;
                                    if (oIndWasteMisc.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oIndWasteMisc.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.INDWASTE_SERVICE_LINE_TYPE_ID:
                                    IIndWasteServiceLine oIndWasteSer = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteServiceLine", CurrentUser) as IIndWasteServiceLine;
                                    oIndWasteSer.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oIndWasteSer.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oIndWasteSer.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oIndWasteSer.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oIndWasteSer.LengthUOM;
                                    newRow["gcAsset"] = oIndWasteSer.ID;
                                    newRow["gcAssetKey"] = oIndWasteSer.AssetKey;
                                    if (oIndWasteSer.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oIndWasteSer.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.RR_SEGMENT_TYPE_ID:
                                    IRailSegment oRailSegment = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailSegment", CurrentUser) as IRailSegment;
                                    oRailSegment.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRailSegment.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oRailSegment.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oRailSegment.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oRailSegment.LengthUOM;
                                    newRow["gcAsset"] = oRailSegment.ID;
                                    newRow["gcAssetKey"] = oRailSegment.AssetKey;
                                    if (oRailSegment.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oRailSegment.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.RR_APPURTENANCE_TYPE_ID:
                                    IRailAppurtenance oRailApp = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailAppurtenance", CurrentUser) as IRailAppurtenance;
                                    oRailApp.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRailApp.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oRailApp.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oRailApp.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oRailApp.LengthUOM;
                                    newRow["gcAsset"] = oRailApp.ID;
                                    newRow["gcAssetKey"] = oRailApp.AssetKey;
                                    if (oRailApp.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oRailApp.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.SIDEWALK_TYPE_ID:
                                    ISidewalk oSidewalk = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Sidewalk", CurrentUser) as ISidewalk;
                                    oSidewalk.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSidewalk.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oSidewalk.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oSidewalk.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oSidewalk.LengthUOM;
                                    newRow["gcAsset"] = oSidewalk.ID;
                                    newRow["gcAssetKey"] = oSidewalk.AssetKey;
                                    if (oSidewalk.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oSidewalk.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                // Roadways take no length from the asset. The row always reports
                                // Feet and measures the order's own linear span, so from 200 to
                                // 500 feet gives 300, and a span of 0 or less gives 0. This case
                                // leaves the running unit untouched.
                                case AssetTypeFactory.ROADWAY_TYPE_ID:
                                    IRoadway oRoadway = ServerApplication.NewComponent("Welririx.AssetManagement.Roadway.Roadway", CurrentUser) as IRoadway;
                                    oRoadway.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRoadway.LoadByKey();

                                    //  Set the constant measurement for the roadway.
                                    newRow["gcUOM"] = "Feet";
                                    newRow["gcAsset"] = oRoadway.ID;
                                    newRow["gcAssetKey"] = oRoadway.AssetKey;

                                    // Calculate the length of the road segment.
                                    double roadLen = oWorkOrder.LinearToFeet - oWorkOrder.LinearFromFeet;
                                    if (roadLen > 0)
                                    {
                                        newRow["gcMeasure"] = roadLen;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }

                                    break;
                                // Railways use the same span rule as roadways: LinearToFeet minus
                                // LinearFromFeet, reported in Feet.
                                case AssetTypeFactory.RAILWAY_TYPE_ID:
                                    IRailway oRailway = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.Railway", CurrentUser) as IRailway;
                                    oRailway.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRailway.LoadByKey();

                                    //  Set the constant measurement for the railway.
                                    newRow["gcUOM"] = "Feet";
                                    newRow["gcAsset"] = oRailway.ID;
                                    newRow["gcAssetKey"] = oRailway.AssetKey;

                                    // Calculate the length of the rail segment.
                                    double railLen = oWorkOrder.LinearToFeet - oWorkOrder.LinearFromFeet;
                                    if (railLen > 0)
                                    {
                                        newRow["gcMeasure"] = railLen;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }

                                    break;
                                case AssetTypeFactory.RES_EMBANKMENT_TYPE_ID:
                                    IReservoirEmbankment oResEmbkmt = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirEmbankment", CurrentUser) as IReservoirEmbankment;
                                    oResEmbkmt.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oResEmbkmt.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oResEmbkmt.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oResEmbkmt.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oResEmbkmt.LengthUOM;
                                    newRow["gcAsset"] = oResEmbkmt.ID;
                                    newRow["gcAssetKey"] = oResEmbkmt.AssetKey;
                                    if (oResEmbkmt.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oResEmbkmt.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.RES_MISC_TYPE_ID:
                                    IReservoirMiscellaneous oResMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirMiscellaneous", CurrentUser) as IReservoirMiscellaneous;
                                    oResMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oResMisc.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oResMisc.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oResMisc.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oResMisc.LengthUOM;
                                    newRow["gcAsset"] = oResMisc.ID;
                                    newRow["gcAssetKey"] = oResMisc.AssetKey;
                                    if (oResMisc.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oResMisc.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.LEVEE_TYPE_ID:
                                    IStormLevee oSLevee = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormLevee", CurrentUser) as IStormLevee;
                                    oSLevee.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSLevee.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oSLevee.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oSLevee.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oSLevee.LengthUOM;
                                    newRow["gcAsset"] = oSLevee.ID;
                                    newRow["gcAssetKey"] = oSLevee.AssetKey;
                                    if (oSLevee.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oSLevee.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.CULVERT_TYPE_ID:
                                    ICulvert oSCulv = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Culvert", CurrentUser) as ICulvert;
                                    oSCulv.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSCulv.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oSCulv.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oSCulv.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oSCulv.LengthUOM;
                                    newRow["gcAsset"] = oSCulv.ID;
                                    newRow["gcAssetKey"] = oSCulv.AssetKey;
                                    if (oSCulv.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oSCulv.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.RAILBRIDGE_TYPE_ID:
                                    IRailBridge oRBridge = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailBridge ", CurrentUser) as IRailBridge;
                                    oRBridge.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRBridge.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oRBridge.LengthUOM;
                                    }

                                    if (unitOfMeasure.Equals(oRBridge.LengthUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    } 
                                    
                                    newRow["gcUOM"] = oRBridge.LengthUOM;
                                    newRow["gcAsset"] = oRBridge.ID;
                                    newRow["gcAssetKey"] = oRBridge.AssetKey;
                                    if (oRBridge.Length > 0)
                                    {
                                        newRow["gcMeasure"] = oRBridge.Length;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;

                                // Any other type is handled only when it is not a system type,
                                // through the agency-defined asset component. A system type
                                // without a case above keeps a measure of 0.
                                default:
                                    //  Get UOM and Measure for Generic Asset
                                    if (oWorkOrder.Asset.AssetType.IsSystemType() == false)
                                    {
                                        IAgencyDefinedAsset oGenAsset = ServerApplication.NewComponent<IAgencyDefinedAsset>(CurrentUser);
                                        oGenAsset.AssetKey = oWorkOrder.Asset.AssetKey;
                                        oGenAsset.LoadByKey();
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oGenAsset.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oGenAsset.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        newRow["gcUOM"] = oGenAsset.LengthUOM;
                                        newRow["gcAsset"] = oGenAsset.ID;
                                        newRow["gcAssetKey"] = oGenAsset.AssetKey;
                                        if (oGenAsset.Length > 0)
                                        {
                                            newRow["gcMeasure"] = oGenAsset.Length;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }

                                    break;
                            }
                        }
                    }

                    //  Set the Work Order number to the history key.
                    newRow["gcHistKey"] = Converter.CastToInt(row.Cells["gcWorkOrderKey"].Value);

                    // Every row is added with its order number in gcHistKey, including rows whose
                    // asset could not be measured.
                    oWorkOrderGrp.Rows.Add(newRow);
                }

                //  Fire off the Dist thingy.
                if (rslt.IsSuccess)
                {
                    IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);

                    if (null != oGroupProject)
                    {
                        // The state is saved before DisplayCostDistribution runs and before the
                        // summary opens, because ReturnFromGPDistSummary rebuilds the distribution
                        // call from these values.
                        SaveStateValue(m_SVDISTTYPE, DistributionType.Length);
                        SaveStateValue(m_SVDISTDT, oWorkOrderGrp);
                        SaveStateValue(m_SVCOSTING, costingMethod);
                        SaveStateValue(m_SVLENGTH, iGroupLength);

                        int bAssetTypes = 0;
                        int bCalcProblem = 0;
                        int bMeasureProblem = 0;

                        // The three checks go to the summary applet as 1 when the check held and 0
                        // otherwise: asset types all equal, units all equal, and at least one
                        // positive measure.
                        if (bMeasureMatch)
                        {
                            bAssetTypes = 1;
                        }

                        if (bUOMMatch)
                        {
                            bCalcProblem = 1;
                        }

                        if (bMeasureConfigYes)
                        {
                            bMeasureProblem = 1;
                        }

                        // The table is passed by ref, so the summary receives whatever
                        // DisplayCostDistribution leaves in it.
                        rslt += oGroupProject.DisplayCostDistribution(ref oWorkOrderGrp, DistributionType.Length, costingMethod, iGroupLength);
                        
                        // The summary answers through ReturnFromGPDistSummary and receives the
                        // table and the three check values as arguments.
                        rslt += CallChildApplet("Welririx.WorkManagement.DistributionSummaryApplet", new EventDelegate(ReturnFromGPDistSummary), oWorkOrderGrp, bAssetTypes, bCalcProblem, bMeasureProblem);

                    }
                }
            }
            else
            {
                rslt += OpenMessageBox("Select rows before Distributing costs.");
            }
            return rslt;
        }

        /// <summary>
        /// Distributes the costs over the selected Work Orders by the area of their assets.
        /// </summary>
        /// <returns></returns>
        public Result DistributeCostWOByAreaRule()
        {
            // Area counterpart of the length rule: measures come from each asset's area field, or
            // from length times width when the width unit equals the length unit. A row whose
            // units differ is flagged Y in gcCalcProbFlag and clears bUOMMatch. Asset types
            // without a case here keep a measure of 0.
            Result rslt = Result.Success;

            GridState grid = (GridState)GetControlValueContaining("gdSearch");
            IWorkOrder oWorkOrder = ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrder", CurrentUser) as IWorkOrder;

            // The distribution type is stored before the selection check, so it is in state even
            // when the rule ends with the no-selection message.
            SaveStateValue(m_SVDISTTYPE, DistributionType.Area);

            //Build and add columns to the datatable here. This datatable will hold the user selections.
            DataTable oWorkOrderGrp = new DataTable("dtWO_Info");
            oWorkOrderGrp.Columns.Add(new DataColumn("gcHistKey", typeof(Int32)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcAssetKey", typeof(Int32)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcAsset", typeof(String)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcMeasure", typeof(double)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcUOM", typeof(String)));
            oWorkOrderGrp.Columns.Add(new DataColumn("gcSummaryCost", typeof(float)));
            // This extra column exists only in the area table; it marks rows where the width and
            // length units disagree.
            oWorkOrderGrp.Columns.Add(new DataColumn("gcCalcProbFlag", typeof(String)));
            oWorkOrderGrp.AcceptChanges();

            DataRow newRow;

            bool bUOMMatch = true;
            bool bMeasureMatch = true;
            bool bMeasureConfigYes = false;
            
            int assettype = 0;
            string unitOfMeasure = "UOM";

            string costingMethod = "";

            int iGroupLength = 0;

            if (grid.SelectedRows.Count > 0)
            {
                iGroupLength = grid.SelectedRows.Count;

                ResourceUsageConfig RUConfig = (ResourceUsageConfig)ServerApplication.ConfigContext.GetConfig("ResourceUsage");

                if (null != RUConfig)
                {
                    SectionConfigElement elmSection = RUConfig.Config.GetSectionGroupProject();
                    if(null != elmSection)
                    {
                        costingMethod = elmSection.CostingMethod.Type;
                        if (costingMethod == null || costingMethod == "")
                        {
                            costingMethod = "No Checks";
                        }
                    }
                }
                
                
                foreach (GridState.GridRow row in grid.SelectedRows)
                {
                    oWorkOrder.WorkOrderNumber = Converter.CastToInt(row.Cells["gcWorkOrderKey"].Value);
                    rslt += oWorkOrder.LoadByKey();

                    newRow = oWorkOrderGrp.NewRow();
                    newRow["gcSummaryCost"] = 0;
                    newRow["gcMeasure"] = 0;
                    
                    if (null != oWorkOrder && rslt.IsSuccess)
                    {
                        if (assettype == 0)
                        {
                            assettype = oWorkOrder.Asset.AssetType.AssetType;
                        }

                        if (oWorkOrder.Asset.AssetType.AssetType.Equals(AssetTypeFactory.NONE_ASSET_ID) == false)
                        {
                            if (oWorkOrder.Asset.AssetType.AssetType.Equals(assettype) == false)
                            {
                                bMeasureMatch = false;
                            }

                            //  Store the UOM and the area of each asset into the datatable.
                            switch (oWorkOrder.Asset.AssetType.AssetType)
                            {
                                case AssetTypeFactory.LANDSCAPE_TYPE_ID:
                                    ILandscape oLandscape = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Landscape", CurrentUser) as ILandscape;
                                    oLandscape.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oLandscape.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oLandscape.AreaSizeUnitOfMeasure;
                                    }

                                    if (unitOfMeasure.Equals(oLandscape.AreaSizeUnitOfMeasure) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oLandscape.AreaSizeUnitOfMeasure;
                                    newRow["gcAsset"] = oLandscape.ID;
                                    newRow["gcAssetKey"] = oLandscape.AssetKey;
                                    // Landscapes, like the appurtenance and park cases, take the
                                    // stored area size directly, in their own area unit.
                                    if (oLandscape.AreaSize > 0)
                                    {
                                        newRow["gcMeasure"] = oLandscape.AreaSize;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }

                                    break;
                                case AssetTypeFactory.STR_APPURTENANCE_TYPE_ID:
                                    IStreetAppurtenance oStrAppurt = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetAppurtenance", CurrentUser) as IStreetAppurtenance;
                                    oStrAppurt.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStrAppurt.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oStrAppurt.AreaSizeUOM;
                                    }

                                    if (unitOfMeasure.Equals(oStrAppurt.AreaSizeUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oStrAppurt.AreaSizeUOM;
                                    newRow["gcAsset"] = oStrAppurt.ID;
                                    newRow["gcAssetKey"] = oStrAppurt.AssetKey;
                                    if (oStrAppurt.AreaSize > 0)
                                    {
                                        newRow["gcMeasure"] = oStrAppurt.AreaSize;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }

                                    break;
                                case AssetTypeFactory.PARK_TYPE_ID:
                                    IPark oPark = ServerApplication.NewComponent("Welririx.AssetManagement.Park.Park", CurrentUser) as IPark;
                                    oPark.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oPark.LoadByKey();
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oPark.AreaSizeUnitOfMeasure;
                                    }

                                    if (unitOfMeasure.Equals(oPark.AreaSizeUnitOfMeasure) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    newRow["gcUOM"] = oPark.AreaSizeUnitOfMeasure;
                                    newRow["gcAsset"] = oPark.ID;
                                    newRow["gcAssetKey"] = oPark.AssetKey;
                                    if (oPark.AreaSize > 0)
                                    {
                                        newRow["gcMeasure"] = oPark.AreaSize;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }


                                    break;
                                case AssetTypeFactory.BRIDGE_TYPE_ID:
                                    IBridge oBridge = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Bridge", CurrentUser) as IBridge;
                                    oBridge.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oBridge.LoadByKey();

                                    // Bridge area is length times deck width, computed only when
                                    // both share a unit. A length of 100 and a width of 20 in the
                                    // same unit give 2000; either value at 0 or less gives 0.
                                    if (oBridge.DeckWidthUOM.Equals(oBridge.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oBridge.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oBridge.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        newRow["gcUOM"] = oBridge.LengthUOM;
                                        newRow["gcAsset"] = oBridge.ID;
                                        newRow["gcAssetKey"] = oBridge.AssetKey;
                                        if (oBridge.Length > 0 && oBridge.DeckWidth > 0)
                                        {
                                            newRow["gcMeasure"] = oBridge.Length * oBridge.DeckWidth;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        // With mismatched units the row keeps a measure of 0, gets
                                        // the problem flag, and the whole set is reported as
                                        // having mismatched units.
                                        newRow["gcCalcProbFlag"] = "Y";
                                        bUOMMatch = false;
                                    }
                                    break;
                                case AssetTypeFactory.ST_SEGMENT_TYPE_ID:
                                    IStreetSegment oStrSegment = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetSegment", CurrentUser) as IStreetSegment;
                                    oStrSegment.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStrSegment.LoadByKey();
                                    newRow["gcUOM"] = oStrSegment.LengthUOM;
                                    newRow["gcAsset"] = oStrSegment.ID;
                                    newRow["gcAssetKey"] = oStrSegment.AssetKey;
                                    // Street segments use length times surface width under the
                                    // same equal-unit rule.
                                    if (oStrSegment.SurfaceWidthUOM.Equals(oStrSegment.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oStrSegment.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oStrSegment.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }
                                        if (oStrSegment.Length > 0 && oStrSegment.SurfaceWidth > 0)
                                        {
                                            newRow["gcMeasure"] = oStrSegment.Length * oStrSegment.SurfaceWidth;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        newRow["gcCalcProbFlag"] = "Y";
                                        bUOMMatch = false;
                                    }
                                    break;
                                case AssetTypeFactory.SEWER_MISC_TYPE_ID:
                                    ISewerMiscellaneous oSewerMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMiscellaneous", CurrentUser) as ISewerMiscellaneous;
                                    oSewerMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSewerMisc.LoadByKey();
                                    newRow["gcUOM"] = oSewerMisc.LengthUOM;
                                    newRow["gcAsset"] = oSewerMisc.ID;
                                    newRow["gcAssetKey"] = oSewerMisc.AssetKey;
                                    // The miscellaneous asset cases multiply length by width under
                                    // the same equal-unit rule.
                                    if (oSewerMisc.WidthUOM.Equals(oSewerMisc.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oSewerMisc.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oSewerMisc.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oSewerMisc.Length > 0 && oSewerMisc.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oSewerMisc.Length * oSewerMisc.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }

                                    }
                                    else
                                    {
                                        newRow["gcCalcProbFlag"] = "Y";
                                        bUOMMatch = false;
                                    }
                                    break;
                                case AssetTypeFactory.WATER_MISC_TYPE_ID:
                                    IWaterMiscellaneous oWaterMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMiscellaneous", CurrentUser) as IWaterMiscellaneous;
                                    oWaterMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oWaterMisc.LoadByKey();
                                    newRow["gcUOM"] = oWaterMisc.LengthUOM;
                                    newRow["gcAsset"] = oWaterMisc.ID;
                                    newRow["gcAssetKey"] = oWaterMisc.AssetKey;
                                    if (oWaterMisc.WidthUOM.Equals(oWaterMisc.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oWaterMisc.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oWaterMisc.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oWaterMisc.Length > 0 && oWaterMisc.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oWaterMisc.Length * oWaterMisc.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        newRow["gcCalcProbFlag"] = "Y";
                                        bUOMMatch = false;
                                    }
                                    break;
                                case AssetTypeFactory.STORM_MISC_TYPE_ID:
                                    IStormMiscellaneous oStormMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMiscellaneous", CurrentUser) as IStormMiscellaneous;
                                    oStormMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oStormMisc.LoadByKey();
                                    newRow["gcUOM"] = oStormMisc.LengthUOM;
                                    newRow["gcAsset"] = oStormMisc.ID;
                                    newRow["gcAssetKey"] = oStormMisc.AssetKey;
                                    if (oStormMisc.WidthUOM.Equals(oStormMisc.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oStormMisc.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oStormMisc.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oStormMisc.Length > 0 && oStormMisc.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oStormMisc.Length * oStormMisc.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        bUOMMatch = false;
                                        newRow["gcCalcProbFlag"] = "Y";
                                    }
                                    break;

                                case AssetTypeFactory.PLANT_TYPE_ID:
                                    IPlantMiscellaneous oPlantMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Plant.PlantMiscellaneous", CurrentUser) as IPlantMiscellaneous;
                                    oPlantMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oPlantMisc.LoadByKey();
                                    newRow["gcUOM"] = oPlantMisc.LengthUOM;
                                    newRow["gcAsset"] = oPlantMisc.ID;
                                    newRow["gcAssetKey"] = oPlantMisc.AssetKey;
                                    if (oPlantMisc.WidthUOM.Equals(oPlantMisc.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oPlantMisc.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oPlantMisc.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oPlantMisc.Length > 0 && oPlantMisc.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oPlantMisc.Length * oPlantMisc.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        bUOMMatch = false;
                                        newRow["gcCalcProbFlag"] = "Y";
                                    }
                                    break;
                                case AssetTypeFactory.INDWASTE_MISC_TYPE_ID:
                                    IIndWasteMiscellaneous oIndWasteMisc = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteMiscellaneous", CurrentUser) as IIndWasteMiscellaneous;
                                    oIndWasteMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oIndWasteMisc.LoadByKey();
                                    newRow["gcUOM"] = oIndWasteMisc.LengthUOM;
                                    newRow["gcAsset"] = oIndWasteMisc.ID;
                                    newRow["gcAssetKey"] = oIndWasteMisc.AssetKey;
                                    if (oIndWasteMisc.WidthUOM.Equals(oIndWasteMisc.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oIndWasteMisc.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oIndWasteMisc.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oIndWasteMisc.Length > 0 && oIndWasteMisc.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oIndWasteMisc.Length * oIndWasteMisc.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        bUOMMatch = false;
                                        newRow["gcCalcProbFlag"] = "Y";
                                    }
                                    break;
                                case AssetTypeFactory.RR_APPURTENANCE_TYPE_ID:
                                    IRailAppurtenance oRailApp = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailAppurtenance", CurrentUser) as IRailAppurtenance;
                                    oRailApp.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRailApp.LoadByKey();
                                    newRow["gcUOM"] = oRailApp.LengthUOM;
                                    newRow["gcAsset"] = oRailApp.ID;
                                    newRow["gcAssetKey"] = oRailApp.AssetKey;
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oRailApp.AreaSizeUOM;
                                    }

                                    if (unitOfMeasure.Equals(oRailApp.AreaSizeUOM) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    if (oRailApp.AreaSize > 0)
                                    {
                                        newRow["gcMeasure"] = oRailApp.AreaSize;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.SIDEWALK_TYPE_ID:
                                    ISidewalk oSidewalk = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Sidewalk", CurrentUser) as ISidewalk;
                                    oSidewalk.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oSidewalk.LoadByKey();
                                    newRow["gcUOM"] = oSidewalk.LengthUOM;
                                    newRow["gcAsset"] = oSidewalk.ID;
                                    newRow["gcAssetKey"] = oSidewalk.AssetKey;
                                    if (oSidewalk.WidthUOM.Equals(oSidewalk.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oSidewalk.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oSidewalk.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oSidewalk.Length > 0 && oSidewalk.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oSidewalk.Length * oSidewalk.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        bUOMMatch = false;
                                        newRow["gcCalcProbFlag"] = "Y";
                                    }
                                    break;
                                case 86:
                                    IComplex oComplex = ServerApplication.NewComponent("Welririx.AssetManagement.UsageArea.Complex", CurrentUser) as IComplex;
                                    oComplex.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oComplex.LoadByKey();
                                    newRow["gcUOM"] = oComplex.AreaSizeUnitOfMeasure;
                                    newRow["gcAsset"] = oComplex.ID;
                                    newRow["gcAssetKey"] = oComplex.AssetKey;
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oComplex.AreaSizeUnitOfMeasure;
                                    }

                                    if (unitOfMeasure.Equals(oComplex.AreaSizeUnitOfMeasure) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    if (oComplex.AreaSize > 0)
                                    {
                                        newRow["gcMeasure"] = oComplex.AreaSize;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.RES_MISC_TYPE_ID:
                                    IReservoirMiscellaneous oResMisc = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirMiscellaneous", CurrentUser) as IReservoirMiscellaneous;
                                    oResMisc.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oResMisc.LoadByKey();
                                    newRow["gcUOM"] = oResMisc.LengthUOM;
                                    newRow["gcAsset"] = oResMisc.ID;
                                    newRow["gcAssetKey"] = oResMisc.AssetKey;
                                    if (oResMisc.WidthUOM.Equals(oResMisc.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oResMisc.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oResMisc.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oResMisc.Length > 0 && oResMisc.Width > 0)
                                        {
                                            newRow["gcMeasure"] = oResMisc.Length * oResMisc.Width;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        bUOMMatch = false;
                                        newRow["gcCalcProbFlag"] = "Y";
                                    }
                                    break;
                                case 109:
                                    IUsageArea oUsageArea = ServerApplication.NewComponent("Welririx.AssetManagement.UsageArea.UsageArea", CurrentUser) as IUsageArea;
                                    oUsageArea.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oUsageArea.LoadByKey();
                                    newRow["gcUOM"] = oUsageArea.AreaSizeUnitOfMeasure;
                                    newRow["gcAsset"] = oUsageArea.ID;
                                    newRow["gcAssetKey"] = oUsageArea.AssetKey;
                                    if (unitOfMeasure.Equals("UOM"))
                                    {
                                        unitOfMeasure = oUsageArea.AreaSizeUnitOfMeasure;
                                    }

                                    if (unitOfMeasure.Equals(oUsageArea.AreaSizeUnitOfMeasure) == false)
                                    {
                                        bUOMMatch = false;
                                    }

                                    if (oUsageArea.AreaSize > 0)
                                    {
                                        newRow["gcMeasure"] = oUsageArea.AreaSize;
                                        bMeasureConfigYes = true;
                                    }
                                    else
                                    {
                                        newRow["gcMeasure"] = 0;
                                    }
                                    break;
                                case AssetTypeFactory.RAILBRIDGE_TYPE_ID:
                                    IRailBridge oRBridge = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailBridge ", CurrentUser) as IRailBridge;
                                    oRBridge.AssetKey = oWorkOrder.Asset.AssetKey;
                                    oRBridge.LoadByKey();
                                    newRow["gcUOM"] = oRBridge.LengthUOM;
                                    newRow["gcAsset"] = oRBridge.ID;
                                    newRow["gcAssetKey"] = oRBridge.AssetKey;
                                    if (oRBridge.DeckWidthUOM.Equals(oRBridge.LengthUOM))
                                    {
                                        if (unitOfMeasure.Equals("UOM"))
                                        {
                                            unitOfMeasure = oRBridge.LengthUOM;
                                        }

                                        if (unitOfMeasure.Equals(oRBridge.LengthUOM) == false)
                                        {
                                            bUOMMatch = false;
                                        }

                                        if (oRBridge.Length > 0 && oRBridge.DeckWidth > 0)
                                        {
                                            newRow["gcMeasure"] = oRBridge.Length * oRBridge.DeckWidth;
                                            bMeasureConfigYes = true;
                                        }
                                        else
                                        {
                                            newRow["gcMeasure"] = 0;
                                        }
                                    }
                                    else
                                    {
                                        bUOMMatch = false;
                                        newRow["gcCalcProbFlag"] = "Y";
                                    }
                                    break;
                            }

                        }
                    }

                    //  Set the Work Order number to the history key.
                    newRow["gcHistKey"] = Converter.CastToInt(row.Cells["gcWorkOrderKey"].Value);
                    oWorkOrderGrp.Rows.Add(newRow);
                }

                //  Fire off the Dist thingy.
                if (rslt.IsSuccess)
                {
                    IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);

                    if (null != oGroupProject)
                    {
                        SaveStateValue(m_SVDISTTYPE, DistributionType.Area);
                        SaveStateValue(m_SVDISTDT, oWorkOrderGrp);
                        SaveStateValue(m_SVCOSTING, costingMethod);
                        SaveStateValue(m_SVLENGTH, iGroupLength);

                        // Here the display call comes before the check values are computed;
                        // neither step changes the other's inputs.
                        rslt += oGroupProject.DisplayCostDistribution(ref oWorkOrderGrp, DistributionType.Area, costingMethod, iGroupLength);

                        int bAssetTypes = 0;
                        int bCalcProblem = 0;
                        int bMeasureProblem = 0;

                        if (bMeasureMatch)
                        {
                            bAssetTypes = 1;
                        }

                        if (bUOMMatch)
                        {
                            bCalcProblem = 1;
                        }

                        if (bMeasureConfigYes)
                        {
                            bMeasureProblem = 1;
                        }

                        // Opens the same summary applet as the length rule, this time with the
                        // area table.
                        rslt += CallChildApplet("Welririx.WorkManagement.DistributionSummaryApplet", new EventDelegate(ReturnFromGPDistSummary), oWorkOrderGrp, bAssetTypes, bCalcProblem, bMeasureProblem);
                    }
                }
            }
            else
            {
                rslt += OpenMessageBox("Select rows before Distributing costs.");
            }

            return rslt;
        }
        /// <summary>
        /// Confirms the distribution
        /// </summary>
        /// <param name="p_parameters"></param>
        /// <returns></returns>
        public Result ReturnFromGPDistSummary(params object[] p_parameters)
        {
            // Runs the stored distribution once the user confirms, either from the summary applet
            // or from the Yes/No box of the count rule.
            Result rslt = Result.Success;
            string sParm = NullDefault.StringDefault;
            // All four values come from the state saved by whichever distribution rule ran; this
            // callback has no other source for the table or the type.
            DistributionType iDT = (DistributionType)GetStateValue(m_SVDISTTYPE);
            DataTable oDT = (DataTable)GetStateValue(m_SVDISTDT);
            string sCosting = (string)GetStateValue(m_SVCOSTING);
            int iLength = (int)GetStateValue(m_SVLENGTH);

            // p_parameters[0] is the answer. A null answer keeps the default, and nothing is
            // distributed.
            if(p_parameters[0] != null)
            {
                sParm = Converter.CastToString(p_parameters[0]);
            }

            if (sParm != NullDefault.StringDefault && oDT != null)
            {
                // COMMIT and Yes are the two answers that start the distribution; any other answer
                // returns Success with no change.
                if (sParm.Equals("COMMIT") || sParm.Equals("Yes"))
                {
                    IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);

                    // DistributeCosts receives the table, the type, the costing method and the
                    // selected row count exactly as the rule saved them.
                    rslt += oGroupProject.DistributeCosts(oDT, iDT, sCosting, iLength);

                    if (rslt.IsSuccess)
                    {
                        //Refresh the parent
                        VisualDelegate oCostCompare = FindChild("Welririx.WorkManagement.GroupProjectCostsApplet");
                        if (null != oCostCompare)
                        {
                            // If the costs child applet is open, it is asked to reload so the new
                            // figures appear.
                            rslt = CallChildApplet(oCostCompare, "LoadPrimaryKey");
                        }
                        if (rslt.IsSuccess)
                        {
                            string sTitle = " Usage distributed to selected work order successfully";
                            // The title is replaced by the localized text when that text is found.
                            // If the lookup fails, a second message about the missing string is
                            // shown before the title itself.
                            rslt = LoadLocalString(ref sTitle, "UsageDistributedSuccessfully");
                            if (!rslt.IsSuccess || rslt.IsNoDataFound)
                            {
                                string s = "International String Not Found (56)";
                                rslt = LoadLocalString(ref s, "StringNotFound", sTitle);
                                OpenMessageBox(s);
                            }

                            OpenMessageBox(sTitle);
                        }
                    }
                }

            }

            return rslt;
        }

        #region XML methods

        private Result LoadXMLDomFromFile(string FileName, ref XmlDocument OutDoc)
        {
            // Loads an XML file at a path mapped from the site and returns the document through
            // OutDoc. A missing file, a file that cannot be opened and content that cannot be
            // parsed each give an error Result with its own code and the path in the message.
            Result rslt = Result.Success;

            // Clear out any dirty object that the caller might pass in.
            OutDoc = null;

            // Page.Server.MapPath turns the virtual name into a physical path before the existence
            // check.
            string FilePath = Page.Server.MapPath(FileName);
            // Check existence of file.
            if (File.Exists(FilePath))
            {
                // File exist, exam file.
                try
                {
                    System.IO.FileStream oIO = null;

                    // Open the file with read privilege and let other apps keep reading and writing it.
                    oIO = new FileStream(FilePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    try
                    {
                        OutDoc = new XmlDocument();
                        // A null XmlResolver stops the document from fetching external resources,
                        // such as DTDs or external entities, while loading.
                        OutDoc.XmlResolver = null;
                        OutDoc.Load(oIO);
                    }
                    catch (XmlException ex)
                    {
                        // After a parse failure, OutDoc still holds the XmlDocument created above,
                        // so callers have to check rslt and not OutDoc alone.
                        rslt = new Result(46000, ResultSeverity.ERROR, "Menu configuration error: Failed to parse xml from " + FilePath + " ." + ex.Message, ex);
                    }

                    // Make sure to close it.
                    oIO.Close();
                }
                catch (Exception ex)
                {
                    // We cannot open file to read, maybe the file is being generated now.
                    rslt = new Result(46001, ResultSeverity.ERROR, "Menu configuration error: Failed to open " + FilePath + " ." + ex.Message, ex);
                }
            }
            else
            {
                // File not found.
                rslt = new Result(46002, ResultSeverity.ERROR, "Menu configuration error: File " + FilePath + " not found.");
            }

            return rslt;
        }
        #endregion
        public Result DeleteWORule()
        {
            Result rslt = Result.Success;
            
            GridState gridSearch = (GridState)GetControlValueContaining("gdSearch");
            // Deletion needs at least one selected row. The confirmation applet receives the
            // selected count and answers through AfterConfirmDeleteWorkOrders.
            if (gridSearch.SelectedRows.Count > 0)
            {
                rslt += CallChildApplet("Welririx.WorkManagement.GroupProjectWorkOrderDeleteConfirmApplet", new EventDelegate(this.AfterConfirmDeleteWorkOrders), gridSearch.SelectedRows.Count);
            }
            else
            {
                rslt += OpenMessageBox("Select rows before choosing Delete.");
            }

            return rslt;
        }

        public Result AfterConfirmDeleteWorkOrders(params object[] retVal)
        {
            Result rslt = Result.Success;

            GridState gridSearch = (GridState)GetControlValueContaining("gdSearch");
            // Only the exact answer Confirmed deletes anything; with any other answer the grid is
            // not refreshed either.
            if (retVal.Length > 0 && (string)retVal[0] == "Confirmed")
            {
                IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);

                foreach (GridState.GridRow oRow in gridSearch.SelectedRows)
                {
                    // A direct unboxing cast, unlike the Converter calls elsewhere, so the cell
                    // must hold a boxed int.
                    int iWorkOrderID = (int)oRow.Cells["gcWorkOrderKey"].Value;

                    IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    oWorkOrder.WorkOrderNumber = iWorkOrderID;

                    // Once rslt is no longer a success, later rows are skipped.
                    if (rslt.IsSuccess)
                    {
                        rslt = oWorkOrder.LoadByKey();
                        if (rslt.IsSuccess && rslt.IsNoDataFound == false)
                        {
                            if (rslt.IsSuccess)
                            {
                                rslt += oWorkOrder.DeleteWorkOrder();
                            }

                            if (rslt.IsSuccess)
                            {
                                // The deleted order is dropped from the project's collection in
                                // memory only after DeleteWorkOrder succeeded.
                                oGroupProject.WorkOrders.Remove(oWorkOrder); // fk_WOSET.
                            }
                            else
                            {
                                // rslt is replaced by the Result of the message box call, so
                                // whether later rows are processed depends on that value.
                                rslt = OpenMessageBox("Could not delete Work Order #" + oWorkOrder.WorkOrderNumber);
                            }
                        }
                    }
                }
                // The grid is redrawn after all rows, whatever happened to each one.
                rslt += gridSearch.Refresh(true);
            }
            return rslt;
        }
        #endregion

        #region Status Popups

        /// <summary>
        /// Pops up an applet to add Work Orders to the Group Project.
        /// </summary>
        /// <returns></returns>
        public Result OpenWorkOrdersPopup()
        {
            Result rslt = Result.Success;

            object[] passInfo = new object[] { true };

            // The source ID is written straight into the session under a key made from this
            // instance's ID plus _SOURCE, a different store from the SessionSource state key that
            // the other popups use.
            VContext.Session[SessionPopupSource] = VContext.SourceID;

            rslt = CallChildApplet("Welririx.WorkManagement.GroupProjectAddWorkOrdersApplet", new EventDelegate(this.ReturnFromAddWorkOrdersPopup), passInfo);

            return rslt;
        }

        /// <summary>
        /// Returns from the add Work Orders popup.
        /// </summary>
        /// <returns></returns>
        public Result ReturnFromAddWorkOrdersPopup(params object[] val)
        {
            Result rslt = Result.Success;
            return rslt;
        }

        /// <summary>
        /// HandOffComponents comes from the Map.
        /// </summary>
        /// <param name="components"></param>
        /// <returns></returns>
        public Result PopulateSearchGridFromMap(ComponentList components)
        {
            Result rslt = Result.Success;
            // Works on the search grid's collection, the one registered under the literal
            // WorkOrders.
            IWorkOrderCollection oWorkOrders = (IWorkOrderCollection)CompList.GetByID("WorkOrders");
            if (null != oWorkOrders)
            {
                //  First, get rid of existing Work Orders
                rslt += oWorkOrders.Clear();

                //  Load in new ones.
                if (rslt.IsSuccess)
                {

                    // Each handed-off component's PrimaryKey is taken as a work order number, and
                    // that order is loaded and added if found. After any failed load, later
                    // components are no longer added.
                    foreach (DictionaryEntry item in components)
                    {
                        IWorkOrder oWorkOrder = ServerApplication.NewComponent("Welririx.WorkManagement.WorkOrder", CurrentUser) as IWorkOrder;
                        if (null != oWorkOrder)
                        {
                            oWorkOrder.WorkOrderNumber = Converter.CastToInt(((IComponent)item.Value).PrimaryKey);
                            rslt += oWorkOrder.LoadByKey();
                            if (rslt.IsSuccess && rslt.IsNoDataFound == false)
                            {
                                rslt += oWorkOrders.Add(oWorkOrder);
                            }
                        }
                    }
                }

                //  Only if we know something is in there... do updates.
                if (rslt.IsSuccess && oWorkOrders.Count > 0)
                {
                    // Grid states are updated only when at least one order ended up in the
                    // collection.
                    UpdateGridStates();
                }
            }
            return rslt;
        }

        /// <summary>
        /// Replace gdSearch with Work orders info.
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Swap_WorkOrders(params object[] keys)
        {
            Result rslt = Result.Success;

            // keys[0] names the tab to fill, which receives the work order user control.
            rslt = base.FillTab(base.VContext.SourceID, (string)keys[0], base.PagePath + "/GroupProject/GroupProjectViewer_WorkOrders.ascx");

            return rslt;
        }

        public Result Swap_Comments(params object[] keys)
        {
            Result rslt = Result.Success;

            rslt = base.FillTab(base.VContext.SourceID, (string)keys[0], base.PagePath + "/GroupProject/GroupProjectViewer_Comments.ascx");

            return rslt;
        }

        /// <summary>
        /// Replace gdSearch with Usage info.
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Swap_Usage(params object[] keys)
        {
            Result rslt = Result.Success;

            // The fill command is queued and its child controls preloaded, so the uccCostsGrid
            // container exists when FindControl looks for it below.
            CmdFillTab FillCmd = new CmdFillTab(base.VContext.SourceID, (string)keys[0], base.PagePath + "/GroupProject/GroupProjectCostsTab.ascx", false, "");
            rslt = base.Page.AddCommand(FillCmd);
            if (rslt.IsSuccess)
            {
                rslt = FillCmd.PreloadChildControls();
            }

            UserControlContainer gpusagegrid = (UserControlContainer)this.FindControl("uccCostsGrid");
            IGroupProject oGroupProject = (IGroupProject)this.CompList.GetByID("GroupProject");
            if (oGroupProject != null)
            {
                // The costs child applet is placed inside that container and given the loaded
                // group project.
                rslt += AddChildAppletEx(null, "Welririx.WorkManagement.GroupProjectCostsApplet", gpusagegrid.ClientID, null, new object[] { oGroupProject });
            }
            return rslt;
        }

        protected string SessionPopupSource
        {
            get
            {
                // The key includes this applet's instance ID, so each open viewer keeps its own
                // popup source in the shared session.
                return VContext.InstanceId + "_SOURCE";

            }
        }

        public Result Swap_Schedules(params object[] keys)
        {
            Result rslt = Result.Success;

            rslt = base.FillTab(base.VContext.SourceID, (string)keys[0], base.PagePath + "/GroupProject/GroupProjectViewer_Schedules.ascx");

            return rslt;
        }

        private Result LoadSchedulesGrids()
        {
            Result rslt = Result.Success;

            // Each schedule collection is filtered by the project key and loaded in this order:
            // employee, fleet equipment, plant equipment, vehicle. Once one load fails, the rest
            // are skipped. Without a group project nothing is loaded and Success is returned.
            IGroupProject oGroupProject = (IGroupProject)this.CompList.GetByID(Info.Bind_GroupProject);
            if (oGroupProject != null)
            {
                IEmployeeScheduleCollection oEmpSchedule = (IEmployeeScheduleCollection)this.CompList.GetByID(m_EmpSchedule);
                if(null != oEmpSchedule)
                {
                    oEmpSchedule.GroupProject = oGroupProject.GroupProjectKey;
                    rslt += oEmpSchedule.Load();
                }
                if(rslt.IsSuccess)
                {
                    IFleetEquipmentScheduleCollection oFeqSchedule = (IFleetEquipmentScheduleCollection)this.CompList.GetByID(m_FeqSchedule);
                    if(null != oFeqSchedule)
                    {
                        oFeqSchedule.GroupProject = oGroupProject.GroupProjectKey;
                        rslt += oFeqSchedule.Load();
                    }
                }
                if(rslt.IsSuccess)
                {
                    IPlantEquipmentScheduleCollection oPeqSchedule = (IPlantEquipmentScheduleCollection)this.CompList.GetByID(m_PeqSchedule);
                    if(null != oPeqSchedule)
                    {
                        oPeqSchedule.GroupProject = oGroupProject.GroupProjectKey;
                        rslt += oPeqSchedule.Load();
                    }
                }
                if(rslt.IsSuccess)
                {
                    IVehicleScheduleCollection oVehSchedule = (IVehicleScheduleCollection)this.CompList.GetByID(m_VehSchedule);
                    if (null != oVehSchedule)
                    {
                        oVehSchedule.GroupProject = oGroupProject.GroupProjectKey;
                        rslt += oVehSchedule.Load();
                    }
                }
            }
            return rslt;
        }

        public Result OnAddSchedules()
        {
            Result rslt = Result.Success;

            IGroupProject oGroupProject = (IGroupProject)this.CompList.GetByID(Info.Bind_GroupProject);

            if (oGroupProject != null)
            {
                // The scheduling applet receives the project key and reports back through
                // OnScheduledResourcesClosed. Without a group project no applet is opened.
                CallChildApplet("Welririx.ResourcesManager.Scheduling.ScheduleGroupProjectApplet"
                    , new EventDelegate(this.OnScheduledResourcesClosed), oGroupProject.GroupProjectKey);
            }

            return rslt;
        }

        public Result OnScheduledResourcesClosed(params object[] keys)
        {
            Result rslt = Result.Success;

            // Reloads all four schedule collections and then updates the grid states so the grids
            // show the new rows.
            rslt = LoadSchedulesGrids();

            base.UpdateGridStates();

            return rslt;
        }

        private Result LoadResourceUsage()
        {
            Result rslt = Result.Success;
            IGroupProject oGroupProject = (IGroupProject)this.CompList.GetByID(Info.Bind_GroupProject);

            if (rslt.IsSuccess)
            {
                // The costs child applet is reloaded only when it is already open; otherwise
                // nothing happens and Success is returned.
                VisualDelegate oCostCompare = FindChild("Welririx.WorkManagement.GroupProjectCostsApplet");
                if (null != oCostCompare)
                {
                    rslt = CallChildApplet(oCostCompare, "LoadPrimaryKey", oGroupProject.GroupProjectKey);
                }
            }

            return rslt;

        }

        #endregion
        #region Update Bulk WOs

        /// <summary>
        /// Fill up a component collection with the Work Order selections so the popup can do its job.
        /// </summary>
        public Result UpdateBulkWorkOrders()
        {
            // Collects the selected orders into a new collection for the bulk completion popup.
            // The whole batch is refused if any order's milestone requires an asset and the order
            // has none. The numbers of the rejected orders are appended, one per line, to the
            // localized AssetRequired text.
            Result rslt = Result.Success;

            GridState gridSearch = (GridState)GetControlValueContaining("gdSearch");
            if (null != gridSearch)
            {
                if (gridSearch.SelectedRows.Count > 0)
                {
                    IWorkOrderCollection oWorkOrders = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                    //  Check Status Completion for Assets...
                    bool AssetRequired = false;
                    bool bBadSelection = false;

                    string strBadSelection = "AssetRequired";
                    // The resource ID doubles as the default text; LoadLocalString overwrites
                    // strBadSelection when the localized string is found.
                    rslt += LoadLocalString(ref strBadSelection, strBadSelection);
                    foreach (GridState.GridRow eachRow in gridSearch.SelectedRows)
                    {
                        IWorkOrder oWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                        oWorkOrder.WorkOrderNumber = Converter.CastToInt(eachRow.Cells["gcWorkOrderKey"].Value);
                        rslt += oWorkOrder.LoadByKey();

                        // AssetRequired is set again for every row, because
                        // ActivityCheckConstraint assigns its out parameter on each call.
                        rslt += ActivityCheckConstraint(oWorkOrder.Milestone, out AssetRequired);

                        // An order passes when no asset is required, or when an asset is required
                        // and its asset key is above 1. Others are listed, so orders 101 and 205
                        // give the base text followed by one line for each number.
                        if ((AssetRequired && oWorkOrder.Asset.AssetKey > 1) || !AssetRequired) 
                        {
                            oWorkOrders.Add(oWorkOrder);
                        } else 
                        {
                            strBadSelection += "\n " + oWorkOrder.WorkOrderNumber;
                            bBadSelection = true;
                        }

                    }
                    if (bBadSelection)
                    {
                        // Any rejected order blocks the popup entirely; only the message is shown.
                        rslt += OpenMessageBox(strBadSelection);
                    }
                    else if (oWorkOrders.Count > 0)
                    {
                        string title = LoadLocalString("BulkWOUpdate");
                        // The popup receives the collection and a localized title, and it answers
                        // through BackFromWOUpdatePopup.
                        rslt = CallChildApplet("Welririx.WorkManagement.WOCompletionPopupApplet", new EventDelegate(this.BackFromWOUpdatePopup), oWorkOrders, title); 
                    }
                }
                else
                {
                    string msg = "SelectWorkOrders";
                    LoadLocalString(ref msg, msg);
                    OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Ok); 

                }
            }
            return rslt;
        }

        /// <summary>
        /// When we get back from update assets, we have to refresh the Work Order grid.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result BackFromWOUpdatePopup(params object[] val)
        {
            Result rslt = Result.Success;

            // Only an int first value is treated as the number of updated orders for the message;
            // the grid is reloaded in every case.
            if (null != val && val.Length > 0 && val[0] is int)
            {
                // Int is all we want back.
                int iUpdateCount = Converter.CastToInt(val[0]);

                string strWORUpdated = "NumWorkOrderUpdated";
                // The count is passed as text to fill in the localized NumWorkOrderUpdated
                // message.
                rslt += LoadLocalString(ref strWORUpdated, strWORUpdated, iUpdateCount.ToString());

                rslt += OpenMessageBox(strWORUpdated, CmdShowMessageBox.MessageBoxType.Ok);
            }

            rslt += RefreshMainGrid();

            return rslt;
        }

        /// <summary>
        /// Reports whether completing an order on this milestone requires an asset. The milestone's
        /// workflow item named Asset must exist and have the create option
        /// CreateAssetRequiredforCompletion. A missing row or a failed load leaves the out value
        /// false.
        /// </summary>
        public Result ActivityCheckConstraint(IMilestone oMS, out bool bAssetRequired)
        {
            Result rslt = Result.Success;
            bAssetRequired = false;

            IActivityWorkFlow oAWF = (IActivityWorkFlow)NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
            oAWF.Milestone = oMS.MilestoneKey;
            oAWF.WorkFlowItem = "Asset";

            rslt += oAWF.LoadByKey();
            if (rslt.IsSuccess == true && rslt.IsNoDataFound == false && oAWF.CreateOption == "CreateAssetRequiredforCompletion")
            {
                bAssetRequired = true;
            }

            return rslt;
        }


        /// <summary>
        /// Pops up an applet to select a Work Order status.
        /// </summary>
        /// <returns></returns>
        public Result WorkOrderStatusPopup()
        {
            Result rslt = Result.Success;

            // The chosen status key arrives in ReturnFromStatusPopup.
            CallChildApplet("Welririx.WorkManagement.WorkOrderStatusApplet", new EventDelegate(ReturnFromStatusPopup));

            return rslt;
        }

        /// <summary>
        /// When we rturn from status, refresh the ebWorkOrderStatus value.
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result ReturnFromStatusPopup(params object[] keys)
        {
            Result rslt = Result.Success;

            // Only an int key is handled. The status is loaded by that key and its name is placed
            // in the status box; the grid is not reloaded.
            if (null != keys && keys.Length > 0 && keys[0] is int)
            {
                IWorkOrderStatus oWOS = (IWorkOrderStatus)NewComponent("Welririx.WorkManagement.WorkOrderStatus");

                if (null != oWOS)
                {
                    oWOS.WorkOrderStatusKey = Converter.CastToInt(keys[0]);
                    oWOS.LoadByKey();

                    //Set the control value
                    SetControlValueContaining("ebWorkOrderStatus", oWOS.Name);
                }
            }

            return rslt;
        }

        /// <summary>
        /// Get the status selection and update status.
        /// </summary>
        /// <returns></returns>
        public Result OnReloadWorkOrders()
        {
            Result rslt = Result.Success;

            // The text in the box is the status name, not a key.
            string sStatus = GetControlValueContaining("ebWorkOrderStatus").ToString();

            // There was no value proably because there's no selected status.
            if (sStatus.Trim() == "")
            {
                Preferences["WorkOrderStatus"] = sStatus;
                rslt += LoadWorkOrders(sStatus, false);
            }
            else
            {
                //  Load up selected status and the use it in loadwork orders.
                IWorkOrderStatus oWorkOrderStatus = (IWorkOrderStatus)NewComponent("Welririx.WorkManagement.WorkOrderStatus");

                if (null != oWorkOrderStatus)
                {
                    oWorkOrderStatus.Name = sStatus;
                    // A typed name must match a stored status. An unknown name shows a validation
                    // message on the box and leaves both the preference and the grid as they were.
                    rslt = oWorkOrderStatus.LoadByID();

                    if (rslt.IsSuccess && rslt.IsNoDataFound == false)
                    {
                        //Save the user's last entry.
                        Preferences["WorkOrderStatus"] = sStatus;
                        rslt += LoadWorkOrders(sStatus, false);
                    }
                    else
                    {
                        string sError = "InvalidStatus";
                        LoadLocalString(ref sError, sError);
                        SetValidationMessage(GetDecoratedName("ebWorkOrderStatus"), sError);
                    }
                }
            }

            return rslt;
        }

        /// <summary>
        /// Load up the Group Project's Work Orders, filtered by the selected status.
        /// </summary>
        /// <param name="Status">Work Order Status</param>
        /// <param name="addAfterPageEvent"></param>
        /// <returns></returns>
        private Result LoadWorkOrders(string Status, bool addAfterPageEvent)
        {
            Result rslt = Result.Success;

            // Both the search collection and the project must exist; otherwise nothing is loaded
            // and Success is returned.
            IWorkOrderCollection oWorkOrders = (IWorkOrderCollection)CompList.GetByID("WorkOrders");
            IGroupProject oGroupProject = (IGroupProject)CompList.GetByID(Info.Bind_GroupProject);
            if (null != oWorkOrders && null != oGroupProject)
            {
                //  Special case!
                if ("" == Status)
                {
                    oWorkOrders.GroupProject = oGroupProject.GroupProjectKey;

                    rslt = oWorkOrders.Load();
                }
                else
                {
                    IWorkOrderStatus oSelectedStatus = (IWorkOrderStatus)NewComponent("Welririx.WorkManagement.WorkOrderStatus");
                    if (null != oSelectedStatus)
                    {
                        oSelectedStatus.Name = Status;
                        // A status name that no longer loads falls back to all of the project's
                        // orders rather than an empty grid.
                        rslt = oSelectedStatus.LoadByID();

                        //  This shouldn't happen, but just incase!
                        if (rslt.IsSuccess && rslt.IsNoDataFound == false)
                        {
                            rslt = LoadFilteredWorkOrders(oSelectedStatus, oWorkOrders, oGroupProject.GroupProjectKey);
                        }
                        else
                        {
                            oWorkOrders.GroupProject = oGroupProject.GroupProjectKey;
                            rslt = oWorkOrders.Load();
                        }
                    }
                }

                //  Add the paging event.
                if (addAfterPageEvent)
                {
                    // Each subscription adds one more handler; InitView is the only caller that
                    // passes true.
                    oWorkOrders.AfterPage += new EventHandler<PagerEventArgs>(WorkOrders_AfterPage);
                }

                // The asset IDs of the orders loaded now are replaced by their formatted form;
                // pages fetched later are handled by WorkOrders_AfterPage.
                foreach (IWorkOrder oWorkOrder in oWorkOrders.List)
                {
                    oWorkOrder.Asset.ID = oWorkOrder.Asset.GetFormattedAssetID();
                }

                //  Clear selections.
                if (rslt.IsSuccess)
                {
                    GridState grid = (GridState)GetControlValueContaining("gdSearch");
                    if (null != grid)
                    {
                        // Selections are cleared after a reload because they refer to rows of the
                        // old list.
                        grid.ClearSelections();
                    }
                }
            }

            return rslt;
        }

        /// <summary>
        /// Formats the asset IDs of the Work Orders on the new page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkOrders_AfterPage(object sender, PagerEventArgs e)
        {
            // Each order on the page just fetched gets its formatted asset ID, the same step
            // LoadWorkOrders applies to the list it loads.
            IWorkOrderCollection GroupWO = e.Pager as IWorkOrderCollection;
            for (int iCounter = 0; iCounter < GroupWO.Count; iCounter++)
            {
                IWorkOrder oWorkOrder = (IWorkOrder)GroupWO[iCounter];
                oWorkOrder.Asset.ID = oWorkOrder.Asset.GetFormattedAssetID();
            }
        }
        /// <summary>
        /// Finds the status and uses it to build a very complex query.
        /// </summary>
        /// <param name="oStatus"></param>
        /// <param name="oWorkOrders"></param>
        /// <param name="GroupProjKey"></param>
        /// <returns></returns>
        private Result LoadFilteredWorkOrders(IWorkOrderStatus oStatus, IWorkOrderCollection oWorkOrders, int GroupProjKey)
        {
            // Turns a status's yes, no and both flags into query conditions on the project's
            // orders: Yes adds the positive condition, No adds its opposite, and Both adds
            // nothing. For example, Assigned Yes and Closed No, with the rest set to Both, give
            // three conditions: the project key, IsAssigned equal to Y, and IsCompleted different
            // from Y.
            Result rslt = Result.Success;

            //Attempt to find out values from the status.  Go in the order of the list when possible.
            DBOperativeCollection oStatusList = new DBOperativeCollection();

            //  The Work Orders must belong to the Group Project.
            oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.GroupProject", ComparisonOperator.Equal, GroupProjKey));

            if (oStatus.Assigned == YesNoBoth.Yes)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.Equal, "Y"));
            }
            else if (oStatus.Assigned == YesNoBoth.No)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.Different, "Y"));

            }

            if (oStatus.Initiated == YesNoBoth.Yes)
            {
                // The Initiated flag is tested with null checks on InitiatedDateTime, not by
                // comparing dates.
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.IsNotNull, DateTime.Today));
            }
            else if (oStatus.Initiated == YesNoBoth.No)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.IsNull, DateTime.Today));
            }

            if (oStatus.Scheduled == YesNoBoth.Yes)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.Equal, "Y"));
            }
            else if (oStatus.Scheduled == YesNoBoth.No)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.Different, "Y"));
            }

            if (oStatus.Started == YesNoBoth.Yes)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.Equal, "Y"));
            }
            else if (oStatus.Started == YesNoBoth.No)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.Different, "Y"));
            }

            if (oStatus.Overdue == YesNoBoth.Yes)
            {
                // Overdue means the due date is before today.
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.Less, DateTime.Today));
            }
            else if (oStatus.Overdue == YesNoBoth.No)
            {
                // Not overdue is a nested group joined by Or: due today or later, or no due date
                // at all.
                DBOperativeCollection b = new DBOperativeCollection();
                b.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.GreaterOrEqual, DateTime.Today));
                b.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.IsNull, (string)null));
                oStatusList.Add(new IDOpNestCollection(b, Concatinator.Or, Concatinator.None));
            }
            if (oStatus.Closed == YesNoBoth.Yes)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Equal, "Y"));
            }
            else if (oStatus.Closed == YesNoBoth.No)
            {
                oStatusList.Add(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Different, "Y"));

            }

            // The whole collection of conditions is handed to Load at once, and rslt is replaced
            // by its result.
            rslt = oWorkOrders.Load(oStatusList);

            return rslt;
        }
        #endregion

        #region Work Order CRUD.
        public Result AfterWorkOrderZoom()
        {
            Result rslt = Result.Success;

            // When the work order zoom returns, the grid is reloaded with the current status
            // filter.
            rslt = RefreshMainGrid();

            return rslt;
        }

        #endregion

        #region "Standard Work Order related code"

        /// <summary>
        /// Pops up an applet to select a Standard Work Order for the entered activity.
        /// </summary>
        /// <returns></returns>
        public Result OnStandardWorkOrderPopup()
        {
            Result rslt = Result.Success;

            // The current standard work order name and activity code are both passed to the popup.
            // Without an activity code the popup does not open, and the box gets the localized
            // cannot-be-selected message.
            string swoName = (string)GetControlValContaining("ebStandardWorkOrder");
            string activityCode = (string)GetControlValContaining("ebActivityCode");

            if(activityCode != null && activityCode.Length > 0)
            {
                rslt = CallChildApplet("Welririx.WorkManagement.StandardWorkOrderPopupApplet", new EventDelegate(this.OnStandardWorkOrderPopupClosed), swoName, activityCode);
            }
            else
            {
                string controlName = GetDecoratedName("ebStandardWorkOrder");
                string errorMsg = NullDefault.StringDefault;
                rslt += ServerApplication.Strings.LoadLocalString(ref errorMsg, this, _errMsgIdCannotBeSelected);
                Page.AddCommand(new CmdSetValidationMsg(controlName, errorMsg));

            }

            return rslt;
        }

        public Result OnStandardWorkOrderPopupClosed(params object[] parameters)
        {

            Result rslt = Result.Success;

            if (parameters != null && parameters.Length > 0)
            {
                // parameters[0] must be a boxed int key and parameters[1] the name. The name fills
                // the box, and the key goes into StandardWorkOrderKey for
                // OnSelectActivityAndAssets.
                int swoKey = (int)parameters[0];
                string swoName = parameters[1].ToString();

                string controlName = GetDecoratedName("ebStandardWorkOrder");

                rslt += SetControlValue(controlName, swoName);
                this.SaveStateValue("StandardWorkOrderKey", swoKey); 
            }

            return rslt;
        }

        /// <summary>
        /// Returns whether the name in the standard work order box may be used with the activity,
        /// and stores the matching key in state. An empty box is valid and stores 1. A name that
        /// loads and accepts the activity stores its real key. A name that is unknown, or that
        /// rejects the activity, stores 1, queues a validation message and returns false.
        /// </summary>
        public bool ValidStandardWorkOrder(string activityCode)
        {
            Result result = Result.Success;
            bool valid = true;

            string controlName = GetDecoratedName("ebStandardWorkOrder");
            string swoName = (string)GetControlValue(controlName);

            if(swoName != null && swoName.Length > 0)
            {
                IStandardWorkOrder swoClass = (IStandardWorkOrder)NewComponent("Welririx.WorkManagement.StandardWorkOrder", CurrentUser);
                swoClass.Name = swoName;
                result = swoClass.LoadByID(); 
                if(result.IsSuccess && !result.IsNoDataFound)
                {
                    if(swoClass.ValidActivity(activityCode))
                    {
                        valid = true;
                        this.SaveStateValue("StandardWorkOrderKey", swoClass.StandardWorkOrderKey); 
                    }
                    else
                    {
                        valid = false;
                        this.SaveStateValue("StandardWorkOrderKey", 1); 
                        string errorMsg = NullDefault.StringDefault;
                        result += ServerApplication.Strings.LoadLocalString(ref errorMsg, this, _errMsgIdNotValidForActivity);
                        Page.AddCommand(new CmdSetValidationMsg(controlName, errorMsg));

                    }
                }
                else
                {
                    valid = false;
                    this.SaveStateValue("StandardWorkOrderKey", 1); 
                    string errorMsg = NullDefault.StringDefault;
                    result += ServerApplication.Strings.LoadLocalString(ref errorMsg, this, _errMsgIdSWOInvalid);
                    Page.AddCommand(new CmdSetValidationMsg(controlName, errorMsg));
                }
            }
            else
            {
                this.SaveStateValue("StandardWorkOrderKey", 1); 
            }

            return valid;
        }
        #endregion
    }
}
