/*
 * Lets a user add costs to a group project through a web applet. The InitView overloads register a
 * group project under the ID "GroupProject", then open either the standard cost page or a
 * schedules-only page. SetDefaultValues fills the component list with one empty component per cost
 * category and seeds the state values that the later rules read. InitialLoad then either loads
 * schedules and the usage grid, or fills the cost type dropdown, depending on a flag kept in
 * state. The rule methods dispatch on the dropdown's value, and the grid loaders turn the
 * project's costs into DataTables bound to the grids.
 */
using System;
using System.Linq;
using System.Data;
using System.Web;
using Welririx.Core;
using Welririx.Core.Collections;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Data;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Security;
using Welririx.Configuration;

namespace Welririx.WorkManagement
{
    public partial class GroupProjectCostsAddApplet : Welririx.UI.Web.VisualApplet
    {
		protected const int CreateIssTranAccessID = 6971;
		protected const int ReturnFromIssTranAccessID = 6978;
		protected const string CostTransactionName = "AddGPCost";

        /// <summary>
        /// Set to true only by InitView(int) and used by InitialLoad to choose the schedules-only
        /// path. SaveStateSettings and RetrieveStateSettings carry it between requests, because the
        /// field does not persist on its own.
        /// </summary>
        private bool m_bCostNewScheduleOnly;
        /// <summary>
        /// Kept in state alongside the schedules-only flag: saved in SaveStateSettings, read back
        /// in RetrieveStateSettings and cleared in CleanUpStateSettings.
        /// </summary>
        private bool m_bSetVehicleFieldsAfterAssetInlinePopup;

        #region Construction
        #region GroupProjectCostsAddApplet
        public GroupProjectCostsAddApplet()
            : base()
        {
        }
        #endregion
        #endregion

        #region Virtual methods
        #region MenuConfigFile
        /// <summary>
        /// Names the fixed menu configuration file used for this applet.
        /// </summary>
        protected string MenuConfigFile
        {
            get
            {
                return "GroupCosting.config";
            }
        }
        #endregion

        #region SessionPopupSource
        /// <summary>
        /// Builds a per-instance session key by adding "_SOURCE" to the applet instance ID, so an
        /// instance with ID "A7" uses "A7_SOURCE" and two open instances do not share the value.
        /// </summary>
        protected String SessionPopupSource
        {
            get
            {
                return VContext.InstanceId + "_SOURCE";
            }
        }
        #endregion
        #endregion

        #region Public methods
        #region InitView
        /// <summary>
        /// run through page logic after window has been opened
        /// </summary>
        /// <returns></returns>
        public Result InitView(bool bNewWindow, Object gp)
        {
            // Accepts either a group project object or its integer key. A value of any other type,
            // including null, registers nothing under "GroupProject", but the page still opens.
            Result result = Result.Success;

            // An object that is already a project is reloaded by its key before registration, so
            // the registered component reflects stored data rather than the caller's in-memory
            // values.
            if (gp is IGroupProject)
            {
                ((IGroupProject)gp).LoadByKey();
                CompList.Add(((IGroupProject)gp), "GroupProject");
            }
            else if (gp is System.Int32)
            {
                // When given only a key, this path creates an empty project component, sets the
                // key and loads it, which gives the same registered result as the object path.
                IGroupProject grpProject = (IGroupProject)NewComponent("Welririx.WorkManagement.GroupProject");
                grpProject.GroupProjectKey = (int)gp;
                grpProject.LoadByKey();
                CompList.Add(grpProject, "GroupProject");
            }

            // Chooses between a popup window of 800 by 636 and replacing the current view. Either
            // way the result of the page call is what is returned.
            if (bNewWindow)
            {
                result = OpenWindow(PagePath + GroupProjectCostsAddApplet.PAGEURL, 800, 636);
            }
            else
            {
                result = SetViewPage(PagePath + GroupProjectCostsAddApplet.PAGEURL);
            }

            return result;
        }
        #endregion
        #region InitView
        /// <summary>
        /// Opens the schedules-only cost page for the project with the given key, always in a new
        /// 800 by 636 window.
        /// </summary>
        public Result InitView(int iGroupProjectKey)
        {
            Result result = Result.Success;

            IGroupProject grpProject = (IGroupProject)this.NewComponent("Welririx.WorkManagement.GroupProject");
            grpProject.GroupProjectKey = iGroupProjectKey;
            grpProject.LoadByKey();
            CompList.Add(grpProject, "GroupProject");

            result = OpenWindow(PagePath + "/GroupProject/GroupProjectCostNewSchedulesOnly.aspx", 800, 636);

            // The flag is set after OpenWindow, whatever result it returns, and is then persisted
            // by SaveStateSettings. InitialLoad reads it to take the schedule branch instead of
            // filling the dropdown.
            m_bCostNewScheduleOnly = true;

            return result;
        }
        #endregion

