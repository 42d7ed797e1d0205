using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;

using Welririx.Security;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Search;
using Welririx.Core.Utilities;
using Welririx.Data;
using Welririx.UI.Workflow;
using Welririx.Package;
using Welririx.Reports;
using Welririx.Exceptions;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.UI.Web.QueryUtilities;

using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.Resources;
using Welririx.DynamicFields;
using Welririx.WorkManagement;
using Welririx.WorkManagement.Inspection;
using Welririx.MarketSpaceManagement;
using Welririx.JobHusky;
using Welririx.Regulatory;
using Welririx.UI.Web.CustomControls.ProgressHierarchy;
using System.Web.UI.WebControls;
using Welririx.Utilities.Logging;




namespace Welririx.WorkManagement
{
    public partial class WorkOrderCostsAddApplet : VisualApplet
    {
        #region Methods

        /// <summary>
        /// Reloads the work order's material costs, then redraws the materials view chosen by the
        /// CostingMethod state value. Auto Record and Check Issues each have their own grid loader,
        /// and any other value falls back to the generic grid named gridMaterialsUsage. The result
        /// starts as success, so the guarded block always runs; a missing WorkOrder component only
        /// skips the cost reload.
        /// </summary>
        public Result ReloadMaterialsUsageGrid()
        {
            Result result = Result.Success;
            if (result.IsSuccess == true)
            {
                IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
                if (workOrder != null)
                {
                    workOrder.MaterialCosts.Load();
                }

                string costingMethod = (GetStateValue("CostingMethod")).ToString();

                // These are exact, case-sensitive string matches against the stored costing
                // method.
                if (costingMethod == "Auto Record")
                {
                    result += LoadAutoRecordGrid();
                }
                else if (costingMethod == "Check Issues")
                {
                    result += LoadCheckIssuesGrid();
                }
                else
                {
                    UpdateCostsGrid("gridMaterialsUsage");
                }
            }
            return result;
        }

        /// <summary>
        /// Entry point for a labour entry: validates the charge window under the labour rules,
        /// where a reversed time window is allowed when the dates span more than one day. It then
        /// forwards the date range from persist and the time range from persist2. If validation
        /// fails, its result is returned and nothing is added.
        /// </summary>
        private Result AddNewJobClassUsage(string employeeID, string jobClassification, double hoursWorked, string comments, int taskKey)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost persistent2 = (ILaborCost)CompList.GetByID("persist2");
            result = CheckChargeFields(true);
            if (result.IsSuccess)
            {
                result = AddNewJobClassUsage(employeeID, jobClassification, hoursWorked, comments, taskKey, persistent.ChargeDateTime, persistent.ChargeDateTimeEnd, persistent2.ChargeDateTime, persistent2.ChargeDateTimeEnd);
            }
            return result;
        }

