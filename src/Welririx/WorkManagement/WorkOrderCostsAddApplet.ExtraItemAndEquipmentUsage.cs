/*
 * Records extra-item, fleet-equipment and plant-equipment costs against the current work order,
 * and fills the usage-standards grid from a task's estimate or its standard costs. Each add path
 * reads the charge start and end from the shared components "persist" and "persist2" and validates
 * them with CheckChargeFields. It then opens the work-order transaction named CostTransactionName
 * and passes a ResourceUsageParams and a per-record callback to
 * ResourceUsageUtils.ResourceUsageDateAndTimeCosting. On success it commits, reloads the matching
 * cost collection and recalculates totals; on failure it rolls back. When the activity does not
 * use the current work order, the equipment paths only build an unsaved cost component and store
 * it in state as "SV_CostComponent".
 */
using System;
using System.Data;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Reflection;
using Welririx.Core.Security;
using Welririx.Core.Security.Session;
using Welririx.Exceptions;
using Welririx.Log;
using Welririx.Resources;
using Welririx.Security;
#region Using Directives
using Welririx.Security.AppModuleActions;
using Welririx.Security.Biometric;
using Welririx.Security.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Data;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.FilterEditor;
#endregion



namespace Welririx.WorkManagement {
	public partial class WorkOrderCostsAddApplet : VisualApplet {
		/// <summary>
		/// Loads the task definition, finds the estimated task on the current work order with the
		/// same task code, and summarizes its estimated cost into the grid's data. If the load
		/// fails, the work order number is 1 or less, or no estimate matches, the grid gets an
		/// empty nine-column table instead.
		/// </summary>
		Result LoadGridFromEstTask(int TaskDefKey) {
			Result result = Result.Success;
			DataSet combinedData = null;
			bool dataFound = false;

			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
			ITaskDefinition taskDefn = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			taskDefn.TaskDefinitionKey = TaskDefKey;
			result += taskDefn.LoadByKey();

			if (result.IsSuccess && result.IsNoDataFound == false && workOrder.WorkOrderNumber > 1) {
				DBOperativeCollection operatives = new DBOperativeCollection();
				string tableName = "WorkManagement";
				string columnName = "EstimatedTask.WorkOrder";
				// Both filters are added to one collection, so an estimated task must match the
				// work order and the task code together.
				operatives.Add(new IDOperativeByCommonID(tableName, columnName, ComparisonOperator.EqualTo, workOrder.WorkOrderNumber));
				columnName = "EstimatedTask.TaskCode";
				operatives.Add(new IDOperativeByCommonID(tableName, columnName, ComparisonOperator.EqualTo, taskDefn.TaskCode));

				IEstimatedTaskCollection estTaskCollection = (IEstimatedTaskCollection)NewComponent("Welririx.WorkManagement.EstimatedTaskCollection");
				result += estTaskCollection.Load(operatives);
				// When several estimated tasks share the task code, only the first one returned is
				// used.
				if (estTaskCollection.Count > 0) {
					IEstimatedTask estimatedTask = (IEstimatedTask)estTaskCollection[0];
					result = estimatedTask.SummarizeEstCost(ref combinedData);
					dataFound = true;
				}
			}

			// This table fixes the grid's column names and types when no estimate data exists, so
			// the grid still gets a schema with zero rows.
			if (dataFound == false) {
				combinedData = new DataSet();
				combinedData.Tables.Add();

				combinedData.Tables[0].Columns.Add("gcOrdinal", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcTaskKey", System.Type.GetType("System.Int32"));
				combinedData.Tables[0].Columns.Add("gcUsageType", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcType", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcItem", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcDescription", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcUsage", System.Type.GetType("System.Double"));
				combinedData.Tables[0].Columns.Add("gcUnits", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcComments", System.Type.GetType("System.String"));
			}

			// The grid's saved state is found by partial name, and its selections are cleared
			// before the new rows replace the data. The Grid control itself is used only when no
			// state exists yet.
			GridState gridState = (GridState)GetControlValueContaining("gridUsageStandards");
			if (gridState != null) {
				if ((combinedData != null) && (combinedData.Tables.Count > 0)) {
					gridState.ClearSelections();
					gridState.AddData(combinedData.Tables[0], false);
				} else {
					gridState.ClearData();
				}
			} else {
				Grid grid = (Grid)FindControl("gridUsageStandards");
				if (grid != null) {
					grid.AddData(combinedData.Tables[0], false);
				}
			}

			return result;
		}

		/// <summary>
		/// Task keys above 1 load the task definition and summarize its cost standards. A key of 1
		/// or less, which is what GetCurrentTaskKey returns when nothing is selected, gives the
		/// empty nine-column table.
		/// </summary>
		Result LoadStandardsGridFromTask(int taskDefinitionKey) {
			Result result = Result.Success;
			DataSet combinedData = null;

			if (taskDefinitionKey > 1) {
				ITaskDefinition taskDefn = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
				taskDefn.TaskDefinitionKey = taskDefinitionKey;
				taskDefn.LoadByKey();
				taskDefn.SummarizeCostStandards(ref combinedData);
			} else {
				combinedData = new DataSet();
				combinedData.Tables.Add();

				combinedData.Tables[0].Columns.Add("gcOrdinal", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcTaskKey", System.Type.GetType("System.Int32"));
				combinedData.Tables[0].Columns.Add("gcUsageType", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcType", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcItem", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcDescription", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcUsage", System.Type.GetType("System.Double"));
				combinedData.Tables[0].Columns.Add("gcUnits", System.Type.GetType("System.String"));
				combinedData.Tables[0].Columns.Add("gcComments", System.Type.GetType("System.String"));
			}

			// Unlike LoadGridFromEstTask, the state is found by its decorated name and selections
			// are not cleared before the data is added.
			GridState gridState = (GridState)GetControlValue(GetDecoratedName("gridUsageStandards"));
			if (gridState != null) {
				if ((combinedData != null) && (combinedData.Tables.Count > 0)) {
					gridState.AddData(combinedData.Tables[0], false);
				} else {
					gridState.ClearData();
				}
			} else {
				Grid grid = (Grid)FindControl("gridUsageStandards");
				if (grid != null) {
					grid.AddData(combinedData.Tables[0], false);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a short suffix for a display label. "Pump" gives " - Pump". A 40-character string
		/// gives " - ", its first 30 characters and "...". A whitespace-only string gives "". The
		/// trim is used only in the test, so any leading spaces are kept in the output.
		/// </summary>
		string GetDescription(string str) {
			string returnString = "";
			if (str.Trim().Length > 0) {
				returnString += " - ";
				if (str.Length > 30) {
					returnString += str.Substring(0, 30) + "...";
				} else {
					returnString += str;
				}
			}

			return returnString;
		}

		/// <summary>
		/// Truncates to at most LengthOfSubString characters: ("abcdef", 3) gives "abc" and ("ab",
		/// 5) gives "ab". A length of 0 or less gives "".
		/// </summary>
		string GetSubString(string str, int LengthOfSubString) {
			string returnString = "";
			if (LengthOfSubString > 0) {
				if (str.Length > LengthOfSubString) {
					returnString = str.Substring(0, LengthOfSubString);
				} else {
					returnString = str;
				}
			}

			return returnString;
		}

		/// <summary>
		/// Asks the named cost grid's state to refresh itself, so the grid picks up rows that were
		/// just committed. Nothing happens if the grid has no state.
		/// </summary>
		void UpdateCostsGrid(string stringCostGridName) {
			GridState gridState = (GridState)GetControlValue(GetDecoratedName(stringCostGridName));
			if (gridState != null) {
				gridState.Refresh(true);
			}
		}

		/// <summary>
		/// Reads the selected task from the "ddbTasks" dropdown. When the dropdown is empty the
		/// result stays at 1, which callers such as LoadStandardsGridFromTask treat as no task
		/// because they test for keys above 1.
		/// </summary>
		int GetCurrentTaskKey() {
			int TaskDefId = 1;
			object objTask = GetControlValueContaining("ddbTasks");
			if (objTask != null && objTask.ToString().Length > 0) {
				TaskDefId = Converter.CastToInt(objTask);
			}

			return TaskDefId;
		}

		/// <summary>
		/// Uses the same lookup as LoadGridFromEstTask, but returns the key of the first matching
		/// estimated task instead of loading its costs. It returns 0 when the task definition fails
		/// to load, the work order number is 1 or less, or nothing matches.
		/// </summary>
		int GetEstimatedTaskFromTaskDefinition(int TaskDefKey) {
			Result result = Result.Success;
			int EstTaskKey = 0;
			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
			ITaskDefinition taskDefn = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			taskDefn.TaskDefinitionKey = TaskDefKey;
			result += taskDefn.LoadByKey();

			if (result.IsSuccess && result.IsNoDataFound == false && workOrder.WorkOrderNumber > 1) {
				DBOperativeCollection operatives = new DBOperativeCollection();
				string tableName = "WorkManagement";
				string columnName = "EstimatedTask.WorkOrder";
				operatives.Add(new IDOperativeByCommonID(tableName, columnName, ComparisonOperator.EqualTo, workOrder.WorkOrderNumber));
				columnName = "EstimatedTask.TaskCode";
				operatives.Add(new IDOperativeByCommonID(tableName, columnName, ComparisonOperator.EqualTo, taskDefn.TaskCode));

				IEstimatedTaskCollection estTaskCollection = (IEstimatedTaskCollection)NewComponent("Welririx.WorkManagement.EstimatedTaskCollection");
				result += estTaskCollection.Load(operatives);
				if (estTaskCollection.Count > 0) {
					IEstimatedTask estimatedTask = (IEstimatedTask)estTaskCollection[0];
					EstTaskKey = estimatedTask.EstimatedTaskKey;
				}
			}
			return EstTaskKey;
		}

		/// <summary>
		/// Extra items are validated with CheckChargeFields(false), whereas the equipment paths
		/// pass true. The taskKey argument is used as given rather than read back through
		/// GetTaskDefinitionKey.
		/// </summary>
		Result AddNewExtraItemUsage(string extraItem, double quantity, string comments, int taskKey, int WorkOrderNumber) {
			Result result = Result.Success;
			ILaborCost chargeStart = (ILaborCost)CompList.GetByID("persist");
			ILaborCost chargeEnd = (ILaborCost)CompList.GetByID("persist2");
			IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
			result = CheckChargeFields(false);
			if (result.IsSuccess) {
				ResourceUsageParams extraItemParams = new ResourceUsageParams();
				extraItemParams.ExtraItemCode = extraItem;
				extraItemParams.Usage = quantity;
				extraItemParams.Comments = comments;
				extraItemParams.TaskDefinitionKey = taskKey;
				extraItemParams.WorkOrderNumber = WorkOrderNumber;

				// One work-order transaction wraps every record that the costing call adds through
				// AddExtraItemUsageRecord, so a single failure rolls back all of them.
				result += wo.BeginTransaction(CostTransactionName);

				if (result.IsSuccess) {
					result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(chargeStart.ChargeDateTime, chargeStart.ChargeDateTimeEnd, chargeEnd.ChargeDateTime, chargeEnd.ChargeDateTimeEnd, extraItemParams, new ResourceUsageUtils.AddUsageRecord(AddExtraItemUsageRecord), CurrentUser);
				}

				if (result.IsSuccess) {
					result += wo.CommitTransaction(CostTransactionName);
					// The collection is reloaded after the commit so that CalculateAndSetTotalCost
					// sees the newly added rows.
					wo.ExtraItemCosts.Load();

					result += CalculateAndSetTotalCost("ExtraItem");
				} else {
					result += wo.RollBackTransaction(CostTransactionName);
				}
			}

			// These resets run whether or not the add succeeded. State "DateChargeTo" equal to
			// "No" clears the end date on "persist", and "TimeCharge" equal to "No" clears both
			// times on "persist2" to DateTime.MinValue.
			string determineChargeEndDateEmptyResult = (string)GetStateValue("DateChargeTo");
			if (determineChargeEndDateEmptyResult == "No") {
				chargeStart.ChargeDateTimeEnd = System.DateTime.MinValue;
			}

			string determineChargeEndTimeEmptyResult = (string)GetStateValue("TimeCharge");
			if (determineChargeEndTimeEmptyResult == "No") {
				chargeEnd.ChargeDateTime = System.DateTime.MinValue;
				chargeEnd.ChargeDateTimeEnd = System.DateTime.MinValue;
			}
			return result;
		}

		/// <summary>
		/// Callback for the costing routine: it fills the shared "ExtraItemCost" component from the
		/// parameters and the given period, then adds it in its own "AddExtraCost" transaction.
		/// Each call overwrites the fields set by the previous call.
		/// </summary>
		Result AddExtraItemUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams extraParams) {
			Result result = Result.Success;
			ILaborCost @base = (ILaborCost)CompList.GetByID("persist");
			IExtraItemCost extraCost = (IExtraItemCost)CompList.GetByID("ExtraItemCost");
			double usage = extraParams.Usage;
			// Usage is prorated by CalculateUsagePercentage only when the period spans days.
			// Otherwise the full entered quantity is charged to this record.
			if (days > 0) {
				result += ResourceUsageUtils.CalculateUsagePercentage(extraParams.Usage, days, percentageHours, ref usage);
			}

			extraCost.ExtraItem.Code = extraParams.ExtraItemCode;
			extraCost.QuantityUsed = usage;
			extraCost.Comments = extraParams.Comments;
			extraCost.ChargeDateTime = chargeStart;
			extraCost.ChargeDateTimeEnd = chargeEnd;
			extraCost.WorkOrder.WorkOrderNumber = extraParams.WorkOrderNumber;
			// A nonzero rate on the "persist" component overrides the item's own rate.
			if (@base.Rate != (decimal)0) {
				extraCost.Rate = @base.Rate;
			} else {
				extraCost.Rate = extraCost.ExtraItem.Rate;
			}

			// Computed in double, then converted to decimal. For example, a rate of 12.50 with a
			// quantity of 4 gives a total cost of 50.
			extraCost.TotalCost = (decimal)((double)extraCost.Rate * extraCost.QuantityUsed);

			extraCost.Task.TaskDefinitionKey = extraParams.TaskDefinitionKey;
			// Budget keys are passed on only when their BudgetNumberKey is above 1. A key of 1 or
			// less is stored as null.
			extraCost.DestinationBudgetKey = (@base.DestinationBudgetKey.BudgetNumberKey > 1) ? @base.DestinationBudgetKey : null;
			extraCost.SourceBudgetKey = (@base.SourceBudgetKey.BudgetNumberKey > 1) ? @base.SourceBudgetKey : null;
			result += extraCost.BeginTransaction("AddExtraCost");
			if (result.IsSuccess) {
				result += extraCost.Add();
			}
			if (result.IsSuccess) {
				extraCost.CommitTransaction("AddExtraCost");
			} else {
				extraCost.RollBackTransaction("AddExtraCost");
			}

			return result;
		}

		/// <summary>
		/// Validates the charge fields first, then asks the activity whether the current work order
		/// should receive the cost. If so, it records the usage immediately with the charge dates
		/// from "persist" and "persist2". If not, it builds a FleetEquipmentCost that is not added
		/// and saves it in state for later use. The task key comes from GetTaskDefinitionKey in
		/// both cases.
		/// </summary>
		Result AddNewFleetEquipmentUsage(string fleetUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments, int taskKey) {
			Result result = Result.Success;

			ILaborCost chargeStart = (ILaborCost)CompList.GetByID("persist");
			ILaborCost chargeEnd = (ILaborCost)CompList.GetByID("persist2");

			result = CheckChargeFields(true);

			if (result.IsSuccess) {
				bool useCurrentWorkOrderNumber;
				result += UseCurrentWorkOrderNumber(GetActivityKey(), out useCurrentWorkOrderNumber);

				int taskDefinitionKey = GetTaskDefinitionKey();

				if (useCurrentWorkOrderNumber) {
					IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
					result = AddNewFleetEquipmentUsage(fleetUnitID, equipmentType, operatorID, usage, comments, taskDefinitionKey, chargeStart.ChargeDateTime, chargeStart.ChargeDateTimeEnd, chargeEnd.ChargeDateTime, chargeEnd.ChargeDateTimeEnd, wo.WorkOrderNumber, totalUsage);
				} else {
					IFleetEquipmentCost resourceCost = (IFleetEquipmentCost)NewComponent("Welririx.WorkManagement.FleetEquipmentCost");
					resourceCost.EquipmentUnit.ID = fleetUnitID;
					resourceCost.EquipmentType.Code = equipmentType;
					resourceCost.Operator.EmployeeID = operatorID;
					resourceCost.QuantityUsed = usage;
					resourceCost.Comments = comments;
					resourceCost.Task.TaskDefinitionKey = taskDefinitionKey;

					SaveStateValue("SV_CostComponent", resourceCost);

				}
			}
			return result;
		}

		/// <summary>
		/// Runs CheckChargeFields again before opening the transaction, because this overload can
		/// be called with explicit dates. After a successful commit it reloads the fleet costs,
		/// recalculates the totals and, when a unit ID was given, runs OnFEQChange so the form
		/// reflects the unit.
		/// </summary>
		Result AddNewFleetEquipmentUsage(string fleetUnitID, string equipmentType, string operatorID, double usage, string comments, int taskKey, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, int WorkOrderNumber, double TotalUsage) {
			Result result = Result.Success;
			ILaborCost chargeStart = (ILaborCost)CompList.GetByID("persist");
			ILaborCost chargeEnd = (ILaborCost)CompList.GetByID("persist2");
			IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");

			ResourceUsageParams fleetEquipmentParams = new ResourceUsageParams();
			fleetEquipmentParams.Comments = comments;
			fleetEquipmentParams.TaskDefinitionKey = taskKey;
			fleetEquipmentParams.WorkOrderNumber = WorkOrderNumber;
			fleetEquipmentParams.Usage = usage;
			fleetEquipmentParams.EquipmentAssetID = fleetUnitID;
			fleetEquipmentParams.EquipmentType = equipmentType;
			fleetEquipmentParams.OperatorID = operatorID;
			fleetEquipmentParams.TotalUsage = TotalUsage;

			result += CheckChargeFields(true);

			if (result.IsSuccess) {
				result += wo.BeginTransaction(CostTransactionName);
				if (result.IsSuccess) {
					result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, fleetEquipmentParams, new ResourceUsageUtils.AddUsageRecord(AddFEQUsageRecord), CurrentUser);
				}

				if (result.IsSuccess) {
					result += wo.CommitTransaction(CostTransactionName);
					wo.FleetEquipmentCosts.Load();

					result += CalculateAndSetTotalCost("FleetEquipment");

					if (fleetUnitID.Length > 0) {
						result += OnFEQChange(new object[0]);
					}
				} else {
					result += wo.RollBackTransaction(CostTransactionName);
				}
			}

			string determineChargeEndDateEmptyResult = (string)GetStateValue("DateChargeTo");
			if (determineChargeEndDateEmptyResult == "No") {
				chargeStart.ChargeDateTimeEnd = System.DateTime.MinValue;
			}

			string determineChargeEndTimeEmptyResult = (string)GetStateValue("TimeCharge");
			if (determineChargeEndTimeEmptyResult == "No") {
				chargeEnd.ChargeDateTime = System.DateTime.MinValue;
				chargeEnd.ChargeDateTimeEnd = System.DateTime.MinValue;
			}
			return result;
		}

		/// <summary>
		/// Callback that adds one fleet-equipment cost row. It loads the equipment when an asset ID
		/// is given, and it advances the equipment's usage total inside the same "AddFEQCost"
		/// transaction.
		/// </summary>
		Result AddFEQUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams feqParams) {
			Result result = Result.Success;

			ILaborCost @base = (ILaborCost)CompList.GetByID("persist");
			IFleetEquipmentCost feqCost = (IFleetEquipmentCost)CompList.GetByID("FleetEquipmentCost");
			Welririx.AssetManagement.Fleet.IFleetEquipment fleetEquipment = (Welririx.AssetManagement.Fleet.IFleetEquipment)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
			double usage = feqParams.Usage;
			if (days > 0) {
				result += ResourceUsageUtils.CalculateUsagePercentage(feqParams.Usage, days, percentageHours, ref usage);
			}

			if (feqParams.EquipmentAssetID.Length > 0) {
				fleetEquipment.ID = feqParams.EquipmentAssetID;
				result = fleetEquipment.LoadByID();
			}

			// The shared "FleetEquipmentCost" component is copied into a new component, so the
			// shared template is not changed by this record.
			IFleetEquipmentCost equipmentCost = (IFleetEquipmentCost)NewComponent("Welririx.WorkManagement.FleetEquipmentCost");
			result += equipmentCost.CopyFrom(feqCost);
			// For loaded equipment, the usage total is advanced by this record's usage, and an
			// entered TotalUsage above 0 replaces the result. For example, a total of 1000 with
			// usage 8 becomes 1008, but with TotalUsage 1020 it becomes 1020. Unloaded equipment
			// gets asset key 1 and the type typed by the user.
			if (fleetEquipment.IsLoaded) {
				fleetEquipment.TotalUsage += usage;
				if (feqParams.TotalUsage > 0) {
					fleetEquipment.TotalUsage = feqParams.TotalUsage;
				}
				equipmentCost.EquipmentUnit.AssetKey = fleetEquipment.AssetKey;
				equipmentCost.EquipmentType.Code = fleetEquipment.UnitType.Code;
			} else {
				equipmentCost.EquipmentUnit.AssetKey = 1;
				equipmentCost.EquipmentType.Code = feqParams.EquipmentType;
			}

			equipmentCost.Operator.EmployeeID = feqParams.OperatorID;
			equipmentCost.Comments = feqParams.Comments;
			equipmentCost.WorkOrder.WorkOrderNumber = feqParams.WorkOrderNumber;
			// The rate is chosen in order. A nonzero "persist" rate comes first. Next is the
			// equipment type's rate, when its code is neither empty nor a single space. Then the
			// unit type's rate, when the asset key is above 1. Otherwise the rate copied from the
			// template stays.
			if (@base.Rate != (decimal)0) {
				equipmentCost.Rate = @base.Rate;
			} else if (equipmentCost.EquipmentType != null && equipmentCost.EquipmentType.Code.Length > 0 && (!equipmentCost.EquipmentType.Code.Equals(" "))) {
				equipmentCost.Rate = equipmentCost.EquipmentType.Rate;
			} else if (fleetEquipment.AssetKey > 1) {
				equipmentCost.Rate = fleetEquipment.UnitType.Rate;
			}

			equipmentCost.Task.TaskDefinitionKey = feqParams.TaskDefinitionKey;
			equipmentCost.DestinationBudgetKey = (@base.DestinationBudgetKey.BudgetNumberKey > 1) ? @base.DestinationBudgetKey : null;
			equipmentCost.SourceBudgetKey = (@base.SourceBudgetKey.BudgetNumberKey > 1) ? @base.SourceBudgetKey : null;

			result += equipmentCost.BeginTransaction("AddFEQCost");

			// The charge period, quantity and total are set after the transaction opens but before
			// Add, so every row carries this record's period.
			equipmentCost.ChargeDateTime = chargeStart;
			equipmentCost.ChargeDateTimeEnd = chargeEnd;
			equipmentCost.QuantityUsed = usage;
			equipmentCost.TotalCost = (decimal)((double)equipmentCost.Rate * equipmentCost.QuantityUsed);

			if (result.IsSuccess) {
				result += equipmentCost.Add();
			}
			// The equipment's usage total is written only for a real asset (key above 1) with a
			// positive total, and only when the user holds the equipment's system license. The
			// update runs before the commit, so a failed update also rolls back the cost row.
			if (result.IsSuccess
				&& fleetEquipment.AssetKey > 1
				&& fleetEquipment.TotalUsage > 0
				&& CurrentUser.HasLicense(fleetEquipment.SystemLicense)) {
				// The work order is recorded as the source of the new usage total.
				fleetEquipment.TotalUsageSourceType = TotalUsageSourceType.WorkOrderCost;
				fleetEquipment.TotalUsageSource = feqParams.WorkOrderNumber;
				result += fleetEquipment.Update(chargeStart);
			}

			if (result.IsSuccess) {
				equipmentCost.CommitTransaction("AddFEQCost");
			} else {
				equipmentCost.RollBackTransaction("AddFEQCost");
			}

			return result;
		}

		/// <summary>
		/// Validates the charge fields, then passes the charge dates from "persist" and "persist2"
		/// to the overload that takes explicit dates.
		/// </summary>
		Result AddNewPlantEquipmentUsage(string plantUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments, int taskKey) {
			Result result = Result.Success;
			ILaborCost chargeStart = (ILaborCost)CompList.GetByID("persist");
			ILaborCost chargeEnd = (ILaborCost)CompList.GetByID("persist2");

			result = CheckChargeFields(true);

			if (result.IsSuccess) {
				result = AddNewPlantEquipmentUsage(plantUnitID, equipmentType, operatorID, usage, totalUsage, comments, taskKey, chargeStart.ChargeDateTime, chargeStart.ChargeDateTimeEnd, chargeEnd.ChargeDateTime, chargeEnd.ChargeDateTimeEnd);
			}

			return result;
		}

		/// <summary>
		/// Uses the same branching as the fleet path. For the current work order, costs are
		/// recorded and the grid is refreshed. Otherwise an unsaved PlantEquipmentCost is stored in
		/// state as "SV_CostComponent". The task key comes from GetTaskDefinitionKey.
		/// </summary>
		Result AddNewPlantEquipmentUsage(string plantUnitID, string equipmentType, string operatorID, double usage, double totalUsage, string comments, int taskKey, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd) {
			Result result = Result.Success;
			int taskDefnKey = GetTaskDefinitionKey();

			bool useCurrentWorkOrderNumber;
			result += UseCurrentWorkOrderNumber(GetActivityKey(), out useCurrentWorkOrderNumber);
			if (useCurrentWorkOrderNumber) {
				IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");
				result += AddNewPlantEquipmentUsageAndRefresh(plantUnitID, equipmentType, operatorID, usage, comments, taskDefnKey, ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, wo.WorkOrderNumber, totalUsage);
			} else {
				IPlantEquipmentCost plantEquipmentCost = (IPlantEquipmentCost)NewComponent("Welririx.WorkManagement.PlantEquipmentCost");

				plantEquipmentCost.EquipmentUnit.ID = plantUnitID;
				plantEquipmentCost.EquipmentType.Code = equipmentType;
				plantEquipmentCost.Operator.EmployeeID = operatorID;
				plantEquipmentCost.QuantityUsed = usage;
				plantEquipmentCost.Comments = comments;
				plantEquipmentCost.Task.TaskDefinitionKey = taskDefnKey;

				SaveStateValue("SV_CostComponent", plantEquipmentCost);
			}

			return result;
		}

		/// <summary>
		/// Mirrors the fleet path with AddPEQUsageRecord as the callback. Here the result of
		/// reloading PlantEquipmentCosts is added into the returned result.
		/// </summary>
		Result AddNewPlantEquipmentUsageAndRefresh(string plantUnitID, string equipmentType, string operatorID, double usage, string comments, int taskDefnKey, DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd, int WorkOrderNumber, double TotalUsage) {
			Result result = Result.Success;
			ILaborCost chargeStart = (ILaborCost)CompList.GetByID("persist");
			ILaborCost chargeEnd = (ILaborCost)CompList.GetByID("persist2");
			IWorkOrder wo = (IWorkOrder)CompList.GetByID("WorkOrder");

			ResourceUsageParams plantEquipmentParams = new ResourceUsageParams();
			plantEquipmentParams.Comments = comments;
			plantEquipmentParams.TaskDefinitionKey = taskDefnKey;
			plantEquipmentParams.WorkOrderNumber = WorkOrderNumber;
			plantEquipmentParams.Usage = usage;
			plantEquipmentParams.EquipmentAssetID = plantUnitID;
			plantEquipmentParams.EquipmentType = equipmentType;
			plantEquipmentParams.OperatorID = operatorID;
			plantEquipmentParams.TotalUsage = TotalUsage;

			result += CheckChargeFields(true);

			if (result.IsSuccess) {
				result += wo.BeginTransaction(CostTransactionName);
				if (result.IsSuccess) {
					result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, plantEquipmentParams, new ResourceUsageUtils.AddUsageRecord(AddPEQUsageRecord), CurrentUser);
				}

				if (result.IsSuccess) {
					result += wo.CommitTransaction(CostTransactionName);
					result += wo.PlantEquipmentCosts.Load();

					result += CalculateAndSetTotalCost("PlantEquipment");

					// OnPEQChange runs only when a plant unit ID was entered, after the totals
					// have been recalculated.
					if (plantUnitID.Length > 0) {
						result += OnPEQChange(new object[0]);
					}
				} else {
					result += wo.RollBackTransaction(CostTransactionName);
				}
			}

			// As in the other add paths, the end fields are reset whether or not the add
			// succeeded.
			string determineChargeEndDateEmptyResult = (string)GetStateValue("DateChargeTo");
			if (determineChargeEndDateEmptyResult == "No") {
				chargeStart.ChargeDateTimeEnd = System.DateTime.MinValue;
			}

			string determineChargeEndTimeEmptyResult = (string)GetStateValue("TimeCharge");
			if (determineChargeEndTimeEmptyResult == "No") {
				chargeEnd.ChargeDateTime = System.DateTime.MinValue;
				chargeEnd.ChargeDateTimeEnd = System.DateTime.MinValue;
			}
			return result;
		}
	}
}