        #region InitView
        /// <summary>
        /// run through page logic upon loading
        /// </summary>
        /// <returns></returns>
        public override Result InitView()
        {
            Result result = Result.Success;

			// Shows the standard cost page in the current view without loading or registering any
			// group project.
			result = SetViewPage(PagePath + GroupProjectCostsAddApplet.PAGEURL);

            return result;
        }
        #endregion
        #endregion

        #region Protected methods
        #region SetDefaultValues
        /// <summary>
        /// set the default values when creating a new component
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            try
            {
                // The base defaults run first. If they fail, nothing is cleared and no components
                // or state values are set.
                result = base.SetDefaultValues();

                if (result.IsSuccess)
                {
                    // Clearing the component list gates all the seeding below, so a failed clear
                    // leaves both the list and the state values unchanged.
                    result = this.CompList.Clear();
                    if (result.IsSuccess)
                    {
                        // These state values are read later by other methods. CostingMethod starts
                        // as "No Checks", which RuleAddResource and both grid summaries read. All
                        // five keys are removed again in CleanUpStateSettings.
                        SaveStateValue("CostingMethod", "No Checks");
                        SaveStateValue("SelectToBeDeletedMatCost", null);
                        SaveStateValue("CheckIssuesIssueTransaction", null);
                        SaveStateValue("CheckIssuesIssueTransactionQuantity", 0);
                        SaveStateValue("InStandardsUsageGrid", false);

                        // Each cost category gets one new component registered under a string ID.
                        // Other methods look components up by these exact IDs, so renaming an ID
                        // here breaks those lookups.
                        IGroupProjectLaborCost glaborCost = (IGroupProjectLaborCost)NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
                        CompList.Add(glaborCost, "GroupProjectLaborCost");
                        IGroupProjectVehicleCost gvehicleCost = (IGroupProjectVehicleCost)NewComponent("Welririx.WorkManagement.GroupProjectVehicleCost");
                        CompList.Add(gvehicleCost, "GroupProjectVehicleCost");
                        IGroupProjectPlantEquipmentCost gplantCost = (IGroupProjectPlantEquipmentCost)NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCost");
                        CompList.Add(gplantCost, "GroupProjectPlantEquipmentCost");
                        IGroupProjectFleetEquipmentCost gfleetCost = (IGroupProjectFleetEquipmentCost)NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCost");
                        CompList.Add(gfleetCost, "GroupProjectFleetEquipmentCost");
                        IGroupProjectContractorCost gcontractorCost = (IGroupProjectContractorCost)NewComponent("Welririx.WorkManagement.GroupProjectContractorCost");
                        CompList.Add(gcontractorCost, "GroupProjectContractorCost");
                        IGroupProjectToolCost gtoolCost = (IGroupProjectToolCost)NewComponent("Welririx.WorkManagement.GroupProjectToolCost");
                        CompList.Add(gtoolCost, "GroupProjectToolCost");
                        IGroupProjectExtraItemCost gextraCost = (IGroupProjectExtraItemCost)NewComponent("Welririx.WorkManagement.GroupProjectExtraItemCost");
                        CompList.Add(gextraCost, "GroupProjectExtraItemCost");

                        IGroupProjectPartCost gpartCost = (IGroupProjectPartCost)NewComponent("Welririx.WorkManagement.GroupProjectPartCost");
                        // The part cost component is registered as "MaterialsCost", not under its
                        // type name, which matches the "Materials" dropdown choice.
                        CompList.Add(gpartCost, "MaterialsCost");
                        // An inventory issue transaction is registered beside the materials cost.
                        // Its state keys, CheckIssuesIssueTransaction and its quantity, are seeded
                        // above.
                        Welririx.Inventory.IIssueTransaction santdTrans = (Welririx.Inventory.IIssueTransaction)NewComponent("Welririx.Inventory.IssueTransaction");
                        CompList.Add(santdTrans, "IssueTransaction");

                        // Two extra labor cost components are registered as "persist" and
                        // "persist2". Only "persist" gets a charge date, set to today's date at
                        // midnight.
                        IGroupProjectLaborCost persist = (IGroupProjectLaborCost)NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
                        CompList.Add(persist, "persist");
                        IGroupProjectLaborCost persist2 = (IGroupProjectLaborCost)NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");
                        CompList.Add(persist2, "persist2");

                        persist.ChargeDateTime = DateTime.Today;

                        // Loads only the usage group types that are in effect today: the effective
                        // date is null or on or before today, and the expiry date is null or after
                        // today. The inner conditions are joined with Or, and each nested group is
                        // joined to the outer filter with And. For example, a type expiring
                        // tomorrow is included, while one expiring today is excluded because the
                        // expiry check is a strict greater-than.
                        Welririx.ResourcesManager.Scheduling.IUsageGroupTypeCollection ugColl = (Welririx.ResourcesManager.Scheduling.IUsageGroupTypeCollection)this.NewComponent("Welririx.ResourcesManager.Scheduling.UsageGroupTypeCollection");
                        DBOperativeCollection outerEffColl = new DBOperativeCollection();
                        DBOperativeCollection effColl = new DBOperativeCollection();
                        DBOperativeCollection expColl = new DBOperativeCollection();

                        effColl.Add<Welririx.ResourcesManager.Scheduling.IUsageGroupType>(x => x.EffectiveDate == (DateTime?)null);
                        effColl.Add<Welririx.ResourcesManager.Scheduling.IUsageGroupType>(x => x.EffectiveDate <= ServerApplication.GetDateToday());
                        outerEffColl.Add(new IDOpNestCollection(effColl, Concatinator.Or, Concatinator.And));
                        expColl.Add<Welririx.ResourcesManager.Scheduling.IUsageGroupType>(x => x.ExpireDate == (DateTime?)null);
                        expColl.Add<Welririx.ResourcesManager.Scheduling.IUsageGroupType>(x => x.ExpireDate > ServerApplication.GetDateToday());
                        outerEffColl.Add(new IDOpNestCollection(expColl, Concatinator.Or, Concatinator.And));

                        ugColl.Load(outerEffColl);
                        this.CompList.Add(ugColl, "UsageGroups");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an error Result with code 1026 that carries the exception.
                // Components added before the failure stay in the list.
                result = new Result(this, 1026, ResultSeverity.Error, "There was an error while setting the Default Values on this page", ex);
            }
            return result;
        }
        #endregion

        #region InitialLoad
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            // The base load runs first. The schedules-only branch below runs even if the base load
            // failed, while the dropdown branch requires it to have succeeded.
            result = base.InitialLoad();

            if (m_bCostNewScheduleOnly)
            {
                // Schedule selection and the usage grid load are both added into the result with
                // +=, so a failure in either one shows up in the combined Result.
                result += RuleSelectSchedules();
                result += LoadCurrentUsagesGrid();
            }
            else if (result.IsSuccess == true)
            {
                // If the page has no control named DropDownBoxCostType, the method returns the
                // base result without filling anything.
                DropDownBox dbox = (DropDownBox)this.FindControl("DropDownBoxCostType");
                if (dbox != null)
                {
                    result = AddDropdownItems(dbox);
                }
            }

            return result;
        }
        #endregion
        #endregion

