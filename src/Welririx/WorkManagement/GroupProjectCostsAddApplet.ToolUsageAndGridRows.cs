/*
 * Records cost rows for resources used on a group project and checks edits made in the applet's
 * usage grids before they are saved. AddNewToolUsage validates the charge fields and opens a group
 * project transaction. It then hands the charge to
 * ResourceUsageUtils.ResourceUsageDateAndTimeCosting, which calls back into AddToolUsageRecord to
 * write the records. AddToolUsageRecord and AddVehicleUsageRecord each clone a template cost
 * component from CompList, work out the quantity, rate, total cost and budget keys, and add the
 * row in their own named transaction. All of them share the components registered in CompList
 * under "GroupProject", "persist" and "persist2". UpdateGridRows picks a branch from the grid ID,
 * writes per-cell validation messages, and saves the edited row only when its checks pass.
 */
using System;
using System.Resources;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;

using Welririx.UI.Web;
using Welririx.UI.Web.Actions;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Managers;

namespace Welririx.WorkManagement
{
    public partial class GroupProjectCostsAddApplet : VisualApplet
    {
        #region Private routines

        /// <summary>
        /// Has the same parameters as AddToolUsageRecord, so it fits the
        /// ResourceUsageUtils.AddUsageRecord delegate; it writes one vehicle cost row for the given
        /// charge start and end.
        /// </summary>
        private Result AddVehicleUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams vehParams)
        {
            Result result = Result.Success;

            // "GroupProject" supplies the project key, the "persist" labor cost supplies the rate
            // override and budget keys, and "GroupProjectVehicleCost" is the template each new row
            // is copied from.
            IGroupProject o_GroupProject = (IGroupProject)this.CompList.GetByID("GroupProject");
            IGroupProjectLaborCost o_GroupProjectLaborCost = (IGroupProjectLaborCost)this.CompList.GetByID("persist");
            IGroupProjectVehicleCost o_GroupProjectVehicleCostBase = (IGroupProjectVehicleCost)this.CompList.GetByID("GroupProjectVehicleCost");
            // A fresh, unloaded vehicle; it stays unloaded when no equipment asset ID is given,
            // which selects the fallback asset key below.
            IVehicle o_Veh = (IVehicle)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");

            // Defaults to the whole usage; when days is positive, CalculateUsagePercentage
            // overwrites it through the ref argument with the share for this record.
            double _UsgPerc = vehParams.Usage;

            if (days > 0)
                result += ResourceUsageUtils.CalculateUsagePercentage(vehParams.Usage, days, percentageHours, ref _UsgPerc);

            // The vehicle is looked up only when an asset ID is present; note that result is
            // assigned here rather than combined, so the load outcome replaces whatever came
            // before.
            if (vehParams.EquipmentAssetID.Length > 0)
            {
                o_Veh.ID = vehParams.EquipmentAssetID;
                result = o_Veh.LoadByID();
            }

            // Copying from the template first means any field not set below keeps the template's
            // value, including the rate when none of the rate branches apply.
            IGroupProjectVehicleCost o_GroupProjectVehicleCost = (IGroupProjectVehicleCost)this.NewComponent("Welririx.WorkManagement.GroupProjectVehicleCost");
            result += o_GroupProjectVehicleCost.CopyFrom(o_GroupProjectVehicleCostBase);

            // For a loaded vehicle the running TotalUsage grows by this record's quantity, unless
            // the caller passed a positive TotalUsage, which replaces it outright; e.g. 120 plus
            // 2.5 gives 122.5, but a passed 130 gives 130.
            if (o_Veh.IsLoaded)
            {
                o_Veh.TotalUsage = o_Veh.TotalUsage + _UsgPerc;
                if (vehParams.TotalUsage > 0)
                {
                    o_Veh.TotalUsage = vehParams.TotalUsage;
                }
                // Without a loaded vehicle the asset key becomes 1, which the later "AssetKey > 1"
                // checks treat as having no real vehicle.
                o_GroupProjectVehicleCost.Vehicle.AssetKey = o_Veh.AssetKey;
            }
            else
                o_GroupProjectVehicleCost.Vehicle.AssetKey = 1;

            o_GroupProjectVehicleCost.VehicleType.Code = vehParams.EquipmentType;
            o_GroupProjectVehicleCost.Operator.EmployeeID = vehParams.OperatorID;
            o_GroupProjectVehicleCost.QuantityUsed = _UsgPerc;
            o_GroupProjectVehicleCost.Comments = vehParams.Comments;
            o_GroupProjectVehicleCost.ChargeDateTime = chargeStart;
            o_GroupProjectVehicleCost.ChargeDateTimeEnd = chargeEnd;
            o_GroupProjectVehicleCost.GroupProject.GroupProjectKey = o_GroupProject.GroupProjectKey;

            // Rate precedence: a non-zero rate on the "persist" labor cost wins; otherwise the
            // vehicle type's rate when its code is non-empty and not a single space; otherwise the
            // loaded vehicle's unit type rate; otherwise the template's rate stays.
            if (o_GroupProjectLaborCost.Rate != 0)
            {
                o_GroupProjectVehicleCost.Rate = o_GroupProjectLaborCost.Rate;
            }
            else if (o_GroupProjectVehicleCost.VehicleType != null && o_GroupProjectVehicleCost.VehicleType.Code.Length > 0 && !o_GroupProjectVehicleCost.VehicleType.Code.Equals(" "))
            {
                o_GroupProjectVehicleCost.Rate = o_GroupProjectVehicleCost.VehicleType.Rate;
            }
            else if (o_Veh.AssetKey > 1)
            {
                o_GroupProjectVehicleCost.Rate = o_Veh.UnitType.Rate;
            }

            // Cost is rate times quantity computed in double and cast back to decimal; a rate of
            // 45.50 and quantity 2.5 give 113.75.
            o_GroupProjectVehicleCost.TotalCost = (decimal)((double)o_GroupProjectVehicleCost.Rate * o_GroupProjectVehicleCost.QuantityUsed);
            // Each budget key is copied from the labor cost only when its BudgetNumberKey is above
            // 1; otherwise the row gets null.
            o_GroupProjectVehicleCost.DestinationBudgetKey = o_GroupProjectLaborCost.DestinationBudgetKey.BudgetNumberKey > 1 ? o_GroupProjectLaborCost.DestinationBudgetKey : null;
            o_GroupProjectVehicleCost.SourceBudgetKey = o_GroupProjectLaborCost.SourceBudgetKey.BudgetNumberKey > 1 ? o_GroupProjectLaborCost.SourceBudgetKey : null;

            // Each vehicle row has its own "AddVehCosts" transaction, and result is reassigned
            // here, so only the begin, add and vehicle checks below decide between commit and
            // rollback.
            result = o_GroupProjectVehicleCost.BeginTransaction("AddVehCosts");

            if (result.IsSuccess)
                result = o_GroupProjectVehicleCost.Add();

            // The vehicle's usage is updated only after a successful add, for a row pointing at a
            // real vehicle (key above 1), and only if the current user holds the vehicle's system
            // license; Update's outcome is not folded into result.
            if (result.IsSuccess && o_GroupProjectVehicleCost.Vehicle.AssetKey > 1 && this.CurrentUser.HasLicense(o_Veh.SystemLicense))
            {
                // Tags the usage change as coming from this group project, with WorkOrder as the
                // source type, dated at the charge start.
                o_Veh.TotalUsageSource = o_GroupProject.GroupProjectKey;
                o_Veh.TotalUsageSourceType = TotalUsageSourceType.WorkOrder;
                o_Veh.Update(chargeStart);
            }

            // The commit or rollback outcome is not returned; the caller sees only the add-stage
            // result.
            if (result.IsSuccess)
                o_GroupProjectVehicleCost.CommitTransaction("AddVehCosts");
            else
                o_GroupProjectVehicleCost.RollBackTransaction("AddVehCosts");

            return result;
        }

