/*
 * Drives the add-cost screen of a group project by answering UI events and popup callbacks.
 * Choosing a cost type swaps the detail user control and enables the Add and AddAll buttons
 * according to the user's permissions. The asset lookups for vehicles, plant equipment and fleet
 * equipment open a child lookup applet filtered by the typed asset ID. When the lookup closes, the
 * chosen asset's ID, key, type and rate are copied into the usage grid that is being edited. An
 * edited vehicle cost row is written back to its stored cost inside a transaction. State is shared
 * through components fetched from CompList by ID and through
 * m_bSetVehicleFieldsAfterAssetInlinePopup. The inline vehicle popup sets that flag, and
 * RuleUpdateVehicleGrid reads it and then clears it.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Components;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.Resources.Conversions;
using Welririx.AssetManagement.Fleet;
using Welririx.UI.Web.Applets.SecurityElements;
using Welririx.AssetManagement;
using System.Web.UI;
using Welririx.UI.Web.Controls.Layout;
using Welririx.UI.Web.Applets.MergedObjects;
using Welririx.Core.CommonIDs;
using Welririx.Security.Data;
using Welririx.Core.Data.DbOperativeObjects;
using Welririx.AssetManagement.Plant;

namespace Welririx.WorkManagement
{
    public partial class GroupProjectCostsAddApplet : VisualApplet
    {
        /// <summary>
        /// Callback of the budget number popup. Only the first selected row is used. Its second
        /// cell is copied into the control whose ID was saved in page state under
        /// "BudgetControlID". With no GridState argument, or with nothing selected, nothing changes
        /// and Success is returned.
        /// </summary>
        public Result OnBudgetNumberPopupAppletClosed(params object[] keys)
        {
            Result result = Result.Success;

            if (((keys.Length > 0) && (keys[0] is GridState)))
            {
                GridState gridStateBudget = keys[0] as GridState;

                if (gridStateBudget.SelectedRows.Count > 0)
                {
                    // Cells[1] is picked by position, so the popup grid's column order decides
                    // which value is copied.
                    result = SetControlValue(GetStateValue("BudgetControlID") as string, gridStateBudget.SelectedRows[0].Cells[1].Value);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Runs when the cost type dropdown changes. Rate and HoursWorked on the shared "persist"
        /// labor component are zeroed before the view swap, so the detail page that loads next
        /// starts from 0 rather than from the previous type's figures. The "persist" component must
        /// be registered and must implement IGroupProjectLaborCost, because the cast result is used
        /// without a null check.
        /// </summary>
        public Result RuleDropdownSelect(params object[] keys)
        {
            Result result = Result.Success;

            IGroupProjectLaborCost persist = CompList.GetByID("persist") as IGroupProjectLaborCost;
            persist.Rate = 0;
            persist.HoursWorked = 0;

            object objTempValue = GetControlValue("DropDownBoxCostType"); 
            result = SwapDetailsPage(objTempValue);

            return (result);
        }

        /// <summary>
        /// Maps the cost type string to a detail user control in UserControlContainer1. It also
        /// sets bContinue, which enables Add, and bShowSelectAll, which shows AddAll. Both button
        /// commands are sent after the switch for every input. For example, "Schedules" with its
        /// permission shows AddAll and enables Add. "Tool" without its permission hides AddAll and
        /// disables Add. Null or an unlisted string matches no case, so no view is swapped, AddAll
        /// is hidden and Add is disabled. A non-string value makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private Result SwapDetailsPage(object objTempValue)
        {
            Result result = Result.Success;

            bool bShowSelectAll = false;
            bool bContinue = false;
            // The contractor cost component may not be registered, so it is null-checked before
            // each Clear below.
            IGroupProjectContractorCost tvanGroupProjectContractorCosts = CompList.GetByID("GroupProjectContractorCost") as IGroupProjectContractorCost;

            switch ((string)objTempValue)
            {
                case "ServiceContract":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewContractedServices.ascx"));
                    // For service contracts, any contractor costs already gathered are cleared
                    // after the permission check, so the list starts empty for this type.
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllContractedServicesAdd);
                    if (tvanGroupProjectContractorCosts != null)
                    {
                        tvanGroupProjectContractorCosts.Clear();
                    }
                    break;
                // No permission is checked here, so bContinue keeps false and Add is disabled for
                // direct delivery.
                case "DirectDelivery":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewDirectDelivery.ascx"));
                    break;
                case "Labor":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewLabor.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectLaborEntryAdd);
                    break;
                case "ExtraItem":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewExtraItem.ascx"));
                    // The three extra-item edit boxes are blanked, and their results are added
                    // into result with +=, so a failure in any one shows in the returned Result.
                    result += this.SetControlValueContaining("editBoxExtraItem", "");
                    result += this.SetControlValueContaining("editBoxQuantityUsed", "");
                    result += this.SetControlValueContaining("editBoxComments", "");
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllExtraItemsAdd);
                    break;
                case "FleetEquipment":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewFleetEquipment.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllFleetEQPieceAdd);
                    break;
                case "FleetEquipmentType":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewFleetEquipmentType.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllFleetEQTypeAdd);
                    break;
                case "LaborJobClass":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewJobClass.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllLaborClassAdd);
                    break;
                case "Materials":
                    // Materials picks its own view through SwapCorrectCostNewMaterialsPage. Its
                    // Result replaces the running result instead of being added to it.
                    result = SwapCorrectCostNewMaterialsPage();
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllMaterialsAdd);
                    break;
                case "PlantEquipment":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewPlantEquipment.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllPlantEqPieceAdd);
                    break;
                case "PlantEquipmentType":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewPlantEquipmentType.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllPlantEQTypeAdd);
                    break;
                case "Professional":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewProfessional.ascx"));
                    if (tvanGroupProjectContractorCosts != null)
                    {
                        tvanGroupProjectContractorCosts.Clear();
                    }
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllProfessionalsAdd);
                    break;
                case "Schedules":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewSchedules.ascx"));
                    // The schedule list is loaded after the view swap. AddAll is shown only if the
                    // user also holds the schedules add permission.
                    result = RuleSelectSchedules();
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllSchedulesAdd);
                    if (bContinue == true)
                    {
                        bShowSelectAll = true;
                    }
                    break;
                case "Tool":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewTool.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllToolsAdd);
                    break;
                case "UsageGroup":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewUsageGroups.ascx"));
                    // Same pattern as Schedules: the usage groups are loaded, and AddAll is
                    // offered only with the usage group add permission.
                    result = RuleSelectUsageGroup();
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllUsageGroupAdd);
                    if (bContinue == true)
                    {
                        bShowSelectAll = true;
                    }
                    break;
                case "Vehicle":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewVehicle.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllVehicleAdd);
                    break;
                case "VehicleType":
                    SwapView("UserControlContainer1", (PagePath + "/GroupProject/GroupProjectCostNewVehicleType.ascx"));
                    bContinue = CurrentUser.HasAccess((int)SecurityElement.WorkGroupProjectAllVehicleTypeAdd);
                    break;
            }

            // These two commands run for every branch, so the button states always match the type
            // selected last.
            result += (Page.AddCommand(new CmdSetInternalButtonVisible("AddAllButton", bShowSelectAll)));
            result += (Page.AddCommand(new CmdSetInternalButtonDisabled("AddButton", !bContinue)));

            return (result);
        }
        
        #region VEHICLE

        /// <summary>
        /// Opens the asset lookup applet for vehicles from an inline grid field. The field that
        /// raised the event (VContext.SourceID) supplies the asset ID. When the field is non-empty,
        /// an "Asset.ID equals value" condition narrows the lookup. When it is empty, no ID
        /// condition is added. The arguments are, in order: the filter, the asset group, the lookup
        /// control path and the caption. OnAssocInlinePopupCloseVeh receives the selection.
        /// </summary>
        public Result EventAssetInlinePopupVeh()
        {
            DBOperativeCollection filter = new DBOperativeCollection();
            // The control value is cast directly, so the source control must hold a string or
            // null.
            string unitID = (string)GetControlValue(VContext.SourceID);
            if (unitID != null && unitID.Length > 0)
            {
                filter.Add(new IDOperativeByCommonID(
                    "AssetManagement",
                    "Asset.ID",
                    ComparisonOperator.Equal,
                    unitID));
            }
            return CallChildApplet(
                "Welririx.AssetManagement.AssetControlLookupApplet",
                new EventDelegate(OnAssocInlinePopupCloseVeh),
                new object[] {
                    filter,
                    (int) AssetGroup.Vehicle,
                    PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx",
                    "Vehicle"});
        }
        
        /// <summary>
        /// Callback of the inline vehicle lookup. The result starts as NoDataFound, so a missing or
        /// non-grid argument returns NoDataFound. If the type usage grid can be found by name it is
        /// used; otherwise the plain usage grid is used. Only one grid is ever updated.
        /// </summary>
        public Result OnAssocInlinePopupCloseVeh(params object[] info)
        {
            Result result = Result.NoDataFound;
            if ((info != null) && (info.Length > 0))
            {
                if (info[0] is GridState)
                {
                    GridState stateOne = info[0] as GridState;
                    
                    string compKeyGridAdd = GetDecoratedName("gridVehicleTypeUsage");
                    string compKeyGridView = GetDecoratedName("gridVehicleUsage");
                    
                    if (compKeyGridAdd != null)
                    {
                        result = SetVehicleFieldsAfterAssetInlinePopup(stateOne, VContext.SourceID, compKeyGridAdd);
                    }
                    else if (compKeyGridView != null)
                    {
                        result = SetVehicleFieldsAfterAssetInlinePopup(stateOne, VContext.SourceID, compKeyGridView);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies a chosen vehicle into the grid row being edited. Asset.ID goes into the gcVehicle
        /// cell, and the selected key goes into gcCompKey. The shared GroupProjectVehicleCost
        /// component is loaded by that key. Type and rate are written to controls whose IDs come
        /// from the source ID with "gcVehicle" replaced; for example, "g_gcVehicle" becomes
        /// "g_gcVehicleType" and "g_gcRate". If the source ID lacks "gcVehicle", Replace returns it
        /// unchanged. Nothing happens when SelectedKey is null.
        /// </summary>
        private Result SetVehicleFieldsAfterAssetInlinePopup(GridState state, string unitIDFieldName, string compkeyGridName)
        {
            Result result = Result.NoDataFound;
            if (state.SelectedKey != null)
            {
                GridState gridstateCrew = (GridState)GetControlValue(compkeyGridName);
                if (gridstateCrew != null)
                {
                    // This lookup only checks that a gcVehicle column exists before its cell is
                    // written.
                    GridColumn gcCompKey = (GridColumn)gridstateCrew.Columns["gcVehicle"];
                    if (gcCompKey != null)
                    {
                        // "_EDITOR_RECORD_" addresses the row currently open for editing, not a
                        // saved row.
                        gridstateCrew.SetCellValue("_EDITOR_RECORD_", gridstateCrew.Columns["gcVehicle"],
                            Converter.CastToString(state.SelectedRows[0].Cells["Asset.ID"].Value));
                    }

                }
                if (compkeyGridName != null)
                {
                    if (gridstateCrew != null)
                    {
                        GridColumn gcCompKey = (GridColumn)gridstateCrew.Columns["gcCompKey"];
                        if (gcCompKey != null)
                        {
                            IGroupProjectVehicleCost gpVehicleCost = (IGroupProjectVehicleCost)CompList.GetByID("GroupProjectVehicleCost");
                            // Setting AssetKey and then calling LoadByKey fills Vehicle, including
                            // UnitType and Detail, which are read below.
                            gpVehicleCost.Vehicle.AssetKey = Converter.CastToInt(state.SelectedKey);
                            gpVehicleCost.Vehicle.LoadByKey();

                            gridstateCrew.SetCellValue("_EDITOR_RECORD_", gridstateCrew.Columns["gcCompKey"],
                            Converter.CastToInt(state.SelectedKey));

                            result = SetControlValue(unitIDFieldName.Replace("gcVehicle", "gcVehicleType"),
                                Converter.CastToString(gpVehicleCost.Vehicle.UnitType));

                            IVehicleType vehicleType = (IVehicleType)NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
                            vehicleType.Code = gpVehicleCost.Vehicle.UnitType;
                            result += vehicleType.LoadByID();
                            // The rate is taken from the vehicle type record when its code loads
                            // with data. Otherwise it falls back to the rate on the vehicle
                            // detail's own UnitType. Because result is combined with +=, a failed
                            // type write also leads to the fallback.
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                result = SetControlValue(unitIDFieldName.Replace("gcVehicle", "gcRate"),
                                    Converter.CastToDouble(vehicleType.Rate));
                            }
                            else
                            {
                                result = SetControlValue(unitIDFieldName.Replace("gcVehicle", "gcRate"),
                                    Converter.CastToDouble(((IVehicle)gpVehicleCost.Vehicle.Detail).UnitType.Rate));
                            }
                        }
                    }
                }
                // Set whenever a key was selected. It tells RuleUpdateVehicleGrid to keep the rate
                // now in the grid's gcRate cell instead of looking it up again.
                m_bSetVehicleFieldsAfterAssetInlinePopup = true;
            }
            return result;
        }
        #endregion

        #region PLANT EQUIPMENT

        /// <summary>
        /// Plant equipment version of the inline lookup. It builds the same optional Asset.ID
        /// filter, restricts the lookup to the PlantEquipment group and returns to
        /// OnAssocInlinePopupClosePlantEQ.
        /// </summary>
        public Result EventAssetInlinePopupPlantEQ()
        {
            DBOperativeCollection filter = new DBOperativeCollection();
            string unitID = (string)GetControlValue(VContext.SourceID);
            if (unitID != null && unitID.Length > 0)
            {
                filter.Add(new IDOperativeByCommonID(
                    "AssetManagement",
                    "Asset.ID",
                    ComparisonOperator.Equal,
                    unitID));
            }
            return CallChildApplet(
                "Welririx.AssetManagement.AssetControlLookupApplet",
                new EventDelegate(OnAssocInlinePopupClosePlantEQ),
                new object[] {
                    filter,
               (int) AssetGroup.PlantEquipment,
                    PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx",
                    "Plant Equipment"});
        }

        /// <summary>
        /// Callback of the inline plant lookup. Unlike the vehicle callback, it starts from
        /// Success, so a missing argument reports success. As with vehicles, the type usage grid is
        /// preferred over the plain usage grid.
        /// </summary>
        public Result OnAssocInlinePopupClosePlantEQ(params object[] info)
        {
            Result result = Result.Success;
            if ((info != null) && (info.Length > 0))
            {
                if (info[0] is GridState)
                {
                    GridState stateOne = info[0] as GridState;
                    
                    string compKeyGridAdd = GetDecoratedName("gridPlantEqTypeUsage");
                    string compKeyGridView = GetDecoratedName("gridPlantEqUsage");
                    
                    if (compKeyGridAdd != null)
                    {
                        result = SetPlantFieldsAfterAssetInlinePopup(stateOne, VContext.SourceID, compKeyGridAdd);
                    }
                    else if (compKeyGridView != null)
                    {
                        result = SetPlantFieldsAfterAssetInlinePopup(stateOne, VContext.SourceID, compKeyGridView);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies a chosen plant asset into the edited row. Asset.ID is written straight to the
        /// source control, and that write's Result decides whether focus returns to it. The cost
        /// component is loaded by the selected key, and the key goes into gcCompKey. Type and rate
        /// go to sibling controls named by replacing "gcEquipment"; for example, "g_gcEquipment"
        /// becomes "g_gcEquipmentType" and "g_gcRate". Those two writes do not change the returned
        /// Result. Unlike the vehicle version, no flag is set.
        /// </summary>
        private Result SetPlantFieldsAfterAssetInlinePopup(GridState state, string unitIDFieldName, string compkeyGridName)
        {
            Result result = Result.NoDataFound;
            if (state.SelectedKey != null)
            {
                result = SetControlValue(unitIDFieldName,
                    Converter.CastToString(state.SelectedRows[0].Cells["Asset.ID"].Value));

                if (compkeyGridName != null)
                {
                    GridState gridstateCrew = (GridState)GetControlValue(compkeyGridName);
                    if (gridstateCrew != null)
                    {
                        GridColumn gcCompKey = (GridColumn)gridstateCrew.Columns["gcCompKey"];
                        if (gcCompKey != null)
                        {
                            IGroupProjectPlantEquipmentCost gpPlantEquipmentCost = (IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost");
                            gpPlantEquipmentCost.EquipmentUnit.AssetKey = Converter.CastToInt(state.SelectedKey);
                            gpPlantEquipmentCost.EquipmentUnit.LoadByKey();

                            gridstateCrew.SetCellValue("_EDITOR_RECORD_", gridstateCrew.Columns["gcCompKey"],
                            Converter.CastToInt(state.SelectedKey));

                            SetControlValue(unitIDFieldName.Replace("gcEquipment", "gcEquipmentType"),
                                Converter.CastToString(gpPlantEquipmentCost.EquipmentUnit.UnitType));

                            // The rate here always comes from the loaded unit's detail UnitType.
                            // No separate type record is looked up.
                            SetControlValue(unitIDFieldName.Replace("gcEquipment", "gcRate"),
                                Converter.CastToDouble(((IPlantEquipment)gpPlantEquipmentCost.
                                EquipmentUnit.Detail).UnitType.Rate));

                        }
                    }
                }

                // Focus moves back to the ID field only after a successful write that found data.
                // With no selection, NoDataFound is returned and focus stays where it is.
                if (result.IsSuccess && (!result.IsNoDataFound))
                {
                    result = Page.AddCommand(
                        new CmdSetFocus(unitIDFieldName));
                }
            }
            return result;
        }
        
        #endregion

        #region FLEET EQUIPMENT

        /// <summary>
        /// Fleet equipment version of the inline lookup. It uses the FleetEquipment asset group and
        /// returns to OnAssocInlinePopupCloseFleetEQ.
        /// </summary>
        public Result EventAssetInlinePopupFleetEQ()
        {
            DBOperativeCollection filter = new DBOperativeCollection();
            string unitID = (string)GetControlValue(VContext.SourceID);
            if (unitID != null && unitID.Length > 0)
            {
                filter.Add(new IDOperativeByCommonID(
                    "AssetManagement",
                    "Asset.ID",
                    ComparisonOperator.Equal,
                    unitID));
            }
            return CallChildApplet(
                "Welririx.AssetManagement.AssetControlLookupApplet",
                new EventDelegate(OnAssocInlinePopupCloseFleetEQ),
            new object[] {
                    filter,
               (int) AssetGroup.FleetEquipment,
                    PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx",
                    "Fleet Equipment"});
        }
        
        /// <summary>
        /// Callback of the inline fleet lookup. The type usage grid is preferred over the plain
        /// one, and the result defaults to Success when no grid state arrives.
        /// </summary>
        public Result OnAssocInlinePopupCloseFleetEQ(params object[] info)
        {
            Result result = Result.Success;
            if ((info != null) && (info.Length > 0))
            {
                if (info[0] is GridState)
                {
                    GridState stateOne = info[0] as GridState;
                    
                    string compKeyGridAdd = GetDecoratedName("gridFleetEqTypeUsage");
                    string compKeyGridView = GetDecoratedName("gridFleetEqUsage");
                    
                    if (compKeyGridAdd != null)
                    {
                        result = SetFleetFieldsAfterAssetInlinePopup(stateOne, VContext.SourceID, compKeyGridAdd);
                    }
                    else if (compKeyGridView != null)
                    {
                        result = SetFleetFieldsAfterAssetInlinePopup(stateOne, VContext.SourceID, compKeyGridView);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same steps as the plant setter, but with the shared GroupProjectFleetEquipmentCost
        /// component and IFleetEquipment detail. The ID is written to the source control, the key
        /// to gcCompKey, and type and rate to the "gcEquipment" sibling controls. Focus returns to
        /// the ID field only if the first write succeeded with data.
        /// </summary>
        private Result SetFleetFieldsAfterAssetInlinePopup(GridState state, string unitIDFieldName, string compkeyGridName)
        {
            Result result = Result.NoDataFound;
            if (state.SelectedKey != null)
            {
                result = SetControlValue(unitIDFieldName,
                    Converter.CastToString(state.SelectedRows[0].Cells["Asset.ID"].Value));

                if (compkeyGridName != null)
                {
                    GridState gridstateCrew = (GridState)GetControlValue(compkeyGridName);
                    if (gridstateCrew != null)
                    {
                        GridColumn gcCompKey = (GridColumn)gridstateCrew.Columns["gcCompKey"];
                        if (gcCompKey != null)
                        {
                            IGroupProjectFleetEquipmentCost gpFleetEquipmentCost = (IGroupProjectFleetEquipmentCost)CompList.GetByID("GroupProjectFleetEquipmentCost");
                            gpFleetEquipmentCost.EquipmentUnit.AssetKey = Converter.CastToInt(state.SelectedKey);
                            gpFleetEquipmentCost.EquipmentUnit.LoadByKey();

                            gridstateCrew.SetCellValue("_EDITOR_RECORD_", gridstateCrew.Columns["gcCompKey"],
                            Converter.CastToInt(state.SelectedKey));

                            SetControlValue(unitIDFieldName.Replace("gcEquipment", "gcEquipmentType"),
                                Converter.CastToString(gpFleetEquipmentCost.EquipmentUnit.UnitType));

                            SetControlValue(unitIDFieldName.Replace("gcEquipment", "gcRate"),
                                Converter.CastToDouble(((IFleetEquipment)gpFleetEquipmentCost.
                                EquipmentUnit.Detail).UnitType.Rate));
                        }
                    }
                }

                if (result.IsSuccess && (!result.IsNoDataFound))
                {
                    result = Page.AddCommand(
                        new CmdSetFocus(unitIDFieldName));
                }
            }
            return result;
        }

        #endregion

        #region HYPERLINK POPUP

        /// <summary>
        /// Hyperlink variant of the vehicle lookup. The filter and arguments match the inline
        /// version, but the selection goes to OnAssocPopupCloseVeh, which fills the cost components
        /// instead of grid cells.
        /// </summary>
        public Result EventAssetPopupVeh()
        {
            DBOperativeCollection filter = new DBOperativeCollection();
            string unitID = (string)GetControlValue(VContext.SourceID);

            if (unitID != null && unitID.Length > 0)
            {
                filter.Add(new IDOperativeByCommonID(
                    "AssetManagement",
                    "Asset.ID",
                    ComparisonOperator.Equal,
                    unitID));
            }
            return CallChildApplet(
                "Welririx.AssetManagement.AssetControlLookupApplet",
                new EventDelegate(OnAssocPopupCloseVeh),
            new object[] {
                    filter,
                    (int) AssetGroup.Vehicle,
                    PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx",
                    "Vehicle"});
        }


        /// <summary>
        /// Handles the vehicle picked from the hyperlink popup. The selected key is accepted either
        /// as an int or as a numeric string; any other type leaves AssetKey unchanged. The
        /// vehicle's TotalUsage is copied into HoursWorked on the shared "persist" labor component.
        /// The vehicle's unit type code is then loaded into VehicleType, and that load's Result is
        /// returned.
        /// </summary>
        public Result OnAssocPopupCloseVeh(params object[] keys)
        {
            Result result = Result.Success;
            IGroupProjectLaborCost gpLaborCost = CompList.GetByID("persist") as IGroupProjectLaborCost;

            if (keys.Length > 0)
            {
                if (keys[0] is GridState)
                {
                    GridState stateAsset = (GridState)keys[0];
                    IGroupProjectVehicleCost gpVehicleCost = CompList.GetByID("GroupProjectVehicleCost") as IGroupProjectVehicleCost;

                    if (gpVehicleCost != null)
                    {
                        if (stateAsset.SelectedKey is int)
                        {
                            gpVehicleCost.Vehicle.AssetKey = (int)stateAsset.SelectedKey;
                        }
                        else if (stateAsset.SelectedKey is string)
                        {
                            // int.Parse throws FormatException if the string key is not numeric.
                            gpVehicleCost.Vehicle.AssetKey = int.Parse(stateAsset.SelectedKey.ToString());
                        }
                        // "persist" must be registered as IGroupProjectLaborCost, because
                        // gpLaborCost is used here without a null check.
                        gpLaborCost.HoursWorked = ((IVehicle)gpVehicleCost.Vehicle.Detail).TotalUsage;
                        gpVehicleCost.VehicleType.Code = gpVehicleCost.Vehicle.
                            UnitType;
                        result = gpVehicleCost.VehicleType.LoadByID();
                    }
                }
            }
            return result;
        }
        #endregion


        #region UPDATE EXISTING VEHICLE FROM GRID

        /// <summary>
        /// Saves the edited vehicle usage row back to its stored cost. The same grid is chosen as
        /// in the popup (the type grid first). Only UpdatedRows[0] is read, and it must exist. The
        /// matching cost is found in the group project's collection by gcCostVehicleKey, its fields
        /// are copied from the row cells, and it is updated inside the "UpdateCosts" transaction.
        /// Finally the collection is reloaded and the grid refreshed.
        /// </summary>
        public Result RuleUpdateVehicleGrid(params object[] info)
        {
            Result result = Result.Success;
            string compKeyGridAdd = GetDecoratedName("gridVehicleTypeUsage");
            string compKeyGridView = GetDecoratedName("gridVehicleUsage");

            GridState state = null;

            if (compKeyGridAdd != null)
            {
                state = (GridState)GetControlValue(compKeyGridAdd);
            }
            else if (compKeyGridView != null)
            {
                state = (GridState)GetControlValue(compKeyGridView);
            }

            if (state != null)
            {
                IGroupProject gpBase = CompList.GetByID("GroupProject") as IGroupProject;

                //Updating a row in the grid

                IGroupProjectVehicleCost gpVehicleCost = NewComponent
                    ("Welririx.WorkManagement.GroupProjectVehicleCost") as IGroupProjectVehicleCost;
                int iKey = 1;
                int index = 0;
                // The key cell must hold a boxed int. Only the first updated row is saved by this
                // call.
                iKey = (int)state.UpdatedRows[0].Cells["gcCostVehicleKey"].Value;
                IComponent resultComp = null;

                // FindByKey fills resultComp and index. When it finds nothing, resultComp stays
                // null and gpVehicleCost keeps the blank component created above.
                result = gpBase.GroupProjectVehicleCosts.FindByKey(iKey, ref resultComp, ref index);

                if (resultComp != null)
                {
                    gpVehicleCost = (IGroupProjectVehicleCost)resultComp;
                }

                if (result.IsSuccess && gpVehicleCost != null)
                {
                    if (result.IsSuccess)
                    {
                        // These direct casts need the cells to hold exactly a double, string,
                        // DateTime and string. A boxed value of any other type throws
                        // InvalidCastException.
                        gpVehicleCost.QuantityUsed = (double)state.UpdatedRows[0].Cells["gcQuantityUsed"].Value;
                        gpVehicleCost.VehicleType.Code = (string)state.UpdatedRows[0].Cells["gcVehicleType"].Value;
                        gpVehicleCost.ChargeDateTime = (DateTime)state.UpdatedRows[0].Cells["gcChargeFrom"].Value;
                        gpVehicleCost.ChargeDateTimeEnd = (DateTime)state.UpdatedRows[0].Cells["gcChargeTo"].Value;
                        gpVehicleCost.Comments = (string)state.UpdatedRows[0].Cells["gcComments"].Value;

                        //===== ADD SOURCE BUDGET
                        gpVehicleCost.SourceBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
                        // A new BudgetNumber is loaded by the code shown in the cell. A null cell
                        // value makes ToString throw, and the Result of Load is not checked.
                        gpVehicleCost.SourceBudgetKey.Code = state.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
                        gpVehicleCost.SourceBudgetKey.Load();

                        //===== ADD DESTINATION BUDGET
                        gpVehicleCost.DestinationBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
                        gpVehicleCost.DestinationBudgetKey.Code = state.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
                        gpVehicleCost.DestinationBudgetKey.Load();

                        gpVehicleCost.Operator.EmployeeID = (string)state.UpdatedRows[0].Cells["gcOperator"].Value;

                        // An empty or single-space vehicle cell sets AssetKey to 1 without loading
                        // anything, and result keeps the value from FindByKey.
                        if (((string)state.UpdatedRows[0].Cells["gcVehicle"].Value).Equals("") ||
                            ((string)state.UpdatedRows[0].Cells["gcVehicle"].Value).Equals(" "))
                        {
                            gpVehicleCost.Vehicle.AssetKey = 1;
                        }
                        else
                        {
                            gpVehicleCost.Vehicle.ID = (string)state.UpdatedRows[0].Cells["gcVehicle"].Value;
                            result = gpVehicleCost.Vehicle.LoadAssetByIDandType();
                        }

                        // Validate Id exists for selected vehicle - OR NOT
                        IVehicleCost host = NewComponent("Welririx.WorkManagement.VehicleCost") as IVehicleCost;
                        host.CostKey = iKey;
                        host.LoadByKey();

                        // The type and rate are looked up again only when the vehicle ID changed
                        // and the inline popup did not already fill the row. For example, if V1 is
                        // typed over with V2, the type comes from V2's record and the rate from
                        // that type. If V2 was picked through the popup, or the vehicle is
                        // unchanged, the gcRate cell from the row is kept.
                        if (!m_bSetVehicleFieldsAfterAssetInlinePopup && host.Vehicle.ID != gpVehicleCost.Vehicle.ID)
                        {
                            if (result.IsSuccess && (!result.IsNoDataFound))
                            {
                                IVehicle vehicle = NewComponent("Welririx.AssetManagement.Fleet.Vehicle") as IVehicle;
                                vehicle.ID = gpVehicleCost.Vehicle.ID;
                                result += vehicle.LoadByID();

                                if (result.IsSuccess && (!result.IsNoDataFound))
                                {
                                    // The vehicle record's type code replaces the one typed into
                                    // gcVehicleType.
                                    gpVehicleCost.VehicleType.Code = vehicle.UnitType.Code;
                                }
                            }

                            if (result.IsSuccess)
                            {
                                IVehicleType vehicleType = (IVehicleType)NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
                                vehicleType.Code = gpVehicleCost.VehicleType.Code;
                                result += vehicleType.LoadByID();

                                if (result.IsSuccess && (!result.IsNoDataFound))
                                {
                                    // The rate is left as it was when the type code loads no data.
                                    gpVehicleCost.Rate = vehicleType.Rate;
                                }
                            }
                        }
                        else
                        {
                            foreach (GridState.GridCell cell in state.UpdatedRows[0].Cells)
                            {

                                if (cell.Column.ID.Equals("gcRate"))
                                {
                                    // The gcRate cell must hold a boxed decimal for this unboxing
                                    // cast to succeed.
                                    gpVehicleCost.Rate = (decimal)cell.Value;
                                }
                            }
                        }
                    }
                }


                // Begin, update and commit share the transaction name "UpdateCosts". A failure at
                // any stage, including BeginTransaction itself, goes to RollBackTransaction below.
                if (result.IsSuccess)
                {
                    result = gpVehicleCost.BeginTransaction("UpdateCosts");

                }
                if (result.IsSuccess)
                {
                    result = gpVehicleCost.Update();
                    // reload the grid so that it displays the correct information in its display columns
                    gpBase.GroupProjectVehicleCosts.Load();
                    // Refresh(true) redraws the grid from the reloaded collection, so the row
                    // shows the saved values.
                    state.Refresh(true);
                   
                }

                if (result.IsSuccess)
                {
                    result = gpVehicleCost.CommitTransaction("UpdateCosts");

                }
                else
                {
                    gpVehicleCost.RollBackTransaction("UpdateCosts");

                }

            }

            // The flag is cleared on every path, even when no grid was found, so a later manual
            // edit looks the rate up again unless the popup runs first.
            m_bSetVehicleFieldsAfterAssetInlinePopup = false;

            return (result);
        }

        #endregion


        #region PLANT EQUIPMENT

        /// <summary>
        /// Hyperlink variant of the plant equipment lookup. It builds the same optional Asset.ID
        /// filter, restricts the lookup to the PlantEquipment group and returns the selection to
        /// OnAssocPopupClosePlantEQ.
        /// </summary>
        public Result EventAssetPopupPlantEQ()
        {
            DBOperativeCollection filter = new DBOperativeCollection();
            string unitID = (string)GetControlValue(VContext.SourceID);
            if (unitID != null && unitID.Length > 0)
            {
                filter.Add(new IDOperativeByCommonID(
                    "AssetManagement",
                    "Asset.ID",
                    ComparisonOperator.Equal,
                    unitID));
            }
            return CallChildApplet(
                "Welririx.AssetManagement.AssetControlLookupApplet",
                new EventDelegate(OnAssocPopupClosePlantEQ),
            new object[] {
                    filter,
               (int) AssetGroup.PlantEquipment,
                    PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx",
                    "Plant Equipment"});
        }
        #endregion
        
    }


}
