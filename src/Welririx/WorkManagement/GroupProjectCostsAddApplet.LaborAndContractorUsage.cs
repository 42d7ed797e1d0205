/*
 * Adds cost records for a group project: plant equipment, labor, professional contractor and
 * contracted services usage. Each labor, professional or contracted entry method checks the charge
 * fields, opens a transaction on the "GroupProject" component and fills a ResourceUsageParams. It
 * then passes those params to ResourceUsageUtils.ResourceUsageDateAndTimeCosting along with a
 * record method such as AddLaborUsageRecord, and that record method builds and adds one cost
 * record in its own named transaction. AddPEQUsageRecord has the same parameter shape as those
 * record methods. All of them read shared CompList components: "persist" holds the charge dates,
 * rate, pay type and budget keys, "persist2" holds the charge times, and template cost components
 * are copied into each new record.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.AssetManagement;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
    public partial class GroupProjectCostsAddApplet : VisualApplet
    {        
        #region Plant Equipment Usage
        /// <summary>
        /// Builds and adds one plant equipment cost record for the charge span chargeStart to
        /// chargeEnd. When an equipment asset ID is supplied, it also updates that equipment's
        /// running total usage.
        /// </summary>
        private Result AddPEQUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams peqParams)
        {
            Result result = Result.Success;
            IGroupProject groupProject = (IGroupProject)CompList.GetByID("GroupProject");
            IGroupProjectLaborCost appletLabourCost = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectPlantEquipmentCost appletPEQCost = (IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost");
            Welririx.AssetManagement.Plant.IPlantEquipment equipment = (Welririx.AssetManagement.Plant.IPlantEquipment)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");

            // The full usage goes onto this record unless days is positive, in which case
            // CalculateUsagePercentage writes a scaled amount back through the ref argument.
            double actualUsage = peqParams.Usage;
            if (days > 0.0)
            {
                result += ResourceUsageUtils.CalculateUsagePercentage(peqParams.Usage, days, percentageHours, ref actualUsage);                
            }

            // The equipment is only loaded when an asset ID was given. With an empty ID it stays
            // unloaded, and the IsLoaded branch below is skipped.
            if (peqParams.EquipmentAssetID.Length > 0)
            {
                equipment.ID = peqParams.EquipmentAssetID;
                result = equipment.LoadByID();
            }             
            
            // The new record starts as a copy of the applet's "GroupProjectPlantEquipmentCost"
            // template, and the fields below then overwrite the per-record values.
            IGroupProjectPlantEquipmentCost peqCost = (IGroupProjectPlantEquipmentCost)NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCost");
            result += peqCost.CopyFrom(appletPEQCost);

            // The loaded equipment's total first gains this record's usage, but a positive
            // supplied TotalUsage replaces it outright. For example, a total of 100 plus a usage
            // of 8 gives 108, but a supplied total of 120 leaves 120.
            if (equipment.IsLoaded)
            {
                equipment.TotalUsage += actualUsage;
                if (peqParams.TotalUsage > 0)
                {
                    equipment.TotalUsage = peqParams.TotalUsage;
                }
                peqCost.EquipmentUnit.AssetKey = equipment.AssetKey;
            }
            else
            {
                peqCost.EquipmentUnit.AssetKey = 1;
            }

            // The equipment type code is set before the rate choice below, which reads
            // EquipmentType.Code and EquipmentType.Rate.
            peqCost.EquipmentType.Code = peqParams.EquipmentType;            

            peqCost.Operator.EmployeeID = peqParams.OperatorID;
            peqCost.QuantityUsed = actualUsage;
            peqCost.Comments = peqParams.Comments;
            peqCost.ChargeDateTime = chargeStart;
            peqCost.ChargeDateTimeEnd = chargeEnd;                        
            peqCost.GroupProject.GroupProjectKey = groupProject.GroupProjectKey;
        
            /// The ideal situation would be for the applet to keep the rate from the profile and 
            /// then use it throughout. However, the applet is created once and the data add done
            /// in multiple usage records depending on the dates and times - it would be difficult
            /// to retain. I've decided, since the resource usage utils uses the labor cost rate as
            /// present in the applet, to go back to the source and use this rate.
            
            if (appletLabourCost.Rate != decimal.Zero)
            {
                // Rate precedence is as follows. A non-zero applet labor rate wins first. Next
                // comes the equipment type rate, when the type code is neither empty nor a single
                // space. Last comes the loaded equipment's unit type rate, when its asset key is
                // above 1. If none of these applies, Rate keeps the value copied from the
                // template.
                peqCost.Rate = appletLabourCost.Rate;
            }
            else if (peqCost.EquipmentType != null && peqCost.EquipmentType.Code.Length > 0 && !peqCost.EquipmentType.Code.Equals(" "))
            {               
                peqCost.Rate = peqCost.EquipmentType.Rate;
            }	  
			else if (equipment.AssetKey > 1)
			{
				peqCost.Rate = equipment.UnitType.Rate;
			}

            // The cost is computed in double and cast back to decimal. For example, a rate of 45.5
            // and a quantity of 6 gives a total cost of 273.
            peqCost.TotalCost = (decimal)((double)peqCost.Rate * peqCost.QuantityUsed);            
            // A budget key is carried over only when its BudgetNumberKey is above 1. Otherwise the
            // record's key is set to null, so key numbers of 0 and 1 never reach the record.
            peqCost.DestinationBudgetKey = (appletLabourCost.DestinationBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.DestinationBudgetKey : null;
            peqCost.SourceBudgetKey = (appletLabourCost.SourceBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.SourceBudgetKey : null;
            // A failed copy earlier in the method stops the Add, as a failed transaction does.
            result += peqCost.BeginTransaction("AddPEQCosts");
            if (result.IsSuccess)
            {
                result = peqCost.Add();
            }
            // The equipment update runs only after a successful Add, only for an asset key above
            // 1, and only when the current user holds the equipment's system license. It tags the
            // group project as the usage source and passes chargeStart to Update.
            if (result.IsSuccess && equipment.AssetKey > 1 && CurrentUser.HasLicense(equipment.SystemLicense))
            {
                equipment.TotalUsageSource = (int)groupProject.GroupProjectKey;
                equipment.TotalUsageSourceType = TotalUsageSourceType.GroupProjectCost;
                result = equipment.Update(chargeStart);
            }
            // The commit-or-rollback choice also reflects the equipment update's outcome, because
            // result was replaced by it when the update ran.
            if (result.IsSuccess)
            {
                peqCost.CommitTransaction("AddPEQCosts");
            }
            else
            {
                peqCost.RollBackTransaction("AddPEQCosts");
            }

            return result;
        }
        #endregion
        #region Labor Usage
        /// <summary>
        /// This overload uses the charge dates held on "persist" and the times held on "persist2".
        /// The full overload below repeats both the charge field check and the date reset.
        /// </summary>
        private Result AddNewLaborUsage(string employeeID,
            string jobClassification,
            double hoursWorked,
            string comments)         
        {
            Result result = Result.Success;
            IGroupProjectLaborCost laborCost = (IGroupProjectLaborCost)this.CompList.GetByID("persist");
            IGroupProjectLaborCost timeCost = (IGroupProjectLaborCost)this.CompList.GetByID("persist2");
            
            // CheckChargeFields replaces the initial success, so a failed check skips the call
            // below entirely.
            result = CheckChargeFields(true);
            string dateChargeTo = (string)GetStateValue("DateChargeTo");

            if (result.IsSuccess)
            {
                result = AddNewLaborUsage(employeeID, jobClassification, hoursWorked, comments, laborCost.ChargeDateTime, laborCost.ChargeDateTimeEnd, timeCost.ChargeDateTime, timeCost.ChargeDateTimeEnd);               
            }
            // When dates are not charged to an end, the end date is cleared so the next entry does
            // not inherit it.
            if (dateChargeTo == "No")
            {
                laborCost.ChargeDateTimeEnd = DateTime.MinValue;
            }

            return result;
        }

        /// <summary>
        /// This overload validates the employee (when one is given) and the charge fields. Only
        /// then does it cost the usage across the date and time span inside one group project
        /// transaction, reloading the labor costs when that transaction commits.
        /// </summary>
        private Result AddNewLaborUsage(string employeeID, 
            string jobClassification, 
            double hoursWorked, 
            string comments, 
            DateTime ChargeDate,
            DateTime ChargeDateEnd,
            DateTime ChargeTime,
            DateTime ChargeTimeEnd)
        {
            Result result = Result.Success;
            IGroupProject groupProject = (IGroupProject)this.CompList.GetByID("GroupProject");
            IGroupProjectLaborCost laborCost = (IGroupProjectLaborCost)this.CompList.GetByID("persist");
            IGroupProjectLaborCost timeCost = (IGroupProjectLaborCost)this.CompList.GetByID("persist2");            
            bool valid = true;            
            #region Validity Checks
            // An empty employee ID skips the employee checks entirely, so validity then rests only
            // on the charge field check.
            if (employeeID != "")
            {
                Welririx.Resources.IEmployee employee = (Welririx.Resources.IEmployee)NewComponent("Welririx.Resources.Employee");
                if (employee != null)
                {
                    employee.EmployeeID = employeeID;
                    result = (Result)employee.LoadByID();
                    // A found employee is rejected only when an expiry date is set (not
                    // NullDefault.DateTimeDefault) and that date falls before the charge end. For
                    // example, an expiry on the 1st against a charge ending on the 5th shows the
                    // ExpiredEmployee warning.
                    if (result.IsSuccess && !result.IsNoDataFound)
                    {
                        if (employee.ExpireDate != NullDefault.DateTimeDefault && employee.ExpireDate < ChargeDateEnd)
                        {
                            string messageKey = "ExpiredEmployee";
                            // LoadLocalString turns the key into its localized text, with the
                            // employee ID as its argument, before the warning box opens.
                            this.LoadLocalString(ref messageKey, messageKey, new String[] { employeeID });
                            this.OpenMessageBox(messageKey, CmdShowMessageBox.MessageBoxType.Warning);
                            valid = false;
                        }
                    }
                    else
                    {
                        // A failed load, or a load that finds no data, marks the employee as
                        // invalid. In either case no transaction is started.
                        string messageKey = "InvalidEmployee";
                        this.LoadLocalString(ref messageKey, messageKey, new String[] { employeeID });
                        this.OpenMessageBox(messageKey, CmdShowMessageBox.MessageBoxType.Warning);
                        valid = false;
                    }                    
                }
            }           
            #endregion
            // The charge field result is added to the employee load result, and any failure in the
            // combined result blocks costing.
            result += CheckChargeFields(true);
            if (!result.IsSuccess)
            {
                valid = false;
            }
            
            // When validation fails, no records are added and no transaction is opened, but the
            // charge-date resets below still run.
            if (valid)
            {                            
                // The group project transaction wraps every record added for this entry. Each
                // record method also opens its own named transaction on the new cost component.
                result += groupProject.BeginTransaction(CostTransactionName);
                ResourceUsageParams laborParams = new ResourceUsageParams();
                
                laborParams.Comments = comments;
                laborParams.Usage = hoursWorked;
                laborParams.EmployeeID = employeeID;
                laborParams.JobClass = jobClassification;
                
                if (result.IsSuccess)
                {
                    // AddLaborUsageRecord is passed as the record method. Its chargeStart,
                    // chargeEnd, days and percentageHours arguments therefore come from this
                    // costing call.
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime, ChargeTimeEnd, laborParams, AddLaborUsageRecord, CurrentUser);
                }
                
                if (result.IsSuccess)
                {
                    result += groupProject.CommitTransaction(CostTransactionName);            
                    // After the commit, the labor cost collection is reloaded so that it holds the
                    // records just added.
                    result += groupProject.GroupProjectLaborCosts.Load();                        
                }
                else
                {
                    // Any failure in the transaction start or in the costing rolls back the whole
                    // group project transaction.
                    result += groupProject.RollBackTransaction(CostTransactionName);                    
                }
            }

            /// The simplest way to reset the charge dates and times (since the correct ones may be in state
            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                laborCost.ChargeDateTimeEnd = DateTime.MinValue;
            }
            // When time charging is off, both the start and end times on "persist2" are cleared,
            // not only the end.
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                timeCost.ChargeDateTime = DateTime.MinValue;
                timeCost.ChargeDateTimeEnd = DateTime.MinValue;
            }
            return result;
        }

        /// <summary>
        /// Builds one labor cost record from the "GroupProjectLaborCost" template. The employee,
        /// job class and comments come from the params. The pay type, rate and budget keys come
        /// from the "persist" component.
        /// </summary>
        private Result AddLaborUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams laborParams)
        {
            Result result = Result.Success;
            IGroupProject groupProject = (IGroupProject)CompList.GetByID("GroupProject");
            IGroupProjectLaborCost appletCost = (IGroupProjectLaborCost)CompList.GetByID("GroupProjectLaborCost");
            IGroupProjectLaborCost appletLabourCost = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectLaborCost laborCost = (IGroupProjectLaborCost)NewComponent("Welririx.WorkManagement.GroupProjectLaborCost");

            result += laborCost.CopyFrom(appletCost);            
            laborCost.Employee.EmployeeID = laborParams.EmployeeID;
            laborCost.JobClassification.Code = laborParams.JobClass;
            laborCost.Comments = laborParams.Comments;
            laborCost.ChargeDateTime = chargeStart;
            laborCost.ChargeDateTimeEnd = chargeEnd;
            laborCost.PayType.Code = appletLabourCost.PayType.Code;
            laborCost.GroupProject.GroupProjectKey = groupProject.GroupProjectKey;
            // The applet rate is copied as is, even when it is zero. The PEQ, professional and
            // contracted record methods instead fall back to another rate in that case.
            laborCost.Rate = appletLabourCost.Rate;            
            laborCost.DestinationBudgetKey = (appletLabourCost.DestinationBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.DestinationBudgetKey : null;
            laborCost.SourceBudgetKey = (appletLabourCost.SourceBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.SourceBudgetKey : null;

            // Nothing is written unless copying from the template succeeded. In that case no
            // transaction is opened either.
            if (result.IsSuccess)
            {
                result = laborCost.BeginTransaction("AddLaborCosts");
                laborCost.ChargeDateTime = chargeStart;
                laborCost.ChargeDateTimeEnd = chargeEnd;                
                double actualUsage = laborParams.Usage;
                // Labor hours are scaled by the cost component's own CalculateHoursWorked, not by
                // ResourceUsageUtils.CalculateUsagePercentage.
                if (days > 0.0)
                {
                    result += laborCost.CalculateHoursWorked(laborParams.Usage, days, percentageHours, ref actualUsage);
                }
                if (result.IsSuccess)
                {
                    // The calculated hours are stored only when the calculation succeeded. This
                    // method never sets TotalCost, unlike the other record methods.
                    laborCost.HoursWorked = actualUsage;
                    result = laborCost.Add();
                }

                // The transaction is committed only when the Add succeeded, and rolled back
                // otherwise. The commit or rollback result is not added to the returned result.
                if (result.IsSuccess)
                {
                    laborCost.CommitTransaction("AddLaborCosts");
                }
                else
                {
                    laborCost.RollBackTransaction("AddLaborCosts");
                }
            }
            return result;
        }
        #endregion
        #region Professional
        /// <summary>
        /// Costs professional contractor hours across the charge dates on "persist" and the times
        /// on "persist2". It follows the same steps as labor usage, but there is no employee or
        /// contractor validation before the transaction.
        /// </summary>
        private Result AddNewProfessionalUsage(
            string contractorID,            
            double workHours,
            string comments)
        {
            Result result = Result.Success;
            IGroupProject groupProject = (IGroupProject)CompList.GetByID("GroupProject");
            IGroupProjectLaborCost labourCost = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectLaborCost chargeCost = (IGroupProjectLaborCost)CompList.GetByID("persist2");

            // A failed charge field check skips the transaction and costing, but the date resets
            // below still run.
            result = CheckChargeFields(true);

            if (result.IsSuccess)
            {
                result += groupProject.BeginTransaction(CostTransactionName);
                ResourceUsageParams proParams = new ResourceUsageParams();

                proParams.Comments = comments;
                proParams.Usage = workHours;
                proParams.ContractorID = contractorID;
                
                if (result.IsSuccess)
                {
                    // AddProfessionalUsageRecord is passed as the record method, and it receives
                    // each span's dates, days and percentage from this call.
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(labourCost.ChargeDateTime, labourCost.ChargeDateTimeEnd, chargeCost.ChargeDateTime, chargeCost.ChargeDateTimeEnd, proParams, AddProfessionalUsageRecord, CurrentUser);
                }
                
                if (result.IsSuccess)
                {
                    result += groupProject.CommitTransaction(CostTransactionName);
                    // The contractor cost collection, not the labor one, is reloaded after the
                    // commit, because professional records are contractor costs.
                    result += groupProject.GroupProjectContractorCosts.Load();
                }
                else
                {
                    result += groupProject.RollBackTransaction(CostTransactionName);
                }
            }

            /// The simplest way to reset the charge dates and times (since the correct ones may be in state
            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                labourCost.ChargeDateTimeEnd = DateTime.MinValue;
            }
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                chargeCost.ChargeDateTime = DateTime.MinValue;
                chargeCost.ChargeDateTimeEnd = DateTime.MinValue;
            }
            return result;
        }

        /// <summary>
        /// Builds one professional contractor cost record from the "GroupProjectContractorCost"
        /// template. It prices that record at either the applet's labor rate or the contractor's
        /// own rate.
        /// </summary>
        private Result AddProfessionalUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams proParams)
        {
            Result result = Result.Success;
            IGroupProject groupProject = (IGroupProject)CompList.GetByID("GroupProject");
            IGroupProjectLaborCost appletLabourCost = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectContractorCost appletProCost = (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");
            IGroupProjectContractorCost proCost = (IGroupProjectContractorCost)NewComponent("Welririx.WorkManagement.GroupProjectContractorCost");

            result += proCost.CopyFrom(appletProCost);
            proCost.ContractorContact.ContractorId = proParams.ContractorID;
            // Loading the contractor contact by ID supplies ContractorRate for the fallback below.
            proCost.ContractorContact.LoadByContractorId();

            proCost.Comments = proParams.Comments;
            proCost.GroupProject.GroupProjectKey = groupProject.GroupProjectKey;
            // A non-zero rate entered on the applet overrides the contractor's stored rate.
            if (appletLabourCost.Rate != decimal.Zero)
            {            
                proCost.Rate = appletLabourCost.Rate;
            }
            else
            {
                proCost.Rate = proCost.ContractorContact.ContractorRate;
            }

            // As with the other record types, budget keys numbered 1 or lower become null on the
            // record.
            proCost.DestinationBudgetKey = (appletLabourCost.DestinationBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.DestinationBudgetKey : null;
            proCost.SourceBudgetKey = (appletLabourCost.SourceBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.SourceBudgetKey : null;

            proCost.ChargeDateTime = chargeStart;
            proCost.ChargeDateTimeEnd = chargeEnd;

            double actualUsage = proParams.Usage;
            // The hours are scaled only when days is positive. Otherwise the full work hours are
            // charged to this single record.
            if (days > 0.0)
            {
                result += ResourceUsageUtils.CalculateUsagePercentage(proParams.Usage, days, percentageHours, ref actualUsage);
            }
            
            proCost.HoursWorked = actualUsage;                        
            // For example, a rate of 80 and 7.5 hours gives a total cost of 600.
            proCost.TotalCost = (decimal)((double)proCost.Rate * proCost.HoursWorked);

            // The transaction result is added to the running result, so a failed copy or
            // percentage calculation earlier in this method also stops the Add.
            result += proCost.BeginTransaction("AddProCost");
            if (result.IsSuccess)
            {
                result += proCost.Add();
            }

            // The commit or rollback result is added to the returned result as well, unlike in the
            // labor and PEQ record methods.
            if (result.IsSuccess)
            {
                result += proCost.CommitTransaction("AddProCost");
            }
            else
            {
                result += proCost.RollBackTransaction("AddProCost");
            }		

            return result;
        }
        #endregion 
        #region Contracted
        /// <summary>
        /// Costs contracted service hours against a specific contract, contractor, line item and
        /// rate. It uses the same charge-field check, group project transaction, costing call and
        /// date reset as professional usage.
        /// </summary>
        private Result AddNewContractedServicesUsage(
            int ContractKey,
            string contractorID,     
            int LineItemKey,
            int RateKey,
            bool bVariableRate,
            double workHours,
            string comments)
        {
            Result result = Result.Success;
            /// Create the contract usage record
            IGroupProject groupProject = (IGroupProject)CompList.GetByID("GroupProject");
            IGroupProjectLaborCost labourCost = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectLaborCost chargeCost = (IGroupProjectLaborCost)CompList.GetByID("persist2");

            result = CheckChargeFields(true);

            if (result.IsSuccess)
            {
                result += groupProject.BeginTransaction(CostTransactionName);
                ResourceUsageParams svcParams = new ResourceUsageParams();

                svcParams.Comments = comments;
                svcParams.Usage = workHours;
                // These keys and the variable-rate flag are carried through the params so that
                // each record can load its contract details.
                svcParams.ContractKey = ContractKey;
                svcParams.ContractorID = contractorID;
                svcParams.LineItemKey = LineItemKey;
                svcParams.RateKey = RateKey;
                svcParams.VariableRate = bVariableRate;
                if (result.IsSuccess)
                {
                    // AddContractedServicesUsageRecord is passed as the record method for each
                    // costed span.
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(labourCost.ChargeDateTime, labourCost.ChargeDateTimeEnd, chargeCost.ChargeDateTime, chargeCost.ChargeDateTimeEnd, svcParams, AddContractedServicesUsageRecord, CurrentUser);
                }

                if (result.IsSuccess)
                {
                    result += groupProject.CommitTransaction(CostTransactionName);
                    // Contracted service records are contractor costs, so the contractor cost
                    // collection is the one reloaded.
                    result += groupProject.GroupProjectContractorCosts.Load();
                }
                else
                {
                    result += groupProject.RollBackTransaction(CostTransactionName);
                }
            }

            /// The simplest way to reset the charge dates and times (since the correct ones may be in state
            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                labourCost.ChargeDateTimeEnd = DateTime.MinValue;
            }
            // Time resets clear both times on "persist2" when time charging is off.
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                chargeCost.ChargeDateTime = DateTime.MinValue;
                chargeCost.ChargeDateTimeEnd = DateTime.MinValue;
            }
            return result;
        }

        /// <summary>
        /// Builds one contracted service cost record. It loads the contract, contractor, line item
        /// and contract rate by the keys carried in the params, then chooses between the contract
        /// rate and the applet rate.
        /// </summary>
        private Result AddContractedServicesUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams serviceParams)
        {
            Result result = Result.Success;
            IGroupProject groupProject = (IGroupProject)CompList.GetByID("GroupProject");
            IGroupProjectLaborCost appletLabourCost = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectContractorCost appletContractorCost = (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");
            IGroupProjectContractorCost contractorCost = (IGroupProjectContractorCost)NewComponent("Welririx.WorkManagement.GroupProjectContractorCost");

            result += contractorCost.CopyFrom(appletContractorCost);

            // The hours are scaled by CalculateUsagePercentage only when days is positive.
            // Otherwise the full work hours are used.
            double actualUsage = serviceParams.Usage;
            if (days > 0.0)
            {
                result += ResourceUsageUtils.CalculateUsagePercentage(serviceParams.Usage, days, percentageHours, ref actualUsage);
            }
            contractorCost.HoursWorked = actualUsage;
            contractorCost.Comments = serviceParams.Comments;
            contractorCost.ChargeDateTime = chargeStart;
            contractorCost.ChargeDateTimeEnd = chargeEnd;
            contractorCost.GroupProject.GroupProjectKey = groupProject.GroupProjectKey;
            contractorCost.Contract.ContractKey = serviceParams.ContractKey;
            // Each reference is given its key and then loaded. The loaded ContractRate provides
            // the default rate below.
            contractorCost.Contract.LoadByKey();

            contractorCost.ContractorContact.ContractorId = serviceParams.ContractorID;
            contractorCost.ContractorContact.LoadByContractorId();

            contractorCost.ContractLineItem.ContractLineItemKey = serviceParams.LineItemKey;
            contractorCost.ContractLineItem.LoadByKey();

            contractorCost.ContractRate.RateKey = serviceParams.RateKey;
            contractorCost.ContractRate.LoadByKey();

            // The contract rate applies when the applet rate is zero or when the rate is not
            // variable. The applet rate is used only when both the variable flag is set and the
            // rate is non-zero. For example, with a non-variable rate, an applet rate of 50 and a
            // contract rate of 40, the record is priced at 40.
            if (appletLabourCost.Rate.Equals(decimal.Zero) || !serviceParams.VariableRate)
            {
                contractorCost.Rate = contractorCost.ContractRate.Rate;
            }
            else
            {
                contractorCost.Rate = appletLabourCost.Rate;
            }

            // For example, a rate of 40 and 5 hours gives a total cost of 200.
            contractorCost.TotalCost = (decimal)((double)contractorCost.Rate * contractorCost.HoursWorked);
            // Budget keys above 1 are copied from "persist". Lower keys leave the record's budget
            // keys null.
            contractorCost.DestinationBudgetKey = (appletLabourCost.DestinationBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.DestinationBudgetKey : null;
            contractorCost.SourceBudgetKey = (appletLabourCost.SourceBudgetKey.BudgetNumberKey > 1) ? appletLabourCost.SourceBudgetKey : null;
            // The Add runs only when the transaction began. The commit or rollback below then
            // follows the Add's result.
            result = contractorCost.BeginTransaction("AddSCCosts");
            if (result.IsSuccess)
            {
                result = contractorCost.Add();
            }
            if (result.IsSuccess)
            {
                contractorCost.CommitTransaction("AddSCCosts");
            }
            else
            {
                contractorCost.RollBackTransaction("AddSCCosts");
            }
            
            return result;            
        }        
        #endregion
    }
}