        #region State management
        #region SaveStateSettings
        protected override void SaveStateSettings()
        {
            // Both flags are stored before the base class saves its own settings.
            SaveStateValue("m_bCostNewScheduleOnly", m_bCostNewScheduleOnly);
            SaveStateValue("m_bSetVehicleFieldsAfterAssetInlinePopup", m_bSetVehicleFieldsAfterAssetInlinePopup);

            base.SaveStateSettings();
        }
        #endregion

        #region RetrieveStateSettings
        protected override Result RetrieveStateSettings()
        {
            // Unboxes the stored values directly, so it expects SaveStateSettings to have stored
            // both keys earlier. An absent key returns nothing that can be unboxed to bool, and
            // the cast throws.
            m_bCostNewScheduleOnly = (bool)this.GetStateValue("m_bCostNewScheduleOnly");
            m_bSetVehicleFieldsAfterAssetInlinePopup = (bool)this.GetStateValue("m_bSetVehicleFieldsAfterAssetInlinePopup");
            
            return base.RetrieveStateSettings();
        }
        #endregion

        #region CleanUpStateSettings
        protected override void CleanUpStateSettings()
        {
            // Removes the state keys seeded in SetDefaultValues, the flags, and the
            // BudgetControlID written by BudgetPopup, after the base cleanup has run.
            base.CleanUpStateSettings();

            this.ClearStateValue("CostingMethod");
            this.ClearStateValue("SelectToBeDeletedMatCost");
            this.ClearStateValue("CheckIssuesIssueTransaction");
            this.ClearStateValue("CheckIssuesIssueTransactionQuantity");
            this.ClearStateValue("InStandardsUsageGrid");
            this.ClearStateValue("m_bCostNewScheduleOnly");
            this.ClearStateValue("DateChargeTo");
            this.ClearStateValue("TimeCharge");
            this.ClearStateValue("SV_SourceId");
            this.ClearStateValue("BudgetControlID");
            this.ClearStateValue("m_bSetVehicleFieldsAfterAssetInlinePopup");
        }
        #endregion
        #endregion

