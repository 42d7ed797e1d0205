/*
 * Handles edits to work-order cost grids and fills and adds resources from usage groups. Each of
 * the four update rules takes the first updated row of a cost grid and finds the matching cost in
 * the work order's collection held in CompList. It copies the row's cells onto that cost, then
 * runs begin, update, collection reload, grid refresh, and commit or rollback, in that order. The
 * usage-group rules load a group's costing data into a grid, check the charge fields, employee
 * rows and the current work order, and then pass each row to GroupUsage_AddResource. State is
 * shared through the CompList entries "WorkOrder", "persist" and "persist2" and through the
 * m_bSetVehicleFieldsAfterAssetInlinePopup flag, which the vehicle rule reads and clears.
 */
using System;
using Welririx.UI.Web.Controls;


namespace Welririx.WorkManagement
{
	public partial class WorkOrderCostsAddApplet : Welririx.UI.Web.VisualApplet 
	{
		/// <summary>
		/// Rule that finds the corresponding changed cost item 
		/// and updates it via the BO's Update function
		/// </summary>
		/// <param name="info">Information object array</param>
		public Welririx.Core.Result RuleUpdateVehicleGrid (params object [] info)
		{
			// Starts as success, so when neither vehicle grid name resolves or no grid state comes
			// back, the rule only clears the popup flag and reports success.
			Welririx.Core.Result rReturn = Core.Result.Success;

			string decoratedNameVehicle = GetDecoratedName("gridVehicleTypeUsage");
			string decoratedNameFleetVehicle = GetDecoratedName("gridVehicleUsage");
			
			// The vehicle-type grid is used when both names resolve; the fleet-vehicle grid is
			// read only when the first name lookup returns null.
			GridState gstateGrid = null;
			if (decoratedNameVehicle != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedNameVehicle);
			}
			else if (decoratedNameFleetVehicle != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedNameFleetVehicle);
			}
							
