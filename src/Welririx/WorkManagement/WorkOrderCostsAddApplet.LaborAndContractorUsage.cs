/*
 * Adds cost records for plant equipment, labor, professional contractors and contracted services
 * to the work order being edited. For labor, professional and contracted services, the outer
 * methods check the charge fields and open a work order transaction named CostTransactionName.
 * They then pass ResourceUsageUtils.ResourceUsageDateAndTimeCosting a per-record delegate, which
 * builds one cost component, prices it and adds it inside its own named transaction. Shared form
 * state lives in CompList: "persist" holds the charge date range, an overriding rate, the pay type
 * and budget keys, "persist2" holds the charge time range, and "PlantEquipmentCost", "LaborCost"
 * and "ContractorCost" are templates copied into each new record. After a successful commit the
 * matching grid is reloaded and its total recalculated, and the charge fields are cleared
 * according to the "DateChargeTo" and "TimeCharge" state values whether or not the add succeeded.
 */
using System;

using Welririx.AssetManagement;
using Welririx.AssetManagement.Plant;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Contract;
using Welririx.Core.Search;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderCostsAddApplet : VisualApplet
	{
		/// <remarks>
		/// Adds Plant and Equipment Cost
		/// </remarks>		
		private Result AddPEQUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams peqParams)
		{
			Result result = Result.Success; 			
			
			// The "persist" component supplies the rate override and budget keys used below. It is
			// read, never written, in this method.
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");

			// Form template whose values are copied into the new cost before the fields below
			// overwrite them.
			IPlantEquipmentCost txtCost = (IPlantEquipmentCost) CompList.GetByID("PlantEquipmentCost");
			IPlantEquipment peq = (IPlantEquipment)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
			// Starts as the raw usage and is replaced by the percentage-based value only when the
			// callback receives a positive day count.
			double usage = peqParams.Usage;

			// Calculate the usage based on the selected usage percentage
			if (days > 0)
				result += ResourceUsageUtils.CalculateUsagePercentage(peqParams.Usage, days, percentageHours, ref usage);

			// Get the PEQ
			if(peqParams.EquipmentAssetID.Length > 0)
			{
				// With no equipment asset ID the equipment is never loaded, so the else branch
				// further down supplies the unit and type.
				peq.ID = peqParams.EquipmentAssetID;
				result = peq.LoadByID();
			}

			// A fresh component is built for each record, so repeated callbacks over a date range
			// never share one cost instance.
			IPlantEquipmentCost cost = (IPlantEquipmentCost) NewComponent("Welririx.WorkManagement.PlantEquipmentCost");
			result += cost.CopyFrom(txtCost);

			if (peq.IsLoaded)
			{
				// Accumulates this record's usage onto the equipment's running total. A positive
				// TotalUsage in the parameters then replaces the sum outright, for example 120
				// instead of 100 + 8.
				peq.TotalUsage += usage;
				
				if (peqParams.TotalUsage > 0)
					peq.TotalUsage = peqParams.TotalUsage;	//override if total usage is sent in

				cost.EquipmentUnit.AssetKey = peq.AssetKey;
				cost.EquipmentType.Code = peq.UnitType.Code;
			}
			else
			{
				// With no loaded equipment, the unit key is set to 1 and the type code comes
				// straight from the parameters.
				cost.EquipmentUnit.AssetKey = 1;
				cost.EquipmentType.Code = peqParams.EquipmentType;
			}

			cost.Operator.EmployeeID = peqParams.OperatorID;
			cost.QuantityUsed = usage;
			cost.Comments = peqParams.Comments;
			cost.Task.TaskDefinitionKey = peqParams.TaskDefinitionKey;
			cost.ChargeDateTime = chargeStart;
			cost.ChargeDateTimeEnd = chargeEnd;
			cost.WorkOrder.WorkOrderNumber = peqParams.WorkOrderNumber;

			// Rate priority: a non-zero "persist" rate wins. Next comes the equipment type's rate
			// when its code is neither empty nor a single space. Then comes the unit type rate
			// when the equipment has an AssetKey above 1. Otherwise the rate copied from the
			// template stays.
			if (laborCost.Rate != 0)
				cost.Rate = laborCost.Rate;
			else if ((cost.EquipmentType != null) &&
					(cost.EquipmentType.Code.Length > 0) &&
					!(cost.EquipmentType.Code.Equals(" ")))
			{										
				cost.Rate = cost.EquipmentType.Rate;
			}
			else if (peq.AssetKey > 1)
			{
				cost.Rate = peq.UnitType.Rate;
			}

			// The decimal rate is multiplied as a double and the product cast back, for example
			// 12.5 × 6 = 75.
			cost.TotalCost = (decimal)((double)cost.Rate * cost.QuantityUsed);

			// A budget key is passed on only when its BudgetNumberKey exceeds 1; otherwise the
			// cost gets null.
			cost.DestinationBudgetKey = 
				laborCost.DestinationBudgetKey.BudgetNumberKey > 1 ? laborCost.DestinationBudgetKey : null;
			cost.SourceBudgetKey = 
				laborCost.SourceBudgetKey.BudgetNumberKey > 1 ? laborCost.SourceBudgetKey : null;

			// The cost's own transaction is opened after all fields are set. It is committed or
			// rolled back at the end depending on the accumulated result.
			result += cost.BeginTransaction("AddPEQCost");

			if (result.IsSuccess)
				result += cost.Add();

			
			// update on last one only if tracking is on.
			if (result.IsSuccess && peq.AssetKey > 1 && peq.TotalUsage > 0 &&
				CurrentUser.HasLicense(peq.SystemLicense))
			{
				// The equipment update comes before the commit decision, so a failed update rolls
				// back the cost just added.
				peq.TotalUsageSourceType = TotalUsageSourceType.WorkOrder;
				peq.TotalUsageSource = peqParams.WorkOrderNumber;
				result += peq.Update(chargeStart);
			}			

			if (result.IsSuccess)
				cost.CommitTransaction("AddPEQCost");
			else
				cost.RollBackTransaction("AddPEQCost");

			return result;
		}

		/// <remarks>
		/// To Add new Labor Usage
		/// It just calls the AddNewLaborUsage method with the datetime as parameters from
		/// the persist instances
		/// </remarks>		
		private Welririx.Core.Result AddNewLaborUsage(string employeeID, string jobClassification, double hoursWorked, string comments, int taskKey)
		{
			// Delegates to the overload below, passing the "persist" date range and the "persist2"
			// time range.
			Result o_Result = Result.Success;
			
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");
			ILaborCost laborCost2 = (ILaborCost) CompList.GetByID("persist2");

			o_Result = CheckChargeFields(true); // hours cost, check that the dates are set.

			// The overload runs only when the charge fields pass. Otherwise the failed check
			// result is returned unchanged.
			if (o_Result.IsSuccess)
				o_Result = AddNewLaborUsage(employeeID, jobClassification, hoursWorked, comments, taskKey,
				laborCost.ChargeDateTime, laborCost.ChargeDateTimeEnd,
				laborCost2.ChargeDateTime, laborCost2.ChargeDateTimeEnd);

			return o_Result;
		}

		/// <remarks>
		/// Adds new Labor Usage
		/// </remarks>		
		private Result AddNewLaborUsage(string employeeID, string jobClassification, double hoursWorked, string comments, int taskKey,
			DateTime ChargeDate, DateTime ChargeDateEnd, DateTime ChargeTime, DateTime ChargeTimeEnd)
		{
			Result o_Result = Result.Success;

			// Verify that the employee is valid
			bool employeeValid = true;
			// An empty employee ID skips validation entirely and leaves employeeValid true.
			if (employeeID != "")
			{
				IEmployee o_Employee = (IEmployee) NewComponent("Welririx.Resources.Employee");

				if (o_Employee != null)
				{
					o_Employee.EmployeeID = employeeID;
					o_Result = o_Employee.LoadByID();

                    // A load that succeeds but finds no row counts as an invalid employee, just
                    // like a failed load.
                    if (o_Result.IsSuccess && o_Result.IsNoDataFound == false)
                    {
                        // An expiry date that is set and falls before the charge end date rejects
                        // the employee. An expiry equal to NullDefault.DateTimeDefault means no
                        // expiry and always passes.
                        if ((o_Employee.ExpireDate != Welririx.Core.Business.NullDefault.DateTimeDefault && o_Employee.ExpireDate < ChargeDateEnd))
                        {
                            string s_Msg = "ExpiredEmployee";
                            // The message key is replaced by its localised text formatted with the
                            // employee ID before the box is shown.
                            LoadLocalString(ref s_Msg, s_Msg, employeeID);
                            OpenMessageBox(s_Msg, CmdShowMessageBox.MessageBoxType.OKCancelHelp);
                            employeeValid = false;
                        }
                    }
                    else
                    {
                        string s_Msg = "InvalidEmployee";
                        LoadLocalString(ref s_Msg, s_Msg, employeeID);
                        OpenMessageBox(s_Msg, CmdShowMessageBox.MessageBoxType.OKCancelHelp);
                        employeeValid = false;
                    }			
				}
			}		

			IWorkOrder workOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
						
			bool bAdd;
			// bAdd decides between adding the usage now and only saving a prepared LaborCost in
			// state. Any result from this call is merged into o_Result.
			o_Result += UseCurrentWorkOrderNumber(GetActivityKey(), out bAdd);

			// The task key used in both branches below is the one returned by
			// GetTaskDefinitionKey.
			int iTaskKey = GetTaskDefinitionKey();

			if (employeeValid)
			{
				if(bAdd)
				{
					// The work order number comes from the "WorkOrder" component after
					// UseCurrentWorkOrderNumber has run.
					o_Result += AddNewLaborUsageAndRefresh(employeeID, jobClassification, hoursWorked, comments, iTaskKey,
						ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, workOrder.WorkOrderNumber);

				}
				else
				{
					// Instead of adding a record, this branch stores a partly filled LaborCost
					// under "SV_CostComponent". It carries no dates, rate or work order.
					ILaborCost laborCost = (ILaborCost) NewComponent("Welririx.WorkManagement.LaborCost");
					laborCost.Employee.EmployeeID = employeeID;
					laborCost.JobClassification.Code = jobClassification;
					laborCost.HoursWorked = hoursWorked;
					laborCost.Comments = comments;
					laborCost.Task.TaskDefinitionKey = iTaskKey;
					SaveStateValue("SV_CostComponent", laborCost);
				}
			}

			return o_Result;
		}

		/// <remarks>
		/// Adds a new labor usage Record and refreshes the grid
		/// </remarks>		
		private Result AddNewLaborUsageAndRefresh(string employeeID, string jobClassification, double hoursWorked, string comments, 
													int taskDefnkey, DateTime ChargeDate, DateTime ChargeDateEnd, 
													DateTime ChargeTime, DateTime ChargeTimeEnd,
													int WorkOrderNumber)
		{
			Result retVal = Result.Success;
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");
			ILaborCost laborCost2 = (ILaborCost) CompList.GetByID("persist2");
			
			IWorkOrder workOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
			// Labor usage carries the employee and job class in these parameters. Rate, pay type
			// and budgets are read later from "persist" by AddLaborUsageRecord.
			ResourceUsageParams resourceParams = new ResourceUsageParams();

			resourceParams.Comments = comments;
			resourceParams.TaskDefinitionKey = taskDefnkey;
			resourceParams.WorkOrderNumber = WorkOrderNumber;
			resourceParams.Usage = hoursWorked;
			resourceParams.EmployeeID = employeeID;
			resourceParams.JobClass = jobClassification;

			// The charge fields are checked again here, so this method is safe to call directly as
			// well as through the overloads above.
			retVal += CheckChargeFields(true);

			if (retVal.IsSuccess)
			{
				// The work order transaction encloses every per-record add. One failure rolls back
				// all the records added over the range.
				retVal += workOrder.BeginTransaction(CostTransactionName);
					
				if (retVal.IsSuccess)
				{
					// Check if this is a single day range, if so then just add with no work
					// Other wise split up each day in the range.
					retVal += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, 
						resourceParams, new ResourceUsageUtils.AddUsageRecord(AddLaborUsageRecord), CurrentUser);
				}

				if (retVal.IsSuccess)
				{
					retVal += workOrder.CommitTransaction(CostTransactionName);

					// Just reload the grid, we don't need any other items to be loaded
					workOrder.LaborCosts.Load();

					// Total cost is recalculated only after a successful commit and grid reload,
					// so a rollback leaves the displayed totals untouched.
					retVal += CalculateAndSetTotalCost("Labor");
				}
				else
					retVal += workOrder.RollBackTransaction(CostTransactionName);
			}

			// Reset the Charge dates if the user chose not to have them
			if ((String) GetStateValue("DateChargeTo") == "No")
			{
				// Runs even when the add failed, so the end date clears whenever "DateChargeTo" is
				// "No".
				laborCost.ChargeDateTimeEnd = DateTime.MinValue;
			}

			// Charge Time should be reset if its unchecked.
			if ((String) GetStateValue("TimeCharge") == "No")
			{
				// Both time fields on "persist2" are cleared, so the next add starts without a
				// time range.
				laborCost2.ChargeDateTime = DateTime.MinValue;
				laborCost2.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return retVal;
		}
		/// <remarks>
		/// Adds a Labor Usage Record with Payroll Information
		/// </remarks>		
		private Result AddLaborUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams laborParams)
		{		
			Result result = Result.Success;
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");
			// The "LaborCost" component is the template. The pay type, rate and budget keys come
			// from "persist" instead.
			ILaborCost laborCost2 = (ILaborCost) CompList.GetByID("LaborCost");
			ILaborCost cost = (ILaborCost)NewComponent("Welririx.WorkManagement.LaborCost");

			cost.CopyFrom(laborCost2);
			cost.Employee.EmployeeID = laborParams.EmployeeID;
			cost.JobClassification.Code = laborParams.JobClass;
			cost.Comments = laborParams.Comments;
			cost.Task.TaskDefinitionKey = laborParams.TaskDefinitionKey;
			cost.PayType.Code = laborCost.PayType.Code;
			cost.WorkOrder.WorkOrderNumber = laborParams.WorkOrderNumber;
			cost.Rate = laborCost.Rate;			
			cost.DestinationBudgetKey = 
				laborCost.DestinationBudgetKey.BudgetNumberKey > 1 ? laborCost.DestinationBudgetKey : null;
			cost.SourceBudgetKey = 
				laborCost.SourceBudgetKey.BudgetNumberKey > 1 ? laborCost.SourceBudgetKey : null;

			// Unlike the equipment record, this transaction is opened before the charge dates and
			// hours are set. The hours calculation result can still abort the add.
			result += cost.BeginTransaction("AddLaborCost");

			// Set the Charge Date Time
			cost.ChargeDateTime = chargeStart;
			cost.ChargeDateTimeEnd = chargeEnd;

			double hours = laborParams.Usage;
			// With a positive day count, the hours are recalculated through the cost component
			// from the raw usage and percentage. Otherwise the full usage is stored as
			// HoursWorked.
			if (days > 0)
				result += cost.CalculateHoursWorked(laborParams.Usage, days, percentageHours, ref hours);
			
			if (result.IsSuccess)
			{
				cost.HoursWorked = hours;
				result += cost.Add();
			}

			if (result.IsSuccess)
				cost.CommitTransaction("AddLaborCost");
			else
				cost.RollBackTransaction("AddLaborCost");

			return result;
		}


		/// <remarks>
		/// To Add new Professional Usage
		/// It just calls the AddNewProfessionalUsage method with the datetime as parameters from
		/// the persist instances
		/// </remarks>		
		private Result AddNewProfessionalUsage(string sContractorID, string contractorType, double workHours, string comments,
			int taskKey, bool bUseTaskRate)
		{
			// Uses the work order number currently shown on the form.
			IWorkOrder workOrder = (IWorkOrder) CompList.GetByID("WorkOrder");			

			return AddNewProfessionalUsage(sContractorID, contractorType, workHours, comments, taskKey, 
				bUseTaskRate, workOrder.WorkOrderNumber);
		}

		/// <remarks>
		/// Adds new Professional Usage
		/// </remarks>		
		private Result AddNewProfessionalUsage(string sContractorID, string contractorType, double workHours, string comments,
			int taskKey, bool bUseTaskRate, int WorkOrderNumber)
		{
			Result o_Result = Result.Success;
			
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");
			ILaborCost laborCost2 = (ILaborCost) CompList.GetByID("persist2");			

			IWorkOrder workOrder = (IWorkOrder) CompList.GetByID("WorkOrder");			

			// When this check fails, the method skips the transaction but still reaches the date
			// and time resets below.
			o_Result = CheckChargeFields(true);
			if(o_Result.IsSuccess)
			{
				// Contractor ID, type and the UseTaskRate flag travel in the parameters to
				// AddProfessionalUsageRecord, which chooses the rate from them.
				ResourceUsageParams resourceParams = new ResourceUsageParams();

				resourceParams.Comments = comments;
				resourceParams.TaskDefinitionKey = taskKey;
				resourceParams.Usage = workHours;
				resourceParams.WorkOrderNumber = WorkOrderNumber;

				resourceParams.ContractorID = sContractorID;
				resourceParams.ContractorType = contractorType;
				resourceParams.UseTaskRate = bUseTaskRate;

				o_Result += workOrder.BeginTransaction(CostTransactionName);

				if(o_Result.IsSuccess)
				{			
					// Check if this is a single day range, if so then just add with no work
					// Other wise split up each day in the range.
					o_Result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(laborCost.ChargeDateTime, laborCost.ChargeDateTimeEnd,
						laborCost2.ChargeDateTime, laborCost2.ChargeDateTimeEnd, resourceParams, 
						new ResourceUsageUtils.AddUsageRecord(AddProfessionalUsageRecord), CurrentUser);				
				}

				if(o_Result.IsSuccess)
				{
					o_Result += workOrder.CommitTransaction(CostTransactionName);

					// Just reload the grid, we don't need any other items to be loaded
					workOrder.ContractorCosts.Load();

					o_Result += CalculateAndSetTotalCost("Contractor");
				}
				else
					o_Result += workOrder.RollBackTransaction(CostTransactionName);
			}

			// Reset the Charge dates if the user chose not to have them
			if((String)GetStateValue("DateChargeTo") == "No")
			{
				laborCost.ChargeDateTimeEnd = DateTime.MinValue;
			}

			// Charge Time should be reset if its unchecked.
			if((String)GetStateValue("TimeCharge") == "No")
			{
				laborCost2.ChargeDateTime = DateTime.MinValue;
				laborCost2.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return o_Result;
		}

		/// <remarks>
		/// Adds a Professional Usage Record with Payroll Information
		/// </remarks>		
		private Result AddProfessionalUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, 
			ResourceUsageParams proParams)
		{			
			Result result = Result.Success;
			ITaskDefinition task = null;
			// A separate work order component is used so that loading it by number cannot disturb
			// the form's "WorkOrder" component.
			IWorkOrder workOrder = NewComponent<IWorkOrder>();
			ILaborCost laborCost = (ILaborCost)CompList.GetByID("persist");

			// Load Parameters for WO
			workOrder.WorkOrderNumber = proParams.WorkOrderNumber;

			// load the task definition from the estimated task number
			int estimatedTask = GetEstimatedTaskFromTaskDefinition(proParams.TaskDefinitionKey);

			// new contractor cost
			IContractorCost txtCost = (IContractorCost) CompList.GetByID("ContractorCost");
			// Raw usage, replaced by the percentage-based value only when the day count is
			// positive.
			double contractorUsage = proParams.Usage;

			// Calculate the usage based on the selected usage percentage
			if (days > 0)
				result += ResourceUsageUtils.CalculateUsagePercentage(proParams.Usage, days, percentageHours, ref contractorUsage);

			// An estimated task key above 1 triggers the lookup chain: estimated task, then the
			// work order, then a task definition found by the estimated task's code under the work
			// order's activity.
			if (estimatedTask > 1)
			{
				IEstimatedTask taskKey = (IEstimatedTask) NewComponent("Welririx.WorkManagement.EstimatedTask");
				taskKey.EstimatedTaskKey = estimatedTask;
				result = taskKey.LoadByKey();

				if (result.IsSuccess)
				{
					result += workOrder.LoadByKey();
				}

				if (result.IsSuccess)
				{ 
					task = (ITaskDefinition) NewComponent("Welririx.WorkManagement.TaskDefinition");
					task.TaskCode = taskKey.TaskCode;
					task.ParentActivity.ActivityDefinitionKey = workOrder.Activity.ActivityDefinitionKey;
					result = task.Load();
				}
			}

			// build instance
			IContractorCost cost = (IContractorCost) NewComponent("Welririx.WorkManagement.ContractorCost");

			// The "ContractorCost" template is copied first. Fields left unset below, such as the
			// rate when no estimated contractor matches, keep the template's values.
			result += cost.CopyFrom((IComponent) txtCost);

			// set base values
			cost.ContractorContact.ContractorId = proParams.ContractorID;
			// Loading the contact by ID provides ContractorRate for the last rate fallback.
			cost.ContractorContact.LoadByContractorId();

			cost.Comments = proParams.Comments;

			// Does estimate task exist?
			if (task != null && task.IsLoaded && task.TaskDefinitionKey != 0)
			{
				// A loaded task definition with a non-zero key overrides the task key passed in
				// the parameters.
				cost.Task.TaskDefinitionKey = task.TaskDefinitionKey;
			}
			else
			{
				cost.Task.TaskDefinitionKey = proParams.TaskDefinitionKey;
			}

			cost.WorkOrder.WorkOrderNumber = workOrder.WorkOrderNumber;

			// Rate priority: with UseTaskRate and an estimated task above 1, the rate comes from
			// the first estimated contractor whose type code equals the contractor type. Next
			// comes a non-zero "persist" rate, and then the contact's own ContractorRate.
			if (proParams.UseTaskRate && estimatedTask > 1)
			{
				string contractorType = proParams.ContractorType;
				IEstimatedTask taskKey = (IEstimatedTask) NewComponent("Welririx.WorkManagement.EstimatedTask");
				if (taskKey != null)
				{
					taskKey.EstimatedTaskKey = estimatedTask;
					result = taskKey.LoadByKey();

					foreach (IEstimatedContractor EstimatedContractor in taskKey.EstimatedContractor)
					{
						if (EstimatedContractor.ContractType.Code == contractorType)
						{
							cost.Rate = EstimatedContractor.Rate;
							break;
						}
					}
				}
			}
			else if (laborCost.Rate != 0)
			{
				cost.Rate = laborCost.Rate;
			}
			else
				cost.Rate = cost.ContractorContact.ContractorRate;
			
			cost.DestinationBudgetKey = 
				laborCost.DestinationBudgetKey.BudgetNumberKey > 1 ? laborCost.DestinationBudgetKey : null;

			cost.SourceBudgetKey = 
				laborCost.SourceBudgetKey.BudgetNumberKey > 1 ? laborCost.SourceBudgetKey : null;

			cost.ChargeDateTime = chargeStart;
			cost.ChargeDateTimeEnd = chargeEnd;
			result += cost.BeginTransaction("AddProCost");

			// Calculate totals no matter what
			cost.Usage = contractorUsage;
			// For example, a rate of 40 and usage of 7.5 give a total cost of 300.
			cost.TotalCost = (decimal)((double)cost.Rate * cost.Usage);

			if (result.IsSuccess)
			{
				result += cost.Add();
			}

			if (result.IsSuccess)
				result += cost.CommitTransaction("AddProCost");
			else
				result += cost.RollBackTransaction("AddProCost");

			return result;
		}

		/// <remarks>
		/// To Add new Contracted Services Usage
		/// It just calls the AddNewContractedServicesUsage method with the datetime as parameters from
		/// the persist instances
		/// </remarks>
		private Result AddNewContractedServicesUsage(int ContractKey, string contractorID, int LineItemKey, int RateKey, bool bVariableRate, double workHours, string comments, int taskDefnKey, int WorkOrderNumber)
		{
			// Same flow as the professional path, but the contract, line item and rate keys are
			// carried through so each record can be priced from the contract.
			Result o_Result = Result.Success;
			
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");
			ILaborCost laborCost2 = (ILaborCost) CompList.GetByID("persist2");			

			IWorkOrder workOrder = (IWorkOrder) CompList.GetByID("WorkOrder");

			o_Result = CheckChargeFields(true);
			if(o_Result.IsSuccess)
			{
				ResourceUsageParams resourceParams = new ResourceUsageParams();

				resourceParams.Comments = comments;
				resourceParams.WorkOrderNumber = WorkOrderNumber;
				resourceParams.TaskDefinitionKey = taskDefnKey;
				resourceParams.Usage = workHours;

				resourceParams.ContractKey = ContractKey;
				resourceParams.ContractorID = contractorID;
				resourceParams.LineItemKey = LineItemKey;
				resourceParams.RateKey = RateKey;
				resourceParams.VariableRate = bVariableRate;

				o_Result += workOrder.BeginTransaction(CostTransactionName);

				if(o_Result.IsSuccess)
				{			
					// Check if this is a single day range, if so then just add with no work
					// Other wise split up each day in the range.
					o_Result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(laborCost.ChargeDateTime, laborCost.ChargeDateTimeEnd,
						laborCost2.ChargeDateTime, laborCost2.ChargeDateTimeEnd, resourceParams, 
						new ResourceUsageUtils.AddUsageRecord(AddContractedServicesUsageRecord), CurrentUser);				
				}

				if(o_Result.IsSuccess)
				{
					o_Result += workOrder.CommitTransaction(CostTransactionName);

					// Just reload the grid, we don't need any other items to be loaded
					workOrder.ContractorCosts.Load();

					// Contracted services share the contractor grid and the "Contractor" total
					// with professional usage.
					o_Result += CalculateAndSetTotalCost("Contractor");
				}
				else
					o_Result += workOrder.RollBackTransaction(CostTransactionName);
			}

			// Reset the Charge dates if the user chose not to have them
			if((String)GetStateValue("DateChargeTo") == "No")
			{
				// Runs regardless of the add's outcome, as in the other two paths.
				laborCost.ChargeDateTimeEnd = DateTime.MinValue;
			}

			// Charge Time should be reset if its unchecked.
			if((String)GetStateValue("TimeCharge") == "No")
			{
				laborCost2.ChargeDateTime = DateTime.MinValue;
				laborCost2.ChargeDateTimeEnd = DateTime.MinValue;
			}

			return o_Result;
		}

		/// <remarks>
		/// Adds a Contracted Services Usage Record
		/// </remarks>		
		private Result AddContractedServicesUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, 
			ResourceUsageParams contractedParams)
		{		
			Result result = Result.Success;
			ILaborCost laborCost = (ILaborCost) CompList.GetByID("persist");

			// Template for contracted services records; the same "ContractorCost" component is
			// used by the professional path.
			IContractorCost txtCost = (IContractorCost) CompList.GetByID("ContractorCost");

			IContractorCost cost = (IContractorCost) NewComponent("Welririx.WorkManagement.ContractorCost");
			result += cost.CopyFrom(txtCost);

			double csUsage = contractedParams.Usage;

			// Calculate the usage based on the selected usage percentage
			if (days > 0)
				result += ResourceUsageUtils.CalculateUsagePercentage(contractedParams.Usage, days, percentageHours, ref csUsage);

			cost.Usage = csUsage;
			cost.Comments = contractedParams.Comments;
			cost.Task.TaskDefinitionKey = contractedParams.TaskDefinitionKey;
			cost.ChargeDateTime = chargeStart;
			cost.ChargeDateTimeEnd = chargeEnd;

			cost.WorkOrder.WorkOrderNumber = contractedParams.WorkOrderNumber;

			// Each key is loaded onto the cost's related component. ContractRate must be loaded
			// before the rate choice below reads its Rate.
			cost.Contract.ContractKey = contractedParams.ContractKey;
			cost.Contract.LoadByKey();

			cost.ContractorContact.ContractorId = contractedParams.ContractorID;
			cost.ContractorContact.LoadByContractorId();

			cost.ContractLineItem.ContractLineItemKey = contractedParams.LineItemKey;
			cost.ContractLineItem.LoadByKey();

			cost.ContractRate.RateKey = contractedParams.RateKey;
			cost.ContractRate.LoadByKey();

			bool isVariableRate = contractedParams.VariableRate;
			// The "persist" rate is used only when it is non-zero and the rate is variable. For
			// example, variable with 55 gives 55, while a fixed rate or a rate of 0 falls back to
			// the contract rate.
			if (laborCost.Rate.Equals(0) || !isVariableRate)
			{
				cost.Rate = cost.ContractRate.Rate;
			}
			else
			{
				cost.Rate = laborCost.Rate;			
			}

			// The total is computed from the chosen rate and the percentage-adjusted usage, for
			// example 55 × 4 = 220.
			cost.TotalCost = (decimal)((double)cost.Rate * cost.Usage);

			cost.DestinationBudgetKey = 
				laborCost.DestinationBudgetKey.BudgetNumberKey > 1 ? laborCost.DestinationBudgetKey : null;

			cost.SourceBudgetKey = 
				laborCost.SourceBudgetKey.BudgetNumberKey > 1 ? laborCost.SourceBudgetKey : null;

			// Opened after pricing; the add runs only if every earlier step in this record
			// succeeded.
			result += cost.BeginTransaction("AddCSCost");

			if (result.IsSuccess)
				result += cost.Add();

			if (result.IsSuccess)
				cost.CommitTransaction("AddCSCost");
			else
				cost.RollBackTransaction("AddCSCost");

			return result;
		}
	}
}
