/*
 * Handles the asset lookup popups for vehicle, plant equipment and fleet equipment cost entry, the
 * budget number popup, and switching the cost detail view by cost type. The EventAsset… methods
 * build an optional Like filter on Asset.ID from the triggering control's text. They open
 * AssetControlLookupApplet either inline or as a child applet and name a close callback. Inline
 * callbacks write the picked asset, its type and a rate into a usage grid's editor record and
 * sibling controls. The other callbacks set the asset key on a cost component in CompList and copy
 * the asset's total usage into HoursWorked on the "persist" labor cost. BudgetPopup stores the
 * triggering control ID in page state, and OnBudgetNumberPopupAppletClosed reads it back, so the
 * two must run in that order.
 */
using System;
using Welririx.Core;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderCostsAddApplet
	{
		/// <summary>
		/// OnAssocInlinePopupCloseVeh
		/// </summary>
		public Result OnAssocInlinePopupCloseVeh(params object[] info)
		{
			// Starts as NoDataFound, so a call without a GridState as its first argument reports
			// no data and touches no fields.
			Result Ret = Welririx.Core.Result.NoDataFound ;


			if (info != null && info.Length > 0 && (info[ 0 ] is Welririx.UI.Web.Controls.GridState ))
			{
				Welririx.UI.Web.Controls.GridState _gridState = info[ 0 ] as  Welririx.UI.Web.Controls.GridState;
				// All three decorated names are resolved, but only the first non-null one is used;
				// the else-if chain runs SetVehicleFieldsAfterAssetInlinePopup at most once.
				string gridName1 = base.GetDecoratedName("gridVehicleTypeUsage");
				string gridName2 = base.GetDecoratedName("gridVehicleUsage");
				string gridName3 = base.GetDecoratedName("gridUsageStandards");
				if (gridName1 != null)
				{
					// VContext.SourceID is the ID of the control that opened the popup. The helper
					// derives sibling control IDs from it by text replacement, so an ID ending in
					// gcVehicle yields one ending in gcVehicleType and one ending in gcRate.
					Ret = SetVehicleFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName1);
				}
				else if (gridName2 != null)
				{
					Ret = SetVehicleFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName2);
				}
				else if (gridName3 != null)
				{
					Ret = SetVehicleFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName3);
				}		
			}
			return Ret;

		}
		/// <summary>
		/// Required method for inline popup closing.
		/// </summary>
		private Result SetVehicleFieldsAfterAssetInlinePopup(Welririx.UI.Web.Controls.GridState state , string unitIDFieldName, string compkeyGridName)
		{
			// A popup closed without a selection leaves SelectedKey null; the method then returns
			// NoDataFound and neither the grid nor the flag is touched.
			Result Ret = Result.NoDataFound ;
			if (state.SelectedKey != null)
			{
				// The grid's current state is read back as the control value; a value of another
				// type makes this explicit cast throw rather than yield null.
				Welririx.UI.Web.Controls.GridState gridForCompKey = (Welririx.UI.Web.Controls.GridState) base.GetControlValue(compkeyGridName);
				if (gridForCompKey != null)
				{
					Welririx.UI.Web.Controls.GridColumn gridColumnVehicle = gridForCompKey.Columns["gcVehicle"];
					if (gridColumnVehicle != null)
					{
						// Writes the Asset.ID text of the first selected row into the gcVehicle
						// cell of the grid's editor record. This relies on SelectedRows holding at
						// least one row whenever SelectedKey is set.
						gridForCompKey.SetCellValue ("_EDITOR_RECORD_",gridForCompKey.Columns["gcVehicle"], Converter.CastToString(state.SelectedRows[0].Cells["Asset.ID"].Value)) ;
					}
				}

				if (compkeyGridName != null && gridForCompKey != null)
				{
					Welririx.UI.Web.Controls.GridColumn gridColumnComKey = gridForCompKey.Columns["gcCompKey"];
					if (gridColumnComKey != null)
					{
						// The shared VehicleCost component gets the selected key as its vehicle's
						// AssetKey; the UnitType and Detail read below come from that vehicle
						// after the key is set.
						IVehicleCost VehicleCost = (IVehicleCost)  CompList.GetByID("VehicleCost");
						VehicleCost.Vehicle.AssetKey = Converter.CastToInt(state.SelectedKey);
						// The integer key goes into the hidden gcCompKey cell, while the gcVehicle
						// cell above holds the readable Asset.ID.
						gridForCompKey.SetCellValue ("_EDITOR_RECORD_",gridForCompKey.Columns["gcCompKey"], Converter.CastToInt(state.SelectedKey)) ;
						// Ret is overwritten here, so from this point it reflects only this
						// control update and the type load added below.
						Ret = base.SetControlValue (unitIDFieldName.Replace("gcVehicle","gcVehicleType"), Converter.CastToString(VehicleCost.Vehicle.UnitType));
						Welririx.AssetManagement.Fleet.IVehicleType vehicleType = (Welririx.AssetManagement.Fleet.IVehicleType) base.NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
						vehicleType.Code = VehicleCost.Vehicle.UnitType;
						// The += combines the control update result with LoadByID. Either one
						// failing, or the load finding no row, routes to the fallback rate.
						Ret += vehicleType.LoadByID();
						if (Ret.IsSuccess && !Ret.IsNoDataFound)
						{
							// When the vehicle type loads, the rate comes from that type record.
							Ret = base.SetControlValue (unitIDFieldName.Replace("gcVehicle","gcRate"), Converter.CastToDouble(vehicleType.Rate));
						}
						else
						{
							// Fallback rate: taken from the unit type attached to the vehicle's
							// own detail object, which must be an IVehicle for this cast to
							// succeed.
							Ret = base.SetControlValue (unitIDFieldName.Replace("gcVehicle","gcRate"), Converter.CastToDouble(((Welririx.AssetManagement.Fleet.IVehicle) VehicleCost.Vehicle.Detail).UnitType.Rate));
						}
					}
				}
				// Set for any non-null selection, even when no grid or gcCompKey column was found.
				m_bSetVehicleFieldsAfterAssetInlinePopup = true;
			}
			return Ret ;
		}

		/// <summary>
		/// EventAssetPopup
		/// </summary>
		public Result EventAssetPopupVeh()
		{
			// An empty collection means no filter; a Like condition on Asset.ID is added only when
			// the source control holds non-empty text.
			Welririx.Core.Data.DBOperativeCollection dbOperative = new Welririx.Core.Data.DBOperativeCollection();
			string assID = (string) GetControlValue(this.VContext.SourceID);
			if (assID != null && assID.Length > 0)
			{
				dbOperative.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement", "Asset.ID", Welririx.Core.Data.ComparisonOperator.Like, assID));
			}

			// Arguments in order: the filter, the asset type to list, the path of the single-field
			// lookup control relative to this page, and a display label. OnAssocPopupCloseVeh
			// receives the result.
			return base.CallChildApplet("Welririx.AssetManagement.AssetControlLookupApplet",
				new Welririx.UI.Web.Events.EventDelegate(this.OnAssocPopupCloseVeh),
				new object[]{dbOperative, Welririx.AssetManagement.DynamicEvents.EquipmentAssetType.Vehicle,  
								string.Concat(base.PagePath, "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx"), 
								("Vehicle")
							}
				);

		}

		/// <summary>
		/// Required method for Applet.
		/// Param1: GridState object
		/// </summary>
		public Result OnAssocPopupCloseVeh(params object[] keys)
		{
			// Returns Success, not NoDataFound, when no GridState arrives, unlike the inline
			// handler.
			Result Ret = Result.Success;

			// Fetched before the argument check; this "persist" labor cost receives the asset's
			// total usage as hours.
			ILaborCost LaborCost = (Welririx.WorkManagement.ILaborCost) base.CompList.GetByID("persist");
			if (keys.Length > 0 && keys[0] is Welririx.UI.Web.Controls.GridState)
			{
				Welririx.UI.Web.Controls.GridState state = (Welririx.UI.Web.Controls.GridState) keys[0];
				/// set the raw component value for RealCompKey based on the popup returning a number or a string.
				IVehicleCost oVehicleCost = (IVehicleCost) base.CompList.GetByID("VehicleCost");
				if (oVehicleCost != null)
				{
					// The key may arrive as an int or as numeric text, such as "42" parsed to 42.
					// Any other type leaves AssetKey unchanged, but the usage and type lookups
					// below still run.
					if (state.SelectedKey is int)
					{
						oVehicleCost.Vehicle.AssetKey = (int) state.SelectedKey;
					}
					else if (state.SelectedKey is string)
					{
						oVehicleCost.Vehicle.AssetKey = int.Parse(state.SelectedKey.ToString());
					}
					// HoursWorked is overwritten with the vehicle detail's TotalUsage, replacing
					// any value the user had entered.
					LaborCost.HoursWorked = (double) ((Welririx.AssetManagement.Fleet.IVehicle) oVehicleCost.Vehicle.Detail).TotalUsage;
					oVehicleCost.VehicleType.Code = oVehicleCost.Vehicle.UnitType;
					// The vehicle type is keyed by the unit type of the chosen vehicle, and its
					// load result becomes the method's return value.
					Ret = oVehicleCost.VehicleType.LoadByID();
				}
			}
			return Ret;
		}


		#region Plant Equipment.
		/// <summary>
		/// Inline counterpart of EventAssetPopupPlantEQ. It uses the same filter and arguments but
		/// opens the lookup inside the page, with OnAssocInlinePopupClosePlantEQ as the callback.
		/// </summary>
		public Result EventAssetInlinePopupPlantEQ()
		{
			Welririx.Core.Data.DBOperativeCollection dbOperative = new Welririx.Core.Data.DBOperativeCollection();

			string assID = (string) GetControlValue(this.VContext.SourceID);
			if (assID != null && assID.Length > 0)
			{
				dbOperative.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement", "Asset.ID", Welririx.Core.Data.ComparisonOperator.Like, assID));
			}

			return base.CallChildAppletInline("Welririx.AssetManagement.AssetControlLookupApplet",
				new Welririx.UI.Web.Events.EventDelegate(this.OnAssocInlinePopupClosePlantEQ),
				new object[]{dbOperative, Welririx.AssetManagement.DynamicEvents.EquipmentAssetType.PlantEquipment,  
								string.Concat(base.PagePath, "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx"),
								("Plant Equipment")

				});
		}

		/// <summary>
		/// Required method for inline popup closing.
		/// </summary>
		public Result OnAssocInlinePopupClosePlantEQ(params object[] info)
		{
			// Starts as Success, so a call without a GridState reports success, unlike the vehicle
			// inline handler.
			Result Ret = Welririx.Core.Result.Success ;

			if (info != null && info.Length > 0 && (info[0] is Welririx.UI.Web.Controls.GridState ))
			{
				Welririx.UI.Web.Controls.GridState _gridState = info[ 0 ] as  Welririx.UI.Web.Controls.GridState;
				// As with vehicles, the first decorated grid name that resolves picks the target
				// grid, and the other names are ignored.
				string gridName1 = base.GetDecoratedName("gridPlantEqTypeUsage");
				string gridName2 = base.GetDecoratedName("gridPlantEqUsage");
				string gridName3 = base.GetDecoratedName("gridUsageStandards");
				if (gridName1 != null)
				{
					Ret = SetPlantFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName1);
				}
				else if (gridName2 != null)
				{
					Ret = SetPlantFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName2);
				}
				else if (gridName3 != null)
				{
					Ret = SetPlantFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName3);
				}
			}
			return Ret;

		}
		/// <summary>
		/// Required method for inline popup closing.
		/// </summary>
		private Result SetPlantFieldsAfterAssetInlinePopup(Welririx.UI.Web.Controls.GridState state , string unitIDFieldName, string compkeyGridName)
		{
			Result Ret = Result.NoDataFound;
			if (state.SelectedKey != null)
			{
                // Unlike the vehicle path, the Asset.ID text goes straight into the source
                // control, and Ret holds that result for the focus check below.
                Ret = base.SetControlValue(unitIDFieldName, Converter.CastToString(state.SelectedRows[0].Cells["Asset.ID"].Value));

				if (compkeyGridName != null)
				{
					Welririx.UI.Web.Controls.GridState gridForCompKey = (Welririx.UI.Web.Controls.GridState) base.GetControlValue(compkeyGridName);
					if (gridForCompKey != null)
					{
						Welririx.UI.Web.Controls.GridColumn gridColumnComKey = gridForCompKey.Columns["gcCompKey"];
						if (gridColumnComKey != null)
						{
							IPlantEquipmentCost plantEquipmentCost = (IPlantEquipmentCost)  CompList.GetByID("PlantEquipmentCost");
							// The selected key becomes the equipment unit's AssetKey on the shared
							// PlantEquipmentCost component before its UnitType and Detail are
							// read.
							plantEquipmentCost.EquipmentUnit.AssetKey = Converter.CastToInt(state.SelectedKey);
							gridForCompKey.SetCellValue ("_EDITOR_RECORD_",gridForCompKey.Columns["gcCompKey"], Converter.CastToInt(state.SelectedKey)) ;

							// The results of this update and of the rate update are discarded, so
							// Ret still reflects only the first control update.
							base.SetControlValue (unitIDFieldName.Replace("gcEquipment","gcEquipmentType"), Converter.CastToString(plantEquipmentCost.EquipmentUnit.UnitType));
							//HardSetting Rate
							base.SetControlValue (unitIDFieldName.Replace("gcEquipment","gcRate"), Converter.CastToDouble(((Welririx.AssetManagement.Plant.IPlantEquipment) plantEquipmentCost.EquipmentUnit.Detail).UnitType.Rate));
						}
					}
				}

				// Focus goes back to the source control only when writing the Asset.ID succeeded
				// and reported data.
				if (Ret.IsSuccess && !Ret.IsNoDataFound)
				{
					Ret = base.Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetFocus(unitIDFieldName));
				}                
			}
			return Ret ;
		}

		/// <summary>
		/// EventAssetPopup
		/// </summary>
		public Result EventAssetPopupPlantEQ()
		{
			// Same optional Asset.ID Like filter as the other popup openers, built from the source
			// control's current text.
			Welririx.Core.Data.DBOperativeCollection dbOperative = new Welririx.Core.Data.DBOperativeCollection();
			string assID = (string) GetControlValue(this.VContext.SourceID);
			if (assID != null && assID.Length > 0)
			{
				dbOperative.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement", "Asset.ID", Welririx.Core.Data.ComparisonOperator.Like, assID));
			}

			// Opens the plant equipment lookup as a separate child applet;
			// OnAssocPopupClosePlantEQ handles the close.
			return base.CallChildApplet("Welririx.AssetManagement.AssetControlLookupApplet",
				new Welririx.UI.Web.Events.EventDelegate(this.OnAssocPopupClosePlantEQ),
				new object[]{dbOperative, Welririx.AssetManagement.DynamicEvents.EquipmentAssetType.PlantEquipment,  
								string.Concat(base.PagePath, "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx"), 
								("Plant Equipment")
							}
				);
		}

		/// <summary>
		/// Required method for Applet.
		/// Param1: GridState object
		/// </summary>
		public Result OnAssocPopupClosePlantEQ(params object[] keys)
		{
			Result Ret = Result.Success;

			// The "persist" labor cost receives the plant equipment's total usage as hours worked.
			ILaborCost LaborCost = (Welririx.WorkManagement.ILaborCost) CompList.GetByID("persist");
			if (keys.Length > 0 && keys[0] is Welririx.UI.Web.Controls.GridState )
			{
				Welririx.UI.Web.Controls.GridState state = (Welririx.UI.Web.Controls.GridState) keys[0];
				/// set the raw component value for RealCompKey based on the popup returning a number or a string.
				IPlantEquipmentCost plantEquipmentCost = (IPlantEquipmentCost) CompList.GetByID("PlantEquipmentCost");
				if (plantEquipmentCost != null)
				{
					// Accepts an int key or a numeric string; a non-numeric string makes int.Parse
					// throw, and other types leave AssetKey unchanged.
					if (state.SelectedKey is int )
					{
						plantEquipmentCost.EquipmentUnit.AssetKey = (int) state.SelectedKey;
					}
					else if (state.SelectedKey is string )
					{
						plantEquipmentCost.EquipmentUnit.AssetKey = int.Parse(state.SelectedKey.ToString());
					}
					// The unit Detail must be an IPlantEquipment for this cast; its TotalUsage
					// replaces HoursWorked.
					LaborCost.HoursWorked = (double) ((Welririx.AssetManagement.Plant.IPlantEquipment) plantEquipmentCost.EquipmentUnit.Detail).TotalUsage;
					plantEquipmentCost.EquipmentType.Code = plantEquipmentCost.EquipmentUnit.UnitType;
					// The equipment type is keyed by the unit's type, and its load result is
					// returned.
					Ret = plantEquipmentCost.EquipmentType.LoadByID();
				}
			}
			return Ret ;
		}
		#endregion //Plant Equipment.

		#region Fleet Equipment.
		/// <summary>
		/// Inline fleet equipment lookup, filtered by the source control's text when present and
		/// answered by OnAssocInlinePopupCloseFleetEQ.
		/// </summary>
		public Result EventAssetInlinePopupFleetEQ()
		{
			Welririx.Core.Data.DBOperativeCollection dbOperative = new Welririx.Core.Data.DBOperativeCollection();
			string assID = (string) GetControlValue(this.VContext.SourceID);
			if (assID != null && assID.Length > 0)
			{
				dbOperative.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement", "Asset.ID", Welririx.Core.Data.ComparisonOperator.Like, assID));
			}

            return base.CallChildAppletInline("Welririx.AssetManagement.AssetControlLookupApplet",
				new Welririx.UI.Web.Events.EventDelegate(this.OnAssocInlinePopupCloseFleetEQ),
				new object[]{dbOperative, Welririx.AssetManagement.DynamicEvents.EquipmentAssetType.FleetEquipment,  
								string.Concat(base.PagePath, "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx"), 
								("Fleet Equipment")
							}
				);
		}

		/// <summary>
		/// Required method for inline popup closing.
		/// </summary>
		public Result OnAssocInlinePopupCloseFleetEQ(params object[] info)
		{
			// Defaults to Success when no GridState is passed, as in the plant handler.
			Result Ret = Welririx.Core.Result.Success ;


			if (info != null && info.Length > 0 && (info[ 0 ] is Welririx.UI.Web.Controls.GridState ))
			{
				Welririx.UI.Web.Controls.GridState _gridState = info[ 0 ] as  Welririx.UI.Web.Controls.GridState;
				// The first of the three decorated grid names that is non-null picks the grid
				// passed on.
				string gridName1 = base.GetDecoratedName("gridFleetEqTypeUsage");
				string gridName2 = base.GetDecoratedName("gridFleetEqUsage");
				string gridName3 = base.GetDecoratedName("gridUsageStandards");
				if (gridName1 != null)
				{
					Ret = SetFleetFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName1);
				}
				else if (gridName2 != null)
				{
					Ret = SetFleetFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName2);
				}
				else if (gridName3 != null)
				{
					Ret = SetFleetFieldsAfterAssetInlinePopup( _gridState , base.VContext.SourceID , gridName3);
				}
			}
			return Ret;

		}

		/// <summary>
		/// Required method for inline popup closing.
		/// </summary>
		private Result SetFleetFieldsAfterAssetInlinePopup(Welririx.UI.Web.Controls.GridState state , string unitIDFieldName, string compkeyGridName)
		{
			Result Ret = Result.NoDataFound;
			if (state.SelectedKey != null)
			{
				// Writes the chosen Asset.ID into the source control; this result alone decides
				// whether focus is restored at the end.
				Ret = base.SetControlValue(unitIDFieldName, Converter.CastToString(state.SelectedRows[0].Cells["Asset.ID"].Value));

				if (compkeyGridName != null)
				{
					Welririx.UI.Web.Controls.GridState gridForCompKey = (Welririx.UI.Web.Controls.GridState) base.GetControlValue(compkeyGridName);
					if (gridForCompKey != null)
					{
						Welririx.UI.Web.Controls.GridColumn gridColumnComKey = gridForCompKey.Columns["gcCompKey"];
						if (gridColumnComKey != null)
						{
							IFleetEquipmentCost FleetEquipmentCost = (IFleetEquipmentCost)  CompList.GetByID("FleetEquipmentCost");
							// The shared FleetEquipmentCost component takes the key, and its
							// unit's UnitType and Detail are then used for the type and rate
							// controls.
							FleetEquipmentCost.EquipmentUnit.AssetKey = Converter.CastToInt(state.SelectedKey);
							gridForCompKey.SetCellValue ("_EDITOR_RECORD_",gridForCompKey.Columns["gcCompKey"], Converter.CastToInt(state.SelectedKey)) ;

							// Sibling IDs come from replacing gcEquipment in the source ID, and
							// both update results are discarded.
							base.SetControlValue (unitIDFieldName.Replace("gcEquipment","gcEquipmentType"), Converter.CastToString(FleetEquipmentCost.EquipmentUnit.UnitType));
							//HardSetting Rate
							base.SetControlValue (unitIDFieldName.Replace("gcEquipment","gcRate"), Converter.CastToDouble(((Welririx.AssetManagement.Fleet.IFleetEquipment) FleetEquipmentCost.EquipmentUnit.Detail).UnitType.Rate));
						}
					}
				}

				// Focus is restored only after a successful write that reported data.
				if (Ret.IsSuccess && !Ret.IsNoDataFound)
				{
					Ret = base.Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetFocus(unitIDFieldName));
				}
			}
			return Ret ;
		}

		/// <summary>
		/// EventAssetPopup
		/// </summary>
		public Result EventAssetPopupFleetEQ()
		{
			Welririx.Core.Data.DBOperativeCollection dbOperative = new Welririx.Core.Data.DBOperativeCollection();

			// A null or empty source value leaves the filter empty, so the lookup gets no Asset.ID
			// condition.
			string assID = (string) GetControlValue(this.VContext.SourceID);
			if (assID != null && assID.Length > 0)
			{
				dbOperative.Add(new Welririx.Core.Data.IDOperativeByCommonID("AssetManagement", "Asset.ID", Welririx.Core.Data.ComparisonOperator.Like, assID));
			}

            // Non-inline fleet lookup; OnAssocPopupCloseFleetEQ applies the result.
            return base.CallChildApplet("Welririx.AssetManagement.AssetControlLookupApplet",
				new Welririx.UI.Web.Events.EventDelegate(this.OnAssocPopupCloseFleetEQ),
				new object[]{dbOperative, Welririx.AssetManagement.DynamicEvents.EquipmentAssetType.FleetEquipment,  
								string.Concat(base.PagePath, "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx"), 
								("Fleet Equipment")
							}
				);
		}

		/// <summary>
		/// Required method for Applet.
		/// Param1: GridState object
		/// </summary>
		public Result OnAssocPopupCloseFleetEQ(params object[] keys)
		{
			Result Ret = Result.Success;

			// Receives the fleet equipment's total usage as HoursWorked.
			ILaborCost LaborCost = (Welririx.WorkManagement.ILaborCost) CompList.GetByID("persist");
			if (keys.Length > 0 && keys[0] is Welririx.UI.Web.Controls.GridState)
			{
				Welririx.UI.Web.Controls.GridState state = (Welririx.UI.Web.Controls.GridState) keys[0];
				/// set the raw component value for RealCompKey based on the popup returning a number or a string.
				IFleetEquipmentCost FleetEquipmentCost = (IFleetEquipmentCost) CompList.GetByID("FleetEquipmentCost");
				if (FleetEquipmentCost != null)
				{
					// An int key is used directly, a string key is parsed, and any other type
					// skips the key update.
					if (state.SelectedKey is int )
					{
						FleetEquipmentCost.EquipmentUnit.AssetKey = (int) state.SelectedKey;
					}
					else if (state.SelectedKey is string )
					{
						FleetEquipmentCost.EquipmentUnit.AssetKey = int.Parse(state.SelectedKey.ToString());
					}
					LaborCost.HoursWorked = (double) ((Welririx.AssetManagement.Fleet.IFleetEquipment) FleetEquipmentCost.EquipmentUnit.Detail).TotalUsage;
					FleetEquipmentCost.EquipmentType.Code = FleetEquipmentCost.EquipmentUnit.UnitType;
					// Loads the fleet equipment type whose code is the unit's type, and returns
					// that result.
					Ret = FleetEquipmentCost.EquipmentType.LoadByID();
				}
			}
			return Ret ;
		}
		#endregion //Fleet Equipment.

		#region Cost Budget
		public Result BudgetPopup()
		{
			Result Ret = Result.Success;

			// The close callback runs in a later event, so the source control ID is stored in
			// state first for the callback to know which control to fill.
			SaveStateValue("BudgetControlID", base.VContext.SourceID);

			// The current value of the source control is the only argument passed to the budget
			// popup.
			Ret = base.CallChildApplet("Welririx.Resources.BudgetNumberPopupApplet",
				new Welririx.UI.Web.Events.EventDelegate(this.OnBudgetNumberPopupAppletClosed),
				new object [1]{this.GetControlValue(this.VContext.SourceID)});

			return Ret;
		}

		/// <summary>
		/// Required method for Applet.
		/// Param1: GridState object
		/// </summary>
		public Result OnBudgetNumberPopupAppletClosed(params object[] keys)
		{
			Result Ret = Result.Success;

			if (keys.Length > 0 && keys[0] is Welririx.UI.Web.Controls.GridState )
			{
				Welririx.UI.Web.Controls.GridState state = keys[0] as  Welririx.UI.Web.Controls.GridState;
				// Without a selected row the target control is left as is and Success is returned.
				if (state.SelectedRows.Count > 0)
				{
					// Copies the second cell of the first selected row into the control whose ID
					// BudgetPopup saved.
					Ret = base.SetControlValue((string) GetStateValue("BudgetControlID") , state.SelectedRows[0].Cells[1].Value);
				}
			}
			return Ret ;
		}
		#endregion //Cost Budget




		#region Change VisualApplet
		/// <summary>
		/// RuleDropdownSelect
		/// </summary>
		public Result RuleDropdownSelect(params object[] keys)
		{
			Result Ret = Result.Success;
			ILaborCost LaborCost = (ILaborCost) CompList.GetByID("persist");
		  
			// Rate and HoursWorked on the "persist" labor cost are zeroed before the view changes,
			// so the new cost type starts with empty figures.
			LaborCost.Rate = (decimal) 0;
			LaborCost.HoursWorked = (double)0;
			object CostTypeKey = GetControlValue("DropDownBoxCostType");
			// The value selected in DropDownBoxCostType decides which detail view SwapDetailsPage
			// loads.
			Ret = SwapDetailsPage(CostTypeKey);

			return Ret;
		}
		#endregion

		#region Swap view private methods
		private Result SwapDetailsPage(object o)
		{
			Result Ret = Result.Success;
			// Defaults apply to any value that matches no case, including null: AddAll hidden and
			// Add disabled.
			bool addAllVisible = false;
			bool addButtonEnabled = false;
			// Set only when ebActivity had to be disabled by attribute. It stops the final block
			// from re-enabling the control in the same call.
			bool enableActivity = false;
			IContractorCost ContractorCost;

			ContractorCost = (IContractorCost) CompList.GetByID("ContractorCost");

			// A null value matches no case, while a non-string value makes this cast throw.
			switch ((string) o)
			{
				case "Estimates":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewStandards.ascx");
					IWorkOrder WorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
					// Estimates: when the activity box already shows the work order's activity,
					// the estimate grid reloads for the selected task. Otherwise the work order's
					// activity is written into the box and the activity change logic runs.
					object activityCode = GetControlValueContaining("ebActivity");
					if (activityCode != null)
					{ 
						if (WorkOrder.Activity.ActivityCode == activityCode.ToString())
						{
							object taskKey = GetControlValueContaining("ddbTasks");
							if (taskKey != null)
							{
								int taskKeyAsInt = Converter.CastToInt(taskKey);
								Ret += LoadGridFromEstTask(taskKeyAsInt);
							}
						}
						else
						{
							Ret += SetControlValueContaining("ebActivity", WorkOrder.Activity.ActivityCode);
							Ret += OnActivityChanged();
						}
					}

					// Set the AddAll button visibility
					addButtonEnabled = CurrentUser.HasAccess(41765);
					if (addButtonEnabled == true)
						addAllVisible = true;

					// When the edit box is found directly it is disabled in place. Otherwise an
					// attribute command disables it, and enableActivity stops the re-enable at the
					// end.
					object buttonBuz = this.FindControl("ebActivity");
					if (buttonBuz != null)
					{
						Welririx.UI.Web.Controls.EditBox eb = (Welririx.UI.Web.Controls.EditBox)buttonBuz;
						eb.Enabled = false;
					}
					else
					{
						Ret += SetControlAttribute("ebActivity", "enabled", false);
						enableActivity = true;
					}
					break;
				case "Crew":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewCrew.ascx");
					break;
				case "ServiceContract":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewContractedServices.ascx");
					// The contractor total is calculated before ContractorCost is cleared, so the
					// calculation sees the component's current contents.
					Ret += CalculateAndSetTotalCost("Contractor");
					if (ContractorCost != null)
					{
						ContractorCost.Clear();
					}
					addButtonEnabled = CurrentUser.HasAccess(41771);
					break;
				case "DirectDelivery":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewDirectDelivery.ascx");
					break;
				case "Labor":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewLabor.ascx");
					Ret += CalculateAndSetTotalCost("Labor");
					addButtonEnabled = CurrentUser.HasAccess(41768);
					break;
				case "ExtraItem":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewExtraItem.ascx");
					// The three extra-item edit boxes are emptied before the total is
					// recalculated.
					Ret += SetControlValueContaining("editBoxExtraItem", "");
					Ret += SetControlValueContaining("editBoxQuantityUsed", "");
					Ret += SetControlValueContaining("editBoxComments", "");
					Ret += CalculateAndSetTotalCost("ExtraItem");
					addButtonEnabled = CurrentUser.HasAccess(41774);
					break;
				case "FleetEquipment":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewFleetEquipment.ascx");
					Ret += CalculateAndSetTotalCost("FleetEquipment");
					addButtonEnabled = CurrentUser.HasAccess(41777);
					break;
				// The type views share their base category's total: FleetEquipmentType uses
				// FleetEquipment, and likewise for PlantEquipmentType, LaborJobClass with Labor,
				// and VehicleType with Vehicle.
				case "FleetEquipmentType":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewFleetEquipmentType.ascx");
					Ret += CalculateAndSetTotalCost("FleetEquipment");
					addButtonEnabled = CurrentUser.HasAccess(41780);
					break;
				case "LaborJobClass":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewJobClass.ascx");
					Ret += CalculateAndSetTotalCost("Labor");
					addButtonEnabled = CurrentUser.HasAccess(41762);
					break;
				case "Materials":
					// Materials picks its page through SwapCorrectCostNewMaterialsPage instead of
					// a fixed path.
					SwapCorrectCostNewMaterialsPage();
					Ret += CalculateAndSetTotalCost("Material");
					addButtonEnabled = CurrentUser.HasAccess(41783);
					break;
				case "PlantEquipment":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewPlantEquipment.ascx");
					Ret += CalculateAndSetTotalCost("PlantEquipment");
					addButtonEnabled = CurrentUser.HasAccess(41786);
					break;
				case "PlantEquipmentType":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewPlantEquipmentType.ascx");
					Ret += CalculateAndSetTotalCost("PlantEquipment");
					addButtonEnabled = CurrentUser.HasAccess(41789);
					break;
				case "Professional":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewProfessional.ascx");
					Ret += CalculateAndSetTotalCost("Contractor");
					if (ContractorCost != null)
					{
						ContractorCost.Clear();
					}
					addButtonEnabled = CurrentUser.HasAccess(41792);
					break;
				case "Schedules":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewSchedules.ascx");
					// Assigns rather than adds, so Ret holds the schedule rule's result.
					Ret = RuleSelectSchedules();
					addButtonEnabled = CurrentUser.HasAccess(41795);
					if (addButtonEnabled == true)
					{
						addAllVisible = true;
					}
					break;
				case "Tool":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewTool.ascx");
					Ret += CalculateAndSetTotalCost("Tool");
					addButtonEnabled = CurrentUser.HasAccess(41798);
					break;
				case "UsageGroup":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewUsageGroups.ascx");
					// Assigns the usage-group rule's result directly to Ret; AddAll then shows
					// only when Add access is granted.
					Ret = RuleSelectUsageGroup();
					addButtonEnabled = CurrentUser.HasAccess(41801);
					if (addButtonEnabled == true) 
					{
						addAllVisible = true;
					}
					break;
				case "Vehicle":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewVehicle.ascx");
					Ret += CalculateAndSetTotalCost("Vehicle");
					addButtonEnabled = CurrentUser.HasAccess(41804);
					break;
				case "VehicleType":
					SwapView("UserControlContainer1", base.PagePath +  "/CostNewVehicleType.ascx");
					Ret += CalculateAndSetTotalCost("Vehicle");
					addButtonEnabled = CurrentUser.HasAccess(41807);
					break;
			}
			// Both button commands are sent for every value, so an unmatched value hides AddAll
			// and disables Add.
			Ret += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetInternalButtonVisible("AddAllButton" , addAllVisible));
			Ret += Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetInternalButtonDisabled("AddButton", !addButtonEnabled));
			// Except when the Estimates branch disabled ebActivity by attribute, the activity box
			// is re-enabled by attribute whenever FindControl cannot find it.
			if (enableActivity == false)
			{
				object buttonBuz = this.FindControl("ebActivity");
				if (buttonBuz == null)
				{
					Ret += SetControlAttribute("ebActivity", "enabled", true);
				}
			}
			return Ret;
		}
		#endregion

	}
}