        /// <summary>
        /// Starts a tool charge from the form: nothing is written unless CheckChargeFields(false)
        /// succeeds, and all records go inside one group project transaction named by
        /// CostTransactionName.
        /// </summary>
        private Result AddNewToolUsage(string toolID, double quantity, string comments)
        {
            Result result = Result.Success;

            IGroupProject o_GroupProject = (IGroupProject)this.CompList.GetByID("GroupProject");

            // "persist" holds the charge date range and "persist2" the time range; both are passed
            // to the costing routine and reset at the end.
            IGroupProjectLaborCost o_Persist = (IGroupProjectLaborCost)this.CompList.GetByID("persist");
            IGroupProjectLaborCost o_PersistTime = (IGroupProjectLaborCost)this.CompList.GetByID("persist2");

            result = this.CheckChargeFields(false);

            if (result.IsSuccess)
            {
                // The parameters carry the tool code, quantity and comments that
                // AddToolUsageRecord reads back for each record it writes.
                ResourceUsageParams o_ToolParams = new ResourceUsageParams();

                o_ToolParams.ToolCode = toolID;
                o_ToolParams.Usage = quantity;
                o_ToolParams.Comments = comments;

                // The group project transaction is opened before any record is written, so the
                // per-record "AddToolCosts" transactions run inside it.
                result += o_GroupProject.BeginTransaction(CostTransactionName);

                if (result.IsSuccess)
                {
                    // Passing AddToolUsageRecord as the AddUsageRecord delegate lets the costing
                    // routine decide the charge periods, days and hour share for each record it
                    // asks to be written.
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(o_Persist.ChargeDateTime, o_Persist.ChargeDateTimeEnd, o_PersistTime.ChargeDateTime, o_PersistTime.ChargeDateTimeEnd, o_ToolParams, new ResourceUsageUtils.AddUsageRecord(this.AddToolUsageRecord), this.CurrentUser);
                }

                // On success the tool cost list is reloaded after the commit so it includes the
                // new rows; on any failure the whole group project transaction is rolled back.
                if (result.IsSuccess)
                {
                    result += o_GroupProject.CommitTransaction(CostTransactionName);
                    result += o_GroupProject.GroupProjectToolCosts.Load();
                }
                else
                {
                    result += o_GroupProject.RollBackTransaction(CostTransactionName);
                }
            }

            // These resets run whether or not the charge was added, including when
            // CheckChargeFields failed: a "No" in the DateChargeTo state clears the end date.
            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                o_Persist.ChargeDateTimeEnd = DateTime.MinValue;
            }