        /// <summary>
        /// Checks the employee, when one is given, before adding labour. An unknown ID, or one
        /// whose expiry date falls before the charge end, raises an error message box and stops the
        /// add. An empty employee ID skips the check entirely.
        /// </summary>
        private Result AddNewJobClassUsage(string employeeID, string jobClassification, double hoursWorked, string comments, int taskKey, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd)
        {
            Result result = Result.Success;
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
            bool employeeIsValid = true;

            if (employeeID != "")
            {
                IEmployee employee = (IEmployee)NewComponent("Welririx.Resources.Employee");
                if (employee != null)
                {
                    employee.EmployeeID = employeeID;
                    // The lookup result becomes the method's result, so a failed lookup is
                    // reported both in a message box and in the returned result.
                    result = employee.LoadByID();
                    if (result.IsSuccess == true && !result.IsNoDataFound)
                    {
                        // A default expiry date means none is set, so only a real date is
                        // compared. Example: an expiry at 17:00 with a charge ending at 18:00 the
                        // same day is rejected.
                        if (employee.ExpireDate != NullDefault.DateTimeDefault)
                        {
                            if (employee.ExpireDate < ChargeDateEnd)
                            {
                                string loadString = "ExpiredEmployee";
                                LoadLocalString(ref loadString, loadString, new string[] { employeeID });
                                OpenMessageBox(loadString, CmdShowMessageBox.MessageBoxType.Error);
                                employeeIsValid = false;
                            }
                        }
                    }
                    else
                    {
                        // Reached when the lookup fails or finds no row; the localized message is
                        // filled in with the entered ID.
                        string loadString = "InvalidEmployee";
                        LoadLocalString(ref loadString, loadString, new string[] { employeeID });
                        OpenMessageBox(loadString, CmdShowMessageBox.MessageBoxType.Error);
                        employeeIsValid = false;
                    }
                }
            }

            int taskDefnKey = GetTaskDefinitionKey();

            // When the employee check failed, no cost is built or stored and the user only sees
            // the message box.
            if (employeeIsValid)
            {
                bool defaultWO;
                // UseCurrentWorkOrderNumber decides, for the current activity, whether the loaded
                // work order receives this cost; defaultWO carries the answer.
                result += UseCurrentWorkOrderNumber((GetActivityKey()), out defaultWO);

                if (defaultWO)
                {
                    result += AddNewJobClassUsageAndRefresh(employeeID, jobClassification, hoursWorked, comments, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, workOrder.WorkOrderNumber, taskDefnKey);
                }
                else
                {
                    // No work order applies yet, so an unsaved LaborCost holding only employee,
                    // job class, hours, comments and task is kept in state under SV_CostComponent.
                    // Charge dates are not stored on it, and it replaces whatever component that
                    // key already held.
                    ILaborCost laborCost;
                    laborCost = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");

                    laborCost.Employee.EmployeeID = employeeID;
                    laborCost.JobClassification.Code = jobClassification;
                    laborCost.HoursWorked = hoursWorked;
                    laborCost.Comments = comments;
                    laborCost.Task.TaskDefinitionKey = taskDefnKey;

                    SaveStateValue("SV_CostComponent", laborCost);
                }
            }
            return result;
        }

        /// <summary>
        /// Adds every record for one labour entry inside the work order's CostTransactionName
        /// transaction. That transaction is committed only when costing succeeded and is rolled
        /// back otherwise. ResourceUsageDateAndTimeCosting receives the date and time window and
        /// calls AddJobClassUsageRecord for each record it creates.
        /// </summary>
        private Result AddNewJobClassUsageAndRefresh(string employeeID, string jobClassification, double hoursWorked, string comments, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, int WorkOrderNumber, int taskDefnKey)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost persistent2 = (ILaborCost)CompList.GetByID("persist2");
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
            ResourceUsageParams resourceUsageParams = new ResourceUsageParams();
            resourceUsageParams.Comments = comments;
            resourceUsageParams.WorkOrderNumber = WorkOrderNumber;
            resourceUsageParams.TaskDefinitionKey = taskDefnKey;
            resourceUsageParams.Usage = hoursWorked;
            resourceUsageParams.EmployeeID = employeeID;
            resourceUsageParams.JobClass = jobClassification;
            // Repeating the check leaves the DateChargeTo and TimeCharge flags as the first call
            // set them, because its inputs are unchanged apart from the end date it filled itself.
            result += CheckChargeFields(true);
            if (result.IsSuccess)
            {
                result += workOrder.BeginTransaction(CostTransactionName);
                if (result.IsSuccess)
                {
                    // The delegate lets the shared costing routine create labour records without
                    // knowing their type; the vehicle and tool paths pass their own callbacks.
                    ResourceUsageUtils.AddUsageRecord addRecord = new ResourceUsageUtils.AddUsageRecord(AddJobClassUsageRecord);
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, resourceUsageParams, addRecord, base.CurrentUser);
                }
                if (result.IsSuccess)
                {
                    // LaborCosts is reloaded before the total is recalculated, so the new total
                    // includes the records just committed.
                    result += workOrder.CommitTransaction(CostTransactionName);
                    result += workOrder.LaborCosts.Load();
                    result += CalculateAndSetTotalCost("Labor");
                }
                else
                {
                    result += workOrder.RollBackTransaction(CostTransactionName);
                }
                // CheckChargeFields may have filled in a blank end date or a whole-day time
                // window; setting them back to MinValue stops those filled values from staying on
                // persist and persist2. Here this happens only when validation passed.
                if ((string)GetStateValue("DateChargeTo") == "No")
                {
                    persistent.ChargeDateTimeEnd = DateTime.MinValue;
                }
                if ((string)GetStateValue("TimeCharge") == "No")
                {
                    persistent2.ChargeDateTime = DateTime.MinValue;
                    persistent2.ChargeDateTimeEnd = DateTime.MinValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Callback run for each costed record. It clones the LaborCost component on the form and
        /// applies this entry's employee, job class, comments, task and work order. Pay type, rate
        /// and budgets come from persist, and each record is added in its own AddJobClassCost
        /// transaction.
        /// </summary>
        private Result AddJobClassUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams jobClassParams)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost laborCost = (ILaborCost)CompList.GetByID("LaborCost");