        #region Rule Methods
        #region RuleAddResource
        /// <summary>
        /// applet rule
        /// </summary>
        /// <returns></returns>
        public Result RuleAddResource()
        {
            Result result = Result.Success;

            // The dropdown's current value selects exactly one add handler. A value that matches
            // no case returns Success with nothing added.
            string sCurrentDBoxSelection = GetControlValue("DropDownBoxCostType").ToString();
            IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
            switch (sCurrentDBoxSelection)
            {
                case "ServiceContract":
                    result += RuleAddContractedServicesUsage();
                    break;
                case "DirectDelivery":
                    result += RuleAddDirectDeliveryUsage();
                    break;
                case "Labor":
                    result += RuleAddLaborUsage();
                    break;
                case "ExtraItem":
                    result += RuleAddExtraItemUsage();
                    break;
                case "FleetEquipment":
                    result += RuleAddFleetEquipmentUsage();
                    break;
                case "FleetEquipmentType":
                    result += RuleAddFleetEquipmentTypeUsage();
                    break;
                case "LaborJobClass":
                    result += RuleAddJobClassUsage();
                    break;
                case "Materials":
                    // For materials, the CostingMethod state value picks one of three handlers.
                    // Any other value adds nothing. SetDefaultValues seeds this key as "No
                    // Checks", so that path is the default.
                    string costingMethod = this.GetStateValue("CostingMethod").ToString();
                    if (costingMethod.Equals("No Checks"))
                    {
                        result += RuleAddMaterialsUsage();
                    }
                    else if (costingMethod.Equals("Auto Record"))
                    {
                        // The "Auto Record" method goes through a pre-add step rather than
                        // directly through a Rule handler.
                        result += PreAddMaterialsUsageAutoRecord();
                    }
                    else if (costingMethod.Equals("Check Issues"))
                    {
                        result += RuleAddMaterialsUsageCheckIssues();
                    }
                    break;
                case "PlantEquipment":
                    result += RuleAddPlantEquipmentUsage();
                    break;
                case "PlantEquipmentType":
                    result += RuleAddPlantEquipmentTypeUsage();
                    break;
                case "Professional":
                    result += RuleAddProfessionalUsage();
                    break;
                case "Schedules":
                    result += RuleAddSelectedSchedules();
                    break;
                case "Tool":
                    result += RuleAddToolUsage();
                    break;
                case "UsageGroup":
                    result += RuleAddSelectedGroupUsages();
                    break;
                case "Vehicle":
                    result += RuleAddVehicleUsage();
                    break;
                case "VehicleType":
                    result += RuleAddVehicleTypeUsage();
                    break;
            }

            return result;
        }
        #endregion