			if (gstateGrid != null)				
			{
				IWorkOrder bWorkOrder   = (IWorkOrder) CompList.GetByID("WorkOrder");
				// A new cost component is the fallback target; it is replaced below only when
				// FindByKey returns a match.
				IVehicleCost aVehCost = (IVehicleCost) NewComponent("Welririx.WorkManagement.VehicleCost");
				Welririx.Core.Business.IComponent cFound = null;

				int iKey = 1;
				int iIndex = 0;

				// Only the first updated row is read, so the grid must post at least one updated
				// row per call, and later rows in the same post are not applied here; the key cell
				// must hold a boxed int.
				iKey = (int) gstateGrid.UpdatedRows[0].Cells["gcCostVehicleKey"].Value;

				// FindByKey searches the work order's already-loaded VehicleCosts collection and
				// reports the match through the ref arguments.
				rReturn = bWorkOrder.VehicleCosts.FindByKey(iKey, ref cFound, ref iIndex);
				if (cFound != null)
				{
					aVehCost = (IVehicleCost) cFound;
				}
					
				if (rReturn.IsSuccess && aVehCost != null)
				{
					// Each cell is cast straight to the property type, so a cell of another type
					// throws InvalidCastException, and a null cell unboxed to double or DateTime
					// throws NullReferenceException.
					aVehCost.QuantityUsed = (double) gstateGrid.UpdatedRows[0].Cells["gcQuantityUsed"].Value;
					aVehCost.VehicleType.Code = (String) gstateGrid.UpdatedRows[0].Cells["gcVehicleType"].Value;
					aVehCost.ChargeDateTime = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					aVehCost.ChargeDateTimeEnd = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeTo"].Value;
					aVehCost.Comments = (String) gstateGrid.UpdatedRows[0].Cells["gcComments"].Value;
					// Budget numbers are rebuilt from the code text in the row and then loaded, so
					// the cost points at new budget components that match the grid's codes;
					// ToString needs both budget cells to be non-null.
					aVehCost.SourceBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aVehCost.SourceBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					aVehCost.SourceBudgetKey.Load();
					aVehCost.DestinationBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aVehCost.DestinationBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					aVehCost.DestinationBudgetKey.Load();
					aVehCost.Operator.EmployeeID = (String) gstateGrid.UpdatedRows[0].Cells["gcOperator"].Value;


					// A vehicle cell of "" or a single space counts as no vehicle, and a null cell
					// throws before either comparison; a blank vehicle sets AssetKey to 1, skips
					// the asset load and leaves rReturn as it was.
					if(((String)gstateGrid.UpdatedRows[0].Cells["gcVehicle"].Value).Equals("") || ((String)gstateGrid.UpdatedRows[0].Cells["gcVehicle"].Value).Equals(" "))
					{
							aVehCost.Vehicle.AssetKey = 1;
						}
						else
						{
						// Otherwise the vehicle is resolved from its ID, and the load result
						// replaces rReturn, so a failed lookup skips the transaction steps below.
						aVehCost.Vehicle.ID = (String) gstateGrid.UpdatedRows[0].Cells["gcVehicle"].Value;
						rReturn = aVehCost.Vehicle.LoadAssetByIDandType();
					}


					// A separate copy is loaded from storage by the same key so the stored vehicle
					// ID can be compared with the one just taken from the grid.
					IVehicleCost aVehCostDB = (IVehicleCost)NewComponent("Welririx.WorkManagement.VehicleCost");
					aVehCostDB.CostKey = iKey;
					aVehCostDB.LoadByKey();

					// The rate is recomputed only when the vehicle changed and the popup flag is
					// not set; otherwise the rate typed into the grid is kept. For example, a row
					// moved from vehicle A to vehicle B gets B's unit type code and then that
					// type's rate.
					if(!m_bSetVehicleFieldsAfterAssetInlinePopup && aVehCostDB.Vehicle.ID != aVehCost.Vehicle.ID)
					{

						// When the asset load above succeeded and found data, the vehicle is
						// loaded again by ID to read its unit type code, which overwrites the type
						// code taken from the grid.
						if(rReturn.IsSuccess && !rReturn.IsNoDataFound)
						{
							Welririx.AssetManagement.Fleet.IVehicle aVehicle = (Welririx.AssetManagement.Fleet.IVehicle)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
							aVehicle.ID = aVehCost.Vehicle.ID;

							rReturn += aVehicle.LoadByID();

							if(rReturn.IsSuccess && !rReturn.IsNoDataFound)
							{
								aVehCost.VehicleType.Code = aVehicle.UnitType.Code;	
							}
						}
						// The type lookup runs whenever the combined result is still a success, so
						// when no vehicle data was found, the rate comes from the type code
						// already in the grid row.
						if(rReturn.IsSuccess)
						{
							
							Welririx.AssetManagement.Fleet.IVehicleType aVehicleType = (Welririx.AssetManagement.Fleet.IVehicleType)NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
							aVehicleType.Code = aVehCost.VehicleType.Code;
							// The type's load result is added to rReturn; the rate is copied only
							// when that type has data, otherwise the previous rate stays.
							rReturn += aVehicleType.LoadByID();
							if(rReturn.IsSuccess && !rReturn.IsNoDataFound)
							{
									aVehCost.Rate = aVehicleType.Rate;
							}
						}
					}
					else
					{

						//use passed in value
						foreach(GridState.GridCell cCell in gstateGrid.UpdatedRows[0].Cells)
						{
							// Every cell is scanned and matched by column ID, so the rate is set
							// only when the row carries a gcRate column, whose cell must hold a
							// boxed decimal.
							if(cCell.Column.ID.Equals("gcRate"))
							{
								aVehCost.Rate = (decimal)cCell.Value;
							}
						}
					}
					
				}

				// The transaction starts only when every load above succeeded; any failed lookup
				// skips begin, update and commit and goes to the rollback branch.
				if(rReturn.IsSuccess)
				{
					rReturn = aVehCost.BeginTransaction("UpdateCost");
				}
				if(rReturn.IsSuccess)
				{
					rReturn = aVehCost.Update();
					// Reload and refresh run right after Update whatever it returned; only the
					// commit depends on Update's result.
					bWorkOrder.VehicleCosts.Load();
					gstateGrid.Refresh(true);
				}


				if(rReturn.IsSuccess)
				{
					// Commit runs only when begin and update both succeeded, and its result
					// becomes the return value.
					rReturn = aVehCost.CommitTransaction("UpdateCost");
				}
				else
				{
					aVehCost.RollBackTransaction("UpdateCost");				
				}
			}

			// The flag is cleared on every call, even when no grid was found, so the popup state
			// affects at most one update.
			m_bSetVehicleFieldsAfterAssetInlinePopup = false;