            // Create new ILaborCost
            ILaborCost newLabor = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");
            // CopyFrom seeds the new record from LaborCost, so any field not overwritten below
            // keeps the form's value.
            result += newLabor.CopyFrom(laborCost);

            IEstimatedTask estimatedTask = (IEstimatedTask)NewComponent("Welririx.WorkManagement.EstimatedTask");
            ITaskDefinition taskDefinition = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");

            // Update components with input
            newLabor.Employee.EmployeeID = jobClassParams.EmployeeID;
            newLabor.JobClassification.Code = jobClassParams.JobClass;
            newLabor.Comments = jobClassParams.Comments;
            newLabor.Task.TaskDefinitionKey = jobClassParams.TaskDefinitionKey;
            newLabor.PayType.Code = persistent.PayType.Code;
            newLabor.WorkOrder.WorkOrderNumber = jobClassParams.WorkOrderNumber;
            // refresh necessary variables
            newLabor.Rate = persistent.Rate;
            // The pay type's adjustment, additive and multipliers are copied onto the record
            // beside the rate they were priced with.
            newLabor.HourlyAdjustment = newLabor.PayType.HourlyAdjustment;
            newLabor.RateAdditive = newLabor.PayType.RateAdditive;
            newLabor.RateMultiplier = newLabor.PayType.RateMultiplier;
            newLabor.BenefitMultiplier = newLabor.PayType.BenefitMultiplier;
            // A budget key of 1 or less counts as no budget and is stored as null; the same rule
            // applies to the source budget.
            newLabor.DestinationBudgetKey = persistent.DestinationBudgetKey.BudgetNumberKey > 1 ? persistent.DestinationBudgetKey : null;
            newLabor.SourceBudgetKey = persistent.SourceBudgetKey.BudgetNumberKey > 1 ? persistent.SourceBudgetKey : null;

            // Opened after the fields are set and before hours are calculated; the commit or
            // rollback below closes it whatever happens in between.
            result += newLabor.BeginTransaction("AddJobClassCost");
            //Begin Transaction

            // Update total cost
            newLabor.ChargeDateTime = chargeStart;
            newLabor.ChargeDateTimeEnd = chargeEnd;
            double hoursWorked = jobClassParams.Usage;
            // CalculateHoursWorked derives this record's hours from the entered usage, days and
            // percentageHours and writes them back through the ref argument, which starts as the
            // full entered usage.
            result += newLabor.CalculateHoursWorked(jobClassParams.Usage, days, percentageHours, ref hoursWorked);
            if (result.IsSuccess)
            {
                newLabor.HoursWorked = hoursWorked;
                // Total = (rate + hourly adjustment) × hours × rate multiplier + rate additive +
                // benefit rate × benefit multiplier × hours, computed in double and cast to
                // decimal. Example: rate 20, adjustment 2, 8 hours, multiplier 1.5, additive 10,
                // benefit rate 5 and benefit multiplier 1 give 264 + 10 + 40 = 314. The additive
                // is charged once per record, not per hour.
                newLabor.TotalCost = (decimal)(((double)newLabor.Rate + (double)newLabor.PayType.HourlyAdjustment) * (double)newLabor.HoursWorked * (double)newLabor.PayType.RateMultiplier + (double)newLabor.PayType.RateAdditive + ((double)newLabor.JobClassification.BenefitRate * (double)newLabor.PayType.BenefitMultiplier * (double)newLabor.HoursWorked));
                result += newLabor.Add();
            }

            // Commit transaction
            if (result.IsSuccess)
            {
                // The commit and rollback results are not added to result, so the caller sees the
                // outcome of the earlier steps only.
                newLabor.CommitTransaction("AddJobClassCost");
            }
            // Rollback transaction
            else
            {
                newLabor.RollBackTransaction("AddJobClassCost");
            }