        #region RuleAddAll
        public Result RuleAddAll()
        {
            Result result = Result.Success;

            // Only the "Schedules" and "UsageGroup" selections have an add-all action. Every other
            // selection returns Success unchanged.
            string sCurrentDBoxSelection = GetControlValue("DropDownBoxCostType").ToString();
            switch (sCurrentDBoxSelection)
            {
                case "Schedules":
                    result += RuleAddAllSchedules();
                    break;
                case "UsageGroup":
                    result += RuleAddAllGroupUsages();
                    break;
            }

            return result;
        }
        #endregion

        #region BudgetPopup
        /// <summary>
        /// Event rule that opens the budget number popup
        /// </summary>
        /// <returns></returns>
        public Result BudgetPopup()
        {
            Result result = Result.Success;
            // The ID of the control that raised the event is stored under BudgetControlID before
            // the popup opens, and the control's current value is passed as the popup's only
            // argument. OnBudgetNumberPopupAppletClosed is registered as the close callback.
            SaveStateValue("BudgetControlID", VContext.SourceID);
            result = CallChildApplet("Welririx.Resources.BudgetNumberPopupApplet", new EventDelegate(OnBudgetNumberPopupAppletClosed), new object[] { GetControlValue(VContext.SourceID) });

            return result;
        }
        #endregion
        #endregion

        #region Public methods

        /// <summary>
        /// applet rule - directly from Activator
        /// STS 10159/12161
        /// </summary>
        /// <returns></returns>
        public Result LoadCurrentUsagesGrid()
        {
            // Fills the resource usage grid with the project's cost summary. It first tries a
            // GridState stored under the decorated grid name, and otherwise uses a Grid control
            // found by its plain ID.
            Result result = Result.Success;
            IGroupProject grpProject = (IGroupProject)CompList.GetByID("GroupProject");
            bool bResourceUsageUsed = false;

            // Check to see if currently in a page with a resourceUsage
            String gridName = GetDecoratedName("gridResourceUsage");
            // The decorated-name route is taken only if the name is non-empty, the control value
            // is a GridState and the project is registered. Otherwise the fallback below runs.
            if (gridName != null && gridName.Length > 0)
            {
                Object gridValue = GetControlValue(gridName);
                if (gridValue is GridState && grpProject != null)
                {
                    DataSet dSummary;
                    string sCostingMethod = this.GetStateValue("CostingMethod").ToString();
                    // The summary is computed for the current CostingMethod state value. Only its
                    // first table is shown, and only if the summary call succeeded and produced at
                    // least one table.
                    result += grpProject.SummarizeCosts(out dSummary, sCostingMethod);
                    if (gridValue != null && result.IsSuccess && dSummary != null && dSummary.Tables.Count > 0)
                    {
                        // This assignment replaces the accumulated result with AddData's result
                        // instead of adding to it.
                        result = ((GridState)gridValue).AddData(dSummary.Tables[0], false);
                    }

                    // The flag is set once the GridState route is taken, even if summarizing
                    // failed, so the Grid fallback does not also run.
                    bResourceUsageUsed = true;
                }
            }

            if (!bResourceUsageUsed)
            {
                // Fallback for when no GridState was found. It repeats the same summary and load
                // against the Grid control itself.
                Grid grid = (Grid)this.FindControl("gridResourceUsage");
                if (grid != null && grpProject != null)
                {
                    DataSet dSummary;
                    string sCostingMethod = this.GetStateValue("CostingMethod").ToString();
                    result += grpProject.SummarizeCosts(out dSummary, sCostingMethod);
                    if (grid != null && result.IsSuccess && dSummary != null && dSummary.Tables.Count > 0)
                    {
                        result = grid.AddData(dSummary.Tables[0], false);
                    }
                }
            }

            return result;
        }

