/*
 * Handles the contracted-services and materials parts of a work order cost page: adding
 * contracted-service usage, editing a contracted cost row in the usage grid, filling in the
 * service contract line item, and picking and adding materials usage. The add path reads the
 * shared ContractorCost component kept in CompList, checks the contractor, loads the service
 * contract and its rates, and picks the first rate whose quantity band, dates, rate limits and
 * approved cost band all fit. It then either writes the usage against the work order or keeps a
 * new ContractorCost in state. The grid edit path repeats the same rate matching for the first
 * updated row and saves inside a transaction. The popup and change handlers set the contract and
 * line item on that same shared ContractorCost component, which the add path reads later.
 */
#region Using Directives

using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Contract;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

#endregion

namespace Welririx.WorkManagement
{
    #region WorkOrderCostsAddApplet

    public partial class WorkOrderCostsAddApplet : VisualApplet
    {

        #region Implementation

        /// <summary>
        /// Every step's Result is merged with +=, so messages and failures from all steps reach the
        /// caller together. Validation runs in stages: the contractor ID first, then the page
        /// controls, then the child applets. Rate matching starts only when the merged result is a
        /// success whose severity is still Information. The costs grid is refreshed at the end only
        /// when the result is a success and isValidData is still true.
        /// </summary>
        public Result RuleAddContractedServicesUsage()
        {
            Result result = Result.Success;
            
            // The component with ID "ContractorCost" holds the form values;
            // ReturnFromLineItemPopup and OnChangeServiceContractInfo fill in its Contract and
            // ContractLineItem parts before this method reads them.
            IContractorCost contractorCost = (IContractorCost)CompList.GetByID("ContractorCost");

            int serviceDefinitionKey = GetCurrentTaskKey();

            // The contractor box is found by a name that contains "ebContractor", and its value is
            // taken as text.
            contractorCost.ContractorContact.ContractorId = GetControlValueContaining("ebContractor").ToString();
           
            bool isValidContractorID;
            // isValidContractorID comes back through the out parameter, and the lookup's own
            // result is merged so that a failed lookup is reported as well.
            result += ValidateContractorID(contractorCost.ContractorContact.ContractorId, out isValidContractorID);

            // An unknown contractor gets a message at the contractor box, and no rate work is
            // done.
            if (!isValidContractorID)
            {
                result += SetValidationMessage(GetDecoratedName("ebContractor"), LoadLocalString("InvalidContractor"));
            }
            else if (ValidatePageControls())
            {
                // The gate below needs both IsSuccess and Information severity, so a warning from
                // any earlier step also stops the add.
                result += ValidateChildApplets();

                if (result.IsSuccess && result.Severity == ResultSeverity.Information)
                {
                    IServiceContract serviceContract = ServerApplication.NewComponent("Welririx.Contract.ServiceContract", CurrentUser) as IServiceContract;

                    IContactIdentity contactIdentity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");

                    IServiceContractRateCollection rateCollection = ServerApplication.NewComponent("Welririx.Contract.ServiceContractRateCollection", CurrentUser) as IServiceContractRateCollection;

                    // rateKey stays 0 unless some rate passes every check. isValidData starts
                    // true, so the NoRates branches below leave it true.
                    int rateKey = 0;

                    // Keys of 1 or less count as not set by the > 1 checks below, so a line item
                    // that was never chosen falls through to the NoRates message.
                    int contractLineItemKey = 1;

                    bool isValidData = true;

                    // The contract is looked up by the text contract ID taken from the shared
                    // component, not by its key.
                    serviceContract.ContractID = contractorCost.Contract.ContractID;

                    serviceContract.LoadByID();

                    string message = "";

                    // A ContractKey of 0 or 1 after loading is treated as no contract and shows
                    // NoRates.
                    if (serviceContract != null && serviceContract.ContractKey > 1)
                    {
                        contractLineItemKey = contractorCost.ContractLineItem.ContractLineItemKey;

                        if (contractLineItemKey > 1)
                        {
                            rateCollection.Contract = serviceContract.ContractKey;

                            rateCollection.ContractLineItem = contractLineItemKey;

                            // The contractor contact is loaded by its text ID first, because the
                            // rate filter on the next line needs its IdentityKey.
                            result += contractorCost.ContractorContact.LoadByContractorId();

                            rateCollection.ContractorContact = contractorCost.ContractorContact.IdentityKey;

                            // The rates are filtered by contract key, line item key and contractor
                            // identity key.
                            result += rateCollection.Load();

                            if (rateCollection != null && rateCollection.Count > 0)
                            {
                                // A usage of zero or less shows the same NoRates message as an
                                // empty rate collection.
                                if (contractorCost.Usage > 0 && isValidContractorID !=false )
                                {
                                    bool rateFound = false;

                                    bool rateValid = false;

                                    // isValidData is reset to false at the top of each pass, so it
                                    // ends up true only when a rate passes every check. The first
                                    // rate that gets past the date checks ends the loop whatever
                                    // happens next, so later rates are never tried.
                                    foreach (IServiceContractRate contractRate in rateCollection)
                                    {
                                        isValidData = false;

                                        // The quantity band includes both ends: with a minimum of
                                        // 10 and a maximum of 50, a usage of 50 matches, while a
                                        // usage of 51 moves on to the next rate.
                                        if (contractRate.ApprovedMinimumQuantity <= contractorCost.Usage && contractRate.ApprovedMaximumQuantity >= contractorCost.Usage)
                                        {
                                            rateFound = true;

                                            // The component with ID "persist" supplies the charge
                                            // start, the charge end and any rate typed by the user
                                            // for these checks.
                                            ILaborCost laborCost = (ILaborCost)CompList.GetByID("persist");

                                            // A date equal to NullDefault.DateTimeDefault means
                                            // the rate has no expiry, so that check is skipped.
                                            // The four checks below reject a rate that expires
                                            // before the charge starts or ends, or that starts
                                            // after either of them. The expiry date is compared
                                            // with the date part of the charge, and the effective
                                            // date with the full charge date and time.
                                            if (contractRate.ExpireDate != NullDefault.DateTimeDefault)
                                            {
                                                if (contractRate.ExpireDate.Date < laborCost.ChargeDateTime.Date) { continue; }
                                            }

                                            if (contractRate.EffectiveDate != NullDefault.DateTimeDefault)
                                            {
                                                if (contractRate.EffectiveDate.Date > laborCost.ChargeDateTime) { continue; }
                                            }

                                            if (contractRate.ExpireDate != NullDefault.DateTimeDefault)
                                            {
                                                if (contractRate.ExpireDate.Date < laborCost.ChargeDateTimeEnd.Date) { continue; }
                                            }

                                            if (contractRate.EffectiveDate != NullDefault.DateTimeDefault)
                                            {
                                                if (contractRate.EffectiveDate.Date > laborCost.ChargeDateTimeEnd && laborCost.ChargeDateTimeEnd != NullDefault.DateTimeDefault) { continue; }
                                            }

                                            // Reaching this point means the rate covers the charge
                                            // dates; rateValid separates "no date fits" from "no
                                            // quantity band fits" in the messages after the loop.
                                            rateValid = true;

                                            isValidData = true;

                                            bool isVariableRate = contractorCost.ContractLineItem.IsVariableRate;

                                            decimal rateValue = contractRate.Rate;

                                            // On a variable-rate line item, a nonzero rate typed
                                            // on the "persist" component replaces the contract
                                            // rate. Either rate must then lie inside the line
                                            // item's MinimumRate to MaximumRate range, ends
                                            // included. For example, with limits 20 and 40, a
                                            // typed rate of 45 shows MinMaxRate.
                                            if (isVariableRate && laborCost != null)
                                            {
                                                if (laborCost.Rate != 0)
                                                {
                                                    rateValue = laborCost.Rate;
                                                }
                                                
                                                if (rateValue < contractorCost.ContractLineItem.MinimumRate || rateValue > contractorCost.ContractLineItem.MaximumRate)
                                                {

                                                    isValidData = false;
                                                    result += LoadLocalString(ref message, "MinMaxRate");
                                                    result += OpenMessageBox(message);
                                                }
                                            }

                                            // Leaving here with isValidData false skips the add,
                                            // and no quantity or date message follows because
                                            // rateFound and rateValid are both already true.
                                            if (isValidData == false) { break; }

                                            // The total is usage times rate, and it must lie
                                            // inside the approved cost band, ends included. For
                                            // example, a usage of 8 at a rate of 25 gives 200:
                                            // with a band of 100 to 500 the rateKey is kept, and
                                            // with a band of 250 to 500 MinMaxApprovedCost is
                                            // shown.
                                            if (((decimal)contractorCost.Usage * rateValue) >= contractRate.ApprovedMinimumCost && ((decimal)contractorCost.Usage * rateValue) <= contractRate.ApprovedMaximumCost)
                                            {
                                                rateKey = contractRate.RateKey;
                                                break;
                                            }

                                            isValidData = false;
                                            result += LoadLocalString(ref message, "MinMaxApprovedCost");
                                            result += OpenMessageBox(message);
                                            break;
                                        }
                                    }

                                    // isValidData is true here only when a rate passed the
                                    // quantity, date, rate and cost checks and rateKey holds its
                                    // key.
                                    if (isValidData)
                                    {
                                        bool newWO;

                                        // newWO decides the path. When it is true, the usage is
                                        // added at once under the WorkOrderNumber of the shared
                                        // WorkOrder component. Otherwise a new ContractorCost is
                                        // built from the chosen keys and only kept in state.
                                        result += UseCurrentWorkOrderNumber(GetActivityKey(), out newWO);

                                        int taskDefinitionKey = GetTaskDefinitionKey();

                                        if (newWO)
                                        {
                                            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

                                            result += AddNewContractedServicesUsage(serviceContract.ContractKey, contractorCost.ContractorContact.ContractorId, contractLineItemKey, rateKey, contractorCost.ContractLineItem.IsVariableRate, contractorCost.Usage, contractorCost.Comments, taskDefinitionKey, workOrder.WorkOrderNumber);
                                        }
                                        else
                                        {
                                            // The new component copies the contract key,
                                            // contractor identity key, line item key, chosen rate
                                            // key, task definition key, comments, variable-rate
                                            // flag and usage. It is not saved here; it is stored
                                            // under "SV_CostComponent".
                                            IContractorCost newContractorCost = (IContractorCost)NewComponent("Welririx.WorkManagement.ContractorCost");
                                            newContractorCost.Contract.ContractKey = serviceContract.ContractKey;
                                            newContractorCost.ContractorContact.IdentityKey = contractorCost.ContractorContact.IdentityKey;
                                            newContractorCost.ContractLineItem.ContractLineItemKey = contractLineItemKey;
                                            newContractorCost.ContractRate.RateKey = rateKey;
                                            newContractorCost.Task.TaskDefinitionKey = taskDefinitionKey;
                                            newContractorCost.Comments = contractorCost.Comments;
                                            newContractorCost.ContractLineItem.IsVariableRate = contractorCost.ContractLineItem.IsVariableRate;
                                            newContractorCost.Usage = contractorCost.Usage;

                                            SaveStateValue("SV_CostComponent", newContractorCost);
                                        }
                                    }
                                    else if (!rateFound)
                                    {
                                        result += LoadLocalString(ref message, "MinMaxApprovedQty");
                                        result += OpenMessageBox(message);
                                    }
                                    else if (!rateValid)
                                    {
                                        result += LoadLocalString(ref message, "NoEffectiveRate");
                                        result += OpenMessageBox(message);
                                    }
                                }
                                else
                                {
                                    result += LoadLocalString(ref message, "NoRates");
                                    result += OpenMessageBox(message);
                                }
                                
                            }
                            else
                            {
                                result += LoadLocalString(ref message, "NoRates");
                                result += OpenMessageBox(message);
                            }
                        }
                        else
                        {
                            result += LoadLocalString(ref message, "NoRates");
                            result += OpenMessageBox(message);
                        }
                    }
                    else
                    {
                        result += LoadLocalString(ref message, "NoRates");
                        result += OpenMessageBox(message);
                    }

                    // The grid is refreshed only when the result is a success and isValidData is
                    // true. isValidData is false after any failed rate, cost or quantity check,
                    // but it stays true in the NoRates branches.
                    if (result.IsSuccess && isValidData) 
                        {
                            UpdateCostsGrid("gridProfessionalUsage");
                        }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Handles an edit of a contracted cost row in the "gridProfessionalUsage" grid. The stored
        /// cost is loaded by the row's gcCostKey, and the row's usage, rate, charge dates, budget
        /// codes and comments are then checked against the rates for the stored contract,
        /// contractor and line item, as the add path does. A row that passes is saved in the
        /// "UpdateSVCCNTCost" transaction, and the grid is reloaded.
        /// </summary>
        public Result OnUpdateServiceContract()
        {
            Result result = Result.Success;

            string decoratedName = this.GetDecoratedName("gridProfessionalUsage");
            
            GridState gridState = (GridState)GetControlValueContaining(decoratedName);
            
            // Only the first updated row is handled. With no grid state or no updated rows, the
            // method returns success and changes nothing.
            if (gridState != null && gridState.UpdatedRows.Count>0)
            {
                IContractorCost contractorCost = (IContractorCost)NewComponent("Welririx.WorkManagement.ContractorCost");

                // The cost key comes from the grid cell, and the stored record is loaded so that
                // its contract, contractor, line item and current rate can be used below.
                contractorCost.CostKey = Converter.CastToInt(gridState.UpdatedRows[0].Cells["gcCostKey"].Value);

                result += contractorCost.LoadByKey();

                double usage = Converter.CastToDouble(gridState.UpdatedRows[0].Cells["gcUsage"].Value);

                decimal rate = Converter.ConvertToDecimal(gridState.UpdatedRows[0].Cells["gcRate"].Value);

                // A charge date cell that is empty or holds text that is not a date gets a message
                // at the cell and a failed result, so nothing is saved.
                DateTime chargeFrom, chargeTo;

                if (!DateTime.TryParse(Convert.ToString(gridState.UpdatedRows[0].Cells["gcChargeFrom"].Value), out chargeFrom))
                {
                    result += SetValidationMessage(decoratedName + "!gcChargeFrom", LoadLocalString("Required"));

                    result += Result.Failure(LoadLocalString("Required"));
                }

                if (!DateTime.TryParse(Convert.ToString(gridState.UpdatedRows[0].Cells["gcChargeTo"].Value), out chargeTo))
                {
                    result += SetValidationMessage(decoratedName + "!gcChargeTo", LoadLocalString("Required"));

                    result += Result.Failure(LoadLocalString("Required"));
                }

                // The dates are assigned even when parsing failed; TryParse then gives
                // default(DateTime), but the failed result stops every later step.
                contractorCost.ChargeDateTime = chargeFrom;

                contractorCost.ChargeDateTimeEnd = chargeTo;

                bool isValidData = true;

                // Budget codes and comments are read only after both dates parsed.
                if (result.IsSuccess)
                {
                    string destBudgetNum = gridState.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();

                    string sourceBudgetNum = gridState.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();

                    contractorCost.DestinationBudgetKey.Code = destBudgetNum;

                    contractorCost.SourceBudgetKey.Code = sourceBudgetNum;

                    contractorCost.Comments = gridState.UpdatedRows[0].Cells["gcComments"].Value.ToString();

                    IServiceContractRateCollection rateCollection = ServerApplication.NewComponent("Welririx.Contract.ServiceContractRateCollection", CurrentUser) as IServiceContractRateCollection;

                    // The rate filter uses keys from the stored cost rather than from the grid, so
                    // changing the row cannot move it to another contract or line item.
                    rateCollection.Contract = contractorCost.Contract.ContractKey;

                    rateCollection.ContractorContact = contractorCost.ContractorContact.IdentityKey;

                    rateCollection.ContractLineItem = contractorCost.ContractLineItem.ContractLineItemKey;

                    result += rateCollection.Load();

                    if (rateCollection.Count > 0)
                    {
                        bool rateFound = false;

                        bool rateValid = false;

                        // Same loop rules as the add path: isValidData is reset on each pass, and
                        // the first rate that gets past the date checks ends the loop.
                        foreach (IServiceContractRate contractRate in rateCollection)
                        {
                            isValidData = false;

                            if (contractRate.ApprovedMinimumQuantity <= usage && contractRate.ApprovedMaximumQuantity >= usage)
                            {
                                rateFound = true;

                                // Usage is copied onto the cost only once a quantity band covers
                                // it.
                                contractorCost.Usage = usage;

                                // These are the same four date checks as in the add path, but they
                                // use the charge dates parsed from the grid row rather than the
                                // "persist" component.
                                if (contractRate.ExpireDate != NullDefault.DateTimeDefault)
                                {
                                    if (contractRate.ExpireDate.Date < contractorCost.ChargeDateTime.Date) { continue; }
                                }

                                if (contractRate.EffectiveDate != NullDefault.DateTimeDefault)
                                {
                                    if (contractRate.EffectiveDate.Date > contractorCost.ChargeDateTime) { continue; }
                                }

                                if (contractRate.ExpireDate != NullDefault.DateTimeDefault)
                                {
                                    if (contractRate.ExpireDate.Date < contractorCost.ChargeDateTimeEnd.Date) { continue; }
                                }

                                if (contractRate.EffectiveDate != NullDefault.DateTimeDefault)
                                {
                                    if (contractRate.EffectiveDate.Date > contractorCost.ChargeDateTimeEnd && contractorCost.ChargeDateTimeEnd != NullDefault.DateTimeDefault) { continue; }
                                }

                                rateValid = true;

                                isValidData = true;

                                bool isVariableRate = contractorCost.ContractLineItem.IsVariableRate;

                                // On a variable-rate line item, the grid rate must lie within the
                                // line item's MinimumRate to MaximumRate range, ends included, and
                                // is then kept. On any other line item, the grid rate must equal
                                // the stored rate, so the rate cell cannot be changed, and the
                                // contract rate is then used.
                                if (isVariableRate)
                                {
                                    if (rate < contractorCost.ContractLineItem.MinimumRate || rate > contractorCost.ContractLineItem.MaximumRate)
                                    {
                                        isValidData = false;

                                        string decoratedErrorControlName = LoadLocalString("MinMaxRate");

                                        result += SetValidationMessage(decoratedName + "!gcRate", decoratedErrorControlName);
                                    }
                                    else
                                    {
                                        contractorCost.Rate = rate;
                                    }
                                }
                                else
                                {
                                    if (contractorCost.Rate != rate)
                                    {
                                        string decoratedErrorControlName = LoadLocalString("NonVariableRate");

                                        result += SetValidationMessage(decoratedName + "!gcRate", decoratedErrorControlName);

                                        isValidData = false;
                                    }
                                    else
                                    {
                                        contractorCost.Rate = contractRate.Rate;
                                    }
                                }

                                if (isValidData == false) { break; }

                                // The cost band check uses the cost's usage times the rate chosen
                                // above. When it passes, the update runs inside a named
                                // transaction: a failed Update rolls back, and a successful one
                                // commits.
                                if (((decimal)contractorCost.Usage * contractorCost.Rate) >= contractRate.ApprovedMinimumCost && ((decimal)contractorCost.Usage * contractorCost.Rate) <= contractRate.ApprovedMaximumCost)
                                {
                                    result += contractorCost.BeginTransaction("UpdateSVCCNTCost");

                                    if (result.IsSuccess)
                                    {
                                        result += contractorCost.Update();

                                        if (result.IsSuccess)
                                        {
                                            result += contractorCost.CommitTransaction("UpdateSVCCNTCost");

                                            // After a commit, the grid's data source is reloaded
                                            // only when it is a contractor cost collection; the
                                            // grid is refreshed and its edits accepted either way.
                                            if (gridState.DataSource != null && gridState.DataSource is IContractorCostCollection)
                                            {
                                                result += ((IContractorCostCollection)gridState.DataSource).Load();
                                            }

                                            result += gridState.Refresh(true);

                                            result += gridState.AcceptEdits();
                                        }
                                        else
                                        {
                                            result += contractorCost.RollBackTransaction("UpdateSVCCNTCost");
                                        }
                                    }
                                }
                                else
                                {
                                    string message = LoadLocalString("MinMaxApprovedCost");

                                    result += OpenMessageBox(message);
                                    break;
                                }

                                // The loop ends after the first rate that passes the date checks,
                                // whether or not the save succeeded.
                                break;
                            }
                        }

                        // The quantity message is placed on the usage cell, while the date message
                        // opens a message box.
                        if (!rateFound)
                        {
                            string decoratedErrorControlName = LoadLocalString("MinMaxApprovedQty");

                            result += SetValidationMessage(decoratedName + "!gcUsage", decoratedErrorControlName);
                        }
                        else if (!rateValid)
                        {
                            string decoratedErrorControlName = LoadLocalString("NoEffectiveRate");

                            result += OpenMessageBox(decoratedErrorControlName);
                        }
                    }
                    else
                    {
                        // With no rates for this contract, contractor and line item, the edit is
                        // refused with NoRatesEdit.
                        string decoratedErrorControlName = LoadLocalString("NoRatesEdit");

                        result += OpenMessageBox(decoratedErrorControlName);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Runs when a grid row is selected for editing. The cost is loaded by the grid's
        /// EditorKey, and a cost with a ContractKey above 1 shows CannotEditContrCost, after which
        /// AcceptEdits is called on the grid state.
        /// </summary>
        public Result OnSelectUpdateContractor()
        {
            Result result = Result.Success;

            string decoratedName = this.GetDecoratedName("gridProfessionalUsage");

            GridState gridState = (GridState)GetControlValueContaining(decoratedName);

            if (gridState != null)
            {
                IContractorCost contractorCost = (IContractorCost)NewComponent("Welririx.WorkManagement.ContractorCost");

                contractorCost.CostKey = Converter.CastToInt(gridState.EditorKey);

                result += contractorCost.LoadByKey();

                if (contractorCost.Contract.ContractKey > 1)
                {
                    string decoratedErrorControlName = LoadLocalString("CannotEditContrCost");

                    result += OpenMessageBox(decoratedErrorControlName);

                    result += gridState.AcceptEdits();
                }
            }

            return result;
        }

        /// <summary>
        /// valid is false before the lookup and becomes true only when loading by contractor ID
        /// succeeds and finds data. The lookup result is returned so that the caller can merge it.
        /// </summary>
        protected Result ValidateContractorID(string contractorID, out bool valid)
        {
            Result result = Result.Success;

            valid = false;

            IContactIdentity contactIdentity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");

            contactIdentity.ContractorId = contractorID;

            result += contactIdentity.LoadByContractorId();

            if (result.IsSuccess && !result.IsNoDataFound) { valid = true; }

            return result;
        }

        /// <summary>
        /// Gathers the contract, contractor, section, subsection and reference text from their
        /// boxes and opens the contract services popup with them as arguments.
        /// ReturnFromLineItemPopup is registered to receive the popup's choice.
        /// </summary>
        public Result OnPopupLineItem()
        {
            Result result = Result.Success;

            // Each filter starts as an empty string and is replaced by the trimmed text of its
            // box.
            string contractID = "";

            string contractorID = "";

            string section = "";

            string subsection = "";

            string reference = "";

            if (GetControlValue(GetDecoratedName("ebContract")).ToString().Trim() != null)
            {
                contractID = GetControlValue(GetDecoratedName("ebContract")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim() != null)
            {
                contractorID = GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebSection")).ToString().Trim() != null)
            {
                section = GetControlValue(GetDecoratedName("ebSection")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim() != null)
            {
                subsection = GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebReference")).ToString().Trim() != null)
            {
                reference = GetControlValue(GetDecoratedName("ebReference")).ToString().Trim();
            }

            result = CallChildApplet("Welririx.Contract.ContractServicesPopupApplet", new EventDelegate(ReturnFromLineItemPopup), contractID, contractorID, section, subsection, reference);
            
            return result;
        }

        /// <summary>
        /// Expects at least three keys in this order: contract key, contractor ID and line item
        /// key. With fewer, the shared ContractorCost is left unchanged. The contract and line item
        /// are loaded by key, while the contractor ID is only set as text;
        /// RuleAddContractedServicesUsage loads the contact later.
        /// </summary>
        public Result ReturnFromLineItemPopup(params object[] keys)
        {
            Result result = Result.Success;

            if (keys.Length > 2)
            {
                IContractorCost contractorCost = (IContractorCost)CompList.GetByID("ContractorCost");

                contractorCost.Contract.ContractKey = Converter.CastToInt(keys[0]);

                contractorCost.Contract.LoadByKey();

                contractorCost.ContractorContact.ContractorId = keys[1].ToString();

                contractorCost.ContractLineItem.ContractLineItemKey = Converter.CastToInt(keys[2]);

                contractorCost.ContractLineItem.LoadByKey();
            }

            return result;
        }

        /// <summary>
        /// Finds the service contract line item that matches the typed contract ID, section,
        /// subsection and reference, and puts it on the shared ContractorCost. The comparison
        /// lowercases both sides and trims only the line item's values, because the typed values
        /// were trimmed when read; for example, a typed "ab12" matches a stored " AB12 ".
        /// </summary>
        public Result OnChangeServiceContractInfo()
        {
            Result result = Result.Success;

            string contractID = "";

            string contractorID = "";

            string section = "";

            string subsection = "";

            string reference = "";

            bool hasMatch = false;

            if (GetControlValue(GetDecoratedName("ebContract")).ToString().Trim() != null)
            {
                contractID = GetControlValue(GetDecoratedName("ebContract")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim() != null)
            {
                contractorID = GetControlValue(GetDecoratedName("ebContractor")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebSection")).ToString().Trim() != null)
            {
                section = GetControlValue(GetDecoratedName("ebSection")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim() != null)
            {
                subsection = GetControlValue(GetDecoratedName("ebSubsection")).ToString().Trim();
            }

            if (GetControlValue(GetDecoratedName("ebReference")).ToString().Trim() != null)
            {
                reference = GetControlValue(GetDecoratedName("ebReference")).ToString().Trim();
            }

            IServiceContractLineItemCollection lineItemCollection = ServerApplication.NewComponent("Welririx.Contract.ServiceContractLineItemCollection", CurrentUser) as IServiceContractLineItemCollection;

            // No filter properties are set before Load, and the loop keeps the first match in load
            // order.
            lineItemCollection.Load();

            IContractorCost contractorCost = (IContractorCost)CompList.GetByID("ContractorCost");

            foreach (IServiceContractLineItem lineItem in lineItemCollection)
            {
                if (lineItem.Contract.ContractID.Trim().ToLower().Equals(contractID.ToLower())
                    && lineItem.Section.Trim().ToLower().Equals(section.ToLower())
                    && lineItem.Subsection.Trim().ToLower().Equals(subsection.ToLower())
                    && lineItem.Reference.Trim().ToLower().Equals(reference.ToLower()))
                {
                    contractorCost.ContractLineItem.ContractLineItemKey = lineItem.ContractLineItemKey;

                    contractorCost.ContractLineItem.LoadByKey();

                    hasMatch = true;

                    break;
                }
            }

            // With no match, the line item is cleared, but the typed section, subsection and
            // reference are put back so the form keeps showing them.
            if (!hasMatch)
            {
                contractorCost.ContractLineItem.Clear();

                contractorCost.ContractLineItem.Section = section;

                contractorCost.ContractLineItem.Subsection = subsection;

                contractorCost.ContractLineItem.Reference = reference;
            }

            return result;
        }

        public Result RuleAddDirectDeliveryUsage()
        {
             Result result = Result.Success;

             return result;
        }

        /// <summary>
        /// Swaps the view in "UserControlContainer1" according to the "CostingMethod" state value,
        /// which must equal one of three exact strings. "Auto Record" and "Check Issues" also load
        /// their grids after the swap. Any other value shows InvalidCostingFile with the method
        /// passed in as an argument.
        /// </summary>
        public Result SwapCorrectCostNewMaterialsPage()
        {
            Result result = Result.Success;

            String costingMethod = GetStateValue("CostingMethod").ToString();

            if (costingMethod == "No Checks")
            {
                SwapView("UserControlContainer1", PagePath + "/CostNewMaterials.ascx");
            }
            else if (costingMethod == "Auto Record")
            {
                SwapView("UserControlContainer1", PagePath + "/CostNewMaterialsAutoRecord.ascx");

                result += LoadAutoRecordGrid();
            }
            else if (costingMethod == "Check Issues")
            {
                SwapView("UserControlContainer1", PagePath + "/CostNewMaterialsCheckIssues.ascx");

                result += LoadCheckIssuesGrid();
            }
            else
            {
                string message = "InvalidCostingFile";

                // message holds the resource key before this call and is passed by ref, so the
                // call can replace it with the loaded text; the Result of this call is not merged.
                LoadLocalString(ref message, message, costingMethod);

                result += OpenMessageBox(message);
            }

            return result;
        }

        /// <summary>
        /// Uses the same validation gate as the contracted-services add, and also needs the shared
        /// "IssueTransaction" component to exist. The usage is added from the shared
        /// "MaterialsCost" values and the current task key.
        /// </summary>
        public Result RuleAddMaterialsUsage()
        {
            Result result = Result.Success;

            IMaterialCost materialCost = (IMaterialCost)CompList.GetByID("MaterialsCost");

            if (ValidatePageControls())
            {
                result += ValidateChildApplets();

                if (result.IsSuccess && result.Severity == ResultSeverity.Information)
                {
                    Inventory.IIssueTransaction issueTransaction = (Inventory.IIssueTransaction)CompList.GetByID("IssueTransaction");

                    if (issueTransaction != null)
                    {
                        // Plain assignment replaces the merged validation result, so from here on
                        // only the add's outcome and later steps are returned.
                        result = AddNewMaterialUsage(materialCost.StockInformation.StockArea.StockArea, materialCost.StockInformation.StockLocation.LocationName, materialCost.Part.PartNumber, materialCost.QuantityUsed, materialCost.Comments, GetCurrentTaskKey());

                        // After a successful add, the work order's material costs are reloaded
                        // before the materials grid is refreshed, so the grid shows the new row.
                        if (result.IsSuccess)
                        {
                            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

                            if (workOrder != null)
                            {
                                workOrder.MaterialCosts.Load();

                                UpdateCostsGrid("gridMaterialsUsage");
                            }
                        }
                    }
                }
            }

            return result;
        }
        #endregion
    }

    #endregion
}