            return result;
        }

        /// <summary>
        /// Vehicle entry point, validated under the same rules as labour, including the allowance
        /// for a reversed time window over multi-day dates; it forwards the form's charge window.
        /// </summary>
        private Result AddNewVehicleUsage(string vehicleID, string vehicleType, string operatorID, double usage, double totalUsage, string comments, int taskKey)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost persistent2 = (ILaborCost)CompList.GetByID("persist2");
            result = CheckChargeFields(true);
            if (result.IsSuccess)
            {
                result = AddNewVehicleUsage(vehicleID, vehicleType, operatorID, usage, totalUsage, comments, taskKey, persistent.ChargeDateTime, persistent.ChargeDateTimeEnd, persistent2.ChargeDateTime, persistent2.ChargeDateTimeEnd);
            }
            return result;
        }

        /// <summary>
        /// Adds a new vehicle resource usage to the current work order.
        /// Checks whether a current work order exists. If no work order is selected, and additional 
        /// activity question set is open, the vehicle usage is stored in the state and when the question set 
        /// is saved the usage is applied to the correct Work Order.
        /// </summary>
        /// <param name="vehicleID">Vehicle ID</param>
        /// <param name="vehicleType">Vehicle type/unit type</param>
        /// <param name="operatorID">Operator ID</param>
        /// <param name="usage">Quantity used</param>
        /// <param name="totalUsage">Total usage of asset</param>
        /// <param name="comments">Comments</param>
        /// <param name="taskKey">Task Definition Key (task code)</param>
        /// <returns></returns>
        private Result AddNewVehicleUsage(string vehicleID, string vehicleType, string operatorID, double usage, double totalUsage, string comments, int taskKey, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd)
        {
            Result result = Result.Success;
            int taskDefnKey = GetTaskDefinitionKey();

            bool defaultWO;
            // Makes the same work-order decision as the labour path, but no operator check comes
            // first.
            result += UseCurrentWorkOrderNumber((GetActivityKey()), out defaultWO);

            if (defaultWO)
            {
                IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
                result += AddNewVehicleUsageAndRefresh(vehicleID, vehicleType, operatorID, usage, comments, taskDefnKey, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, workOrder.WorkOrderNumber, totalUsage);
            }
            else
            {
                // The stored VehicleCost carries vehicle, type, operator, quantity, comments and
                // task, but neither the total usage nor any charge dates.
                IVehicleCost vehicleCost;
                vehicleCost = (IVehicleCost)NewComponent("Welririx.WorkManagement.VehicleCost");

                vehicleCost.Vehicle.ID = vehicleID;
                vehicleCost.VehicleType.Code = vehicleType;
                vehicleCost.Operator.EmployeeID = operatorID;
                vehicleCost.QuantityUsed = usage;
                vehicleCost.Comments = comments;
                vehicleCost.Task.TaskDefinitionKey = taskDefnKey;

                SaveStateValue("SV_CostComponent", vehicleCost);
            }
            return result;
        }

        /// <summary>
        /// Adds a new vehicle resource usage to the current work order. Refreshes costed grid and total cost.
        /// </summary>
        /// <param name="vehicleID">Vehicle ID</param>
        /// <param name="vehicleType">Vehicle type/unit type</param>
        /// <param name="operatorID">Operator ID</param>
        /// <param name="usage">Quantity used</param>
        /// <param name="comments">Comments</param>
        /// <param name="WorkOrderNumber">Work Order Number</param>
        /// <param name="TotalUsage">Total Usage of Asset</param>
        /// <returns></returns>
        private Result AddNewVehicleUsageAndRefresh(string vehicleID, string vehicleType, string operatorID, double usage, string comments, int taskDefnKey, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, int WorkOrderNumber, double TotalUsage)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost persistent2 = (ILaborCost)CompList.GetByID("persist2");
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
            // Unlike the labour path, the charge fields are blanked at the end even when this
            // validation fails.
            result += CheckChargeFields(true);
            if (result.IsSuccess)
            {
                ResourceUsageParams resourceUsageParams = new ResourceUsageParams();
                resourceUsageParams.Comments = comments;
                resourceUsageParams.TaskDefinitionKey = taskDefnKey;
                resourceUsageParams.WorkOrderNumber = WorkOrderNumber;
                resourceUsageParams.Usage = usage;
                resourceUsageParams.EquipmentAssetID = vehicleID;
                resourceUsageParams.EquipmentType = vehicleType;
                resourceUsageParams.OperatorID = operatorID;
                // TotalUsage is passed through to AddVehicleUsageRecord, where a positive value
                // replaces the vehicle's accumulated reading.
                resourceUsageParams.TotalUsage = TotalUsage;
                result += workOrder.BeginTransaction(CostTransactionName);
                if (result.IsSuccess)
                {
                    // AddVehicleUsageRecord is invoked for each record the costing routine
                    // creates, all inside the work-order transaction opened just above.
                    ResourceUsageUtils.AddUsageRecord addRecord = new ResourceUsageUtils.AddUsageRecord(AddVehicleUsageRecord);
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, resourceUsageParams, addRecord, base.CurrentUser);
                }
                if (result.IsSuccess)
                {
                    result += workOrder.CommitTransaction(CostTransactionName);
                    result += workOrder.VehicleCosts.Load();
                    result += CalculateAndSetTotalCost("Vehicle");

                    // OnVEHChange is re-run only when a vehicle ID was entered, after the vehicle
                    // costs have been reloaded.
                    if (vehicleID.Length > 0)
                    {
                        result += OnVEHChange(new object[0]);
                    }
                }
                else
                {
                    result += workOrder.RollBackTransaction(CostTransactionName);
                }

            }

            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                persistent.ChargeDateTimeEnd = DateTime.MinValue;
            }
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                persistent2.ChargeDateTime = DateTime.MinValue;
                persistent2.ChargeDateTimeEnd = DateTime.MinValue;
            }

            return result;
        }

        /// <summary>
        /// Adds a new vehicle resource usage to the current work order. 
        /// </summary>
        /// <param name="chargeStart">usage start DateTime</param>
        /// <param name="chargeEnd">usage end DateTime</param>
        /// <param name="days">totatl Usage</param>
        /// <param name="vehParams">Vehicle usage Parameters</param>
        /// <returns></returns>
        private Result AddVehicleUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams vehParams)
        {
            // Usage is adjusted by CalculateUsagePercentage only when days is positive; otherwise
            // the full entered usage is charged on this record.
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            IVehicleCost persistent2 = (IVehicleCost)CompList.GetByID("VehicleCost");
            Vehicle equipment = (Vehicle)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
            double usage = vehParams.Usage;
            if (days > 0)
            {
                result += ResourceUsageUtils.CalculateUsagePercentage(vehParams.Usage, days, percentageHours, ref usage);
            }
            // Loading the asset lets the record take its key, unit type and rate, and lets the
            // asset's usage reading be updated below.
            if (vehParams.EquipmentAssetID.Length > 0)
            {
                equipment.ID = vehParams.EquipmentAssetID;
                result = equipment.LoadByID();
            }
            // Create new IVehicleCost
            IVehicleCost newVeh = (IVehicleCost)NewComponent("Welririx.WorkManagement.VehicleCost");
            result += newVeh.CopyFrom(persistent2);
            if (equipment.IsLoaded)
            {
                // The reading is advanced by this record's usage, but a positive TotalUsage from
                // the entry replaces it outright. Example: a reading of 1000 with usage 50 gives
                // 1050; with an entered total of 1200 the reading becomes 1200.
                equipment.TotalUsage += usage;
                if (vehParams.TotalUsage > 0)
                {
                    equipment.TotalUsage = vehParams.TotalUsage;
                }
                newVeh.Vehicle.AssetKey = equipment.AssetKey;
                newVeh.VehicleType.Code = equipment.UnitType.Code;
            }
            else
            {
                // Asset key 1 marks a cost with no asset, since later checks treat only keys above
                // 1 as real assets; the type then comes from the entry.
                newVeh.Vehicle.AssetKey = 1;
                newVeh.VehicleType.Code = vehParams.EquipmentType;
            }

            newVeh.Operator.EmployeeID = vehParams.OperatorID;
            newVeh.QuantityUsed = usage;
            newVeh.Comments = vehParams.Comments;
            newVeh.Task.TaskDefinitionKey = vehParams.TaskDefinitionKey;

            newVeh.ChargeDateTime = chargeStart;
            newVeh.ChargeDateTimeEnd = chargeEnd;
            newVeh.WorkOrder.WorkOrderNumber = vehParams.WorkOrderNumber;
            // Rate precedence: a non-zero rate on persist comes first, then the vehicle type's
            // rate when its code is neither empty nor a single space, then the loaded asset's unit
            // type rate. If none applies, the rate copied from the VehicleCost component stays.
            if (persistent.Rate != 0) // add as part V7 to maintain rate from labour cost
            {
                newVeh.Rate = persistent.Rate;
            }
            else if (newVeh.VehicleType != null && newVeh.VehicleType.Code.Length > 0 && !newVeh.VehicleType.Code.Equals(" "))
            {
                newVeh.Rate = newVeh.VehicleType.Rate;
            }
            else if (equipment.AssetKey > 1)
            {
                newVeh.Rate = equipment.UnitType.Rate;
            }

            // Vehicle cost is simply rate × quantity, for example 45 × 4 = 180, with no pay-type
            // adjustments.
            newVeh.TotalCost = (decimal)((double)(newVeh.Rate) * newVeh.QuantityUsed);

            // As for labour, budget keys of 1 or less are stored as null.
            newVeh.DestinationBudgetKey = persistent.DestinationBudgetKey.BudgetNumberKey > 1 ? persistent.DestinationBudgetKey : null;
            newVeh.SourceBudgetKey = persistent.SourceBudgetKey.BudgetNumberKey > 1 ? persistent.SourceBudgetKey : null;

            result += newVeh.BeginTransaction("AddVEHCost");
            if (result.IsSuccess)
            {
                result += newVeh.Add();
            }

            // The asset's reading is written back only after the cost is added, only for a real
            // asset with a positive reading, and only when the user holds the asset's system
            // license. The source is recorded as this work order. This runs before the commit
            // decision, so a failed update leads to the cost record being rolled back.
            if (result.IsSuccess && newVeh.Vehicle.AssetKey > 1 && equipment.TotalUsage > 0 &&
                CurrentUser.HasLicense(equipment.SystemLicense))
            {
                equipment.TotalUsageSourceType = TotalUsageSourceType.WorkOrder;
                equipment.TotalUsageSource = vehParams.WorkOrderNumber;
                result += equipment.Update(chargeStart);
            }

            // Commit transaction
            if (result.IsSuccess)
            {
                newVeh.CommitTransaction("AddVEHCost");
            }
            // Rollback transaction
            else
            {
                newVeh.RollBackTransaction("AddVEHCost");
            }
            return result;
        }
        /// <summary>
        /// Normalises the charge window held by persist (dates) and persist2 (times) before any
        /// costing, and reports reversed ranges. A blank end date is set equal to the start and
        /// flagged DateChargeTo = No. When a start date exists but neither the start time nor the
        /// end date carries a time of day, the end time becomes 23:59:59.999 and TimeCharge = No,
        /// so the window covers the whole day.
        /// </summary>
        private Result CheckChargeFields(bool fromLaborOrContractorCost)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost persistent2 = (ILaborCost)CompList.GetByID("persist2");
            string text = "";
            // An existing DateChargeTo value is kept, whereas TimeCharge is reset to Yes on every
            // call and then recomputed.
            if (GetStateValue("DateChargeTo") == null)
            {
                SaveStateValue("DateChargeTo", "Yes");
            }
            SaveStateValue("TimeCharge", "Yes");
            if (persistent.ChargeDateTimeEnd.Ticks == 0L)
            {
                // Rebuilding the end from the start's parts copies it to the millisecond. Example:
                // a start of 08:30 with no end gives an end of 08:30 on the same day.
                persistent.ChargeDateTimeEnd = new DateTime(persistent.ChargeDateTime.Year, persistent.ChargeDateTime.Month, persistent.ChargeDateTime.Day, persistent.ChargeDateTime.Hour, persistent.ChargeDateTime.Minute, persistent.ChargeDateTime.Second, persistent.ChargeDateTime.Millisecond);
                SaveStateValue("DateChargeTo", "No");
            }
            if (persistent.ChargeDateTime.Ticks != 0L && persistent2.ChargeDateTime.TimeOfDay.Ticks == 0L && persistent.ChargeDateTimeEnd.TimeOfDay.Ticks == 0L)
            {
                // Only the time part matters here; the date kept is whatever persist2's end
                // already held.
                persistent2.ChargeDateTimeEnd = new DateTime(persistent2.ChargeDateTimeEnd.Year, persistent2.ChargeDateTimeEnd.Month, persistent2.ChargeDateTimeEnd.Day, 23, 59, 59, 999);
                SaveStateValue("TimeCharge", "No");
            }
            // A reversed date range is reported with code 3 and a localized message.
            if (persistent.ChargeDateTimeEnd < persistent.ChargeDateTime)
            {
                result = LoadLocalString(ref text, "ChargeToLessThanChargeFrom", new string[0]);
                result += new Result(3L, ResultSeverity.Error, text);
            }
            // A start time later than the end time is an error, except when the caller passes true
            // and the dates fall on different days. So a 22:00 to 06:00 window across two days is
            // accepted for labour and vehicles but rejected for tools.
            if (persistent2.ChargeDateTime > persistent2.ChargeDateTimeEnd && !(fromLaborOrContractorCost && !persistent.ChargeDateTime.Date.Equals(persistent.ChargeDateTimeEnd.Date)))
            {
                result = LoadLocalString(ref text, "ChargeToLessThanChargeFromTime", new string[0]);
                result += new Result(3L, ResultSeverity.Error, text);
            }
            return result;
        }
        /// <summary>
        /// Tool entry point, validated with fromLaborOrContractorCost false, so a reversed time
        /// window is always an error. The work-order decision and the stored SV_CostComponent
        /// follow the labour pattern, again without charge dates.
        /// </summary>
        private Result AddNewToolUsage(string toolID, double quantity, string comments, int taskKey)
        {
            Result result = Result.Success;
            result = CheckChargeFields(false);
            if (result.IsSuccess)
            {
                int taskDefnKey = GetTaskDefinitionKey();
                bool defaultWO;
                result += UseCurrentWorkOrderNumber((GetActivityKey()), out defaultWO);

                if (defaultWO)
                {
                    IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
                    result += AddNewToolUsageAndRefresh(toolID, quantity, comments, taskDefnKey, workOrder.WorkOrderNumber);
                }
                else
                {
                    IToolCost toolCost;
                    toolCost = (IToolCost)NewComponent("Welririx.WorkManagement.ToolCost");
                    toolCost.Tool.Code = toolID;
                    toolCost.QuantityUsed = quantity;
                    toolCost.Comments = comments;
                    toolCost.Task.TaskDefinitionKey = taskDefnKey;

                    SaveStateValue("SV_CostComponent", toolCost);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the costing with AddToolUsageRecord as the callback and reads the charge window
        /// straight from persist and persist2, which AddNewToolUsage has already validated. On
        /// success, tool costs are reloaded and the tool total is recalculated. The filled charge
        /// values are blanked whatever the outcome.
        /// </summary>
        private Result AddNewToolUsageAndRefresh(string toolID, double quantity, string comments, int taskDefnKey, int WorkOrderNumber)
        {
            Result result = Result.Success;
            ILaborCost persistent = (ILaborCost)CompList.GetByID("persist");
            ILaborCost persistent2 = (ILaborCost)CompList.GetByID("persist2");
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
            ResourceUsageParams resourceUsageParams = new ResourceUsageParams();
            resourceUsageParams.ToolCode = toolID;
            resourceUsageParams.Usage = quantity;
            resourceUsageParams.Comments = comments;
            resourceUsageParams.TaskDefinitionKey = taskDefnKey;
            resourceUsageParams.WorkOrderNumber = WorkOrderNumber;
            result += workOrder.BeginTransaction(CostTransactionName);
            if (result.IsSuccess)
            {
                ResourceUsageUtils.AddUsageRecord addRecord = new ResourceUsageUtils.AddUsageRecord(AddToolUsageRecord);
                result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(
                    persistent.ChargeDateTime, persistent.ChargeDateTimeEnd, 
                    persistent2.ChargeDateTime, persistent2.ChargeDateTimeEnd, resourceUsageParams, addRecord, base.CurrentUser);
            }
            if (result.IsSuccess)
            {
                result += workOrder.CommitTransaction(CostTransactionName);
                result += workOrder.ToolCosts.Load();
                result += CalculateAndSetTotalCost("Tool");
            }
            else
            {
                result += workOrder.RollBackTransaction(CostTransactionName);
            }
            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                persistent.ChargeDateTimeEnd = DateTime.MinValue;
            }
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                persistent2.ChargeDateTime = DateTime.MinValue;
                persistent2.ChargeDateTimeEnd = DateTime.MinValue;
            }
            return result;
        }
        #endregion
    }
}