        public Result LoadAutoRecordGrid()
        {
            Result result = Result.Success;

            // Builds a twelve-column table whose column names are the keys each row is filled by
            // below. Unlike the check-issues table, it also has gcTransactionNum.
            DataSet dSummary = new DataSet();
            dSummary.Tables.Add();
            dSummary.Tables[0].Columns.Add("gcCostKey", Type.GetType("System.Int32"));
            dSummary.Tables[0].Columns.Add("gcTransactionNum", Type.GetType("System.Int32"));
            dSummary.Tables[0].Columns.Add("gcStockArea", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcLocation", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcPart", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcQuantityUsed", Type.GetType("System.Double"));
            dSummary.Tables[0].Columns.Add("gcUOM", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcRate", Type.GetType("System.Decimal"));
            dSummary.Tables[0].Columns.Add("gcChargeFrom", Type.GetType("System.DateTime"));
            dSummary.Tables[0].Columns.Add("gcSourceBudgetNum", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcDestBudgetNum", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcComments", Type.GetType("System.String"));

            DataRow drNew;

            IGroupProject grpProject = (IGroupProject)CompList.GetByID("GroupProject");
            if (grpProject != null)
            {
                // The part costs are reloaded on every call, so the grid reflects stored data
                // rather than earlier in-memory changes.
                grpProject.GroupProjectPartCosts.Load();
                bool sanctionedxfer = false;
                foreach (IGroupProjectPartCost mcosts in grpProject.GroupProjectPartCosts)
                {
                    drNew = dSummary.Tables[0].NewRow();
                    // A direct shipment transaction number greater than 1 marks the cost as a
                    // direct delivery. A number of 0 or 1 takes the stock information path
                    // instead.
                    if (mcosts.DirectShipmentTransaction.TransactionNumber > 1)
                    {
                        sanctionedxfer = true;
                    }
                    else
                    {
                        sanctionedxfer = false;
                    }
                    drNew["gcCostKey"] = mcosts.CostKey;
                    drNew["gcPart"] = mcosts.Part.PartNumber;
                    drNew["gcQuantityUsed"] = mcosts.QuantityUsed;
                    drNew["gcRate"] = mcosts.Rate;
                    drNew["gcChargeFrom"] = mcosts.ChargeDateTime;
                    drNew["gcSourceBudgetNum"] = mcosts.SourceBudgetKey.Code;
                    drNew["gcDestBudgetNum"] = mcosts.DestinationBudgetKey.Code;
                    drNew["gcComments"] = mcosts.Comments;

                    // Direct deliveries take their stock area and transaction number from the
                    // shipment, their unit of measure from the part's stock unit, and an empty
                    // location. Other costs use the stock information's area, location and issue
                    // unit, plus the cost's own transaction number.
                    if (sanctionedxfer)
                    {
                        drNew["gcStockArea"] = mcosts.DirectShipmentTransaction.StockArea.StockArea;
                        drNew["gcLocation"] = "";   // No direct delivery location information
                        drNew["gcUOM"] = mcosts.Part.StockUnitOfMeasure.Code;
                        drNew["gcTransactionNum"] = mcosts.DirectShipmentTransaction.TransactionNumber;
                    }
                    else
                    {
                        drNew["gcStockArea"] = mcosts.StockInformation.StockArea.StockArea;
                        drNew["gcLocation"] = mcosts.StockInformation.StockLocation.LocationName;
                        drNew["gcUOM"] = mcosts.StockInformation.IssueUnitOfMeasure.Code;
                        drNew["gcTransactionNum"] = mcosts.TransactionNumber.TransactionNumber;
                    }

                    dSummary.Tables[0].Rows.Add(drNew);
                }

                // Add data to summary grid
                Grid resourceUsageGrid = (Grid)this.FindControl("gridMaterialsUsage");
                if (resourceUsageGrid != null)
                {
                    resourceUsageGrid.AddData(dSummary.Tables[0], false);
                }
                else
                {
                    GridState resourceUsageGridState = (GridState)this.GetControlValueContaining("gridMaterialsUsage");
                    if (resourceUsageGridState != null)
                    {
                        resourceUsageGridState.AddData(dSummary.Tables[0], false);
                    }
                }
            }

            // Returns Success in all cases, because the results of the AddData calls are not
            // folded into it.
            return result;
        }

        public Result LoadCheckIssuesGrid()
        {
            Result result = Result.Success;

            // Same summary as LoadAutoRecordGrid, but with eleven columns and no transaction
            // number column or value.
            DataSet dSummary = new DataSet();
            dSummary.Tables.Add();
            dSummary.Tables[0].Columns.Add("gcCostKey", Type.GetType("System.Int32"));
            dSummary.Tables[0].Columns.Add("gcStockArea", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcLocation", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcPart", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcQuantityUsed", Type.GetType("System.Double"));
            dSummary.Tables[0].Columns.Add("gcUOM", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcRate", Type.GetType("System.Decimal"));
            dSummary.Tables[0].Columns.Add("gcChargeFrom", Type.GetType("System.DateTime"));
            dSummary.Tables[0].Columns.Add("gcSourceBudgetNum", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcDestBudgetNum", Type.GetType("System.String"));
            dSummary.Tables[0].Columns.Add("gcComments", Type.GetType("System.String"));

            DataRow drNew;

            IGroupProject grpProject = (IGroupProject)CompList.GetByID("GroupProject");
            if (grpProject != null)
            {
                grpProject.GroupProjectPartCosts.Load();
                bool sanctionedxfer = false;
                foreach (IGroupProjectPartCost mcosts in grpProject.GroupProjectPartCosts)
                {
                    drNew = dSummary.Tables[0].NewRow();
                    // Uses the same direct delivery test as the auto-record summary, a shipment
                    // transaction number greater than 1, so both grids classify each cost the same
                    // way.
                    if (mcosts.DirectShipmentTransaction.TransactionNumber > 1)
                    {
                        sanctionedxfer = true;
                    }
                    else
                    {
                        sanctionedxfer = false;
                    }
                    drNew["gcCostKey"] = mcosts.CostKey;
                    drNew["gcPart"] = mcosts.Part.PartNumber;
                    drNew["gcQuantityUsed"] = mcosts.QuantityUsed;
                    drNew["gcRate"] = mcosts.Rate;
                    drNew["gcChargeFrom"] = mcosts.ChargeDateTime;
                    drNew["gcSourceBudgetNum"] = mcosts.SourceBudgetKey.Code;
                    drNew["gcDestBudgetNum"] = mcosts.DestinationBudgetKey.Code;
                    drNew["gcComments"] = mcosts.Comments;

                    if (sanctionedxfer)
                    {
                        // Direct delivery rows leave the location empty and use the part's stock
                        // unit of measure, which matches the auto-record rows.
                        drNew["gcStockArea"] = mcosts.DirectShipmentTransaction.StockArea.StockArea;
                        drNew["gcLocation"] = "";   // No direct delivery location information
                        drNew["gcUOM"] = mcosts.Part.StockUnitOfMeasure.Code;
                    }
                    else
                    {
                        drNew["gcStockArea"] = mcosts.StockInformation.StockArea.StockArea;
                        drNew["gcLocation"] = mcosts.StockInformation.StockLocation.LocationName;
                        drNew["gcUOM"] = mcosts.StockInformation.IssueUnitOfMeasure.Code;
                    }

                    dSummary.Tables[0].Rows.Add(drNew);
                }

                // Add data to summary grid
                Grid resourceUsageGrid = (Grid)this.FindControl("gridMaterialsUsage");
                if (resourceUsageGrid != null)
                {
                    resourceUsageGrid.AddData(dSummary.Tables[0], false);
                }
                else
                {
                    GridState resourceUsageGridState = (GridState)this.GetControlValueContaining("gridMaterialsUsage");
                    if (resourceUsageGridState != null)
                    {
                        resourceUsageGridState.AddData(dSummary.Tables[0], false);
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
