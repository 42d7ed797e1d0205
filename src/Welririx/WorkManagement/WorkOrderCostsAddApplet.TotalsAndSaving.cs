using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Components;
using Welririx.UI.Web.Configuration;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Security;
using Welririx.UI.Web.Util;
using Welririx.WorkManagement;
using Welririx.AssetManagement;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Class WorkOrderCostsAddApplet.
    /// </summary>
    public partial class WorkOrderCostsAddApplet : VisualApplet
    {
        /// <summary>
        /// Calculates the total cost.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>Result.</returns>
        public Result CalculateAndSetTotalCost(string type)
        {
            // Adds up TotalCost over the work order's collection for the named category and writes
            // the sum to that category's total edit box; for example, labor rows of 10.50 and 4.25
            // put 14.75 into ebLaborTotalCost. The method returns Success whatever happens.
            Result result = Result.Success;

            // The cast and the loops below assume a "WorkOrder" component is registered in the
            // component list; a null here would throw at the first foreach.
            IWorkOrder workOrder = (IWorkOrder) CompList.GetByID("WorkOrder");

            string controlName = null;

            // Starting at zero means a category with no cost rows writes 0 into its box rather
            // than leaving it unchanged.
            decimal totalCost = 0;

            // Type names are matched exactly and case-sensitively; an unmatched name leaves
            // controlName null, so no control is touched.
            switch (type)
            {
                case "ExtraItem":
                    foreach (IExtraItemCost extraItemCost in workOrder.ExtraItemCosts)
                    {
                        totalCost += extraItemCost.TotalCost;
                    }
                    controlName = "ebExtraItemTotalCost";
                    break;
                case "FleetEquipment":
                    foreach (IFleetEquipmentCost fleetEquipmentCost in workOrder.FleetEquipmentCosts)
                    {
                        totalCost += fleetEquipmentCost.TotalCost;
                    }
                    controlName = "ebFEQTotalCost";
                    break;
                case "Labor":
                    foreach (ILaborCost laborCost in workOrder.LaborCosts)
                    {
                        totalCost += laborCost.TotalCost;
                    }
                    controlName = "ebLaborTotalCost";
                    break;
                case "PlantEquipment":
                    foreach (IPlantEquipmentCost plantEquipmentCost in workOrder.PlantEquipmentCosts)
                    {
                        totalCost += plantEquipmentCost.TotalCost;
                    }
                    controlName = "ebPEQTotalCost";
                    break;
                case "Tool":
                    foreach (IToolCost toolCost in workOrder.ToolCosts)
                    {
                        totalCost += toolCost.TotalCost;
                    }
                    controlName = "ebToolTotalCost";
                    break;
                case "Vehicle":
                    foreach (IVehicleCost vehicleCost in workOrder.VehicleCosts)
                    {
                        totalCost += vehicleCost.TotalCost;
                    }
                    controlName = "ebVEHTotalCost";
                    break;
                case "Contractor":
                    foreach (IContractorCost contractorCost in workOrder.ContractorCosts)
                    {
                        totalCost += contractorCost.TotalCost;
                    }
                    controlName = "ebContractorTotalCost";
                    break;
                case "Material":
                    foreach (IMaterialCost materialCost in workOrder.MaterialCosts)
                    {
                        totalCost += materialCost.TotalCost;
                    }
                    controlName = "ebMaterialTotalCost";
                    break;

            }

            if (controlName != null)
            {
                // The direct FindControl lookup by exact ID comes first; only when it returns null
                // is the value handed to SetControlValueContaining with the same name.
                EditBox total = (EditBox) FindControl(controlName);
                if (total != null)
                {
                    total.Value = totalCost;
                }
                else
                {
                    SetControlValueContaining(controlName, totalCost);
                }
            }

            return result;
        }

        /// <summary>
        /// Pres the add materials usage auto record.
        /// </summary>
        /// <returns>Result.</returns>
        public Result PreAddMaterialsUsageAutoRecord()
        {
            // Validation failures set a message on the field and clear bIsFormValid, which blocks
            // the popup and record stage. The returned result can still be Success in that case,
            // so callers must not read Success as "recorded".
            Result result = Result.Success;
            bool bIsFormValid = true;

            // The form's component supplies the entered stock area, location and part. The fresh
            // component is a scratch object for loading and checking those records, so the form's
            // own component is not reloaded here.
            Welririx.Inventory.IIssueTransaction compIssueTrans = (Welririx.Inventory.IIssueTransaction)CompList.GetByID("IssueTransaction");

            Welririx.Inventory.IIssueTransaction newIssueTrans = (Welririx.Inventory.IIssueTransaction)NewComponent("Welririx.Inventory.IssueTransaction");

            // If either component is missing, the method returns Success and does nothing.
            if ((compIssueTrans != null) && (newIssueTrans != null))
            {
                // Only "TRUE" or "FALSE", case-insensitively, leads anywhere; any other value of
                // the control falls through and returns Success untouched.
                string sIsIssue = this.GetControlValueContaining("rbIssue").ToString();
                if (sIsIssue.ToUpper() == "TRUE")
                {
                    newIssueTrans.StockArea.StockArea = compIssueTrans.StockArea.StockArea;
                    newIssueTrans.StockArea.IsDeleted = 0;

                    // Plain assignment restarts the result chain here; each later load is added
                    // with +=, and the no-data checks read that accumulated result rather than
                    // each call's own return.
                    result = newIssueTrans.StockArea.Load();
                    if (result.IsNoDataFound)
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebStockArea"),
                                             LoadLocalString("InvalidStockArea"));
                    }
                    else if (!newIssueTrans.StockArea.HasStockAreaAccess())
                    {
                        // A stock area that loads but fails HasStockAreaAccess is reported on the
                        // same ebStockArea field with a different message.
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebStockArea"),
                                             LoadLocalString("NoStockAreaAccess"));
                    }

                    // The stock information and its location share the stock area object just
                    // loaded, so the location and stock record are looked up within that area.
                    newIssueTrans.StockInformation.StockArea = newIssueTrans.StockArea;

                    newIssueTrans.StockInformation.StockLocation.LocationName = compIssueTrans.StockInformation.StockLocation.LocationName;
                    newIssueTrans.StockInformation.StockLocation.IsDeleted = 0;
                    newIssueTrans.StockInformation.StockLocation.StockArea = newIssueTrans.StockArea;

                    result += newIssueTrans.StockInformation.StockLocation.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebLocationName"),
                                             LoadLocalString("InvalidLocation"));
                    }

                    // The part is loaded twice. The copy under StockInformation gives the tracking
                    // flags checked below, and the transaction's own Part at 178–180 is loaded
                    // without a message of its own.
                    newIssueTrans.StockInformation.Part.IsDeleted = 0;
                    newIssueTrans.StockInformation.Part.PartNumber = compIssueTrans.StockInformation.Part.PartNumber;
                    result += newIssueTrans.StockInformation.Part.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebPartNumber"),
                                             LoadLocalString("InvalidPart"));
                    }
                    newIssueTrans.Part.IsDeleted = 0;
                    newIssueTrans.Part.PartNumber = compIssueTrans.Part.PartNumber;
                    result += newIssueTrans.Part.LoadByID();

                    newIssueTrans.StockInformation.IsDeleted = 0;
                    // This loads the stock record for the part at the location; when no data is
                    // found, the message goes on ebPartNumber with InvalidPartLocation.
                    result += newIssueTrans.StockInformation.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebPartNumber"),
                                             LoadLocalString("InvalidPartLocation"));
                    }

                    // Both the accumulated result and the form flag must be good before anything
                    // is recorded or any popup opens.
                    if (result.IsSuccess)
                    {
                        if (bIsFormValid)
                        {
                            //Check to see if we need to call the Serialized Poppup applet
                            bool bIsSerialized = newIssueTrans.StockInformation.Part.IsSerialized;
                            bool bIsLotTracked = newIssueTrans.StockInformation.Part.IsTrackedByLotNumber;

                            // The serialized and lot-tracked flags give four cases. Each tracked
                            // case opens its own popup keyed by StockInformationKey, and all three
                            // return to ReturnFromPreAddMatUsageAutoRecord; a part with neither
                            // flag is recorded at once.
                            if ((bIsSerialized) && (!bIsLotTracked))
                            {
                                // CallChildApplet only schedules the popup, so recording happens
                                // later in the return handler, and the scratch transaction built
                                // here is not kept for it.
                                result += CallChildApplet(
                                    "Welririx.Inventory.Transactions.SerializedPartPopupApplet",
                                    new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                    new object[] {newIssueTrans.StockInformation.StockInformationKey});
                            }
                            else if ((!bIsSerialized) && (bIsLotTracked))
                            {
                                result += CallChildApplet(
                                    "Welririx.Inventory.Transactions.LotTrackedPartPopupApplet",
                                    new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                    new object[] {newIssueTrans.StockInformation.StockInformationKey});
                            }
                            else if ((bIsSerialized) && (bIsLotTracked))
                            {
                                result += CallChildApplet(
                                    "Welririx.Inventory.Transactions.SerializedLotTrackedPopupApplet",
                                    new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                    new object[] {newIssueTrans.StockInformation.StockInformationKey});
                            }
                            else
                            {
                                // Assignment replaces the accumulated result with the rule's
                                // result.
                                result = RuleAddMaterialsUsageAutoRecord();
                            }
                        }
                    }
                }
                else if (sIsIssue.ToUpper() == "FALSE")
                {
                    // The FALSE branch repeats the stock area checks but loads no location or
                    // stock record; the part comes from the transaction's own Part, and its flags
                    // decide the popup.
                    newIssueTrans.StockArea.StockArea = compIssueTrans.StockArea.StockArea;
                    newIssueTrans.StockArea.IsDeleted = 0;

                    result = newIssueTrans.StockArea.Load();
                    if (result.IsNoDataFound)
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebStockArea"),
                                             LoadLocalString("InvalidStockArea"));
                    }
                    else if (!newIssueTrans.StockArea.HasStockAreaAccess())
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebStockArea"),
                                             LoadLocalString("NoStockAreaAccess"));
                    }

                    newIssueTrans.Part.PartNumber = compIssueTrans.Part.PartNumber;
                    newIssueTrans.Part.IsDeleted = 0;
                    result += newIssueTrans.Part.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        bIsFormValid = false;
                        SetValidationMessage(GetDecoratedName("ebPartNumber"),
                                             LoadLocalString("InvalidPart"));
                    }

                    if (result.IsSuccess)
                    {
                        if (bIsFormValid)
                        {
                            //Check to see if we need to call the Serialized Poppup applet
                            bool bIsSerialized = newIssueTrans.Part.IsSerialized;
                            bool bIsLotTracked = newIssueTrans.Part.IsTrackedByLotNumber;

                            if ((bIsSerialized) || (bIsLotTracked))
                            {
                                // The quantity entered on the form goes to the popup together with
                                // PartKey. The TRUE branch instead sends only the
                                // StockInformationKey.
                                double qty = compIssueTrans.Quantity;
                                if ((bIsSerialized) && (!bIsLotTracked))
                                {
                                    result += CallChildApplet("Welririx.Inventory.Transactions.SerializedPartApplet",
                                                              new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                                              new object[] {qty, newIssueTrans.Part.PartKey});
                                }
                                else if ((!bIsSerialized) && (bIsLotTracked))
                                {
                                    result += CallChildApplet("Welririx.Inventory.Transactions.LotTrackedPartApplet",
                                                              new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                                              new object[] {qty, newIssueTrans.Part.PartKey});
                                }
                                else if ((bIsSerialized) && (bIsLotTracked))
                                {
                                    result += CallChildApplet(
                                        "Welririx.Inventory.Transactions.SerializedLotTrackedPartApplet",
                                        new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                        new object[] {qty, newIssueTrans.Part.PartKey});
                                }
                            }
                            else
                            {
                                // An untracked part is recorded directly, just as in the TRUE
                                // branch.
                                result = RuleAddMaterialsUsageAutoRecord();
                            }
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Returns from add materials usage auto record.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>Result.</returns>
        public Result ReturnFromPreAddMatUsageAutoRecord(params object[] info)
        {
            // The handler branches again on rbIssue as it reads on return. TRUE expects a
            // GridState of selected rows, and FALSE expects a string key for a database session
            // value holding the prepared tracked-part array.
            Result result = Result.Success;
            string sIsIssue = this.GetControlValueContaining("rbIssue").ToString();
            if (sIsIssue.ToUpper() == "TRUE")
            {
                // A null, empty or differently typed payload, or a grid with no selected rows,
                // returns Success with nothing recorded.
                if ((info != null) && (info.Length > 0) && (info[0] is GridState))
                {
                    GridState state = (GridState) info[0];

                    if ((state != null) && (state.SelectedRows.Count > 0))
                    {
                        Welririx.Inventory.IIssueTransaction compIssueTrans = (Welririx.Inventory.IIssueTransaction)CompList.GetByID("IssueTransaction");

                        if (compIssueTrans != null)
                        {
                            object[,] infoArray = null;

                            bool bIsSerialized, bIsLotTracked;

                            // The tracking flags are reloaded from the part catalog by part
                            // number, because the scratch transaction from the pre step was a
                            // local variable.
                            result = LoadTrackedInfo(compIssueTrans.Part.PartNumber, out bIsSerialized, out bIsLotTracked);
                            // GetTrackedInfo runs even when the load failed. In that case both
                            // flags are false and it returns null, which the check below then
                            // stops.
                            infoArray = GetTrackedInfo(state, bIsSerialized, bIsLotTracked);

                            if (result.IsSuccess && infoArray != null)
                            {
                                // The grid selections become the component's TrackedParts before
                                // the shared record rule reads the component.
                                compIssueTrans.TrackedParts = infoArray;

                                result = RuleAddMaterialsUsageAutoRecord();
                            }
                        }
                    }
                }
            }
            else if (sIsIssue.ToUpper() == "FALSE")
            {
                if ((info != null) && (info.Length > 0) && (info[0] is string))
                {
                    string tempSession = (string) info[0];
                    // The popup's string names a value stored in the database-backed session for
                    // the current user; a missing value skips the recording.
                    object sessionInfo = SessionUtils.GetDatabaseSessionValue(VContext.Session, CurrentUser,
                                                                              tempSession);

                    Welririx.Inventory.IIssueTransaction compIssueTrans = (Welririx.Inventory.IIssueTransaction)CompList.GetByID("IssueTransaction");

                    if ((sessionInfo != null) && (compIssueTrans != null))
                    {
                        // The stored value must be an object[,]; any other type throws
                        // InvalidCastException here.
                        object[,] infoArray = (object[,]) sessionInfo;

                        // OverrideSerial is set only on this FALSE path, before TrackedParts is
                        // assigned and the rule runs.
                        compIssueTrans.OverrideSerial = true;

                        compIssueTrans.TrackedParts = infoArray;

                        if (result.IsSuccess)
                        {
                            result = RuleAddMaterialsUsageAutoRecord();
                        }
                    }
                }
            }

            return result;
        }

        private object[,] GetTrackedInfo(GridState gs, bool bIsSerialized, bool bIsLotTracked)
        {
            // Builds one array row per selected grid row, with columns set by the flags.
            // Serialized only gives [serial, expiry] from cells 1 and 2. Lot only gives [lot, qty,
            // expiry] from cells 1, 3 and 4. Both give [serial, lot, expiry] from cells 1, 2 and
            // 3. For example, a lot row with cell 1 "L1", cell 3 "5" and a blank cell 4 becomes
            // ["L1", 5.0, null].
            object[,] infoArray = null;

            // The row counter advances for every selected row, so array row i always matches the
            // i-th selected grid row.
            int index = 0;

            foreach (GridState.GridRow row in gs.SelectedRows)
            {
                if ((bIsSerialized) && (!bIsLotTracked))
                {
                    if (infoArray == null)
                    {
                        // The array is created on the first row and sized to the selected row
                        // count. With no rows, or with neither flag set, the method returns null.
                        infoArray = new object[gs.SelectedRows.Count, 2];
                    }
                    string serialID = Converter.CastToString(row.Cells[1].Value);
                    infoArray[index, 0] = serialID;
                    object txtExpireDate = row.Cells[2].Value;
                    // A null or empty expiry cell leaves that slot null. Any other text goes
                    // through Convert.ToDateTime, which throws FormatException on text it cannot
                    // parse.
                    if ((txtExpireDate != null) && (txtExpireDate.ToString() != ""))
                    {
                        infoArray[index, 1] = Convert.ToDateTime(txtExpireDate);
                    }
                }
                else if ((!bIsSerialized) && (bIsLotTracked))
                {
                    if (infoArray == null)
                    {
                        infoArray = new object[gs.SelectedRows.Count, 3];
                    }
                    string lotID = Converter.CastToString(row.Cells[1].Value);
                    // The lot quantity comes from cell 3; cell 2 is skipped in this layout.
                    double qty = Converter.CastToDouble(row.Cells[3].Value);
                    infoArray[index, 0] = lotID;
                    infoArray[index, 1] = qty;
                    object txtExpireDate = row.Cells[4].Value;
                    if ((txtExpireDate != null) && (txtExpireDate.ToString() != ""))
                    {
                        infoArray[index, 2] = Convert.ToDateTime(txtExpireDate);
                    }
                }
                else if ((bIsSerialized) && (bIsLotTracked))
                {
                    if (infoArray == null)
                    {
                        infoArray = new object[gs.SelectedRows.Count, 3];
                    }
                    string serialID = Converter.CastToString(row.Cells[1].Value);
                    string lotID = Converter.CastToString(row.Cells[2].Value);
                    infoArray[index, 0] = serialID;
                    infoArray[index, 1] = lotID;
                    object txtExpireDate = row.Cells[3].Value;
                    if ((txtExpireDate != null) && (txtExpireDate.ToString() != ""))
                    {
                        infoArray[index, 2] = Convert.ToDateTime(txtExpireDate);
                    }
                }
                index = index + 1;
            }
            return infoArray;
        }

        /// <summary>
        /// Loads the tracked info.
        /// </summary>
        /// <param name="sPartNumber">The part number.</param>
        /// <param name="bIsSerialized">if set to <c>true</c> [b is serialized].</param>
        /// <param name="bIsLotTracked">if set to <c>true</c> [b is lot tracked].</param>
        /// <returns>Result.</returns>
        protected Result LoadTrackedInfo(string sPartNumber, out bool bIsSerialized, out bool bIsLotTracked)
        {
            // Both out flags start false and change only when the catalog load succeeds with data,
            // so a missing part reads as untracked.
            Result result = Result.Success;
            bIsSerialized = false;
            bIsLotTracked = false;

            // A new part catalog component is used for this lookup only and is not added to the
            // component list.
            Welririx.Inventory.IPartCatalog tmpPartCatalog = (Welririx.Inventory.IPartCatalog) NewComponent("Welririx.Inventory.PartCatalog");
            tmpPartCatalog.PartNumber = sPartNumber;
            tmpPartCatalog.IsDeleted = 0;
            result = tmpPartCatalog.LoadByID();

            if ((result.IsSuccess) && (!result.IsNoDataFound))
            {
                bIsSerialized = tmpPartCatalog.IsSerialized;
                bIsLotTracked = tmpPartCatalog.IsTrackedByLotNumber;
            }
            return result;
        }

        /// <summary>
        /// Gets the task definition key.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetTaskDefinitionKey()
        {
            return GetCurrentTaskKey();
        }

        /// <summary>
        /// Gets the activity key.
        /// </summary>
        /// <returns>System.Int32.</returns>
        public int GetActivityKey()
        {
            // Returns 1 when ebActivity is empty or null, or when no activity definition loads for
            // its code; otherwise it returns the loaded definition's key. For example, a blank box
            // gives 1.
            Result result = Result.Success;
            //Default to 1
            int nActivityDefinitionKey = 1;
            object oControlValue = GetControlValueContaining("ebActivity");
            if (oControlValue !=null && oControlValue.ToString().Length > 0)
            {
              IActivityDefinition tmpActivityDef =  (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
              tmpActivityDef.ActivityCode = oControlValue.ToString();
              // The activity is loaded by the code typed in the box, taken as its ToString value.
              result += tmpActivityDef.Load();
              if (result.IsSuccess && (!result.IsNoDataFound))
              {
                  nActivityDefinitionKey = tmpActivityDef.ActivityDefinitionKey;
              }
            }
            return nActivityDefinitionKey;
        }

        private Result UseCurrentWorkOrderNumber(int ActivityDefinitionKey, out bool Continue)
        {
            // Continue is set true only when the current work order already has this activity.
            // Otherwise a popup opens, Continue stays false, and the flow resumes in
            // ReturnFromAddNewWorkOrder.
            Result result = Result.Success;
            Continue = false;
            IWorkOrder tmpWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
            // The collection is created up front but is used only when the activities differ.
            IWorkOrderCollection coll = (IWorkOrderCollection) NewComponent("Welririx.WorkManagement.WorkOrderCollection");

            if (tmpWorkOrder.Activity.ActivityDefinitionKey == ActivityDefinitionKey)
            {
                Continue = true;
            }
            else
            {
                IActivityDefinition tmpActivityDef = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
                tmpActivityDef.ActivityDefinitionKey = ActivityDefinitionKey;
                // The definition is loaded by key so its ActivityCode can be passed to the popup
                // in the second form below.
                result += tmpActivityDef.LoadByKey();

                // The search looks for work orders on the same asset with the requested activity
                // under the current order's link number.
                coll.Asset = tmpWorkOrder.Asset.AssetKey;
                coll.Activity = ActivityDefinitionKey;
                coll.WorkOrderLink = tmpWorkOrder.WorkOrderLink.WorkOrderNumber;
                result += coll.Load();

                // coll.WorkOrderLink is the link number assigned just above. With matches and a
                // link above 1, the popup gets the activity key, asset and link; otherwise it gets
                // the activity code and asset. For example, link 0 with three matches still uses
                // the second form.
                if (coll.Count > 0 && coll.WorkOrderLink>1)
                {
                    result += CallChildApplet("Welririx.WorkManagement.WorkOrderCostsAddPopupApplet",
                                              new EventDelegate(ReturnFromAddNewWorkOrder),
                                              new object[] {ActivityDefinitionKey, tmpWorkOrder.Asset.AssetKey, tmpWorkOrder.WorkOrderLink.WorkOrderNumber});
                }
                else
                {
                    result += CallChildApplet("Welririx.WorkManagement.WorkOrderCostsAddPopupApplet",
                                              new EventDelegate(ReturnFromAddNewWorkOrder),
                                              new object[] {tmpActivityDef.ActivityCode, tmpWorkOrder.Asset.AssetKey});
                }
            }
            return result;
        }

        /// <summary>
        /// Returns from add new work order.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Result.</returns>
        public Result ReturnFromAddNewWorkOrder(params object[] parameters)
        {
            // The popup returns the chosen or created work order number first. That order is
            // loaded and tied to the current order's link group, both are saved, and the pending
            // resource cost is then saved against the returned order.
            Result result = Result.Success;
            // Null or empty parameters return Success and save nothing.
            if (parameters != null && parameters.Length > 0)
            {
                int WorkOrderNumber = Converter.CastToInt(parameters[0]);
                IWorkOrder tmpWorkOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
                IWorkOrder newWorkOrder = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");


                newWorkOrder.WorkOrderNumber = WorkOrderNumber;
                // The returned work order is loaded by the number cast from the popup's first
                // parameter before its link is changed and it is saved.
                result += newWorkOrder.Load();

                //All Set
                if (tmpWorkOrder.WorkOrderLink.WorkOrderNumber < 2)
                {
                    // A link below 2 is replaced by the current order's own number. For example,
                    // current order 500 with link 0 gets link 500, and returned order 612 then
                    // also gets link 500.
                    tmpWorkOrder.WorkOrderLink.WorkOrderNumber = tmpWorkOrder.WorkOrderNumber;
                    result += tmpWorkOrder.ValidateAndUpdate();
                }
                newWorkOrder.WorkOrderLink.WorkOrderNumber = tmpWorkOrder.WorkOrderLink.WorkOrderNumber;
                
                result += newWorkOrder.ValidateAndUpdate();
                

                // The cost is saved whatever the earlier load and update results were; their
                // failures stay in the accumulated result.
                result += SaveResourceCosts(WorkOrderNumber);

            }
            return result;
        }

        private Result SaveResourceCosts(int WorkOrderNumber)
        {
            Result result = Result.Success;

            // The cost type dropdown's value picks which pre-validated helper rebuilds the cost.
            string sCostType = GetControlValue("DropDownBoxCostType").ToString();

            // For the time-based helpers, the "persist" component's charge dates and HoursWorked
            // go to the date parameters, and the "persist2" component's charge dates go to the
            // time parameters. They are dereferenced only in those branches.
            ILaborCost endCost = (ILaborCost)CompList.GetByID("persist");
            ILaborCost startCost = (ILaborCost)CompList.GetByID("persist2");

            //We need to refresh useallrecords - now off session
            result = CheckChargeFields(true);

            // An unmatched cost type adds nothing, so only the CheckChargeFields result decides
            // whether the success message appears.
            switch (sCostType)
            {
                case "ServiceContract":
                    result += AddNewContractorPreValidated(WorkOrderNumber);
                    break;
                case "Labor":
                    result += AddNewLaborPreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd);
                    break;
                case "ExtraItem":
                    result += AddNewExtraItemPreValidated(WorkOrderNumber);
                    break;
                case "FleetEquipment":
                    result += AddNewFleetEquipmentPreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd, endCost.HoursWorked);
                    break;
                case "FleetEquipmentType":
                    result += AddNewFleetEquipmentPreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd, endCost.HoursWorked);
                    break;
                case "LaborJobClass":
                    result += AddNewJobClassPreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd);
                    break;
                case "Materials":
                    // "No Checks" and "Check Issues" use the same plain material add, and "Auto
                    // Record" uses the auto-record add. Any other costing method adds nothing, but
                    // the success message still shows if the result is good.
                    string sCostingMethod = GetStateValue("CostingMethod").ToString();
                    if (sCostingMethod.Equals("No Checks"))
                    {
                        result += AddNewMaterialPreValidated(WorkOrderNumber);
                    }
                    else if (sCostingMethod.Equals("Auto Record"))
                    {
                        result += AddNewMaterialAutoRecordPreValidated(WorkOrderNumber);
                    }
                    else if (sCostingMethod.Equals("Check Issues"))
                    {
                        result += AddNewMaterialPreValidated(WorkOrderNumber);
                    }
                    break;
                case "PlantEquipment":
                    result += AddNewPlantEquipmentPreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd, endCost.HoursWorked);
                    break;
                case "PlantEquipmentType":
                    result += AddNewPlantEquipmentPreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd, endCost.HoursWorked);
                    break;
                case "Professional":
                    result += AddNewProfessionalPreValidated(WorkOrderNumber);
                    break;
                case "Tool":
                    result += AddNewToolPreValidated(WorkOrderNumber);
                    break;
                case "Vehicle":
                    result += AddNewVehiclePreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd, endCost.HoursWorked);
                    break;
                case "VehicleType":
                    result += AddNewVehiclePreValidated(WorkOrderNumber, endCost.ChargeDateTime, endCost.ChargeDateTimeEnd, startCost.ChargeDateTime, startCost.ChargeDateTimeEnd, endCost.HoursWorked);
                    break;
                case "UsageGroup":
                    result += RuleAddGroupUsages(!m_bUseAllRecords, WorkOrderNumber); //If AllRecords is TRUE, passed value must be FALSE - and vice versa!
                    break;
            }
            // On success, the charge date kept in state is cleared and a message naming the work
            // order number is shown.
            if (result.IsSuccess)
            {
                //Clear Charge Date
                this.ClearStateValue("DateChargeTo");
                string sMsgID = "AddResourceSuccess";
                // The message ID is passed by ref, so after this call sMsgID holds the localized
                // text with the work order number inserted, and that text is shown.
                result += LoadLocalString(ref sMsgID, sMsgID, new string[] { WorkOrderNumber.ToString() });
                result += OpenMessageBox(sMsgID);
            }
            return result;
        }

        private Result AddNewLaborPreValidated(int WorkOrderNumber, DateTime ChargeDate, DateTime ChargeDateEnd, System.DateTime ChargeTime, System.DateTime ChargeTimeEnd)
        {
            // The cost saved earlier in the "SV_CostComponent" state value is the template. If
            // that value is null or not an ILaborCost, nothing is added and Success is returned.
            Result result = Result.Success;
            // Pull Old Resource from state
            object oCost = this.GetStateValue("SV_CostComponent");

            if (oCost is ILaborCost)
            {
                ILaborCost Cost = (ILaborCost)oCost;
                // Employee, job class, hours, comments and task come from the stored cost. The
                // dates and times come from the caller, so the stored cost's own charge dates are
                // not used.
                result += AddNewLaborUsageAndRefresh(Cost.Employee.EmployeeID,
                                                     Cost.JobClassification.Code,
                                                     Cost.HoursWorked,
                                                     Cost.Comments,
                                                     Cost.Task.TaskDefinitionKey,
                                                     ChargeDate,
                                                     ChargeDateEnd,
                                                     ChargeTime,
                                                     ChargeTimeEnd,
                                                     WorkOrderNumber);

            }
            return result;
        }

        private Result AddNewContractorPreValidated(int WorkOrderNumber)
        {
            // The same state template is used for contracted services. If the stored value is not
            // an IContractorCost, nothing is added.
            Result result = Result.Success;
            // Pull Old Resource from state
            object oCost = this.GetStateValue("SV_CostComponent");

            if (oCost is IContractorCost)
            {
                IContractorCost Cost = (IContractorCost)oCost;
                // Contract, contractor, line item and rate keys, the line item's variable-rate
                // flag, usage, comments and task are copied from the stored cost to the chosen
                // work order.
                result += AddNewContractedServicesUsage(Cost.Contract.ContractKey,
                                                        Cost.ContractorContact.ContractorId,
                                                        Cost.ContractLineItem.ContractLineItemKey,
                                                        Cost.ContractRate.RateKey,
                                                        Cost.ContractLineItem.IsVariableRate,
                                                        Cost.Usage,
                                                        Cost.Comments,
                                                        Cost.Task.TaskDefinitionKey,
                                                        WorkOrderNumber);

            }
            return result;
        }

        private Result AddNewExtraItemPreValidated(int WorkOrderNumber)
        {
            // The same state template is used for extra items. Only the item code, quantity used,
            // comments and task carry over to the new usage.
            Result result = Result.Success;
            // Pull Old Resource from state
            object oCost = this.GetStateValue("SV_CostComponent");

            if (oCost is IExtraItemCost)
            {
                IExtraItemCost Cost = (IExtraItemCost)oCost;
                result += AddNewExtraItemUsage(Cost.ExtraItem.Code,
                                               Cost.QuantityUsed,
                                               Cost.Comments,
                                               Cost.Task.TaskDefinitionKey,
                                               WorkOrderNumber);
            }


            return result;
        }
    }
}