			return rReturn;
		}



		/// <summary>
		/// Rule that finds the corresponding changed cost item 
		/// and updates it via the BO's Update function
		/// </summary>
		/// <param name="info">Information object array</param>
		public Welririx.Core.Result RuleUpdateMaterialGrid (params object [] info)
		{
			// Success is returned unchanged when the materials grid name does not resolve or
			// yields no grid state.
			Welririx.Core.Result rReturn = Core.Result.Success;
			string decoratedName = GetDecoratedName("gridMaterialsUsage");
			GridState gstateGrid = null;
			if (decoratedName != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedName);
			}
			if (gstateGrid != null)				
			{
				IWorkOrder aWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
				IMaterialCost aMatCost = (IMaterialCost) NewComponent("Welririx.WorkManagement.MaterialCost");
				Welririx.Core.Business.IComponent cFound = null;
		
				int costKey = 1;
				int index = 0;

				// As with the other grids, only the first updated row is applied, and its key cell
				// must hold a boxed int.
				costKey = (int) gstateGrid.UpdatedRows[0].Cells["gcCostKey"].Value;
				rReturn = aWorkOrder.MaterialCosts.FindByKey(costKey, ref cFound, ref index);
				if (cFound != null)
				{
					aMatCost = (IMaterialCost) cFound;
				}

				if (rReturn.IsSuccess && aMatCost != null)
				{
					// The part number is written before the blank check; "" or one space leaves
					// the part unloaded, any other value replaces rReturn with the part load
					// result, and a null cell throws on Equals.
					aMatCost.Part.PartNumber = (String) gstateGrid.UpdatedRows[0].Cells["gcStocklessPart"].Value;
					if (!aMatCost.Part.PartNumber.Equals("") && !aMatCost.Part.PartNumber.Equals(" "))
					{
						rReturn = aMatCost.Part.LoadByID();	
					}
					// Unlike the vehicle and equipment rules, no end date, operator or unit is
					// copied for materials.
					aMatCost.QuantityUsed = (double) gstateGrid.UpdatedRows[0].Cells["gcQuantityUsed"].Value;
					aMatCost.ChargeDateTime = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					aMatCost.Comments = (String) gstateGrid.UpdatedRows[0].Cells["gcComments"].Value;
					aMatCost.SourceBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aMatCost.SourceBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					aMatCost.SourceBudgetKey.Load();
					aMatCost.DestinationBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aMatCost.DestinationBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					aMatCost.DestinationBudgetKey.Load();


					//use passed in value
					foreach(GridState.GridCell cCell in gstateGrid.UpdatedRows[0].Cells)
					{
						if(cCell.Column.ID.Equals("gcRate"))
						{
							aMatCost.Rate = (decimal)cCell.Value;
						}
					}
					// The whole transaction sequence sits inside the success branch, so when
					// FindByKey fails nothing is begun, updated or rolled back.
					if(rReturn.IsSuccess)
					{
						rReturn = aMatCost.BeginTransaction("UpdateMatCost");
					}
					if(rReturn.IsSuccess)
					{
						rReturn = aMatCost.Update();
						aWorkOrder.MaterialCosts.Load();
						gstateGrid.Refresh(true);
					}
					if(rReturn.IsSuccess)
					{
						rReturn = aMatCost.CommitTransaction("UpdateMatCost");
					}
					else
					{
						// Rollback runs when the part load, begin or update failed.
						aMatCost.RollBackTransaction("UpdateMatCost");
					}
				}
			}//end of decoratedName


			return rReturn;
		}




		/// <summary>
		/// Rule that finds the corresponding changed cost item 
		/// and updates it via the BO's Update function
		/// </summary>
		/// <param name="info">Information object array</param>
		public Welririx.Core.Result RuleUpdatePlantEquipmentGrid (params object [] info)
		{
			Welririx.Core.Result rReturn = Core.Result.Success;

			string decoratedNameEquipment = GetDecoratedName("gridPlantEqUsage");
			string decoratedNameEquipType = GetDecoratedName("gridPlantEqTypeUsage");
			GridState gstateGrid = null;
			// The equipment grid is preferred; the equipment-type grid is used only when the first
			// name lookup returns null.
			if (decoratedNameEquipment != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedNameEquipment);
			}
			else if (decoratedNameEquipType != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedNameEquipType);
			}
			if (gstateGrid != null)				
			{
				IWorkOrder aWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
				IPlantEquipmentCost aPlantEquipCost = (IPlantEquipmentCost) NewComponent("Welririx.WorkManagement.PlantEquipmentCost");
				Welririx.Core.Business.IComponent cFound = null;
				int iKey = 1;
				int iIndex = 0;

				// The key comes from gcCostKey, the same column the material and fleet grids use,
				// while the vehicle grid uses gcCostVehicleKey.
				iKey =(int) gstateGrid.UpdatedRows[0].Cells["gcCostKey"].Value;

				rReturn = aWorkOrder.PlantEquipmentCosts.FindByKey(iKey, ref cFound, ref iIndex);
				if (cFound != null)
				{
					aPlantEquipCost = (IPlantEquipmentCost) cFound;
				}
					
				if (rReturn.IsSuccess && aPlantEquipCost != null)
				{
					// Quantity comes from the gcUsage column here, not gcQuantityUsed as in the
					// vehicle and material grids.
					aPlantEquipCost.QuantityUsed = (double) gstateGrid.UpdatedRows[0].Cells["gcUsage"].Value;
					aPlantEquipCost.EquipmentType.Code = (String) gstateGrid.UpdatedRows[0].Cells["gcEquipmentType"].Value;
					aPlantEquipCost.ChargeDateTime = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					aPlantEquipCost.ChargeDateTimeEnd = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeTo"].Value;
					aPlantEquipCost.Comments = (String) gstateGrid.UpdatedRows[0].Cells["gcComments"].Value;
					aPlantEquipCost.SourceBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aPlantEquipCost.SourceBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					aPlantEquipCost.SourceBudgetKey.Load();
					aPlantEquipCost.DestinationBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aPlantEquipCost.DestinationBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					aPlantEquipCost.DestinationBudgetKey.Load();
					aPlantEquipCost.Operator.EmployeeID = (String) gstateGrid.UpdatedRows[0].Cells["gcOperator"].Value;


				
				
					// Blank equipment ("" or one space) sets AssetKey to 1 without a load;
					// otherwise the unit is loaded by the numeric key in gcCompKey, not by the
					// gcEquipment text, and its result replaces rReturn.
					if(((String)gstateGrid.UpdatedRows[0].Cells["gcEquipment"].Value).Equals("") || ((String)gstateGrid.UpdatedRows[0].Cells["gcEquipment"].Value).Equals(" "))
					{
							aPlantEquipCost.EquipmentUnit.AssetKey = 1;
						}
						else
						{
						aPlantEquipCost.EquipmentUnit.AssetKey = (int)gstateGrid.UpdatedRows[0].Cells["gcCompKey"].Value;
						rReturn = aPlantEquipCost.EquipmentUnit.LoadByKey();
					}
					

					//use passed in value
					foreach(GridState.GridCell cCell in gstateGrid.UpdatedRows[0].Cells)
					{
						// The rate always comes from the grid's gcRate cell; no lookup recomputes
						// it when the equipment changes.
						if(cCell.Column.ID.Equals("gcRate"))
						{
							aPlantEquipCost.Rate = (decimal)cCell.Value;
						}
					}
				}

				// These steps sit outside the success block, so a failed FindByKey skips begin and
				// update and reaches the rollback call.
				if(rReturn.IsSuccess)
				{
					rReturn = aPlantEquipCost.BeginTransaction("UpdateCost");
				}
				if(rReturn.IsSuccess)
				{
					rReturn = aPlantEquipCost.Update();
					aWorkOrder.PlantEquipmentCosts.Load();
					gstateGrid.Refresh(true);
				}


				if(rReturn.IsSuccess)
				{
					rReturn = aPlantEquipCost.CommitTransaction("UpdateCost");
				}
				else
				{
					aPlantEquipCost.RollBackTransaction("UpdateCost");				
				}
			}

			return rReturn;
		}



		/// <summary>
		/// Rule that finds the corresponding changed cost item 
		/// and updates it via the BO's Update function
		/// </summary>
		/// <param name="info">Information object array</param>
		public Welririx.Core.Result RuleUpdateFleetEquipmentGrid (params object [] info)
		{
			// Follows the same flow as the plant-equipment rule, but works against the fleet grids
			// and the FleetEquipmentCosts collection.
			Welririx.Core.Result rReturn = Core.Result.Success;
			string decoratedNameEquipment = GetDecoratedName("gridFleetEqUsage");
			string decoratedNameEquipType = GetDecoratedName("gridFleetEqTypeUsage");
			GridState gstateGrid = null;
			if (decoratedNameEquipment != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedNameEquipment);
			}
			else if (decoratedNameEquipType != null)
			{
				gstateGrid = (GridState) GetControlValue(decoratedNameEquipType);
			}
			if (gstateGrid != null)				
			{
				IWorkOrder aWorkOrder = (IWorkOrder) CompList.GetByID("WorkOrder");
				IFleetEquipmentCost aPlantEquipCost = (IFleetEquipmentCost) NewComponent("Welririx.WorkManagement.FleetEquipmentCost");
				Welririx.Core.Business.IComponent cFound = null;
				int iKey = 1;
				int iIndex = 0;

				iKey =(int) gstateGrid.UpdatedRows[0].Cells["gcCostKey"].Value;

				// The lookup runs against FleetEquipmentCosts, and the found item is cast to the
				// fleet cost interface.
				rReturn = aWorkOrder.FleetEquipmentCosts.FindByKey(iKey, ref cFound, ref iIndex);
				if (cFound != null)
				{
					aPlantEquipCost = (IFleetEquipmentCost) cFound;
				}
					
				if (rReturn.IsSuccess && aPlantEquipCost != null)
				{
					aPlantEquipCost.QuantityUsed = (double) gstateGrid.UpdatedRows[0].Cells["gcUsage"].Value;
					aPlantEquipCost.EquipmentType.Code = (String) gstateGrid.UpdatedRows[0].Cells["gcEquipmentType"].Value;
					aPlantEquipCost.ChargeDateTime = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					aPlantEquipCost.ChargeDateTimeEnd = (DateTime) gstateGrid.UpdatedRows[0].Cells["gcChargeTo"].Value;
					aPlantEquipCost.Comments = (String) gstateGrid.UpdatedRows[0].Cells["gcComments"].Value;
					aPlantEquipCost.SourceBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aPlantEquipCost.SourceBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					aPlantEquipCost.SourceBudgetKey.Load();
					aPlantEquipCost.DestinationBudgetKey = (Welririx.Resources.IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					aPlantEquipCost.DestinationBudgetKey.Code = gstateGrid.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					aPlantEquipCost.DestinationBudgetKey.Load();
					aPlantEquipCost.Operator.EmployeeID = (String) gstateGrid.UpdatedRows[0].Cells["gcOperator"].Value;


				
				
					if(((String)gstateGrid.UpdatedRows[0].Cells["gcEquipment"].Value).Equals("") || ((String)gstateGrid.UpdatedRows[0].Cells["gcEquipment"].Value).Equals(" "))
					{
							aPlantEquipCost.EquipmentUnit.AssetKey = 1;
						}
						else
						{
						// As for plant equipment, the unit is loaded by the gcCompKey number; the
						// gcEquipment text only decides whether a unit is set.
						aPlantEquipCost.EquipmentUnit.AssetKey = (int)gstateGrid.UpdatedRows[0].Cells["gcCompKey"].Value;
						rReturn = aPlantEquipCost.EquipmentUnit.LoadByKey();
					}
					

					//use passed in value
					foreach(GridState.GridCell cCell in gstateGrid.UpdatedRows[0].Cells)
					{
						if(cCell.Column.ID.Equals("gcRate"))
						{
							aPlantEquipCost.Rate = (decimal)cCell.Value;
						}
					}
				}

				if(rReturn.IsSuccess)
				{
					rReturn = aPlantEquipCost.BeginTransaction("UpdateCost");
				}
				if(rReturn.IsSuccess)
				{
					rReturn = aPlantEquipCost.Update();
					// The fleet collection is reloaded and the grid refreshed before the commit is
					// attempted.
					aWorkOrder.FleetEquipmentCosts.Load();
					gstateGrid.Refresh(true);
				}


				if(rReturn.IsSuccess)
				{
					rReturn = aPlantEquipCost.CommitTransaction("UpdateCost");
				}
				else
				{
					aPlantEquipCost.RollBackTransaction("UpdateCost");				
				}
			}

			return rReturn;
		}



		/// <summary>
		/// Loads the chosen usage group's costing data into the usage-group grid, replacing its
		/// rows, or clearing them when no table comes back; when no key above 1 is found, it
		/// returns success and changes nothing.
		/// </summary>
		public Welririx.Core.Result RuleSelectUsageGroup()
		{
			Welririx.Core.Result rReturn = Core.Result.Success;

			System.Data.DataSet rUsageData = null;

			int iKey = 1;

			// The key is first read from the posted control whose name contains "ddbUsageGroup";
			// when that gives 1 or less, the drop-down's SelectedValue is tried next. For example,
			// a posted 0 falls back to the selection, while a posted 7 is used directly.
			object objKeyVal = GetControlValueContaining("ddbUsageGroup");

			if(objKeyVal != null)
			{
				iKey = Core.Converter.CastToInt(objKeyVal);
			}

			if(iKey <= 1)
			{
				Welririx.UI.Web.Controls.DropDownBox ddDropDownBox = (Welririx.UI.Web.Controls.DropDownBox)FindControl("ddbUsageGroup");
				if(ddDropDownBox != null)
				{
					iKey = Core.Converter.CastToInt(ddDropDownBox.SelectedValue);
				}
			}

			// Keys of 1 or less are never loaded, so the grid stays as it was.
			if(iKey > 1)
			{
				Welririx.ResourcesManager.Scheduling.IUsageGroupType uGroupType = (Welririx.ResourcesManager.Scheduling.IUsageGroupType)NewComponent("Welririx.ResourcesManager.Scheduling.UsageGroupType");
				if(uGroupType != null)
				{
					uGroupType.UsageGroupKey = iKey;
					rReturn = uGroupType.LoadByKey();
					// Costing data is fetched only for a group that loaded with data, and its
					// result replaces rReturn.
					if(rReturn.IsSuccess && !rReturn.IsNoDataFound)
					{
						rReturn = uGroupType.GetCostingData(ref rUsageData);
						// The grid's posted state is preferred; only when it is missing is the
						// Grid control located and filled directly.
						GridState gridState = (Welririx.UI.Web.Controls.GridState)GetControlValue(GetDecoratedName("gridUsageGroups"));
						if(gridState != null)
						{
							// Only the first table of the data set is shown; a null data set, or
							// one without tables, empties the grid instead.
							if(rUsageData != null && rUsageData.Tables.Count > 0)
							{
								gridState.AddData(rUsageData.Tables[0],false);
							}
							else
							{
								gridState.ClearData();
							}
							// Selections are cleared after every reload, so rows picked under the
							// previous group are not carried into a later add of selected rows.
							rReturn += gridState.ClearSelections();
						}
						else
						{

							Welririx.UI.Web.Controls.Grid queryGrid = (Welririx.UI.Web.Controls.Grid)FindControl("gridUsageGroups");
							if(queryGrid != null)
							{
								if(rUsageData != null && rUsageData.Tables.Count > 0)
								{
									queryGrid.AddData(rUsageData.Tables[0],false);
								}
								else
								{
									queryGrid.State.ClearData();
								}
							}
						}
					}
				}
			}

			return rReturn;
		}



		/// <summary>
		/// Checks that must all pass before group usages are added are the charge fields, each
		/// employee row, a non-empty selection when AddSelected is set, and a current work order;
		/// only then is the private overload called with that work order's number.
		/// </summary>
		public Welririx.Core.Result RuleAddGroupUsages(bool AddSelected)
		{
			Welririx.Core.Result rReturn = Core.Result.Success;

			object oGridState = GetControlValue(GetDecoratedName("gridUsageGroups"));
			if(oGridState is GridState)
			{
				GridState gridState = (GridState)oGridState;

				System.Data.DataView dvGridData;

				// persist holds the labour charge window whose end date the employee checks
				// compare against.
				ILaborCost laborLabourCost = (ILaborCost)CompList.GetByID("persist");
				ILaborCost equipmentLabourCost = (ILaborCost)CompList.GetByID("persist2");

				bool bIsAWorkOrder = false;
				bool bPassChecks = true;

				if(rReturn.IsSuccess)
				{
					// Charge fields are checked first; a failure skips the row checks and the add.
					rReturn = CheckChargeFields(true);
				}

				if(rReturn.IsSuccess)
				{

					dvGridData = gridState.Data;

					if(AddSelected)
					{
						foreach(GridState.GridRow selectedRow in gridState.SelectedRows)
						{
							string sOrdInRow = selectedRow.Cells["gcOrdinal"].Value.ToString();
							string sIDInRow = selectedRow.Cells["gcID"].Value.ToString();

							bool bHasEmployee;
							// Only rows whose ordinal begins with "E" are validated, and rows of
							// any other kind pass unchecked; the ordinal must be non-empty, since
							// Substring(0, 1) throws on an empty string.
							switch(sOrdInRow.Substring(0, 1))
							{							
								case "E":
								{							
									//Employee								
									rReturn += ValidateEmployee(sIDInRow, laborLabourCost.ChargeDateTimeEnd, out bHasEmployee);
									// A failed employee check clears bPassChecks but does not stop
									// the loop, so each failing employee raises its own warning.
									if(bHasEmployee == false)
										bPassChecks = false;
									break;
								}	
							}
						}//end foreach

						// An empty selection shows the SelectResources message and blocks the add;
						// the message result is added to rReturn.
						if(gridState.SelectedRows.Count == 0)
						{
							bPassChecks = false;
							string strMessage = "";
							strMessage = LoadLocalString("SelectResources");
							rReturn += OpenMessageBox(strMessage);
						}
					
					}//end if AddSelected

					else
					{
						// Without AddSelected, every row of the underlying table is checked,
						// including rows the view may filter out; cells are cast to string, so a
						// DBNull value throws.
						foreach(System.Data.DataRow rowData in dvGridData.Table.Rows)
						{
							string sOrdInRow = (string)rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcOrdinal"));
							string sIDInRow = (string)rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcID"));

							bool bHasEmployee;
							switch(sOrdInRow.Substring(0, 1))
							{							
								case "E":
								{							
									//Employee								
									rReturn += ValidateEmployee(sIDInRow, laborLabourCost.ChargeDateTimeEnd, out bHasEmployee);
									if(bHasEmployee == false)
										bPassChecks = false;
									break;
								}	
							}
						}
					}
				}

				if(rReturn.IsSuccess)
				{
					if(bPassChecks)
					{
						// The work-order check runs only after all earlier checks passed, and
						// bPassChecks then reflects only whether the activity is a work order.
						rReturn += UseCurrentWorkOrderNumber(GetActivityKey(), out bIsAWorkOrder);
						bPassChecks = bIsAWorkOrder;
					}
				}

				// This runs only if rReturn succeeded and every check passed.
				if(rReturn.IsSuccess && bPassChecks)
				{
					IWorkOrder theWorkOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

					// The work order is read from CompList after that check, and its number is
					// passed to the overload that adds the rows.
					rReturn += RuleAddGroupUsages(AddSelected, theWorkOrder.WorkOrderNumber);				
				}
			}

			return rReturn;
		}



		/// <summary>
		/// Shows a warning and sets bAdd to false when the employee cannot be found or expires
		/// before chargeDateEnd; the warnings do not change the returned result, which is the load
		/// result or success.
		/// </summary>
		public Welririx.Core.Result ValidateEmployee(string employeeID, DateTime chargeDateEnd, out bool bAdd)
		{
			Welririx.Core.Result rReturn = Core.Result.Success;

			bAdd = true;
			// An empty ID is accepted without a lookup, and bAdd stays true.
			if(employeeID != "")
			{
				Welririx.Resources.IEmployee theEmployee = (Welririx.Resources.IEmployee)NewComponent("Welririx.Resources.Employee");
				if(theEmployee != null)
				{
					theEmployee.EmployeeID = employeeID;
					rReturn = theEmployee.LoadByID();
					if(rReturn.IsSuccess && !rReturn.IsNoDataFound)
					{
						// An expiry equal to the default date counts as no expiry; otherwise, an
						// employee whose expiry falls two days before the charge end is rejected,
						// while one expiring on or after it passes.
						if(theEmployee.ExpireDate != Welririx.Core.Business.NullDefault.DateTimeDefault &&
							theEmployee.ExpireDate < chargeDateEnd)
						{
							string sMessage = "ExpiredEmployee";
							LoadLocalString(ref sMessage, sMessage, employeeID);

							OpenMessageBox(sMessage,UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Warning);
							bAdd = false;
						}
					}
					else
					{
						// Both a failed load and a successful load with no data land here, so an
						// unknown ID gets the InvalidEmployee warning.
						string sMessage = "InvalidEmployee";
						LoadLocalString(ref sMessage, sMessage, employeeID);
						
						OpenMessageBox(sMessage,UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Warning);
						bAdd = false;
					}
				}
			}

			return rReturn;
		}



		/// <summary>
		/// Adds each selected row, or every row, of the usage-group grid as a resource on the given
		/// work order, then reloads the current usages grid when no row failed.
		/// </summary>
		private Welririx.Core.Result RuleAddGroupUsages(bool UseSelected, int WorkOrderNumber)
		{
			Welririx.Core.Result rReturn = Core.Result.Success;

			ILaborCost laborLabourCost = (ILaborCost)CompList.GetByID("persist");
			ILaborCost equipmentLabourCost = (ILaborCost)CompList.GetByID("persist2");

			//Use the work from the working window as the default.
			DateTime dtStartWork = laborLabourCost.ChargeDateTime;
			// Both charge windows, from persist and persist2, are read once and passed unchanged
			// for every row.
			DateTime dtFinishWork = laborLabourCost.ChargeDateTimeEnd;

			DateTime dtStartEquipment = equipmentLabourCost.ChargeDateTime;
			DateTime dtFinishEquipment = equipmentLabourCost.ChargeDateTimeEnd;

			// The task key is read once and shared by all rows.
			int iTaskKey = GetTaskDefinitionKey();

			object oGridState = GetControlValue(GetDecoratedName("gridUsageGroups"));
			if(oGridState is GridState)
			{
				GridState gridState = (GridState)oGridState;
				System.Data.DataView dvGridData = gridState.Data;

				//Loop through each row
				string sOrdRow;
				string sUnitTypeRow;
				string sIDRow;
				string sJobClassRow;
				double dUsageRow;
				double dEquipActUsageRow;

				if(UseSelected)
				{
					foreach(GridState.GridRow selectedRow in gridState.SelectedRows)
					{
						sOrdRow = selectedRow.Cells["gcOrdinal"].Value.ToString();
						sUnitTypeRow = selectedRow.Cells["gcUnitType"].Value.ToString();
						sIDRow = selectedRow.Cells["gcID"].Value.ToString();
						sJobClassRow = selectedRow.Cells["gcJobClass"].Value.ToString();
						dUsageRow = Core.Converter.CastToDouble(selectedRow.Cells["gcTotalUsage"].Value);
						// The actual usage comes from the ebUsage control rather than the row, so
						// every row receives the same value.
						dEquipActUsageRow = Core.Converter.CastToDouble(GetControlValueContaining("ebUsage"));
						rReturn += GroupUsage_AddResource(sOrdRow,sUnitTypeRow,sIDRow,dEquipActUsageRow,
							sJobClassRow, dUsageRow,
							dtStartWork, dtFinishWork,
							dtStartEquipment, dtFinishEquipment,
							iTaskKey, WorkOrderNumber);

						// The loop stops at the first failing row; rows added before it are not
						// undone by this method.
						if(!rReturn.IsSuccess)
						{
							break;
						}
					}//end foreach
				}
				else
				{
					foreach(System.Data.DataRow rowData in dvGridData.Table.Rows)
					{
						// Cells are cast to string, so a DBNull in the ordinal, unit type, ID or
						// job class column throws InvalidCastException; total usage goes through
						// CastToDouble instead.
						sOrdRow = (string)rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcOrdinal"));
						sUnitTypeRow = (string)rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcUnitType"));
						sIDRow = (string)rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcID"));
						sJobClassRow = (string)rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcJobClass"));
						dUsageRow = Core.Converter.CastToDouble(rowData.ItemArray.GetValue(dvGridData.Table.Columns.IndexOf("gcTotalUsage")));
						dEquipActUsageRow = Core.Converter.CastToDouble(GetControlValueContaining("ebUsage"));

						rReturn += GroupUsage_AddResource(sOrdRow,sUnitTypeRow,sIDRow,dEquipActUsageRow,
							sJobClassRow, dUsageRow,
							dtStartWork, dtFinishWork,
							dtStartEquipment, dtFinishEquipment,
							iTaskKey, WorkOrderNumber);

						if(!rReturn.IsSuccess)
						{
							break;
						}
					}
				}
			}

			// The current usages grid is reloaded only when no row failed, which includes the case
			// of no rows or no grid state at all.
			if(rReturn.IsSuccess)
			{
				LoadCurrentUsagesGrid();
			}

			return rReturn;
		}

	}
}