            // A "No" in the TimeCharge state clears both time fields on "persist2".
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                o_PersistTime.ChargeDateTime = DateTime.MinValue;
                o_PersistTime.ChargeDateTimeEnd = DateTime.MinValue;
            }

            return result;
        }

        /// <summary>
        /// Delegate target that writes one tool cost row; it follows the same steps as
        /// AddVehicleUsageRecord but has no asset lookup and no usage total to update.
        /// </summary>
        private Result AddToolUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams toolParams)
        {
            Result result = Result.Success;

            IGroupProject o_GroupProject = (IGroupProject)this.CompList.GetByID("GroupProject");
            IGroupProjectLaborCost o_GroupProjectLaborCost = (IGroupProjectLaborCost)this.CompList.GetByID("persist");
            IGroupProjectToolCost o_GroupProjectToolCostBase = (IGroupProjectToolCost)this.CompList.GetByID("GroupProjectToolCost");

            IGroupProjectToolCost o_GroupProjectToolCost = (IGroupProjectToolCost)this.NewComponent("Welririx.WorkManagement.GroupProjectToolCost");
            // The copy from the "GroupProjectToolCost" template comes first, so the fields set
            // below override it.
            result += o_GroupProjectToolCost.CopyFrom(o_GroupProjectToolCostBase);

            double _UsgPerc = toolParams.Usage;

            // As for vehicles, the full quantity is used unless days is positive, in which case
            // CalculateUsagePercentage supplies this record's share.
            if (days > 0)
                result += ResourceUsageUtils.CalculateUsagePercentage(toolParams.Usage, days, percentageHours, ref _UsgPerc);

            o_GroupProjectToolCost.Tool.Code = toolParams.ToolCode;
            o_GroupProjectToolCost.HoursUsed = _UsgPerc;
            o_GroupProjectToolCost.Comments = toolParams.Comments;
            o_GroupProjectToolCost.ChargeDateTime = chargeStart;
            o_GroupProjectToolCost.ChargeDateTimeEnd = chargeEnd;
            o_GroupProjectToolCost.GroupProject.GroupProjectKey = o_GroupProject.GroupProjectKey;

            // A non-zero rate on the "persist" labor cost overrides the rate of the Tool whose
            // code was just set.
            if (o_GroupProjectLaborCost.Rate != 0)
            {
                o_GroupProjectToolCost.Rate = o_GroupProjectLaborCost.Rate;
            }
            else
            {
                o_GroupProjectToolCost.Rate = o_GroupProjectToolCost.Tool.Rate;
            }

            // Cost is rate times HoursUsed; a rate of 12 and 3 hours give 36.
            o_GroupProjectToolCost.TotalCost = (decimal)((double)o_GroupProjectToolCost.Rate * o_GroupProjectToolCost.HoursUsed);
            // Budget keys are taken from the labor cost only when their BudgetNumberKey is above
            // 1; otherwise the row gets null.
            o_GroupProjectToolCost.DestinationBudgetKey = o_GroupProjectLaborCost.DestinationBudgetKey.BudgetNumberKey > 1 ? o_GroupProjectLaborCost.DestinationBudgetKey : null;
            o_GroupProjectToolCost.SourceBudgetKey = o_GroupProjectLaborCost.SourceBudgetKey.BudgetNumberKey > 1 ? o_GroupProjectLaborCost.SourceBudgetKey : null;

            // Result is reassigned here, so the commit or rollback depends only on opening the
            // transaction and on Add; the commit or rollback outcome is not returned.
            result = o_GroupProjectToolCost.BeginTransaction("AddToolCosts");

            if (result.IsSuccess)
            {
                result = o_GroupProjectToolCost.Add();
            }

            if (result.IsSuccess)
                o_GroupProjectToolCost.CommitTransaction("AddToolCosts");
            else
                o_GroupProjectToolCost.RollBackTransaction("AddToolCosts");

            return result;
        }
        #endregion

        /// <summary>
        /// Handles a grid edit by matching substrings of gs.ID and checking only the first updated
        /// row; noProblems gates the save, and a failed check leaves a message on the cell rather
        /// than saving.
        /// </summary>
        protected override Result UpdateGridRows(GridState gs)
        {
            Result result = Result.Success;
            bool noProblems = true;

            //Professional Usage Grid
            if (gs.ID.Contains("gridProfessionalUsage"))
            {
                if (result.IsSuccess)
                {
                    // The editor key identifies the existing contractor cost row, which is loaded
                    // so the edited rate can be compared with the stored one.
                    int _Key = Converter.CastToInt(gs.EditorKey);

                    IGroupProjectContractorCost o_GroupProjectContractorCost = (IGroupProjectContractorCost)this.NewComponent("Welririx.WorkManagement.GroupProjectContractorCost");
                    o_GroupProjectContractorCost.CostKey = _Key;
                    result += o_GroupProjectContractorCost.Load();
                    // Nothing is checked or saved when the cost row is not found.
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        string resultString;
                        // An empty or non-numeric rate cell is not saved, and a message is shown
                        // on the rate cell.
                        decimal rate;
                        if (!decimal.TryParse(Convert.ToString(gs.UpdatedRows[0].Cells["gcRate"].Value), out rate))
                        {
                            resultString = this.LoadLocalString("Required");
                            result += this.SetValidationMessage(gs.ID + "!gcRate", resultString);
                        }
                        else if (rate != o_GroupProjectContractorCost.Rate && o_GroupProjectContractorCost.Contract.ContractKey > 1)
                        {
                            // A changed rate on a row tied to a contract (ContractKey above 1) is
                            // saved only for a variable-rate contract line item; otherwise
                            // NonVariableRate is shown on the rate cell. An unchanged rate, or a
                            // row with no contract, goes straight to the base save.
                            if (o_GroupProjectContractorCost.ContractRate.ContractLineItem.IsVariableRate)
                            {
                                result += base.UpdateGridRows(gs);
                            }
                            else
                            {
                                resultString = "";
                                result += this.LoadLocalString(ref resultString, "NonVariableRate");
                                result += this.SetValidationMessage(gs.ID + "!gcRate", resultString);
                            }
                        }
                        else
                        {
                            result += base.UpdateGridRows(gs);
                        }

                        // A save failure with code 1360012 becomes a message on the contractor
                        // cell, and result is replaced by the outcome of setting that message.
                        if (!result.IsSuccess && (result.Code == 1360012))
                        {
                            result = this.SetValidationMessage(gs.ID + "!gcContractor", result.Description);
                        }
                    }
                }
            }
            //Fleet Equipment Grid
            else if (gs.ID.Contains("gridFleetEqUsage") || gs.ID.Contains("gridFleetEqTypeUsage"))
            {
                // One BudgetNumber component serves both lookups, with Code reassigned before each
                // Load; a successful load that finds no data marks the code invalid. The budget
                // and equipment cells must hold values, since each is read with ToString.
                IBudgetNumber o_BudgetNumber = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");

                string resultString;

                string destBdgtNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString(),
                    sourceBdgtNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString(),
                    fleetEqID = gs.UpdatedRows[0].Cells["gcEquipment"].Value.ToString();

                // An empty budget cell skips its lookup, so blank budget numbers are accepted.
                if (destBdgtNum != "")
                {
                    o_BudgetNumber.Code = destBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", resultString);
                    }
                }

                if (sourceBdgtNum != "")
                {
                    o_BudgetNumber.Code = sourceBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", resultString);
                    }
                }

                // The equipment ID is checked with LoadByID; the message key is passed both as the
                // ref target and as the key, and LoadLocalString's own result is not folded in.
                if (fleetEqID != "")
                {
                    IFleetEquipment o_FleetEq = (IFleetEquipment)this.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
                    o_FleetEq.ID = fleetEqID;
                    result += o_FleetEq.LoadByID();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "InvalidFleetEquipmentID";
                        this.LoadLocalString(ref resultString, resultString);
                        result += this.SetValidationMessage(gs.ID + "!gcEquipment", resultString);
                    }
                }

                // This branch saves through RuleUpdateFleetEquipmentGrid, not the base method, and
                // only when every check above passed.
                if (noProblems)
                {
                    result += this.RuleUpdateFleetEquipmentGrid();
                }
            }
            //Plant Equipment Grid
            else if (gs.ID.Contains("gridPlantEqUsage") || gs.ID.Contains("gridPlantEqTypeUsage"))
            {
                // Same budget number and equipment ID checks as the fleet branch, applied to plant
                // equipment.
                IBudgetNumber o_BudgetNumber = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");

                string resultString;

                string destBdgtNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString(),
                    sourceBdgtNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString(),
                    plantEqID = gs.UpdatedRows[0].Cells["gcEquipment"].Value.ToString();

                if (destBdgtNum != "")
                {
                    o_BudgetNumber.Code = destBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", resultString);
                    }
                }

                if (sourceBdgtNum != "")
                {
                    o_BudgetNumber.Code = sourceBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", resultString);
                    }
                }

                if (plantEqID != "")
                {
                    IPlantEquipment o_PlantEq = (IPlantEquipment)this.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
                    o_PlantEq.ID = plantEqID;
                    result += o_PlantEq.LoadByID();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "InvalidPlantEquipmentID";
                        this.LoadLocalString(ref resultString, resultString);
                        result += this.SetValidationMessage(gs.ID + "!gcEquipment", resultString);
                    }
                }

                if (noProblems)
                {
                    // The plant row is saved by RuleUpdatePlantEquipmentGrid only when no check
                    // failed.
                    result += this.RuleUpdatePlantEquipmentGrid();
                }
            }
            //Vehicle Grid
            else if (gs.ID.Contains("gridVehicleUsage") || gs.ID.Contains("gridVehicleTypeUsage"))
            {
                // Same checks as the fleet branch, but the asset cell is gcVehicle and it is
                // loaded as a vehicle.
                IBudgetNumber o_BudgetNumber = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");

                string resultString;

                string destBdgtNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString(),
                    sourceBdgtNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString(),
                    vehicleID = gs.UpdatedRows[0].Cells["gcVehicle"].Value.ToString();

                if (destBdgtNum != "")
                {
                    o_BudgetNumber.Code = destBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", resultString);
                    }
                }

                if (sourceBdgtNum != "")
                {
                    o_BudgetNumber.Code = sourceBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", resultString);
                    }
                }

                if (vehicleID != "")
                {

                    IVehicle o_Veh = (IVehicle)this.NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
                    o_Veh.ID = vehicleID;
                    result += o_Veh.LoadByID();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "InvalidVehicleID";
                        this.LoadLocalString(ref resultString, resultString);
                        result += this.SetValidationMessage(gs.ID + "!gcVehicle", resultString);
                    }
                }

                if (noProblems)
                {
                    // The vehicle row is saved by RuleUpdateVehicleGrid only when no check failed.
                    result += this.RuleUpdateVehicleGrid();
                }

            }
            //Material Grid
            else if (gs.ID.Contains("gridMaterialsUsage"))
            {
                // Materials have no asset cell, so only the two budget numbers are checked before
                // RuleUpdateMaterialGrid runs.
                IBudgetNumber o_BudgetNumber = (IBudgetNumber)this.NewComponent("Welririx.Resources.BudgetNumber");

                string resultString;

                string destBdgtNum = gs.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString(),
                    sourceBdgtNum = gs.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();

                if (destBdgtNum != "")
                {
                    o_BudgetNumber.Code = destBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcDestBudgetNum", resultString);
                    }
                }

                if (sourceBdgtNum != "")
                {
                    o_BudgetNumber.Code = sourceBdgtNum;
                    result += o_BudgetNumber.Load();

                    if (result.IsSuccess && result.IsNoDataFound)
                    {
                        noProblems = false;
                        resultString = "";
                        result += this.LoadLocalString(ref resultString, "InvalidBudgetNumber");
                        result += this.SetValidationMessage(gs.ID + "!gcSourceBudgetNum", resultString);
                    }
                }

                if (noProblems)
                {
                    result += this.RuleUpdateMaterialGrid();
                }
            }
            //Labor Usage Grid
            else if (gs.ID.Contains("gridLaborUsage") || gs.ID.Contains("gridJobClassUsage"))
            {
                // The labor row needs an employee or a job class, then a pay type; only the first
                // failing check gets a message. The charge cells are cast directly, so they must
                // hold DateTime values.
                string empID = gs.UpdatedRows[0].Cells["gcEmployee"].Value.ToString(),
                jc = gs.UpdatedRows[0].Cells["gcJobClass"].Value.ToString(),
                payType = gs.UpdatedRows[0].Cells["gcPayType"].Value.ToString();

                double hours = Converter.CastToDouble(gs.UpdatedRows[0].Cells["gcHoursWorked"].Value);

                DateTime chargeFrom = (DateTime)gs.UpdatedRows[0].Cells["gcChargeFrom"].Value,
                chargeTo = (DateTime)gs.UpdatedRows[0].Cells["gcChargeTo"].Value;

                string resultString;

                if (empID.Trim() == "" && jc.Trim() == "")
                {
                    noProblems = false;
                    resultString = "EmpOrClassRequired";
                    resultString = this.LoadLocalString(resultString);
                    result += this.SetValidationMessage(gs.ID + "!gcEmployee", resultString);
                }
                else if (payType.Trim() == "")
                {
                    noProblems = false;
                    resultString = "Required";
                    resultString = this.LoadLocalString(resultString);
                    result += this.SetValidationMessage(gs.ID + "!gcPayType", resultString);
                }

                if (noProblems)
                {
                    // Adding a day makes the span include the end date: a charge from midnight of
                    // day 1 to midnight of day 3 spans 3 days, not 2.
                    TimeSpan span = (chargeTo.AddDays(1) - chargeFrom);

                    DateTime[] _UsageDate = null;
                    // GetDays fills _UsageDate, starting at chargeFrom, for the span's day count;
                    // its length is the day count passed to the hours calculation.
                    result += DateUtils.GetDays(ref _UsageDate, chargeFrom, 0, span.Days, false, true, true, this.CurrentUser);

                    double _UsgPerc = hours;

                    // The hours check runs only when both charge dates are set; a failed
                    // CalculateHoursWorked blocks the save.
                    if (!Component.IsEmptyValue(chargeFrom) && !Component.IsEmptyValue(chargeTo))
                    {
                        //get total hoursworked time
                        ILaborCost o_LaborCost = (ILaborCost)this.NewComponent("Welririx.WorkManagement.LaborCost");
                        o_LaborCost.JobClassification.Code = jc;
                        result += o_LaborCost.CalculateHoursWorked(hours, _UsageDate.Length, 1, ref _UsgPerc);
                        if (!result.IsSuccess)
                        {
                            noProblems = false;
                        }
                    }
                }
                if (noProblems)
                {
                    // Labor rows that pass every check are saved by the base implementation.
                    result += base.UpdateGridRows(gs);
                }
            }
            else
            {
                // Any grid not matched above is saved by the base implementation without extra
                // checks.
                result += base.UpdateGridRows(gs);
            }

            return result;
        }
    }
}
