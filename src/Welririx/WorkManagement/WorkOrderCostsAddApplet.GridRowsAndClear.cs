/*
 * Handles the work-order cost add screen: it validates edited grid rows, adds tool usage records,
 * opens and answers the job class and contractor popups, and clears components when the cost type
 * changes. The methods share components held in CompList under fixed IDs. "persist" is a labor
 * cost whose rate and budget keys feed AddToolUsageRecord. ClearBudgetNumbers zeroes those keys.
 * OnClear resets "persist", "persist2" and a type-specific component. OnGridColumnContractorPopup
 * must run before OnGridColumnContractorPopupClosed, because it saves the source control ID in the
 * "SV_SourceId" state value that the close handler reads back.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.CI.JavascriptEngine;
using Welririx.CI.JavascriptEngine.UI;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Zones;
using Welririx.UI.Web.Navigation;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.Resources;
using Welririx.Workflow;
using Welririx.Core.Business;
using Component = Welririx.Core.Business.Component;

using Welririx.Core.Security;
using Welririx.Security.BL;
using Welririx.Security.BL.Contracts;
using Welririx.Inventory;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Applet used when adding usage to a work order.
    /// </summary>
    public partial class WorkOrderCostsAddApplet : VisualApplet
    {
        /// <summary>
        /// Builds a new ToolCost record seeded from the "ToolCost" component, then overrides its
        /// tool, usage, dates, task and work order from toolParams. It chooses a rate, computes the
        /// total and attaches the "persist" budget keys, then adds the record inside an "AddTool"
        /// transaction. Every step's Result is merged into one value with +=, so a failure at any
        /// step decides between commit and rollback.
        /// </summary>
        private Result AddToolUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams toolParams)
        {
            Result result = Result.Success;

            // The "persist" labor cost supplies only the rate override and the two budget keys.
            // None of its other fields are read here.
            ILaborCost labourCost = (ILaborCost)CompList.GetByID("persist");
            IToolCost toolCost = (IToolCost)CompList.GetByID("ToolCost");
            // A separately created component receives the record. The "ToolCost" component in
            // CompList acts only as the CopyFrom source.
            IToolCost toolCost2 = (IToolCost)NewComponent("Welririx.WorkManagement.ToolCost");

            result += toolCost2.CopyFrom(toolCost);

            // Starts as the raw usage and stays that way unless the days branch below rewrites it
            // through the ref argument.
            double totalUsage = toolParams.Usage;

            // Zero or negative days skip the percentage calculation, so the quantity used is
            // exactly the usage that was entered.
            if (days > 0)
            {
                // CalculateUsagePercentage writes the adjusted usage into totalUsage through ref.
                // Its Result is kept, so a failure here later blocks the Add and forces a
                // rollback.
                result += ResourceUsageUtils.CalculateUsagePercentage(toolParams.Usage, days, percentageHours, ref totalUsage);
            }

            toolCost2.Tool.Code = toolParams.ToolCode;
            toolCost2.QuantityUsed = totalUsage;
            toolCost2.Comments = toolParams.Comments;
            toolCost2.Task.TaskDefinitionKey = toolParams.TaskDefinitionKey;
            toolCost2.ChargeDateTime = chargeStart;
            toolCost2.ChargeDateTimeEnd = chargeEnd;
            toolCost2.WorkOrder.WorkOrderNumber = toolParams.WorkOrderNumber;

            // A nonzero rate on the "persist" labor cost takes priority. A zero rate means none
            // was entered, and the tool's own rate is used instead.
            if (labourCost.Rate != 0)
            {
                toolCost2.Rate = labourCost.Rate;
            }
            else
            {
                toolCost2.Rate = toolCost2.Tool.Rate;
            }

            // The rate is converted to double for the multiplication and the product back to
            // decimal. For example, a rate of 12.5 and a quantity of 8 give a TotalCost of 100.
            toolCost2.TotalCost = (decimal)((double)toolCost2.Rate * toolCost2.QuantityUsed);

            // A budget key is carried over only when its BudgetNumberKey is greater than 1,
            // otherwise null is stored. After ClearBudgetNumbers sets the keys to 0, both budgets
            // here become null.
            toolCost2.DestinationBudgetKey = labourCost.DestinationBudgetKey.BudgetNumberKey > 1 ? labourCost.DestinationBudgetKey : null;
            toolCost2.SourceBudgetKey = labourCost.SourceBudgetKey.BudgetNumberKey > 1 ? labourCost.SourceBudgetKey : null;

            // The transaction-start result is added to any failure collected earlier (the copy or
            // the usage calculation), so those earlier failures stop the add.
            result += toolCost2.BeginTransaction("AddTool");

            // Add if OK and no transaction failure
            if (result.IsSuccess)
            {
                // Add runs only when the copy, the usage calculation and BeginTransaction all
                // succeeded.
                result += toolCost2.Add();
            }

            // Check the transaction result
            if (result.IsSuccess)
            {
                // Commit requires the Add result to be successful as well. The transaction was
                // begun unconditionally, so every path ends in either a commit or a rollback.
                toolCost2.CommitTransaction("AddTool");
            }
            else
            {
                toolCost2.RollBackTransaction("AddTool");
            }

            return result;
        }

        /// <summary>
        /// Routes validation by matching substrings of the grid ID, and the first matching branch
        /// wins. Only UpdatedRows[0] is inspected. Professional and labor rows reach
        /// base.UpdateGridRows only after their checks pass. Fleet, plant, vehicle and material
        /// rows go instead to their Rule* update method when valid. Any other grid goes straight to
        /// base.
        /// </summary>
        protected override Result UpdateGridRows(GridState gs)
        {
            Result result = Result.Success;
            // Lookups that find nothing still succeed (IsSuccess with IsNoDataFound), so this flag
            // records validation failures separately from result.
            bool isValid = true;

            // GridID EditorKey UpdatedRows SelectedRows
            // gridActualEquipUsageAdd is the ID of the grid to update
            // To get at the GridState, we can look at the UpdatedRows array
            // UpdatedRows[0] is the zero-th row that has been modified
            // To get at the cells of the row, can be addressed by key
            // UpdatedRows[0].Cells["gcChargeFrom"].Value (the value of the gcChargeFrom cell)

            if (gs.ID.Contains("gridProfessionalUsage"))
            {
                if (result.IsSuccess)
                {
                    // For this grid the editor key is the cost key of the ContractorCost row being
                    // edited.
                    int costKey = Converter.CastToInt(gs.EditorKey);

                    IContractorCost cost = (IContractorCost)NewComponent("Welririx.WorkManagement.ContractorCost");

                    cost.CostKey = costKey;

                    // Assigned rather than added, so result from here on reflects this load.
                    result = cost.Load();

                    // Rate checks apply only when the cost is linked to a contract, meaning
                    // ContractKey greater than 1. Without a contract the row is passed to base
                    // after a successful load.
                    if (cost.Contract.ContractKey > 1)
                    {
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            // An empty or non-numeric rate cell gets a validation message. The
                            // rate uses the current culture's number format.
                            string rateText = Convert.ToString(gs.UpdatedRows[0].Cells["gcRate"].Value);
                            decimal rate;

                            if (!decimal.TryParse(rateText, out rate))
                            {
                                string validationMsg = "Required";
                                validationMsg = LoadLocalString(validationMsg);
                                result += this.SetValidationMessage(gs.ID + "!gcRate", validationMsg);
                            }
                            else if (rate != cost.Rate)
                            {
                                // A changed rate is accepted only when the contract line item is
                                // variable-rate. For example, with a stored rate of 50, an entered
                                // 55 on a fixed-rate line produces the "NonVariableRate" message
                                // and the row is not saved.
                                if (cost.ContractRate.ContractLineItem.IsVariableRate)
                                {
                                    result += base.UpdateGridRows(gs);
                                }
                                else
                                {
                                    string validationMsg = "";
                                    result += this.LoadLocalString(ref validationMsg, "NonVariableRate");
                                    result += this.SetValidationMessage(gs.ID + "!gcRate", validationMsg);
                                }
                            }
                            else
                            {
                                // An unchanged rate needs no contract check and goes straight to
                                // the base update.
                                result += base.UpdateGridRows(gs);
                            }
                        }
                    }
                    else
                    {
                        // A cost record that cannot be found skips the update silently, with no
                        // validation message.
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            result += base.UpdateGridRows(gs);
                        }
                    }

                    // A failure carrying this particular code is turned into a message on the
                    // contractor cell. The plain assignment replaces the failed result with the
                    // result of setting that message.
                    if (!result.IsSuccess && result.Code == 2915014L)
                    {
                        result = SetValidationMessage(gs.ID + "!gcContractor", result.Description);
                    }
                }
            }
            // Validate the budget number before call UpdateGridRows in Base
            else if ((gs.ID.Contains("gridFleetEqUsage")) || (gs.ID.Contains("gridFleetEqTypeUsage")))
            {
                // One BudgetNumber component serves both lookups. Its Code is reset before each
                // Load.
                IBudgetNumber budgetNumber = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                string strDestBudgetNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
                string strSrcBudgetNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
                string strEquipment = gs.UpdatedRows[0].Cells["gcEquipment"].Value.ToString();

                if (strDestBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strDestBudgetNum;
                    result += budgetNumber.Load();
                    // Only a successful load that finds nothing counts as an unknown budget
                    // number. A load that fails outright stays in result without a cell message.
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", validationMsg);
                    }
                }

                // The source budget is checked even if the destination was invalid, so both cells
                // can show messages in the same pass.
                if (strSrcBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strSrcBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", validationMsg);
                    }
                }

                // Skips both an empty cell and the NullDefault.StringDefault placeholder, so a row
                // without equipment needs no lookup.
                if (strEquipment != string.Empty && strEquipment != NullDefault.StringDefault)
                {
                    // load the equipment and overwrite the UsageValue and UsageType
                    IFleetEquipment fleetEquipment = (IFleetEquipment)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                    fleetEquipment.ID = strEquipment;

                    result += fleetEquipment.LoadByID();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        // The variable starts as the resource key, and LoadLocalString replaces it
                        // through ref with the localized text before it is shown on the cell.
                        string validationMsg = "InvalidFleetEquipmentID";
                        result.AddSubResult(LoadLocalString(ref validationMsg, validationMsg));
                        result += this.SetValidationMessage(gs.ID + "!gcEquipment", validationMsg);
                    }
                }

                // Rows with any invalid budget number or equipment ID are not passed on. Their
                // messages stay on the cells, and RuleUpdateFleetEquipmentGrid is never called for
                // them.
                if (isValid)
                {
                    result += RuleUpdateFleetEquipmentGrid();
                }
            }
            // Validate the budget number before call UpdateGridRows in Base
            else if ((gs.ID.Contains("gridPlantEqUsage")) || (gs.ID.Contains("gridPlantEqTypeUsage")))
            {
                // Applies the same budget-number and asset checks as the fleet branch, but looks
                // up a plant equipment record instead.
                IBudgetNumber budgetNumber = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                string strDestBudgetNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
                string strSrcBudgetNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
                string strEquipment = gs.UpdatedRows[0].Cells["gcEquipment"].Value.ToString();

                if (strDestBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strDestBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", validationMsg);
                    }
                }

                if (strSrcBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strSrcBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", validationMsg);
                    }
                }

                // As in the fleet branch, an empty or placeholder equipment cell skips the plant
                // lookup.
                if (strEquipment != string.Empty && strEquipment != NullDefault.StringDefault)
                {
                    // load the equipment and overwrite the UsageValue and UsageType
                    IPlantEquipment plantEquipment = (IPlantEquipment)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                    plantEquipment.ID = strEquipment;

                    result += plantEquipment.LoadByID();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "InvalidPlantEquipmentID";
                        this.LoadLocalString(ref validationMsg, validationMsg);
                        result += this.SetValidationMessage(gs.ID + "!gcEquipment", validationMsg);
                    }
                }

                // Only a row with no invalid cells reaches RuleUpdatePlantEquipmentGrid.
                if (isValid)
                {
                    result += RuleUpdatePlantEquipmentGrid();
                }
            }
            // Validate the budget number before call UpdateGridRows in Base
            else if ((gs.ID.Contains("gridVehicleUsage")) || (gs.ID.Contains("gridVehicleTypeUsage")))
            {
                IBudgetNumber budgetNumber = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                string strDestBudgetNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
                string strSrcBudgetNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
                // Vehicle grids hold the asset in gcVehicle rather than gcEquipment, so both the
                // lookup and its message use that column.
                string strEquipment = gs.UpdatedRows[0].Cells["gcVehicle"].Value.ToString();

                if (strDestBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strDestBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", validationMsg);
                    }
                }

                if (strSrcBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strSrcBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", validationMsg);
                    }
                }

                if (strEquipment != string.Empty && strEquipment != NullDefault.StringDefault)
                {
                    // load the equipment and overwrite the UsageValue and UsageType
                    IVehicle vehicle = (IVehicle)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                    vehicle.ID = strEquipment;

                    result += vehicle.LoadByID();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        // Uses the same pattern as fleet: the key is localized in place and the
                        // lookup's Result is attached as a sub-result.
                        string validationMsg = "InvalidVehicleID";
                        result.AddSubResult(LoadLocalString(ref validationMsg, validationMsg));
                        result += this.SetValidationMessage(gs.ID + "!gcVehicle", validationMsg);
                    }
                }

                if (isValid)
                {
                    result += RuleUpdateVehicleGrid();
                }
            }
            else if (gs.ID.Contains("gridMaterialsUsage"))
            {
                // Material rows have no asset column, so only the two budget numbers are validated
                // before RuleUpdateMaterialGrid.
                IBudgetNumber budgetNumber = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");

                string strDestBudgetNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
                string strSrcBudgetNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();

                if (strDestBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strDestBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", validationMsg);
                    }
                }

                if (strSrcBudgetNum != string.Empty)
                {
                    budgetNumber.Code = strSrcBudgetNum;
                    result += budgetNumber.Load();
                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        isValid = false;

                        string validationMsg = "";
                        result += this.LoadLocalString(ref validationMsg, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", validationMsg);
                    }
                }

                if (isValid)
                {
                    result += RuleUpdateMaterialGrid();
                }
            }
            else if (gs.ID.Contains("gridLaborUsage") || gs.ID.Contains("gridJobClassUsage"))
            {
                // The charge date cells are cast directly to DateTime, so they must hold DateTime
                // values.
                string employeeID = gs.UpdatedRows[0].Cells["gcEmployee"].Value.ToString();
                string jobClass = gs.UpdatedRows[0].Cells["gcJobClass"].Value.ToString();
                string payType = gs.UpdatedRows[0].Cells["gcPayType"].Value.ToString();
                double hoursWorked = Converter.CastToDouble(gs.UpdatedRows[0].Cells["gcHoursWorked"].Value);
                DateTime chargeFrom = (DateTime)gs.UpdatedRows[0].Cells["gcChargeFrom"].Value;
                DateTime chargeTo = (DateTime)gs.UpdatedRows[0].Cells["gcChargeTo"].Value;

                // At least one of employee and job class must be given. Pay type is checked only
                // when that passes, so at most one message is shown per pass. For example, a blank
                // employee and a blank job class give "EmpOrClassRequired" on gcEmployee, and pay
                // type is not checked.
                if (employeeID.Trim() == "" && jobClass.Trim() == "")
                {
                    isValid = false;
                    string errorMsg = "EmpOrClassRequired";
                    errorMsg = LoadLocalString(errorMsg);
                    result += this.SetValidationMessage(gs.ID + "!gcEmployee", errorMsg);
                }
                else if (payType.Trim() == "")
                {
                    isValid = false;
                    string errorMsg = "Required";
                    errorMsg = LoadLocalString(errorMsg);
                    result += this.SetValidationMessage(gs.ID + "!gcPayType", errorMsg);
                }

                if (isValid)
                {
                    // Adding one day makes the range inclusive. For example, charging from the 1st
                    // to the 3rd gives the 4th minus the 1st, which is 3 days. span.Days drops any
                    // partial day.
                    TimeSpan span = chargeTo.AddDays(1) - chargeFrom;
                    // Produces the dates array starting at chargeFrom and covering span.Days days.
                    // Its length is the day count passed to CalculateHoursWorked.
                    result += DateUtils.GetDays(out DateTime[] dates, chargeFrom, 0, span.Days, false, true, true, CurrentUser);

                    double value = hoursWorked;

                    // When either charge date is empty, the hours calculation is skipped, and the
                    // row is judged only on the checks above.
                    if ((!Component.IsEmptyValue(chargeFrom)) && (!Component.IsEmptyValue(chargeTo)))
                    {
                        ILaborCost laborCost = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");

                        laborCost.JobClassification.Code = jobClass;

                        // The hours calculation for the job class serves as validation here: a
                        // failed Result stops the row from reaching the base update.
                        result += laborCost.CalculateHoursWorked(hoursWorked, dates.Length, 1, out value);

                        if (!result.IsSuccess)
                        {
                            isValid = false;
                        }
                    }
                }

                if (isValid)
                {
                    result += base.UpdateGridRows(gs);
                }
            }
            else
            {
                // Grids not matched by any branch above get no extra validation.
                result += base.UpdateGridRows(gs);
            }
            return result;
        }

        /// <summary>
        /// Opens the Job Class popup.
        /// </summary>
        /// <param name="parameters">Expect 1 parameter with employee id.</param>
        /// <returns>Result of popup opening.</returns>
        public Result OpenJobClassPopup(params object[] parameters)
        {
            Result result = Result.Success;

            // A non-empty employee ID opens the employee-specific job class popup with
            // ReturnFromJobClassPopup as the callback. An empty ID falls back to the standard
            // system search popup.
            string employeeId = GetControlValueContaining("editboxEmployee").ToString();

            if (employeeId.Length > 0)
            {
                result += this.CallChildApplet("Welririx.Resources.JobClassForEmployeePopupApplet", new EventDelegate(this.ReturnFromJobClassPopup), employeeId);
            }
            else
            {
                result += SystemPopupSearch();
            }

            return result;
        }

        /// <summary>
        /// Method that will be called to set the selected value in the Job Class popup.
        /// </summary>
        /// <param name="parameters">A collection of parameters passed back from the Job Class popup, expecting 1 GridState parameter.</param>
        /// <returns>The result of parsing the parameters.</returns>
        public Result ReturnFromJobClassPopup(params object[] parameters)
        {
            Result result = Result.Success;
            // A missing parameter, a parameter that is not a GridState, or a selection with no
            // rows leaves the control unchanged and returns Success.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
            {
                GridState gs = (GridState)parameters[0];
                if (gs.SelectedRows.Count > 0)
                {
                    // The first cell of the first selected row is taken as the job class code.
                    string jobClass = gs.SelectedRows[0].Cells[0].Value.ToString();
                    result += SetControlValueContaining("editboxJobClassification", jobClass);
                }
            }
            return result;
        }

        /// <summary>
        /// Clears the components behind the cost type now chosen in DropDownBoxCostType, together
        /// with the shared "persist" labor cost, which gets today's charge date. Most cases also
        /// clear "persist2" and the budget number child applets. A null or unrecognized type
        /// matches no case, so nothing is cleared and Success is returned.
        /// </summary>
        public Result OnClear()
        {
            Result result = Result.Success;
            //This rule clears components and the gui when the dropdown is changed.
            string type = (string)GetControlValue("DropDownBoxCostType");
            ILaborCost lc = (ILaborCost)CompList.GetByID("persist");
            ILaborCost lc2 = (ILaborCost)CompList.GetByID("persist2");
            switch (type)
            {
                case "Estimates":
                    lc.Clear();
                    lc2.Clear();
                    // Set after the Clear calls, so today's date is the value left on "persist".
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "Labor":
                    ILaborCost lc3 = (ILaborCost)CompList.GetByID("LaborCost");
                    lc3.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "ServiceContract":
                    IContractorCost cc = (IContractorCost)CompList.GetByID("ContractorCost");
                    cc.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "ExtraItem":
                    IExtraItemCost ec = (IExtraItemCost)CompList.GetByID("ExtraItemCost");
                    ec.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "FleetEquipment":
                    IFleetEquipmentCost flc = (IFleetEquipmentCost)CompList.GetByID("FleetEquipmentCost");
                    flc.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    // Equipment-specific cases also clear the asset control and reset the
                    // current-usage box. Fleet and vehicle reset it to 0, while plant uses
                    // NullDefault.DoubleDefault.
                    this.ClearAssetControl();
                    result += this.SetControlValueContaining("ebFEQCurrentUsage", 0);
                    break;
                case "FleetEquipmentType":
                    IFleetEquipmentCost flc2 = (IFleetEquipmentCost)CompList.GetByID("FleetEquipmentCost");
                    flc2.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "LaborJobClass":
                    ILaborCost lc4 = (ILaborCost)CompList.GetByID("LaborCost");
                    lc4.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "Materials":
                    IMaterialCost mc = (IMaterialCost)CompList.GetByID("MaterialsCost");
                    // Materials clears the issue transaction as well. Unlike most cases, it leaves
                    // "persist2" untouched.
                    IIssueTransaction issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");
                    issueTransaction.Clear();
                    mc.Clear();
                    lc.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "PlantEquipment":
                    IPlantEquipmentCost pec = (IPlantEquipmentCost)CompList.GetByID("PlantEquipmentCost");
                    pec.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    this.ClearAssetControl();
                    result += this.SetControlValueContaining("ebPEQCurrentUsage", NullDefault.DoubleDefault);
                    break;
                case "PlantEquipmentType":
                    IPlantEquipmentCost pec2 = (IPlantEquipmentCost)CompList.GetByID("PlantEquipmentCost");
                    pec2.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "Professional":
                    IContractorCost cc2 = (IContractorCost)CompList.GetByID("ContractorCost");
                    cc2.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "Schedules":
                    // Schedules and UsageGroup blank the usage box instead of clearing budget
                    // numbers. Schedules clears only "persist".
                    lc.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.SetControlValue(GetDecoratedName("ebUsage"), "");
                    break;
                case "Tool":
                    IToolCost tc = (IToolCost)CompList.GetByID("ToolCost");
                    tc.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
                case "UsageGroup":
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.SetControlValue(GetDecoratedName("ebUsage"), "");
                    break;
                case "Vehicle":
                    IVehicleCost vc = (IVehicleCost)CompList.GetByID("VehicleCost");
                    vc.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    this.ClearAssetControl();
                    result += this.SetControlValueContaining("ebVEHCurrentUsage", 0);
                    break;
                case "VehicleType":
                    IVehicleCost vc2 = (IVehicleCost)CompList.GetByID("VehicleCost");
                    vc2.Clear();
                    lc.Clear();
                    lc2.Clear();
                    lc.ChargeDateTime = ServerApplication.GetDateToday();
                    this.ClearBudgetNumbers();
                    break;
            }
            return result;
        }

        // Clear the budget numbers to their defaults
        // Find the child applets that are instantiations of Welririx.Resources.BudgetNumberControlApplet
        private Result ClearBudgetNumbers()
        {
            // For each child delegate whose applet ID names the budget number control applet, it
            // gets that applet instance and executes "ClearBudgetNumber". It then zeroes both
            // budget keys on "persist", which AddToolUsageRecord later treats as having no budget.
            Result result = Result.Success;

            VisualApplet visApplet;

            ILaborCost lc = (ILaborCost)CompList.GetByID("persist");

            foreach (VisualDelegate vd in ChildDelegates)
            {
                if (vd.AppletID.Contains("Welririx.Resources.BudgetNumberControlApplet"))
                {
                    this.ValidateChildApplets();
                    // result is reassigned for each matching child, so the value returned reflects
                    // only the last matched child and its clear call.
                    result = VisualApplet.GetAppletInstance(out visApplet,
                        new VisualContext(null, this.Page, null, vd.AppletID, vd.Moniker, this.VContext.Data));
                    if (result.IsSuccess)
                    {
                        result += visApplet.Execute("ClearBudgetNumber");
                    }
                }
            }

            lc.DestinationBudgetKey.BudgetNumberKey = 0;
            lc.SourceBudgetKey.BudgetNumberKey = 0;

            return result;
        }

        public Result OnContractorPopup()
        {
            Result result = Result.Success;

            // The text already in ebContractor is passed to the lookup popup, whose close is
            // handled by OnContractorPopupClosed.
            string param = (string)GetControlValContaining("ebContractor");

            result = this.CallChildApplet("Welririx.Resources.ContractorLookupApplet", new EventDelegate(this.OnContractorPopupClosed), param);

            return result;
        }

        public Result OnContractorPopupClosed(params object[] val)
        {
            Result result = Result.Success;
            // The popup returns the selected contractor key first. A key of -1 means nothing was
            // chosen, and the component and control are left as they were.
            int contractorKey = (int)val[0];
            if (contractorKey != -1)
            {

                IContactIdentity contactIdentity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");
                contactIdentity.IdentityKey = contractorKey;
                contactIdentity.LoadByKey();

                // The loaded identity becomes the contractor on the shared "ContractorCost"
                // component, and its ContractorId is shown in ebContractor.
                IContractorCost component = (IContractorCost)this.CompList.GetByID("ContractorCost");
                component.ContractorContact = contactIdentity;

                SetControlValueContaining("ebContractor", contactIdentity.ContractorId);

            }
            return result;
        }

        /// <summary>
        /// Method called by add_costs.xml _ApsEnvGridColumnContractorPopup.
        /// </summary>
        /// <returns>The result of opening the contractor popup.</returns>
        public Result OnGridColumnContractorPopup()
        {
            Result result = Result.Success;

            // The source control ID is saved as state because the close handler runs later and
            // must read it back to know which grid control to fill.
            string sourceId = VContext.SourceID;

            SaveStateValue("SV_SourceId", sourceId);

            result = this.CallChildApplet("Welririx.Resources.ContractorLookupApplet", new EventDelegate(this.OnGridColumnContractorPopupClosed), "");

            return result;
        }

        /// <summary>
        /// Called when selcting a contractor from the popup that came from the _ApsEnvGridColumnContractorPopup.
        /// </summary>
        /// <param name="val">Collection of values returned from the popup.</param>
        /// <returns>The result of setting the value.</returns>
        public Result OnGridColumnContractorPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            // Only a boxed int in the first slot is handled. Any other return leaves the control
            // unchanged with Success.
            if (val != null && val.Length > 0 && val[0] is int)
            {
                int contractorKey = Converter.CastToInt(val[0]);

                IContactIdentity contactIdentity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");
                contactIdentity.IdentityKey = contractorKey;
                result += contactIdentity.LoadByKey();

                // The contractor ID is written only when the identity was actually found.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // Reads the control ID saved by OnGridColumnContractorPopup, so that method
                    // must have run first.
                    object controlName = GetStateValue("SV_SourceId");
                    result += SetControlValueContaining((string)controlName, contactIdentity.ContractorId);
                }
            }

            return result;
        }
    }
}
