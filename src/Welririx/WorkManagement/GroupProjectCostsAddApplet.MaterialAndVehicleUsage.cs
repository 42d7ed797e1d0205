using System;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Diagnostics;
using Welririx.Inventory;
using Welririx.Contact;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
    #region The GroupProjectCostsAddApplet class
    /// <summary>
    /// Summary description for GroupProjectCostsAddApplet.
    /// </summary>
    public partial class GroupProjectCostsAddApplet : VisualApplet
    {
        #region Public Methods

        /// <summary>
        /// Create a new PartCost record from the current CostsAdd tab settings,
        /// and add it to the GroupProject's GroupProjectPartCosts property.
        /// </summary>
        /// <returns></returns>
        private Result AddNewMaterialUsage(string StockArea, string StockLocation,
                                           string PartNumber, double usage,
                                           string comments)
        {

            Result result = Result.Success;
            bool formPassesValidation = true;

            ////////////////////////////////////////////
            // when posting the form, first verify that
            // the user has read write access to the
            // parent component (GroupProject).

            IGroupProject GroupProject =
                ((IGroupProject)CompList.GetByID("GroupProject"));

            IGroupProjectLaborCost thePersist =
                ((IGroupProjectLaborCost)CompList.GetByID("persist"));

            /////////////////////////////////////
            // Create a new GroupProjectPartCost, and populate all of its
            // properties with values from the CostsAdd tab of the screen

            IGroupProjectPartCost MaterialsCost =
                (IGroupProjectPartCost)CompList.GetByID("MaterialsCost");

            Welririx.Inventory.IIssueTransaction _issueTransaction =
                (IIssueTransaction)CompList.GetByID("IssueTransaction");

            string checkIssues = "True";
            // The radio button is read only under the Check Issues method. Every other method
            // keeps the default "True", so it takes the stock path. The value is compared after
            // ToUpper, so "True" and "TRUE" both match.
            if (GetStateValue("CostingMethod").ToString() == "Check Issues")
            {
                checkIssues = GetControlValueContaining("rbIssue").ToString();
            }
            MaterialsCost.QuantityUsed = usage;
            MaterialsCost.Comments = comments;
            // This rebuilds the charge time from its parts, so milliseconds are dropped and the
            // Kind becomes Unspecified. For example, 10:15:30.750 is stored as 10:15:30.
            MaterialsCost.ChargeDateTime = new DateTime
                                           (thePersist.ChargeDateTime.Year,
                                            thePersist.ChargeDateTime.Month,
                                            thePersist.ChargeDateTime.Day,
                                            thePersist.ChargeDateTime.Hour,
                                            thePersist.ChargeDateTime.Minute,
                                            thePersist.ChargeDateTime.Second);

            MaterialsCost.Part.PartNumber = PartNumber;

            MaterialsCost.GroupProject.GroupProjectKey
                = GroupProject.GroupProjectKey;

            //**************** Reload the related StockInformation ***************

            //find the right StockInformationKey
            if (StockArea.Length > 0)
            {
                MaterialsCost.StockInformation.StockArea.IsDeleted = 0;
                MaterialsCost.StockInformation.StockArea.StockArea = StockArea;
                // LoadByID reports a missing row through IsNoDataFound on the accumulated result,
                // which is checked right below.
                result += MaterialsCost.StockInformation.StockArea.LoadByID();
                if (result.IsNoDataFound ||
                    MaterialsCost.StockInformation.StockArea.HasStockAreaAccess() == false)
                {
                    formPassesValidation = false;
                    string sMessage = "InvalidStockArea";
                    LoadLocalString(ref sMessage, sMessage);
                    SetValidationMessage
                    (GetDecoratedName("ebStockArea"), sMessage);
                }
            }

            // When the stock area is unknown or not accessible, a validation message is set on the
            // stock area box and nothing is saved.
            if (formPassesValidation == true)
            {
                if (checkIssues.ToUpper() == "TRUE" && StockLocation.Length > 0)
                {
                    MaterialsCost.StockInformation.StockLocation.IsDeleted = 0;
                    MaterialsCost.StockInformation.StockLocation.LocationName
                        = StockLocation;

                    MaterialsCost.StockInformation.StockLocation.StockArea.IsDeleted
                        = 0;
                    MaterialsCost.StockInformation.StockLocation.StockArea.StockArea
                        = StockArea;

                    // The stock area key comes from the IssueTransaction component, not from the
                    // stock area loaded above. The location lookup therefore depends on that
                    // component already holding the right area.
                    MaterialsCost.StockInformation.StockLocation.StockArea.StockAreaKey
                        = _issueTransaction.StockInformation.StockLocation.StockArea.StockAreaKey;

                    result +=
                        MaterialsCost.StockInformation.StockLocation.LoadByID();
                }

                if (checkIssues.ToUpper() == "TRUE" &&
                    MaterialsCost.StockInformation.StockLocation.LocationName.Length > 0 &&
                    MaterialsCost.StockInformation.StockArea.StockArea.Length > 0)
                {

                    //verify that the new part number exists in stock information
                    MaterialsCost.StockInformation.Part.IsDeleted = 0;
                    MaterialsCost.StockInformation.Part.PartNumber = PartNumber;
                    // The outcome of the part lookup is added to any earlier outcome, including the
                    // stock area and stock location loads.
                    result += MaterialsCost.StockInformation.Part.LoadByID();
                    MaterialsCost.StockInformation.IsDeleted = 0;
                    result += MaterialsCost.StockInformation.LoadByID();
                }
                else
                {
                    // Verify that the part number entered is valid

                    // (all fields are validated on the client, but their may be a
                    // chance that the user typed something in the part number
                    // which may not exist in our system)

                    MaterialsCost.Part.IsDeleted = 0;
                    result += MaterialsCost.Part.LoadByID();
                }

                // In the direct-shipment case, stock information is cleared and its key is set to
                // 1. The rate rules below treat any key of 1 or less as "no record", so this
                // forces the direct-shipment or Check Issues rate path instead of average stock
                // cost.
                if (GetStateValue("CostingMethod").ToString() == "Check Issues" && checkIssues.ToUpper() == "FALSE")
                {
                    MaterialsCost.DirectShipmentTransaction.TransactionNumber =
                        _issueTransaction.ReceiptTransactionNumber.TransactionNumber;
                    MaterialsCost.Part.PartKey = _issueTransaction.Part.PartKey;
                    MaterialsCost.StockInformation.Clear();
                    MaterialsCost.StockInformation.StockInformationKey = 1;
                }


                #region Determine Rate

                // A nonzero rate entered on the persist component always wins over any
                // costing-method lookup. A rate of zero means "look one up".
                if (thePersist.Rate != 0)
                {
                    //This is for users who have values in the Part Cost field in AddLabor
                    // or for the Gridview.
                    MaterialsCost.Rate = thePersist.Rate;
                }
                else if (GetStateValue("CostingMethod").ToString() == "No Checks")
                {
                    // Either Stockpile null or StockInformation null or StockInformation without StockArea record
                    if (MaterialsCost.StockInformation.StockInformationKey > 1)
                    {
                        MaterialsCost.Rate =
                            MaterialsCost.StockInformation.AverageCost;
                    }
                    else if (MaterialsCost.Part.PartKey != 1)
                    {
                        MaterialsCost.Rate =
                            MaterialsCost.Part.BillCost;
                    }
                }
                else if (GetStateValue("CostingMethod").ToString() == "Check Issues")
                {
                    // A direct-shipment transaction number above 1 means the direct-ship branch
                    // above filled it in, so that shipment's unit cost is used.
                    if (MaterialsCost.DirectShipmentTransaction.TransactionNumber > 1)
                    {
                        MaterialsCost.Rate =
                            MaterialsCost.DirectShipmentTransaction.UnitCost;
                    }
                    else
                    {
                        MaterialsCost.SetRateForCheckIssues();
                    }
                }
                #endregion


                // The total is computed in double and then cast back to decimal. For example, a
                // rate of 2.50 and a quantity of 4 gives 10.00. Fractional rates can pick up
                // binary rounding from the double step.
                MaterialsCost.TotalCost =
                    (decimal)((double)MaterialsCost.Rate *
                                              (double)MaterialsCost.QuantityUsed);

                // Budget keys of 1 or less are stored as null rather than as a key object.
                MaterialsCost.DestinationBudgetKey
                    = (thePersist.DestinationBudgetKey.BudgetNumberKey > 1)
                      ? thePersist.DestinationBudgetKey : null;
                MaterialsCost.SourceBudgetKey
                    = (thePersist.SourceBudgetKey.BudgetNumberKey > 1)
                      ? thePersist.SourceBudgetKey : null;

                // Nothing is written unless every lookup above succeeded. A failed lookup returns
                // its result without opening a transaction.
                if (result.IsSuccess)
                {
                    // Use the MaterialsCost component's ability to run in transactions
                    // to save the entire MaterialsCost object to the database.

                    result += MaterialsCost.BeginTransaction("AddMatCost");

                    if (result.IsSuccess)
                    {
                        // attempt to perform the "Add" at a top level,
                        // this will cascade to any child tables
                        result += MaterialsCost.Add();
                    }


                    //add the finished "detail" record to the GroupProjectPartCosts parent property
                    if (result.IsSuccess)
                    {
                        result += GroupProject.GroupProjectPartCosts.Add(MaterialsCost);
                    }

                    // Only commit the transaction if we succeeded at adding the PartCost
                    if (result.IsSuccess)
                    {
                        MaterialsCost.CommitTransaction("AddMatCost");
                    }
                    else
                    {
                        MaterialsCost.RollBackTransaction("AddMatCost");
                    }

                } // if (result.IsSuccess)

            }
            return result;
        }
        /// <summary>
        /// Create a new PartCost record, based
        /// on the given IssueTransaction.
        /// (and add it to the GroupProject's GroupProjectPartCost property)
        /// </summary>
        /// <param name="issueTransaction"></param>
        /// <returns></returns>
        private Result AddNewMaterialUsageAutoRecord(Welririx.Inventory.IIssueTransaction issueTransaction,
                                                     Welririx.Inventory.IReceiptTransaction oReceiptTransaction,
                                                     bool bIsDirectShip)
        {

            Result result = Result.Success;

            IGroupProjectLaborCost theParent =
                ((IGroupProjectLaborCost)CompList.GetByID("persist"));

            IGroupProject GroupProject =
                ((IGroupProject)CompList.GetByID("GroupProject"));

            /////////////////////////////////////
            // Create a new GroupProjectPartCost, and populate all of its
            // properties with values from the given Issue Transaction


            IGroupProjectPartCost pc =
                (IGroupProjectPartCost)CompList.GetByID("MaterialsCost");


            // Direct shipments take their part and transaction number from the receipt and skip
            // the stock lookups. Otherwise the stock area, location, part and stock information
            // are loaded from the issue transaction.
            if (bIsDirectShip == true)
            {
                pc.DirectShipmentTransaction.TransactionNumber = oReceiptTransaction.TransactionNumber;
                pc.Part.PartKey = oReceiptTransaction.Part.PartKey;
            }
            else
            {
                pc.StockInformation.StockArea.StockArea = issueTransaction.StockInformation.StockArea.StockArea;
                pc.StockInformation.StockArea.IsDeleted = 0;
                result += pc.StockInformation.StockArea.LoadByID();

                // Copy the stock location straight from the transaction
                // to the part cost's StockInformation.
                string sStockLocn = issueTransaction.StockInformation.StockLocation.LocationName;
                // A location is loaded only when the issue names one. With an empty name, only the
                // area-level stock information is resolved.
                if (sStockLocn.Length > 0)
                {
                    pc.StockInformation.StockLocation.IsDeleted = 0;
                    pc.StockInformation.StockLocation.LocationName
                        = sStockLocn;

                    pc.StockInformation.StockLocation.StockArea.IsDeleted
                        = 0;
                    pc.StockInformation.StockLocation.StockArea.StockArea
                        = issueTransaction.StockInformation.StockArea.StockArea;

                    pc.StockInformation.StockLocation.StockArea.StockAreaKey
                        = issueTransaction.StockInformation.StockLocation.StockArea.StockAreaKey;

                    result += pc.StockInformation.StockLocation.LoadByID();

                }
                pc.StockInformation.Part.PartNumber
                    = issueTransaction.Part.PartNumber;
                pc.StockInformation.Part.IsDeleted
                    = 0;
                result += pc.StockInformation.Part.LoadByID();
                pc.StockInformation.IsDeleted = 0;
                result += pc.StockInformation.LoadByID();
            }


            // issueTransaction is read on both paths, so it must be set even for a direct
            // shipment.
            pc.TransactionNumber.TransactionNumber =
                issueTransaction.TransactionNumber;
            double quantity = issueTransaction.Quantity;
            pc.QuantityUsed = quantity;
            pc.Comments = issueTransaction.Comments;
            pc.ChargeDateTime = issueTransaction.TransactionDateTime;

            pc.GroupProject.GroupProjectKey
                = GroupProject.GroupProjectKey;

            // get the rate from the transaction record
            pc.Rate = issueTransaction.UnitCost;
            pc.TotalCost = (decimal)((double)pc.Rate * (double)pc.QuantityUsed);

            pc.Part.PartNumber = issueTransaction.Part.PartNumber;
            pc.DestinationBudgetKey = (theParent.DestinationBudgetKey.BudgetNumberKey > 1)
                                      ? theParent.DestinationBudgetKey : null;
            pc.SourceBudgetKey = (theParent.SourceBudgetKey.BudgetNumberKey > 1)
                                 ? theParent.SourceBudgetKey : null;

            // As in the manual add, the lookup results above stop this path. A failed
            // lookup is carried into result, so no transaction is begun.
            if (result.IsSuccess)
            {
                result += pc.BeginTransaction("AddMatCost");
            }

            if (result.IsSuccess)
            {
                result += pc.Add();
                // Each failure point rolls back, so a part cost never stays saved without its
                // entry in the parent collection.
                if (result.IsSuccess)
                {
                    result += GroupProject.GroupProjectPartCosts.Add(pc);

                    if (result.IsSuccess)
                    {
                        pc.CommitTransaction("AddMatCost");
                    }
                    else
                    {
                        pc.RollBackTransaction("AddMatCost");
                    }
                }
                else
                {
                    pc.RollBackTransaction("AddMatCost");
                }
            }


            return result;
        }

        /// <summary>
        /// Replacement for the Delete button,
        /// else the server tries to delete the record in this mode
        /// (which we don't want! records are autodeleted via actions in inventory)
        /// </summary>
        public Result DeleteMaterialUsageAutoRecord()
        {

            Result result = new Result();

            GridState gridstate = null;
            string gridName = GetDecoratedName("gridMaterialsUsage");

            if (gridName != null)
            {

                gridstate = (GridState)GetControlValue(gridName);

                if ((gridstate != null) && (gridstate.DeletedKeys.Count > 0))
                {

                    // Autodelete the material cost, the issue transaction
                    // must automatically call applets to remove itself,
                    //  and autorecord the material cost if it finds one...

                    int intPK = Converter.CastToInt(gridstate.DeletedKeys[0]);

                    IGroupProjectPartCost deleteCost =
                        (IGroupProjectPartCost)NewComponent("Welririx.WorkManagement.GroupProjectPartCost");

                    deleteCost.CostKey = intPK;
                    result += deleteCost.LoadByKey();

                    if (result.IsSuccess)
                    {
                        result += CallChildApplet(
                                      "Welririx.Inventory.Transactions.TransactionsApplet",
                                      new EventDelegate(OnSaveReturnFromIssueForm),
                                      deleteCost,
                                      VContext.InstanceId);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This is the callback when the transactions applet closes. GetStateValue must hold a bool
        /// for InStandardsUsageGrid, because unboxing a missing value to bool throws.
        /// </summary>
        public Result OnSaveReturnFromIssueForm(params object[] objs)
        {
            Result result = Result.Success;

            // If Standards are Current and user returns, need to requery GroupProject
            // must return bool if true requery in  partcost applet
            //  if false let stay a child of GroupProject just requery AddApplet
            bool bIsInStandardsUsageGridMode =
                (bool)GetStateValue("InStandardsUsageGrid");

            // In standards usage grid mode, the whole group project is reloaded before the current
            // usages grid is rebuilt. Otherwise only the materials grid is refreshed.
            if (bIsInStandardsUsageGridMode)
            {
                // if user can't delete... nothing gets unposted...
                IGroupProject gp = ((IGroupProject)CompList.GetByID("GroupProject"));
                result += gp.LoadByKey();
                if (result.IsSuccess)
                {
                    LoadCurrentUsagesGrid();
                }
            }
            else
            {
                result += ReloadMaterialsUsageGrid();
            }
            return result;
        }

        /// <summary>
        /// Delete a part from the grid.  If the issue delete fails
        /// (because the user doesn't have checkboxintegrity access),
        /// then just load the grid.
        /// </summary>
        /// <returns></returns>
        public Result DeleteMaterialUsageCheckIssues()
        {

            Result result = new Result();

            GridState gridstate = null;
            string gridName = GetDecoratedName("gridMaterialsUsage");

            if (gridName != null)
            {

                gridstate = (GridState)GetControlValue(gridName);

                if ((gridstate != null) && (gridstate.DeletedKeys.Count > 0))
                {
                    if (CurrentUser.HasAccess(ReturnFromIssTranAccessID))
                    {
                        int intPK = Converter.CastToInt(gridstate.DeletedKeys[0]);

                        IGroupProjectPartCost deleteCost =
                            (IGroupProjectPartCost)NewComponent("Welririx.WorkManagement.GroupProjectPartCost");

                        deleteCost.CostKey = intPK;
                        result += deleteCost.LoadByKey();

                        if (result.IsSuccess)
                        {
                            // The loaded cost is kept in control state, because the confirmation
                            // callback runs on a later request and gets only the button pressed.
                            StateManager.SetControlStateValue(
                                "SelectToBeDeletedMatCost",
                                deleteCost);

                            // This is used both as the resource key and as the fallback text when
                            // no localized string is found.
                            string messageText = "ReturnParts";  //Resource key and string must match
                            LoadLocalString(ref messageText, messageText);

                            //Make the confirmation window appear
                            result += OpenMessageBox(
                                          messageText,
                                          CmdShowMessageBox.MessageBoxType.YesNo,
                                          new EventDelegate(OnCheckIssuesReturnPartsConfirmationClose),
                                          CmdShowMessageBox.MessageBoxButton.No);
                            //If they hit yes, then details happen in OnCheckIssuesReturnPartsConfirmationClose
                        }
                    }
                    else //User does not have access
                    {
                        string accessDeniedMsg = "PartsMustBeReturned";  //Resource key and string must match

                        LoadLocalString(ref accessDeniedMsg, accessDeniedMsg);

                        //Make access denied message window appear
                        result += OpenMessageBox(accessDeniedMsg);

                        //Reload the grid
                        result += ReloadMaterialsUsageGrid();
                    }
                }
            }

            return result;
        }

        public Result OnCheckIssuesReturnPartsConfirmationClose(params object[] p_ButtonPressed)
        {

            Result result = Result.Success;

            if (p_ButtonPressed != null)
            {
                // The first argument carries the button as text, turned into a bool.
                bool yes_pressed = Converter.StringToBoolean(
                                       Converter.CastToString(p_ButtonPressed[0]));

                //They hit yes - make the return parts form appear
                if (yes_pressed)
                {
                    IGroupProjectPartCost cost = (IGroupProjectPartCost)StateManager.GetControlStateValue(
                                                    "SelectToBeDeletedMatCost");
                    result += CallChildApplet(
                                  "Welririx.Inventory.Transactions.TransactionsApplet",
                                  new EventDelegate(OnSaveReturnFromIssueForm),
                                  cost,
                                  VContext.InstanceId);
                }

                //Need to clean out the state
                ClearStateValue("SelectToBeDeletedMatCost");

                //Reload grid
                result += ReloadMaterialsUsageGrid();

            } //if p_ButtonPressed is not null

            return result;
        }


        /// <summary>
        /// Load the records for the GroupProject's MaterialsUsage grid, based on
        /// the currently posted CostingMethod.
        /// </summary>
        /// <returns></returns>
        public Result ReloadMaterialsUsageGrid()
        {

            Result result = Result.Success;

            if (result.IsSuccess)
            {

                IGroupProject GroupProject =
                    (IGroupProject)CompList.GetByID("GroupProject");

                // If the project component is missing, the part costs are not reloaded, but the
                // grid for the current method is still rebuilt.
                if (GroupProject != null)
                    GroupProject.GroupProjectPartCosts.Load();

                string costingMethod = GetStateValue("CostingMethod").ToString();
                // Auto Record and Check Issues each have their own grid loader. Every other
                // method, including No Checks, uses the generic costs grid.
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


        #endregion // Public methods


        #region private methods

        /// <summary>
        /// Create a new vehicle cost record, and add it to the GroupProject's GroupProjectVehicleCosts property.
        /// </summary>
        /// <returns></returns>
        private Result AddNewVehicleUsage(string vehicleID, string vehicleType, string operatorID, double usage, double totalUsage, string comments)
        {
            Result result = Result.Success;

            IGroupProjectLaborCost thePersist = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectLaborCost thePersist2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");
            // The charge fields are checked here and checked again inside the overload.
            result = CheckChargeFields(true);
            string dateChargeTo = (string)GetStateValue("DateChargeTo");
            if (result.IsSuccess)
            {
                // Add the Group Project Costs
                result = AddNewVehicleUsage(vehicleID, vehicleType, operatorID, usage, totalUsage, comments,
                                    thePersist.ChargeDateTime, thePersist.ChargeDateTimeEnd,
                                    thePersist2.ChargeDateTime, thePersist2.ChargeDateTimeEnd);
            }
            if (dateChargeTo == "No")
            {
                thePersist.ChargeDateTimeEnd = DateTime.MinValue;
            }

            return result;
        }


        private Result AddNewVehicleUsage(string vehicleID, string vehicleType, string operatorID, double usage, double totalUsage,
                                          string comments, DateTime ChargeDate, DateTime ChargeDateEnd,
                                          DateTime ChargeTime, DateTime ChargeTimeEnd)
        {
            Result result = Result.Success;

            // make sure the detail is being populated from an already existing parent GroupProject
            IGroupProject theParent = (IGroupProject)CompList.GetByID("GroupProject");

            // Grab a reference to our "persist" component from the client, this component will
            // be used to persist any information in which the user has specified in our dummy
            // "GroupProjectCosts Add" tab.
            IGroupProjectLaborCost thePersist = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectLaborCost thePersist2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");

            result = CheckChargeFields(true);
            if (result.IsSuccess)
            {
                ResourceUsageParams oParams = new ResourceUsageParams();
                oParams.Comments = comments;
                oParams.Usage = usage;
                oParams.EquipmentAssetID = vehicleID;
                oParams.EquipmentType = vehicleType;
                oParams.OperatorID = operatorID;
                oParams.TotalUsage = totalUsage;

                // One transaction covers every record produced by ResourceUsageDateAndTimeCosting.
                // That call splits the date and time ranges and calls AddVehicleUsageRecord for
                // each piece, so any failure rolls back all of them.
                result += theParent.BeginTransaction(CostTransactionName);
                if (result.IsSuccess)
                {
                    result += ResourceUsageUtils.ResourceUsageDateAndTimeCosting(ChargeDate, ChargeDateEnd, ChargeTime,
                        ChargeTimeEnd, oParams, AddVehicleUsageRecord, base.CurrentUser);

                }
                if (result.IsSuccess)
                {
                    result += theParent.CommitTransaction(CostTransactionName);
                    result += theParent.GroupProjectVehicleCosts.Load();
                }
                else
                {
                    result += theParent.RollBackTransaction(CostTransactionName);
                }
            }

            // These resets run even when the check or the save failed. When the date-to or time
            // charge option is "No", the unused range fields return to MinValue so the next entry
            // does not inherit them.
            if ((string)GetStateValue("DateChargeTo") == "No")
            {
                thePersist.ChargeDateTimeEnd = DateTime.MinValue;
            }
            if ((string)GetStateValue("TimeCharge") == "No")
            {
                thePersist2.ChargeDateTime = DateTime.MinValue;
                thePersist2.ChargeDateTimeEnd = DateTime.MinValue;
            }
            return result;
        }
        #endregion //private methods

    }
    #endregion




}
