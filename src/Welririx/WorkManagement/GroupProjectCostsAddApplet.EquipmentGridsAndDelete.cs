/*
 * Handles the equipment-cost and cost-delete actions of the group project cost entry applet.
 * Popup-close handlers copy a chosen plant or fleet asset into the pending cost component and load
 * its equipment type; the fleet one is reached through the asset lookup this code opens.
 * Grid-update rules copy the first edited row of a plant or fleet usage grid onto the matching
 * saved cost and persist it in an "UpdateCosts" transaction. The delete handler reads a prefixed
 * key from the resource usage grid, deletes that cost from the matching project collection and
 * reloads the summarized costs into the grid. The add rules validate the page, pass the pending
 * component values to add helpers and refresh the matching grid; components are shared through
 * CompList IDs such as "persist" and "GroupProject", and the state value "CostingMethod" steers
 * material deletes and summaries.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.Core.BuiltInComponent;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core.Utils;
using Welririx.Common;
using System.Collections.Generic;
using Welririx.Inventory;
using Welririx.Inventory.Transactions;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web;
using Welririx.Resources;
using Welririx.AssetManagement.Fleet;

namespace Welririx.WorkManagement {
	/// <summary>
	/// Custom class for applet Welririx.WorkManagement.GroupProjectCostsAddApplet.
	/// </summary>
	public partial class GroupProjectCostsAddApplet : VisualApplet {
		/// <summary>
		/// called when user clicks on lookup selection for custom search list
		/// </summary>
		/// <param name="keys">Popup return values</param>
		/// <returns>Result</returns>
		public Result OnAssocPopupClosePlantEQ(params object[] keys) 
		{
			Result result = Result.Success;

			// The "persist" component is handled as a labor cost; its HoursWorked is filled from
			// the selected unit's total usage here.
			IGroupProjectLaborCost component = (IGroupProjectLaborCost) CompList.GetByID("persist");
			// Only a GridState in the first popup value is handled; any other return leaves the
			// components unchanged and returns Success.
			if (keys.Length > 0 && keys[0] is GridState)
			{
				GridState gridState = (GridState) keys[0];
				IGroupProjectPlantEquipmentCost newpcost=(IGroupProjectPlantEquipmentCost)CompList.GetByID("GroupProjectPlantEquipmentCost");
			
				if (newpcost != null)
				{
				
					// The selected key can arrive boxed as an int or as text; for example "42" is
					// parsed to 42 by Int32.Parse. A key of any other type leaves AssetKey as it
					// was.
					if (gridState.SelectedKey is Int32)
					{
						
						newpcost.EquipmentUnit.AssetKey = (int)gridState.SelectedKey;
					}
					else if (gridState.SelectedKey is string)
					{
						newpcost.EquipmentUnit.AssetKey = Int32.Parse(gridState.SelectedKey.ToString());
					}
					
					if (newpcost != null)
					{
						
					
						// The unit's total usage becomes the labor cost's hours, and the unit's
						// type code is used to load the equipment type, whose load result is the
						// method's result.
						component.HoursWorked = newpcost.EquipmentUnit.Detail.TotalUsage;
						
						newpcost.EquipmentType.Code= newpcost.EquipmentUnit.UnitType;
						
						result = newpcost.EquipmentType.LoadByID();		
					}
				}
			}

			return result;
		}
		
		/// <summary>
		/// Copies the first edited row of the plant equipment grid onto the project's plant cost
		/// with the same cost key, then saves it in an "UpdateCosts" transaction and reloads the
		/// collection and grid.
		/// </summary>
		public Result RuleUpdatePlantEquipmentGrid(params object[] info)
		{
			Result result = Result.Success;
			
			
			
			string tableName = this.GetDecoratedName("gridPlantEqUsage");
			
			string tableName1 = this.GetDecoratedName("gridPlantEqTypeUsage");
				
			GridState gridState = null;
			
			// The per-unit grid name is tried first; the per-type grid is read only when the
			// per-unit name resolves to null.
			if (tableName != null)
			{
				gridState = (GridState)GetControlValue(tableName);
			}
			else if (tableName1 != null)
			{
				gridState = (GridState)GetControlValue(tableName1);
			}
			
			if( gridState != null )
			{
				IGroupProject component = (IGroupProject) CompList.GetByID("GroupProject");
				// A new component is the fallback; when FindByKey locates the cost key in the
				// project's collection, that instance is edited instead.
				IGroupProjectPlantEquipmentCost pcost = (IGroupProjectPlantEquipmentCost) NewComponent("Welririx.WorkManagement.GroupProjectPlantEquipmentCost");
				
				//get update info
				int costKey = 1;
				int index = 0;
				// Only the first updated row is read, so further edited rows in the same postback
				// are not saved.
				costKey = (int)gridState.UpdatedRows[0].Cells["gcCostKey"].Value;
				
				IComponent itemComponent = null;
				
				result = component.GroupProjectPlantEquipmentCosts.FindByKey(costKey, ref itemComponent, ref index);
				if (itemComponent != null)
				{
					pcost = (IGroupProjectPlantEquipmentCost) itemComponent;
				}

				// Cells are unboxed with direct casts, so each cell must hold exactly the cast
				// type, such as a double for usage and a DateTime for both charge dates.
				if (result.IsSuccess && pcost != null && result.IsSuccess)
				{
					//Record the type of cost
					
					pcost.QuantityUsed = (double)gridState.UpdatedRows[0].Cells["gcUsage"].Value;
					
					pcost.EquipmentType.Code = (string)gridState.UpdatedRows[0].Cells["gcEquipmentType"].Value;
					
					pcost.ChargeDateTime = (DateTime)gridState.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					pcost.ChargeDateTimeEnd = (DateTime)gridState.UpdatedRows[0].Cells["gcChargeTo"].Value;
					pcost.Comments = (string)gridState.UpdatedRows[0].Cells["gcComments"].Value;
					
					// Each budget number is a new component located by its code through Load,
					// replacing whatever budget object the cost held.
					pcost.SourceBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					pcost.SourceBudgetKey.Code = gridState.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					pcost.SourceBudgetKey.Load();
					
					pcost.DestinationBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					pcost.DestinationBudgetKey.Code = gridState.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					pcost.DestinationBudgetKey.Load();

					pcost.Operator.EmployeeID = (string)gridState.UpdatedRows[0].Cells["gcOperator"].Value;


					// Blank or single-space equipment text sets AssetKey to 1 without a load;
					// otherwise the key comes from the gcCompKey column and its load result
					// becomes result, so a failed load skips the transaction and the update.
					if(((string)gridState.UpdatedRows[0].Cells["gcEquipment"].Value).Equals("")||((string)gridState.UpdatedRows[0].Cells["gcEquipment"].Value).Equals(" "))
						pcost.EquipmentUnit.AssetKey = 1;
					else
					{
						pcost.EquipmentUnit.AssetKey = (int)gridState.UpdatedRows[0].Cells["gcCompKey"].Value;
						result = pcost.EquipmentUnit.LoadByKey();
					}
					// Rate is found by scanning the cells for the column ID; if several cells
					// match, the last one's value is kept.
					foreach( GridState.GridCell cell in gridState.UpdatedRows[0].Cells )
					{
						if( cell.Column.ID.Equals("gcRate") )
						{
							pcost.Rate = (decimal)cell.Value;
						}
					}
					
				}
				
				
				// The steps run as begin, update, commit; if any step fails, including the earlier
				// unit load, the else branch calls RollBackTransaction.
				if (result.IsSuccess)
				{
					
					result = pcost.BeginTransaction("UpdateCosts");
				}

				if (result.IsSuccess)
				{
					result = pcost.Update();
					
					//have to reload because cost type
					//is set by U2K during record's update
					
					component.GroupProjectPlantEquipmentCosts.Load();
				
					gridState.Refresh(true);
					
				}
				
				if (result.IsSuccess)
				{
					result = pcost.CommitTransaction("UpdateCosts");
				}
				else
				{
					pcost.RollBackTransaction("UpdateCosts");
				}
			}
			

			return result;
		}
		
		/// <summary>
		/// EventAssetPopupFleetEQ
		/// </summary>
		/// <returns>Return a value of type Result</returns>
		public Result EventAssetPopupFleetEQ()
		{
			DBOperativeCollection myCEx = new DBOperativeCollection();
			string assetID = (string) this.GetControlValue(VContext.SourceID);
			if (assetID != null && assetID.Length > 0)
			{
				myCEx.Add(new IDOperativeByCommonID("AssetManagement", "Asset.ID", ComparisonOperator.Contains, assetID));
			}

			return this.CallChildApplet("Welririx.AssetManagement.AssetControlLookupApplet", new EventDelegate(OnAssocPopupCloseFleetEQ), myCEx, 110, this.PagePath + "/../../AssetManagement/AssetManagementApplet/AssetControl/AssetControlLookup_SingleField.ascx", "Fleet Equipment");
		}
		
		/// <summary>
		/// called when user clicks on lookup selection for custom search list
		/// </summary>
		/// <param name="keys">Popup return values</param>
		/// <returns>Result</returns>
		public Result OnAssocPopupCloseFleetEQ(params object[] keys) 
		{
			// Applies a selected fleet asset to the pending fleet cost, copying its usage into the
			// "persist" labor cost's hours and loading its equipment type.
			Result result = Result.Success;

			IGroupProjectLaborCost component = (IGroupProjectLaborCost) CompList.GetByID("persist");
			if (keys.Length > 0 && keys[0] is GridState)
			{
				GridState gridState = (GridState) keys[0];
				IGroupProjectFleetEquipmentCost newfcost=(IGroupProjectFleetEquipmentCost) CompList.GetByID("GroupProjectFleetEquipmentCost");
			
				if (newfcost != null)
				{
				
					if (gridState.SelectedKey is Int32)
					{
						newfcost.EquipmentUnit.AssetKey = (int)gridState.SelectedKey;
					}
					else if (gridState.SelectedKey is string)
					{
						
						newfcost.EquipmentUnit.AssetKey = Int32.Parse(gridState.SelectedKey.ToString());
						
					}
					
						
					// These steps run whenever the fleet cost component exists, even if the
					// selected key was of neither handled type.
					component.HoursWorked = newfcost.EquipmentUnit.Detail.TotalUsage;
						
					newfcost.EquipmentType.Code= newfcost.EquipmentUnit.UnitType;
						
					result = newfcost.EquipmentType.LoadByID();	
						
						
				}
			}

			return result;
		}
		
		/// <summary>
		/// Fleet counterpart of RuleUpdatePlantEquipmentGrid; it reads the same first edited row
		/// and columns and keeps the same begin, update, reload, commit order against the fleet
		/// grids and collection.
		/// </summary>
		public Result RuleUpdateFleetEquipmentGrid(params object[] info)
		{
			Result result = Result.Success;
			
			string tableName = this.GetDecoratedName("gridFleetEqUsage");
			
			string tableName1 = this.GetDecoratedName("gridFleetEqTypeUsage");
				
			GridState gridState = null;
			
			if (tableName != null)
			{
				gridState = (GridState)GetControlValue(tableName);
			}
			else if (tableName1 != null)
			{
				gridState = (GridState)GetControlValue(tableName1);
			}
			
			if( gridState != null )
			{
				IGroupProject component = (IGroupProject) CompList.GetByID("GroupProject");
				IGroupProjectFleetEquipmentCost fcost = (IGroupProjectFleetEquipmentCost) NewComponent("Welririx.WorkManagement.GroupProjectFleetEquipmentCost");
				
				//get update info
				int costKey = 1;
				int index = 0;
				costKey = (int)gridState.UpdatedRows[0].Cells["gcCostKey"].Value;
				
				IComponent itemComponent = null;
				
				result = component.GroupProjectFleetEquipmentCosts.FindByKey(costKey, ref itemComponent, ref index);
				if (itemComponent != null)
				{
					fcost = (IGroupProjectFleetEquipmentCost) itemComponent;
				}

				if (result.IsSuccess && fcost != null && result.IsSuccess)
				{
					//Record the type of cost
					
					fcost.QuantityUsed = (double)gridState.UpdatedRows[0].Cells["gcUsage"].Value;
					
					fcost.EquipmentType.Code = (string)gridState.UpdatedRows[0].Cells["gcEquipmentType"].Value;
					
					fcost.ChargeDateTime = (DateTime)gridState.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					fcost.ChargeDateTimeEnd = (DateTime)gridState.UpdatedRows[0].Cells["gcChargeTo"].Value;
					fcost.Comments = (string)gridState.UpdatedRows[0].Cells["gcComments"].Value;
					
					
					fcost.SourceBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					fcost.SourceBudgetKey.Code = gridState.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					fcost.SourceBudgetKey.Load();
					
					fcost.DestinationBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					fcost.DestinationBudgetKey.Code = gridState.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					fcost.DestinationBudgetKey.Load();
					
					fcost.Operator.EmployeeID = (string)gridState.UpdatedRows[0].Cells["gcOperator"].Value;


					if(((string)gridState.UpdatedRows[0].Cells["gcEquipment"].Value).Equals("")||((string)gridState.UpdatedRows[0].Cells["gcEquipment"].Value).Equals(" "))
						fcost.EquipmentUnit.AssetKey = 1;
					else
					{
						fcost.EquipmentUnit.AssetKey = (int)gridState.UpdatedRows[0].Cells["gcCompKey"].Value;
						result = fcost.EquipmentUnit.LoadByKey();
					}
					
					foreach( GridState.GridCell cell in gridState.UpdatedRows[0].Cells )
					{
						if( cell.Column.ID.Equals("gcRate") )
						{
							fcost.Rate = (decimal)cell.Value;
						}
					}
				}
				
				
				if (result.IsSuccess)
				{
					
					result = fcost.BeginTransaction("UpdateCosts");
				}

				if (result.IsSuccess)
				{
					result = fcost.Update();
					
					//have to reload because cost type
					//is set by U2K during record's update
					
					component.GroupProjectFleetEquipmentCosts.Load();
				
					gridState.Refresh(true);
				}
				
				if (result.IsSuccess)
				{
					result = fcost.CommitTransaction("UpdateCosts");
				}
				else
				{
					fcost.RollBackTransaction("UpdateCosts");
				}
			}

			return result;
		}
		
		/// <summary>
		/// EventDeleteCost
		/// </summary>
		/// <returns>Return a value of type Result</returns>
		public Result EventDeleteCost(params object[] keys)
		{
			Result result = Result.Success;
			
			//construct request
			IGroupProject component = (IGroupProject) CompList.GetByID("GroupProject");
			
			//get the grid
			object dataGrid = this.GetControlValue( this.GetDecoratedName("gridResourceUsage") );
			
			if( dataGrid != null && dataGrid is GridState )
			{
				GridState gridState = (GridState) dataGrid;
			
				if( gridState.DeletedKeys.Count > 0 )
				{
					string delKey = (string)gridState.DeletedKeys[0];
					// The numeric suffix is parsed before the switch, so a key such as "Fx" throws
					// before any prefix is checked. An unmatched prefix deletes nothing, but the
					// grid is still reloaded.
					int key = Int32.Parse(delKey.Substring(1));
				
					switch( delKey.Substring(0,1) )
					{
					// Each branch reloads its collection, finds the key, deletes inside a
					// "DeleteCosts" transaction and removes the item from the in-memory collection
					// only after the commit. On a failed delete, the rollback's result replaces
					// the delete error.
					case "C" :
						
						IComponent c;
						result += component.GroupProjectContractorCosts.Load();
						result += component.GroupProjectContractorCosts.FindByKey(key, out c);
						if(result.IsSuccess && c!=null)
						{	result=c.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=c.Delete();
						
								if(result.IsSuccess)
								{
									result=c.CommitTransaction("DeleteCosts");
									component.GroupProjectContractorCosts.Remove(c);
								}
								else
								{
										result=c.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
				
					case "L" :
				
						IComponent l;
						result += component.GroupProjectLaborCosts.Load();
						result += component.GroupProjectLaborCosts.FindByKey(key, out l);
						if(result.IsSuccess && l!=null)
						{	result=l.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=l.Delete();
						
								if(result.IsSuccess)
								{
									result=l.CommitTransaction("DeleteCosts");
									component.GroupProjectLaborCosts.Remove(l);
								}
								else
								{
									result=l.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
				
					case "F" :
				
						IComponent f;
						result += component.GroupProjectFleetEquipmentCosts.Load();
						result += component.GroupProjectFleetEquipmentCosts.FindByKey(key, out f);
						if(result.IsSuccess && f!=null)
						{	result=f.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=f.Delete();
						
								if(result.IsSuccess)
								{
									result=f.CommitTransaction("DeleteCosts");
									component.GroupProjectFleetEquipmentCosts.Remove(f);
								}
								else
								{
										result=f.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
					// Unlike the other branches, the rollback result is not assigned here, so the
					// failed delete's result is returned.
					case "P" :
				
						IComponent p;
						result += component.GroupProjectPlantEquipmentCosts.Load();
						result += component.GroupProjectPlantEquipmentCosts.FindByKey(key, out p);
						if(result.IsSuccess && p!=null)
						{	result=p.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=p.Delete();
						
								if(result.IsSuccess)
								{
									result=p.CommitTransaction("DeleteCosts");
									component.GroupProjectPlantEquipmentCosts.Remove(p);
								}
								else
								{
									p.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
					// Under the "Auto Record" or "Check Issues" costing methods, material deletes
					// go through the inventory transactions applet. Otherwise the part cost is
					// deleted directly in a "DeleteMatCost" transaction, with the results added
					// together.
					case "M" :
				
						string methodName = this.GetStateValue("CostingMethod").ToString();
						if( methodName == "Auto Record" || methodName == "Check Issues")
						{
							string costKeyStr = delKey.Substring(1);
							// This converts the same suffix already parsed into key.
							int costKey = Core.Converter.CastToInt(costKeyStr);
							
							result = DeleteMaterialInUsageGroupGrid(costKey);
						}
						else
						{

							IComponent m;
							result += component.GroupProjectPartCosts.Load();
							result += component.GroupProjectPartCosts.FindByKey(key, out m);
							if(result.IsSuccess && m!=null)
							{	result+=m.BeginTransaction("DeleteMatCost");
				
								if(result.IsSuccess)
								{
									result+=m.Delete();
						
									if(result.IsSuccess)
									{
										result+=m.CommitTransaction("DeleteMatCost");
										component.GroupProjectPartCosts.Remove(m);
									}
									else	result=m.RollBackTransaction("DeleteMatCost");
								}
							}
						}
						break;
					case "X" :
				
						IComponent ex;
						result += component.GroupProjectExtraItemCosts.Load();
						result += component.GroupProjectExtraItemCosts.FindByKey(key, out ex);
						if(result.IsSuccess && ex!=null)
						{	result=ex.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=ex.Delete();
						
								if(result.IsSuccess)
								{
									result=ex.CommitTransaction("DeleteCosts");
									component.GroupProjectExtraItemCosts.Remove(ex);
								}
								else
								{
										result=ex.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
				
					case "T" :
				
						IComponent t;
						result += component.GroupProjectToolCosts.Load();
						result += component.GroupProjectToolCosts.FindByKey(key, out t);
						if(result.IsSuccess && t!=null)
						{	result=t.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=t.Delete();
						
								if(result.IsSuccess)
								{
									result=t.CommitTransaction("DeleteCosts");
									component.GroupProjectToolCosts.Remove(t);
								}
								else
								{
										result=t.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
				
					case "V" :
				
						IComponent v;
						result += component.GroupProjectVehicleCosts.Load();
						result += component.GroupProjectVehicleCosts.FindByKey(key, out v);
						if(result.IsSuccess && v!=null)
						{	result=v.BeginTransaction("DeleteCosts");
				
							if(result.IsSuccess)
							{
								result=v.Delete();
						
								if(result.IsSuccess)
								{
									result=v.CommitTransaction("DeleteCosts");
									component.GroupProjectVehicleCosts.Remove(v);
								}
								else
								{
										result=v.RollBackTransaction("DeleteCosts");
								}
							}
						}
						break;
					}
				}
				
				
				// Reload the costs
				if( component != null && gridState != null )
				{
					DataSet ds;
					string costingMethod = this.GetStateValue("CostingMethod").ToString();
					result += component.SummarizeCosts(out ds,costingMethod);
					gridState.AddData(ds.Tables[0], false);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Loads the part cost by key and, on success, sets the "InStandardsUsageGrid" state flag
		/// and opens the inventory transactions applet with that part cost. No record is deleted
		/// here; OnSaveReturnFromIssueForm handles the return.
		/// </summary>
		public Result DeleteMaterialInUsageGroupGrid(int costKey) 
		{
			
			Result result = Result.Success;

			//construct request
			IGroupProjectPartCost partCost = (IGroupProjectPartCost)NewComponent("Welririx.WorkManagement.GroupProjectPartCost");
			partCost.CostKey = costKey;
			result += partCost.LoadByKey();
				
			if(result.IsSuccess)
			{					
				this.SaveStateValue("InStandardsUsageGrid", true);
				
				//call the inventory transaction forms
				result += this.CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet", new EventDelegate(OnSaveReturnFromIssueForm), partCost, VContext.InstanceId);
			}
			
			return result;	
		}
		
		/// <summary>
		/// RuleAddExtraItemUsage
		/// </summary>
		/// <returns>Return a value of type Result</returns>
		public Result RuleAddExtraItemUsage()
		{
			Result result = Result.Success;

			IGroupProjectExtraItemCost pcost = (IGroupProjectExtraItemCost) CompList.GetByID("GroupProjectExtraItemCost");

			if (this.ValidatePageControls())
			{
				result += this.ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Success)
				{
					result = AddNewExtraItemUsage(pcost.ExtraItem.Code,pcost.HoursUsed,pcost.Comments);
					
					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridExtraItemUsage");
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// RuleAddFleetEquipmentUsage
		/// </summary>
		/// <returns>Return a value of type Result</returns>
		public Result RuleAddFleetEquipmentUsage()
		{
			Result result = Result.Success;

			//get the cost component
			IGroupProjectFleetEquipmentCost eCost = (IGroupProjectFleetEquipmentCost) CompList.GetByID("GroupProjectFleetEquipmentCost");
			IGroupProjectLaborCost gCost = (IGroupProjectLaborCost)CompList.GetByID("persist");

			if (this.ValidatePageControls())
			{
				result += this.ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Success)
				{
					// If the asset search box holds an ID that differs from the cost's unit, that
					// fleet equipment is loaded and its ID and unit type are copied in. For
					// example, a unit "A1" on the cost with "B2" typed loads B2; if B2 is not
					// found, the cost stays unchanged.
					String equipmentIDCtrlName = GetDecoratedName("AssetControl_FEQ_SearchEdit_ebID");
					if( equipmentIDCtrlName != null )
					{
						String equipmentID = GetControlValueContaining("AssetControl_FEQ_SearchEdit_ebID").ToString();

						//if we have a value and it's a different one, update it
						IFleetEquipment fleetEq = (IFleetEquipment) NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
						if( equipmentID.Length > 0 && fleetEq != null && eCost.EquipmentUnit.ID != equipmentID )
						{
							fleetEq.ID = equipmentID;
							result += fleetEq.LoadByID();
							if( result.IsSuccess && !result.IsNoDataFound)
							{
								eCost.EquipmentUnit.ID = fleetEq.ID;
								eCost.EquipmentType.Code = fleetEq.UnitType.Code;
							}
						}
					}
					
					// Assigning result here replaces the lookup's result, so the add always runs
					// once validation passes.
					result = AddNewFleetEquipmentUsage(eCost.EquipmentUnit.ID, eCost.EquipmentType.Code, eCost.Operator.EmployeeID, eCost.QuantityUsed, gCost.HoursWorked, eCost.Comments);

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridFleetEqUsage");
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Records usage by equipment type alone: it passes an empty unit ID and zero hours and
		/// refreshes the per-type grid.
		/// </summary>
		public Result RuleAddFleetEquipmentTypeUsage()
		{
			Result result = Result.Success;

			//get the cost component
			IGroupProjectFleetEquipmentCost eCost = (IGroupProjectFleetEquipmentCost) CompList.GetByID("GroupProjectFleetEquipmentCost");

			if (this.ValidatePageControls())
			{
				result += this.ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Success)
				{	
					result = AddNewFleetEquipmentUsage("", eCost.EquipmentType.Code, eCost.Operator.EmployeeID, eCost.QuantityUsed, 0, eCost.Comments);
					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridFleetEqTypeUsage");
					}
				}
			}
			return result;
		}
		
	}
}
