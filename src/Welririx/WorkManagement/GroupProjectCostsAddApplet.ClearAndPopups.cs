/*
 * Backs the clear and popup events of a group project cost entry applet. OnClear reads the cost
 * type drop-down, clears the matching cost component and the shared "persist" and "persist2"
 * components, resets budget-number child applets and sets the charge date to today. The job class
 * and contractor popups open child applets, and their callbacks write the picked value back into
 * an edit box. Materials auto-record validates the issue transaction and, for serialized or
 * lot-tracked parts, opens a tracking popup whose callback builds the tracked-parts array before
 * RuleAddMaterialsUsageAutoRecord runs. The "rbIssue" radio value chooses the validation path and
 * is read again in that callback.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.Inventory;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// GroupProjectCostsAddApplet
    /// </summary>
    public partial class GroupProjectCostsAddApplet : VisualApplet
    {
        #region Events

        #region OnClear
        /// <summary>
        /// Clear fields when record set to zero
        /// </summary>
        /// <returns></returns>
        public Result OnClear()
        {
            // The result starts as Success and collects control-update results only in the three
            // asset-based cases; every other branch returns Success unchanged.
            Result result = Result.Success;
            // The selected cost type picks the switch branch below; a value that matches no case
            // leaves every component untouched.
            string costType = (string)GetControlValue("DropDownBoxCostType");

            // Every branch except Schedules clears both of these shared components, and Materials
            // clears only "persist". They are cast to IGroupProjectLaborCost whatever the cost
            // type is.
            IGroupProjectLaborCost persist = (IGroupProjectLaborCost)CompList.GetByID("persist");
            IGroupProjectLaborCost persist2 = (IGroupProjectLaborCost)CompList.GetByID("persist2");
            // Most branches follow the same order: clear the type's own cost component, clear the
            // shared components, reset budget numbers, then restamp the charge date. The date is
            // set after the clear so that Clear does not wipe it.
            switch (costType)
            {
                case "Labor":
                    // Labor and LaborJobClass both clear the same "GroupProjectLaborCost"
                    // component.
                    IGroupProjectLaborCost laborCost = (IGroupProjectLaborCost)CompList.GetByID("GroupProjectLaborCost");
                    laborCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    // ClearBudgetNumbers resets the budget child applets and also sets the source
                    // and destination budget keys on "persist" back to zero.
                    ClearBudgetNumbers();
                    // The charge date defaults to today after clearing, so a new entry starts
                    // dated today rather than blank.
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "ServiceContract":
                    // ServiceContract and Professional share the "GroupProjectContractorCost"
                    // component.
                    IGroupProjectContractorCost contractorCost = (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");
                    contractorCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "ExtraItem":
                    IGroupProjectExtraItemCost extraItemCost = 
                        (IGroupProjectExtraItemCost)CompList.GetByID("GroupProjectExtraItemCost");
                    extraItemCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "FleetEquipment":
                    // FleetEquipment and FleetEquipmentType share
                    // "GroupProjectFleetEquipmentCost". Only FleetEquipment also clears the asset
                    // control and zeroes the current-usage box.
                    IGroupProjectFleetEquipmentCost groupProjectFleetEquipmentCost = 
                        (IGroupProjectFleetEquipmentCost)CompList.GetByID("GroupProjectFleetEquipmentCost");
                    groupProjectFleetEquipmentCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    // The asset picker is cleared here so its selection does not remain beside the
                    // zeroed usage field.
                    ClearAssetControl();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    // The name is matched by substring because the control's full decorated name
                    // is not known here. The usage box is reset to 0 to match the cleared asset.
                    result += SetControlValueContaining("ebFEQCurrentUsage", 0);
                    break;

                case "FleetEquipmentType":
                    IGroupProjectFleetEquipmentCost groupProjectFleetEquipmentTypeCost = 
                        (IGroupProjectFleetEquipmentCost)CompList.GetByID("GroupProjectFleetEquipmentCost");
                    groupProjectFleetEquipmentTypeCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "LaborJobClass":
                    IGroupProjectLaborCost laborJobClassCost = 
                        (IGroupProjectLaborCost)CompList.GetByID("GroupProjectLaborCost");
                    laborJobClassCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "Materials":
                    // Materials uses the "MaterialsCost" component and clears "persist" but not
                    // "persist2".
                    IGroupProjectPartCost groupProjectPartCost = 
                        (IGroupProjectPartCost)CompList.GetByID("MaterialsCost");
                    groupProjectPartCost.Clear();
                    persist.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "PlantEquipment":
                    IGroupProjectPlantEquipmentCost groupProjectPlantEquipmentCost = 
                        (IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost");
                    groupProjectPlantEquipmentCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    // PlantEquipment mirrors FleetEquipment: it clears the asset control and
                    // zeroes "ebPEQCurrentUsage", while PlantEquipmentType does neither.
                    ClearAssetControl();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    result += SetControlValueContaining("ebPEQCurrentUsage", 0);
                    break;

                case "PlantEquipmentType":
                    IGroupProjectPlantEquipmentCost groupProjectPlantEquipmentTypeCost = 
                        (IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost");
                    groupProjectPlantEquipmentTypeCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "Professional":
                    IGroupProjectContractorCost groupProjectContractorCost = 
                        (IGroupProjectContractorCost)CompList.GetByID("GroupProjectContractorCost");
                    groupProjectContractorCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "Schedules":
                    // Schedules clears only "persist", blanks the usage box and leaves budget
                    // numbers and "persist2" as they are.
                    persist.Clear();
                    // Unlike the substring setters used elsewhere, this resolves the exact
                    // decorated control name.
                    SetControlValue(GetDecoratedName("ebUsage"), "");
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "Tool":
                    IGroupProjectToolCost groupProjectToolCost = 
                        (IGroupProjectToolCost)CompList.GetByID("GroupProjectToolCost");
                    groupProjectToolCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "UsageGroup":
                    // UsageGroup has no cost component of its own, so only the shared components
                    // and budget numbers are reset.
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;

                case "Vehicle":
                    IGroupProjectVehicleCost groupProjectVehicleCost =
                        (IGroupProjectVehicleCost)CompList.GetByID("GroupProjectVehicleCost");
                    groupProjectVehicleCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    // Vehicle resets its asset control and "ebVEHCurrentUsage" the same way
                    // FleetEquipment and PlantEquipment do; VehicleType does not.
                    ClearAssetControl();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    result += SetControlValueContaining("ebVEHCurrentUsage", 0);
                    break;
                case "VehicleType":
                    IGroupProjectVehicleCost groupProjectVehicleTypeCost =
                        (IGroupProjectVehicleCost)CompList.GetByID("GroupProjectVehicleCost");
                    groupProjectVehicleTypeCost.Clear();
                    persist.Clear();
                    persist2.Clear();
                    ClearBudgetNumbers();
                    persist.ChargeDateTime = ServerApplication.GetDateToday();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Resets every embedded budget-number control applet and zeroes both budget keys on
        /// "persist". It returns the result of the child calls.
        /// </summary>
        Result ClearBudgetNumbers()
        {
            Result result = Result.Success;
            VisualApplet Applet;
            IGroupProjectLaborCost persist = (IGroupProjectLaborCost)CompList.GetByID("persist");
            // ChildDelegates is refreshed before it is looped over, so the loop sees the current
            // set of child applets.
            ValidateChildApplets();
            foreach (VisualDelegate del in ChildDelegates)
            {
                // The match is by substring on the applet ID, so each child whose ID contains this
                // class name is cleared.
                if (del.AppletID.Contains("Welririx.Resources.BudgetNumberControlApplet"))
                {
                    // A fresh instance is built for each matching child from its ID and moniker,
                    // sharing the current page and context data, so the child's own
                    // "ClearBudgetNumber" command can run. Because this line assigns rather than
                    // adds, results from earlier children are replaced.
                    result = VisualApplet.GetAppletInstance(out Applet, new VisualContext(null, Page, null, del.AppletID, del.Moniker, VContext.Data));
                    if (result.IsSuccess)
                    {
                        // The command runs only when the instance was created; a failed creation
                        // is left in the result and the loop moves on.
                        result += Applet.Execute("ClearBudgetNumber");
                    }
                }
            }
            // Keys are zeroed after the child applets clear, whatever they returned, so the
            // persisted record never keeps a stale budget number.
            persist.DestinationBudgetKey.BudgetNumberKey = 0;
            persist.SourceBudgetKey.BudgetNumberKey = 0;
            return result;
        }

        /// <summary>
        /// To be called from Applet OnValidate event for Job Class field.
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Result OpenJobClassPopup(params object[] parameters)
        {
            // The result carries the popup call's outcome back to the validating applet.
            Result result = Result.Success;

            // The employee box is read by substring match and turned into a string; an empty box
            // yields length 0 and takes the general search path.
            string employeeNumber = GetControlValueContaining("editboxEmployee").ToString();

            // if there's an employee number entered in the labor text box, open the job class popup applet
            // (the applet shows job classes that only apply to that employee)
            // otherwise, open the all job class popup applet
            if (employeeNumber.Length > 0)
            {
                // The employee number is passed so the popup can filter. Its selected row comes
                // back through ReturnFromJobClassPopup.
                result += CallChildApplet("Welririx.Resources.JobClassForEmployeePopupApplet", new EventDelegate(ReturnFromJobClassPopup), employeeNumber);
            }
            else
            {
                // With no employee, the framework's standard popup search runs instead of the
                // employee-specific applet.
                result += SystemPopupSearch();
            }
            return result;
        }

        /// <summary>
        /// callback function from the job class popup applets, to set the job class field
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Result ReturnFromJobClassPopup(params object[] parameters)
        {
            Result result = Result.Success;
            // Any callback argument that is not a GridState is ignored, and Success is returned
            // with no change.
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
            {
                GridState gridState = (GridState)parameters[0];
                if (gridState.SelectedRows.Count > 0)
                {
                    // The job class code is taken from the first cell of the first selected row;
                    // other selected rows are ignored.
                    string JOB_CLASS_CODE = gridState.SelectedRows[0].Cells[0].Value.ToString();
                    result += SetControlValueContaining("editboxJobClassification", JOB_CLASS_CODE);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the contractor lookup seeded with the current contractor box value; the picked
        /// identity comes back through OnContractorPopupClosed.
        /// </summary>
        public Result OnContractorPopup()
        {
            Result result = Result.Success;
            string sourceID = GetControlValueContaining("ebContractor").ToString();
            // Assigning here replaces the initial Success with the popup call's own result.
            result = CallChildApplet("Welririx.Resources.ContractorLookupApplet", new EventDelegate(OnContractorPopupClosed), sourceID);
            return result;
        }

        public Result OnContractorPopupClosed(params object[] val)
        {
            Result result = Result.Success;
            // The lookup returns an integer identity key. Any other payload, such as a cancelled
            // popup, leaves the box unchanged.
            if (val != null && val.Length > 0 && val[0] is int)
            {
                int identityKey = Converter.CastToInt(val[0]);
                // A new ContactIdentity component is loaded by key to turn the returned identity
                // key into the contractor ID shown in the box.
                IContactIdentity identity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");
                identity.IdentityKey = identityKey;
                result += identity.LoadByKey();

                // The box is written only when the load succeeded and found a row; a missing
                // identity leaves the old text in place.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    result += SetControlValueContaining("ebContractor", identity.ContractorId);
                }
            }
            return result;
        }

        /// <summary>
        /// Grid-column variant of the contractor popup. It remembers which cell raised the event so
        /// the callback can write to that cell.
        /// </summary>
        public Result OnGridColumnContractorPopup()
        {
            Result result = Result.Success;
            string sourceID = VContext.SourceID;
            // The source control ID is saved in state because the callback runs in a later request
            // and cannot read VContext.SourceID from this one.
            SaveStateValue("SV_SourceId", sourceID);
            // Unlike the edit-box variant, the lookup is opened with an empty seed value.
            result = CallChildApplet("Welririx.Resources.ContractorLookupApplet", new EventDelegate(OnGridColumnContractorPopupClosed), "");
            return result;
        }

        public Result OnGridColumnContractorPopupClosed(params object[] val)
        {
            Result result = Result.Success;
            if (val != null && val.Length > 0 && val[0] is int)
            {
                int identityKey = Converter.CastToInt(val[0]);
                IContactIdentity identity = (IContactIdentity)NewComponent("Welririx.Resources.ContactIdentity");
                identity.IdentityKey = identityKey;
                result += identity.LoadByKey();

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // The saved source ID is used as the control name to write to. It pairs with
                    // the value saved in OnGridColumnContractorPopup, so that method must run
                    // first.
                    object decoratedName = GetStateValue("SV_SourceId");
                    result += SetControlValueContaining((string)decoratedName, identity.ContractorId);
                }
            }
            return result;
        }

        /// <summary>
        /// Validates the on-screen issue transaction before a materials usage record is added
        /// automatically. For serialized or lot-tracked parts it opens a tracking popup; otherwise
        /// it calls RuleAddMaterialsUsageAutoRecord at once.
        /// </summary>
        public Result PreAddMaterialsUsageAutoRecord()
        {
            Result result = Result.Success;
            // IsValid is kept apart from result so that every check runs and posts its own
            // validation message, instead of stopping at the first not-found.
            bool IsValid = true;

            // "IssueTransaction" holds the values typed on screen. The newly created component is
            // only a scratch copy, loaded from the database to check those values.
            IIssueTransaction issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");
            IIssueTransaction newIssueTransaction = (IIssueTransaction)NewComponent("Welririx.Inventory.IssueTransaction");


            // If either component is missing, nothing runs and Success is returned.
            if (issueTransaction != null && newIssueTransaction != null)
            {
                // The radio value is compared case-insensitively. "TRUE" takes the stock-location
                // path, "FALSE" takes the part-only path, and any other value does nothing.
                string autoGenerateCheck = GetControlValueContaining("rbIssue").ToString();
                if (autoGenerateCheck.ToUpper() == "TRUE")
                {
                    // validate StockArea
                    newIssueTransaction.StockArea.StockArea = issueTransaction.StockArea.StockArea;
                    // Only non-deleted stock areas are matched.
                    newIssueTransaction.StockArea.IsDeleted = 0;

                    // This assignment starts the result over; later steps add to it with +=.
                    result = newIssueTransaction.StockArea.Load();
                    if (result.IsNoDataFound)
                    {
                        IsValid = false;
                        SetValidationMessage(GetDecoratedName("ebStockArea"), LoadLocalString("InvalidStockArea"));
                    }
                    else
                    {
                        // A stock area that exists but that the user may not access fails with a
                        // separate message.
                        if (!newIssueTransaction.StockArea.HasStockAreaAccess())
                        {
                            IsValid = false;
                            SetValidationMessage(GetDecoratedName("ebStockArea"), LoadLocalString("NoStockAreaAccess"));
                        }
                    }

                    // validate StockLocation
                    newIssueTransaction.StockInformation.StockArea = newIssueTransaction.StockArea;
                    // The location is looked up within the stock area just loaded, so the same
                    // name in another area does not match.
                    newIssueTransaction.StockInformation.StockLocation.LocationName = issueTransaction.StockInformation.StockLocation.LocationName;
                    newIssueTransaction.StockInformation.StockLocation.IsDeleted = 0;
                    newIssueTransaction.StockInformation.StockLocation.StockArea = newIssueTransaction.StockArea;

                    result += newIssueTransaction.StockInformation.StockLocation.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        IsValid = false;
                        SetValidationMessage(GetDecoratedName("ebLocationName"), LoadLocalString("InvalidLocation"));
                    }
                    // validate PartNumber
                    newIssueTransaction.StockInformation.Part.IsDeleted = 0;
                    // The part number comes from the screen transaction's Part, not its
                    // StockInformation.
                    newIssueTransaction.StockInformation.Part.PartNumber = issueTransaction.Part.PartNumber;

                    result += newIssueTransaction.StockInformation.Part.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        IsValid = false;
                        SetValidationMessage(GetDecoratedName("ebPartNumber"), LoadLocalString("InvalidPart"));
                    }

                    newIssueTransaction.Part.IsDeleted = 0;
                    newIssueTransaction.Part.PartNumber = issueTransaction.Part.PartNumber;

                    // The same part is loaded into the transaction's own Part as well. No message
                    // is posted here, because the check just above already covers a missing part.
                    result += newIssueTransaction.Part.LoadByID();

                    newIssueTransaction.StockInformation.IsDeleted = 0;
                    // This loads the stock record for the chosen area, location and part, which
                    // were set on StockInformation above. A not-found here means the part is not
                    // stocked at that location.
                    result += newIssueTransaction.StockInformation.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        IsValid = false;
                        SetValidationMessage(GetDecoratedName("ebPartNumber"), LoadLocalString("InvalidPartLocation"));
                    }

                    // try to do the validation
                    if (result.IsSuccess)
                    {
                        // A popup or the rule runs only when the loads succeeded and no validation
                        // message was posted.
                        if (IsValid)
                        {
                            bool bIsSerialized = newIssueTransaction.StockInformation.Part.IsSerialized;
                            bool bIsLotTracked = newIssueTransaction.StockInformation.Part.IsTrackedByLotNumber;

                            // The tracking flags pick one of three popups, each opened with the
                            // StockInformationKey so it can list the tracked units at that
                            // location. All three return to ReturnFromPreAddMatUsageAutoRecord.
                            if (bIsSerialized && !bIsLotTracked)
                            {
                                result += CallChildApplet("Welririx.Inventory.Transactions.SerializedPartPopupApplet", 
                                    new EventDelegate(ReturnFromPreAddMatUsageAutoRecord), 
                                    newIssueTransaction.StockInformation.StockInformationKey);
                            }
                            else if (!bIsSerialized && bIsLotTracked == true)
                            {
                                result += CallChildApplet("Welririx.Inventory.Transactions.LotTrackedPartPopupApplet", 
                                    new EventDelegate(ReturnFromPreAddMatUsageAutoRecord), 
                                    newIssueTransaction.StockInformation.StockInformationKey);
                            }
                            else if (bIsSerialized && bIsLotTracked == true)
                            {
                                result += CallChildApplet("Welririx.Inventory.Transactions.SerializedLotTrackedPopupApplet", 
                                    new EventDelegate(ReturnFromPreAddMatUsageAutoRecord), 
                                    newIssueTransaction.StockInformation.StockInformationKey);
                            }
                            else
                            {
                                // A part that is neither serialized nor lot-tracked needs no
                                // popup, and the rule's result replaces the accumulated one.
                                result = RuleAddMaterialsUsageAutoRecord();
                            }
                        }
                    }
                }
                else if (autoGenerateCheck.ToUpper() == "FALSE")
                {
                    // validate StockArea
                    newIssueTransaction.StockArea.StockArea = issueTransaction.StockArea.StockArea;
                    newIssueTransaction.StockArea.IsDeleted = 0;

                    // As in the other branch, this assignment restarts the result before the part
                    // load adds to it.
                    result = newIssueTransaction.StockArea.Load();
                    if (result.IsNoDataFound)
                    {
                        IsValid = false;
                        SetValidationMessage(GetDecoratedName("ebStockArea"), LoadLocalString("InvalidStockArea"));
                    }
                    else
                    {
                        if (!newIssueTransaction.StockArea.HasStockAreaAccess())
                        {
                            IsValid = false;
                            SetValidationMessage(GetDecoratedName("ebStockArea"), LoadLocalString("NoStockAreaAccess"));
                        }
                    }

                    newIssueTransaction.Part.PartNumber = issueTransaction.Part.PartNumber;
                    newIssueTransaction.Part.IsDeleted = 0;
                    result += newIssueTransaction.Part.LoadByID();
                    if (result.IsNoDataFound)
                    {
                        IsValid = false;
                        SetValidationMessage(GetDecoratedName("ebPartNumber"), LoadLocalString("InvalidPart"));
                    }

                    if (result.IsSuccess)
                    {
                        if (IsValid)
                        {
                            // check if the part is serailized/tracked..., if yes, pop up the serailized/tracked applet
                            bool bIsSerialized = newIssueTransaction.Part.IsSerialized;
                            bool bIsLotTracked = newIssueTransaction.Part.IsTrackedByLotNumber;

                            if (bIsSerialized || bIsLotTracked)
                            {
                                // The quantity from the screen tells the entry applet how many
                                // serial or lot entries to collect.
                                double dQuantity = issueTransaction.Quantity;
                                if (bIsSerialized && !bIsLotTracked)
                                {
                                    // serialized part
                                    result += CallChildApplet("Welririx.Inventory.Transactions.SerializedPartApplet", 
                                        new EventDelegate(ReturnFromPreAddMatUsageAutoRecord), 
                                        dQuantity, newIssueTransaction.Part.PartKey);
                                }
                                else if (!bIsSerialized && bIsLotTracked == true)
                                {
                                    // lot tracked part
                                    result += CallChildApplet("Welririx.Inventory.Transactions.LotTrackedPartApplet", 
                                        new EventDelegate(ReturnFromPreAddMatUsageAutoRecord), 
                                        dQuantity, newIssueTransaction.Part.PartKey);
                                }
                                else if (bIsSerialized == true)
                                {
                                    // Reached only when both flags are true, because the two
                                    // single-flag cases are handled above.
                                    if (bIsLotTracked == true)
                                    {
                                        // serialized AND lot tracked part
                                        result += CallChildApplet("Welririx.Inventory.Transactions.SerializedLotTrackedPartApplet", 
                                            new EventDelegate(ReturnFromPreAddMatUsageAutoRecord),
                                            dQuantity, newIssueTransaction.Part.PartKey);
                                    }
                                }
                            }
                            else
                            {
                                // An untracked part goes straight to the rule, and the rule's
                                // result is returned.
                                result = RuleAddMaterialsUsageAutoRecord();
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Callback for every tracking popup. It reads "rbIssue" again to know which payload to
        /// expect, so the radio must not change while the popup is open.
        /// </summary>
        public Result ReturnFromPreAddMatUsageAutoRecord(params object[] info)
        {
            Result result = Result.Success;
            string autoGenerateCheck = GetControlValueContaining("rbIssue").ToString();
            if (autoGenerateCheck.ToUpper() == "TRUE")
            {
                // On the "TRUE" path the popup returns a GridState of the tracked units the user
                // picked.
                if (info != null && info.Length > 0 && info[0] is GridState)
                {
                    GridState gs = (GridState)info[0];
                    if (gs != null && gs.SelectedRows.Count > 0)
                    {
                        IIssueTransaction issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");
                        if (issueTransaction != null)
                        {
                            object[,] TrackedParts = null;
                            bool bIsSerialized;
                            bool bIsLotTracked;

                            // The part's flags are reloaded from the part catalog because the
                            // scratch transaction from the earlier method is not kept between
                            // requests.
                            result = LoadTrackedInfo(issueTransaction.Part.PartNumber, out bIsSerialized, out bIsLotTracked);
                            // The array layout depends on the flags. If the part is neither
                            // serialized nor lot-tracked, GetTrackedInfo returns null and the rule
                            // is not called.
                            TrackedParts = GetTrackedInfo(gs, bIsSerialized, bIsLotTracked);

                            if (result.IsSuccess && TrackedParts != null)
                            {
                                // pass in the tracked value and call the RuleAddMaterialsUsage....
                                issueTransaction.TrackedParts = TrackedParts;
                                // Tracked parts are attached to the screen transaction before the
                                // rule runs, so the record it adds carries the serial or lot
                                // details.
                                result = RuleAddMaterialsUsageAutoRecord();
                            }
                        }
                    }
                }
            }
            else if (autoGenerateCheck.ToUpper() == "FALSE")
            {
                // On the "FALSE" path the entry applet returns a string key to the tracked-parts
                // array it stored in the database session store.
                if (info != null && info.Length > 0 && info[0] is string)
                {
                    string sessionKey = (string)info[0];
                    // The stored array is fetched for the current session and user; a missing
                    // value skips the rule altogether.
                    object infoTrackedParts = SessionUtils.GetDatabaseSessionValue(VContext.Session, CurrentUser, sessionKey);
                    IIssueTransaction issueTransaction = (IIssueTransaction)CompList.GetByID("IssueTransaction");
                    if (infoTrackedParts != null && issueTransaction != null)
                    {
                        object[,] TrackedParts = (object[,])infoTrackedParts;
                        if (TrackedParts != null)
                        {
                            // OverrideSerial is set together with TrackedParts when the array
                            // comes from the entry applets.
                            issueTransaction.OverrideSerial = true;
                            issueTransaction.TrackedParts = TrackedParts;
                        }
                        // The result is still Success at this point, so the rule always runs once
                        // the session value and the transaction are both present.
                        if (result.IsSuccess)
                        {
                            // pass in the tracked value and call the RuleAddMaterialsUsage....
                            result = RuleAddMaterialsUsageAutoRecord();
                        }
                    }
                }

            }
            return result;
        }

        /// <summary>
        /// Converts the rows picked in a tracking popup into a two-dimensional array, one row for
        /// each picked unit, with columns set by the part's tracking. A part that is neither
        /// serialized nor lot-tracked, or a grid with no selected rows, gives null.
        /// </summary>
        private object[,] GetTrackedInfo(GridState gs, bool bIsSerialized, bool bIsLotTracked)
        {
            object[,] TrackedParts = null;
            int index = 0;
            // Serialized only: columns are [serial, expiry] from cells 1 and 2. For example, three
            // picked rows give a 3x2 array.
            if (bIsSerialized && !bIsLotTracked)
            {
                foreach (GridState.GridRow gr in gs.SelectedRows)
                {
                    // The array is sized from the selected-row count on the first pass, so a grid
                    // with no selected rows leaves it null.
                    if (TrackedParts == null)
                    {
                        // first time, initialize the arrary..
                        TrackedParts = new object[gs.SelectedRows.Count, 2];
                    }
                    // Serial Number
                    string sSerialNumber = Converter.CastToString(gr.Cells[1].Value);
                    TrackedParts[index, 0] = sSerialNumber;

                    // Expiry Date - optional
                    object expDate = gr.Cells[2].Value;
                    // An empty or null expiry cell leaves that array slot null rather than trying
                    // to parse a date.
                    if (expDate != null && expDate.ToString() != "")
                    {
                        TrackedParts[index, 1] = Convert.ToDateTime(expDate);
                    }
                    index++;
                }
            }
            else if (!bIsSerialized && bIsLotTracked == true)
            {
                // Lot-tracked only: columns are [lot, quantity, expiry], read from cells 1, 3 and
                // 4; cell 2 is skipped.
                foreach (GridState.GridRow gr in gs.SelectedRows)
                {
                    if (TrackedParts == null)
                    {
                        // first time, initialize the arrary..
                        TrackedParts = new object[gs.SelectedRows.Count, 3];
                    }
                    // Lot Number
                    string sLotNumber = Converter.CastToString(gr.Cells[1].Value);
                    // Quantity
                    double sQuantity = Converter.CastToDouble(gr.Cells[3].Value);

                    TrackedParts[index, 0] = sLotNumber;
                    TrackedParts[index, 1] = sQuantity;

                    // Expiry Date - optional
                    object expDate = gr.Cells[4].Value;
                    if (expDate != null && expDate.ToString() != "")
                    {
                        TrackedParts[index, 2] = Convert.ToDateTime(expDate);
                    }
                    index++;
                }
            }
            else if (bIsSerialized == true)
            {
                // Serialized and lot-tracked: columns are [serial, lot, expiry], read from cells
                // 1, 2 and 3.
                if (bIsLotTracked == true)
                {
                    foreach (GridState.GridRow gr in gs.SelectedRows)
                    {
                        if (TrackedParts == null)
                        {
                            // first time, initialize the arrary..
                            TrackedParts = new object[gs.SelectedRows.Count, 3];
                        }
                        // Serial Number, Lot Number
                        string SerialNumber = Converter.CastToString(gr.Cells[1].Value);
                        string LotNumber = Converter.CastToString(gr.Cells[2].Value);

                        TrackedParts[index, 0] = SerialNumber;
                        TrackedParts[index, 1] = LotNumber;

                        // Expiry Date - optional
                        object expDate = gr.Cells[3].Value;
                        if (expDate != null && expDate.ToString() != "")
                        {
                            TrackedParts[index, 2] = Convert.ToDateTime(expDate);
                        }
                        index++;
                    }
                }
            }
            return TrackedParts;
        }

        /// <summary>
        /// Looks up the part's tracking flags in the catalog by part number. Both flags stay false
        /// when the load fails or finds no row, so the caller sees the part as untracked.
        /// </summary>
        protected Result LoadTrackedInfo(string sPartNumber, out bool bIsSerialized, out bool bIsLotTracked)
        {
            Result result = Result.Success;

            bIsSerialized = false;
            bIsLotTracked = false;

            IPartCatalog PartCatalog = (IPartCatalog)NewComponent("Welririx.Inventory.PartCatalog");
            PartCatalog.PartNumber = sPartNumber;
            PartCatalog.IsDeleted = 0;
            // Only a non-deleted catalog entry is matched, because IsDeleted was set to 0 before
            // the load.
            result = PartCatalog.LoadByID();
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                bIsSerialized = PartCatalog.IsSerialized;
                bIsLotTracked = PartCatalog.IsTrackedByLotNumber;
            }

            return result;
        }

        /// <summary>
        /// Refreshes the fleet equipment current-usage box after the asset is chosen, either from a
        /// popup search or by typing an ID.
        /// </summary>
        public Result OnFEQChange(params object[] parameters)
        {
            Result result = Result.Success;
            IFleetEquipment FleetEquipment = (IFleetEquipment)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");

            // query will be triggered by popup search
            if (parameters != null && parameters.Length > 0 && parameters[0] is GridState)
            {
                // The popup's selected key is taken as the asset key and loaded directly by key.
                GridState gs = (GridState)parameters[0];
                FleetEquipment.AssetKey = Converter.CastToInt(gs.SelectedKey);
                result += FleetEquipment.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // The box is updated only when the asset is found; otherwise it keeps its
                    // previous value.
                    result += SetControlValueContaining("ebFEQCurrentUsage", FleetEquipment.TotalUsage);
                }
            }
            // else, query will be triggered by return tab event
            else
            {
                // When the event comes from typing, the ID is read from the asset control's search
                // edit box.
                string vehicleAssetID = GetControlValueContaining("AssetControl_FEQ_SearchEdit_ebID").ToString();
                double totalUsage = 0.0;
                // An empty ID skips the lookup and writes 0.0, which clears the usage shown.
                if (vehicleAssetID.Length > 0)
                {
                    FleetEquipment.ID = vehicleAssetID;
                    result += FleetEquipment.LoadByID();
                    // TotalUsage is read even if the lookup found nothing, so the value written is
                    // whatever the component holds after the failed load.
                    totalUsage = FleetEquipment.TotalUsage;
                }
                result += SetControlValueContaining("ebFEQCurrentUsage", totalUsage);
            }
            return result;
        }

        #endregion // OnClear

        #endregion Events
    }
}
