/*
 * Adds and deletes cost lines on a work order's costs applet. EventDeleteCost takes the first
 * deleted key from the resource usage grid. The key's first character picks a cost collection on
 * the "WorkOrder" component and the rest is the numeric cost key. The line is deleted inside a
 * named transaction, and the grid is then rebuilt from a fresh cost summary. Most RuleAdd methods
 * read an entry component from CompList, run page and child-applet validation, call an AddNew
 * helper and refresh one named grid. The extra item and professional rules can instead park a
 * detached cost component in state under "SV_CostComponent".
 */
#region Imports
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Converters;
using Welririx.Security;
using Welririx.Utils;
using Welririx.Utils.Diagnostics;
using Welririx.Utils.Configuration;

using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;

using Welririx.UI.Web;
using Welririx.UI.Web.Actions;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
#endregion


namespace Welririx.WorkManagement
{
	#region Main Class
	public partial class WorkOrderCostsAddApplet : VisualApplet
	{
		/// <summary>
		/// Deletes a single cost line chosen in the grid. For a key such as "L42", the prefix "L"
		/// selects LaborCosts and 42 becomes CostKey. A prefix outside C, L, F, P, M, X, T and V
		/// deletes nothing, but the grid is still refreshed and Success is returned.
		/// </summary>
		public Result EventDeleteCost(params object[] keys)
		{
			Result result = Result.Success;
			// The work order component is shared through CompList under the ID "WorkOrder"; every
			// branch below reads its cost collections from it.
			IWorkOrder badWO = (IWorkOrder)CompList.GetByID("WorkOrder");

			object objCostList = GetControlValue(GetDecoratedName("gridResourceUsage"));
			// When the grid has posted no GridState, the method skips both deletion and refresh
			// and returns Success.
			if (objCostList != null && objCostList is GridState)
			{
				GridState gridCost = (GridState)objCostList;
				if (gridCost.DeletedKeys.Count > 0)
				{
					// Only index 0 is handled; any further keys deleted in the same postback are
					// ignored.
					string key = (string)gridCost.DeletedKeys[0];
					// int.Parse throws on a key whose remainder is not numeric, for example "L"
					// alone or "Lx".
					int CostKey = int.Parse(key.Substring(1));

					switch (key.Substring(0, 1))
					{
						#region Workers
						case "C":
							{
								IComponent cc;

								// Load runs before FindByKey so the collection is filled before
								// the lookup. Because both use +=, a failed load keeps result
								// failed and stops the deletion.
								result += badWO.ContractorCosts.Load();
								result += badWO.ContractorCosts.FindByKey(CostKey, out cc);

								if (result.IsSuccess && cc != null)
								{
									// From here on result is assigned, not accumulated, so it ends
									// up holding the outcome of the last transaction step.
									result = cc.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										// If Delete fails, the transaction named "DeleteCost" is
										// rolled back and the component stays in the collection.
										result = cc.Delete();

										if (result.IsSuccess)
										{
											result = cc.CommitTransaction("DeleteCost");
											// The component leaves the in-memory collection right
											// after the commit call, whatever Result that call
											// returned.
											badWO.ContractorCosts.Remove(cc);
										}
										else
											result = cc.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						case "L":
							{
								IComponent lc;

								// Labor lines follow the same load, find, delete and commit order
								// as contractor lines.
								result += badWO.LaborCosts.Load();
								result += badWO.LaborCosts.FindByKey(CostKey, out lc);

								if (result.IsSuccess && lc != null)
								{
									result = lc.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										result = lc.Delete();

										if (result.IsSuccess)
										{
											result = lc.CommitTransaction("DeleteCost");
											badWO.LaborCosts.Remove(lc);
										}
										else
											result = lc.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						#endregion
						#region Equipment
						case "F":
							{
								IComponent fec;

								// Fleet equipment lines use the same transactional delete
								// sequence.
								result += badWO.FleetEquipmentCosts.Load();
								result += badWO.FleetEquipmentCosts.FindByKey(CostKey, out fec);

								if (result.IsSuccess && fec != null)
								{
									result = fec.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										result = fec.Delete();

										if (result.IsSuccess)
										{
											result = fec.CommitTransaction("DeleteCost");
											badWO.FleetEquipmentCosts.Remove(fec);
										}
										else
											result = fec.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						case "P":
							{
								IComponent pec;

								result += badWO.PlantEquipmentCosts.Load();
								result += badWO.PlantEquipmentCosts.FindByKey(CostKey, out pec);

								if (result.IsSuccess && pec != null)
								{
									result = pec.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										// In this branch the rollback's Result is not assigned, so
										// after a failed Delete, result still holds the Delete
										// failure.
										result = pec.Delete();

										if (result.IsSuccess)
										{
											result = pec.CommitTransaction("DeleteCost");
											badWO.PlantEquipmentCosts.Remove(pec);
										}
										else
											pec.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						#endregion
						#region Items
						case "M":
							{
								IComponent mc;

								// The costing method saved in applet state decides whether
								// material is deleted directly or handed to the inventory issue
								// flow.
								string strCostingMethod = ((String)GetStateValue("CostingMethod")).ToString();

								if (strCostingMethod == "Auto Record" || strCostingMethod == "Check Issues")
								{
									// Reuses the digits after the prefix. For "M15", valA is 15,
									// the same value as CostKey.
									string cost = key.Substring(1);
									int valA = Welririx.Core.Converter.CastToInt(cost);
									// Under these two costing methods no transaction runs here;
									// the child applet opened by
									// DeleteMaterialInStandardsUsageGrid takes over.
									result = DeleteMaterialInStandardsUsageGrid(valA);
								}
								else
								{
									result += badWO.MaterialCosts.Load();
									result += badWO.MaterialCosts.FindByKey(CostKey, out mc);

									if (result.IsSuccess &&
										mc != null)
									{
										// Unlike the other branches, each step here uses +=, so an
										// earlier warning or failure is kept in the returned
										// result. The transaction name is "DeleteMatCost".
										result += mc.BeginTransaction("DeleteMatCost");

										if (result.IsSuccess)
										{
											result += mc.Delete();

											if (result.IsSuccess)
											{
												result += mc.CommitTransaction("DeleteMatCost");
												badWO.MaterialCosts.Remove(mc);
											}
											else
												result += mc.RollBackTransaction("DeleteMatCost");
										}
									}
								}
							}
							break;
						case "X":
							{
								IComponent exc;

								// Extra item lines use the same delete sequence as the other cost
								// collections.
								result += badWO.ExtraItemCosts.Load();
								result += badWO.ExtraItemCosts.FindByKey(CostKey, out exc);

								if (result.IsSuccess && exc != null)
								{
									result = exc.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										result = exc.Delete();

										if (result.IsSuccess)
										{
											result = exc.CommitTransaction("DeleteCost");
											badWO.ExtraItemCosts.Remove(exc);
										}
										else
											result = exc.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						case "T":
							{
								IComponent tc;

								// Tool lines use the same delete sequence as the other cost
								// collections.
								result += badWO.ToolCosts.Load();
								result += badWO.ToolCosts.FindByKey(CostKey, out tc);

								if (result.IsSuccess && tc != null)
								{
									result = tc.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										result = tc.Delete();

										if (result.IsSuccess)
										{
											result = tc.CommitTransaction("DeleteCost");
											badWO.ToolCosts.Remove(tc);
										}
										else
											result = tc.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						case "V":
							{
								IComponent vc;

								// Vehicle lines use the same delete sequence as the other cost
								// collections.
								result += badWO.VehicleCosts.Load();
								result += badWO.VehicleCosts.FindByKey(CostKey, out vc);

								if (result.IsSuccess && vc != null)
								{
									result = vc.BeginTransaction("DeleteCost");

									if (result.IsSuccess)
									{
										result = vc.Delete();

										if (result.IsSuccess)
										{
											result = vc.CommitTransaction("DeleteCost");
											badWO.VehicleCosts.Remove(vc);
										}
										else
											result = vc.RollBackTransaction("DeleteCost");
									}
								}
							}
							break;
						#endregion
					}
				}

				// Refresh the costs grid
				if (badWO != null && gridCost != null)
				{
					// This refresh runs even when DeletedKeys is empty, so any postback carrying
					// grid state rebuilds the grid.
					DataSet dsCosts;
					string strCostingMethod = ((String)GetStateValue("CostingMethod")).ToString();

					// The summary is rebuilt with the same costing method, and its first table
					// replaces the grid's rows.
					badWO.SummarizeWorkManagementCosts(out dsCosts, strCostingMethod);

					gridCost.AddData(dsCosts.Tables[0], false);
				}
			}

			return result;
		}

		/// <summary>
		/// Loads the material cost by key into a new component and does not delete anything itself.
		/// On a successful load it sets the "InStandardsUsageGrid" state flag and opens the
		/// inventory transactions applet as a child. The loaded cost and this instance's ID are
		/// passed along, and OnSaveReturnFromIssueForm is registered as the return callback.
		/// </summary>
		public Result DeleteMaterialInStandardsUsageGrid(int costKey)
		{
			Result result = Result.Success;

			IMaterialCost matCost = (IMaterialCost)NewComponent("Welririx.WorkManagement.MaterialCost");
			matCost.CostKey = costKey;

			// If the key matches no record, the flag is not set and no child applet opens.
			result += matCost.LoadByKey();

			if (result.IsSuccess)
			{
				SaveStateValue("InStandardsUsageGrid", true);

				result += CallChildApplet("Welririx.Inventory.Transactions.TransactionsApplet",
					new EventDelegate(OnSaveReturnFromIssueForm),
					matCost,
					this.VContext.InstanceId);
			}

			return result;
		}


		/// <summary>
		/// Adds an extra item usage. It uses GetTaskDefinitionKey, while most other rules use
		/// GetCurrentTaskKey.
		/// </summary>
		public Result RuleAddExtraItemUsage()
		{
			Result result = Result.Success;
			IExtraItemCost newExtraItemCost = (IExtraItemCost)CompList.GetByID("ExtraItemCost");
			int iTaskKey = GetTaskDefinitionKey();

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();
				// Work goes ahead only when the combined result is successful and its severity is
				// Information.
				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					bool woIsCurrentContext;
					// woIsCurrentContext decides whether the usage is added to the current work
					// order at once, or only staged in state.
					result += UseCurrentWorkOrderNumber(GetActivityKey(), out woIsCurrentContext);
					if (woIsCurrentContext)
					{
						IWorkOrder thisWorkOrder = (IWorkOrder)CompList.GetByID("WorkOrder");
						// Assignment replaces any Information messages gathered during validation
						// with the add result.
						result = AddNewExtraItemUsage(
							newExtraItemCost.ExtraItem.Code,
							newExtraItemCost.QuantityUsed,
							newExtraItemCost.Comments,
							iTaskKey,
							thisWorkOrder.WorkOrderNumber);
						if (result.IsSuccess)
						{
							UpdateCostsGrid("gridExtraItemUsage");
						}
					}
					else
					{
						// The field values are copied into a new, detached component because the
						// entry component stays on the page. It is stored under "SV_CostComponent"
						// and is not added to any work order here.
						IExtraItemCost newCost = (IExtraItemCost)NewComponent("Welririx.WorkManagement.ExtraItemCost");
						newCost.ExtraItem.Code = newExtraItemCost.ExtraItem.Code;
						newCost.QuantityUsed = newExtraItemCost.QuantityUsed;
						newCost.Comments = newExtraItemCost.Comments;
						newCost.Task.TaskDefinitionKey = iTaskKey;

						SaveStateValue("SV_CostComponent", newCost);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds a fleet equipment usage. Hours come from the shared "persist" labor cost component;
		/// quantity, operator and comments come from the entry component.
		/// </summary>
		public Result RuleAddFleetEquipmentUsage()
		{
			Result result = Result.Success;
			IFleetEquipmentCost newFleetEquipmentCost = (IFleetEquipmentCost)CompList.GetByID("FleetEquipmentCost");
			int iTaskKey = GetCurrentTaskKey();
			ILaborCost costComp = (ILaborCost)CompList.GetByID("persist");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					//	asset validation
					string darID = GetDecoratedName("AssetControl_FEQ_SearchEdit_ebID");
					// The asset search control may let the typed unit ID differ from the one held
					// on the cost component.
					if (darID != null)
					{
						String tmpID = GetControlValueContaining("AssetControl_FEQ_SearchEdit_ebID").ToString();
						IFleetEquipment f = (IFleetEquipment)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment");
						// Example: the component holds "A1" and the box holds "A2". Then A2 is
						// loaded, and if it is found, its ID and unit type code replace A1's. If
						// A2 is not found, A1 and its type are kept.
						if ((tmpID.Length > 0) && (f != null) && (newFleetEquipmentCost.EquipmentUnit.ID != tmpID))
						{
							f.ID = tmpID;
							result += f.LoadByID();
							if (result.IsSuccess && (!result.IsNoDataFound))
							{
								newFleetEquipmentCost.EquipmentUnit.ID = f.ID;
								newFleetEquipmentCost.EquipmentType.Code = f.UnitType.Code;
							}
						}
					}

					// result is reassigned here, so a Result gathered from LoadByID above is not
					// returned.
					result = AddNewFleetEquipmentUsage(
						newFleetEquipmentCost.EquipmentUnit.ID,
						newFleetEquipmentCost.EquipmentType.Code,
						newFleetEquipmentCost.Operator.EmployeeID,
						newFleetEquipmentCost.QuantityUsed,
						costComp.HoursWorked,
						newFleetEquipmentCost.Comments,
						iTaskKey);

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridFleetEqUsage");
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Charges by equipment type only. The unit ID is passed as empty and hours as 0, so just
		/// quantity, operator and comments come from the entry component.
		/// </summary>
		public Result RuleAddFleetEquipmentTypeUsage()
		{
			Result result = Result.Success;
			IFleetEquipmentCost newFleetEquipmentCost = (IFleetEquipmentCost)CompList.GetByID("FleetEquipmentCost");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					result = AddNewFleetEquipmentUsage(
						"",
						newFleetEquipmentCost.EquipmentType.Code,
						newFleetEquipmentCost.Operator.EmployeeID,
						newFleetEquipmentCost.QuantityUsed,
						0,
						newFleetEquipmentCost.Comments,
						GetCurrentTaskKey());

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridFleetEqTypeUsage");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The job classification code comes from the "persist" component, while hours and comments
		/// come from the "LaborCost" entry component.
		/// </summary>
		public Result RuleAddJobClassUsage()
		{
			Result result = Result.Success;
			ILaborCost newLaborCost = (ILaborCost)CompList.GetByID("LaborCost");
			ILaborCost persistentLaborCost = (ILaborCost)CompList.GetByID("persist");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					result = AddNewJobClassUsage(
						"",
						persistentLaborCost.JobClassification.Code,
						newLaborCost.HoursWorked,
						newLaborCost.Comments,
						GetCurrentTaskKey());

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridJobClassUsage");
						// Clearing the entry component after a successful add leaves it empty for
						// the next entry; the "persist" component is not cleared.
						result += newLaborCost.Clear();
					}
				}
			}

			return result;
		}


		/// <summary>
		/// Adds labor usage for an employee, a job classification, or both.
		/// </summary>
		public Result RuleAddLaborUsage()
		{
			Result result = Result.Success;
			ILaborCost newLaborCost = (ILaborCost)CompList.GetByID("LaborCost");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					// When both fields are blank, a localized page message is shown and nothing is
					// added, and the method still returns the successful validation result.
					if ((newLaborCost.Employee.EmployeeID.Trim() == "") && (newLaborCost.JobClassification.Code.Trim() == ""))
					{
						string strMessage = "EmpOrClassRequired";
						// LoadLocalString replaces the key "EmpOrClassRequired" with its localized
						// text through the ref argument.
						LoadLocalString(ref strMessage, strMessage);
						Page.AddCommand(new CmdSetPageLevelMsg("", strMessage, false));
					}
					else
					{
						result = AddNewLaborUsage(
							newLaborCost.Employee.EmployeeID,
							newLaborCost.JobClassification.Code,
							newLaborCost.HoursWorked,
							newLaborCost.Comments,
							GetCurrentTaskKey());

						if (result.IsSuccess)
						{
							UpdateCostsGrid("gridLaborUsage");
						}
					}
				}
			}

			return result;
		}
		/// <summary>
		/// Adds plant equipment usage with the same asset lookup as the fleet rule. Hours come from
		/// the "persist" component.
		/// </summary>
		public Result RuleAddPlantEquipmentUsage()
		{
			Result result = Result.Success;
			IPlantEquipmentCost newPlantEquipmentCost = (IPlantEquipmentCost)CompList.GetByID("PlantEquipmentCost");
			ILaborCost costComp = (ILaborCost)CompList.GetByID("persist");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					//	asset validation
					string darID = GetDecoratedName("AssetControl_PEQ_SearchEdit_ebID");
					if (darID != null)
					{
						String tmpID = GetControlValueContaining("AssetControl_PEQ_SearchEdit_ebID").ToString();
						IPlantEquipment p = (IPlantEquipment)NewComponent("Welririx.AssetManagement.Plant.PlantEquipment");
						// A typed ID equal to the component's current unit ID skips the reload; an
						// empty box keeps the component's values.
						if ((tmpID.Length > 0) && (p != null) && (newPlantEquipmentCost.EquipmentUnit.ID != tmpID))
						{
							p.ID = tmpID;
							result += p.LoadByID();
							if (result.IsSuccess && (!result.IsNoDataFound))
							{
								newPlantEquipmentCost.EquipmentUnit.ID = p.ID;
								newPlantEquipmentCost.EquipmentType.Code = p.UnitType.Code;
							}
						}
					}

					result = AddNewPlantEquipmentUsage(
						newPlantEquipmentCost.EquipmentUnit.ID,
						newPlantEquipmentCost.EquipmentType.Code,
						newPlantEquipmentCost.Operator.EmployeeID,
						newPlantEquipmentCost.QuantityUsed,
						costComp.HoursWorked,
						newPlantEquipmentCost.Comments,
						GetCurrentTaskKey());

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridPlantEqUsage");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Plant type-only usage sends an empty unit ID and 0 hours.
		/// </summary>
		public Result RuleAddPlantEquipmentTypeUsage()
		{
			Result result = Result.Success;
			IPlantEquipmentCost newPlantEquipmentCost = (IPlantEquipmentCost)CompList.GetByID("PlantEquipmentCost");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					result = AddNewPlantEquipmentUsage(
						"",
						newPlantEquipmentCost.EquipmentType.Code,
						newPlantEquipmentCost.Operator.EmployeeID,
						newPlantEquipmentCost.QuantityUsed,
						0,
						newPlantEquipmentCost.Comments,
						GetCurrentTaskKey());

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridPlantEqTypeUsage");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds contractor usage. The contractor ID is read from the ebContractor box and validated
		/// before the page controls. An invalid ID only sets a validation message on that box.
		/// </summary>
		public Result RuleAddProfessionalUsage()
		{
			Result result = Result.Success;
			IContractorCost newCust = (IContractorCost)CompList.GetByID("ContractorCost");
			int iTaskKey = GetCurrentTaskKey();

			newCust.ContractorContact.ContractorId = GetControlValueContaining("ebContractor").ToString();
			bool valid;
			result += ValidateContractorID(newCust.ContractorContact.ContractorId, out valid);
			if (!valid)
			{
				result += SetValidationMessage(GetDecoratedName("ebContractor"), LoadLocalString("InvalidContractor"));
			}
			else if (ValidatePageControls())
			{
				result += ValidateChildApplets();
				// CheckChargeFields is added to the combined result, so it can also stop the add
				// through the success and severity test below.
				result += CheckChargeFields(true);
				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					if (valid)
					{
						bool woIsCurrentContext;
						result += UseCurrentWorkOrderNumber(GetActivityKey(), out woIsCurrentContext);
						if (woIsCurrentContext)
						{
							// The second argument is passed as empty and the final flag as false.
							// iTaskKey comes from GetCurrentTaskKey, while the staged path below
							// uses GetTaskDefinitionKey.
							result = AddNewProfessionalUsage(
								newCust.ContractorContact.ContractorId,
								"",
								newCust.Usage,
								newCust.Comments,
								iTaskKey, false);

							if (result.IsSuccess)
							{
								UpdateCostsGrid("gridProfessionalUsage");
							}
						}
						else
						{
							// Stages a detached copy under "SV_CostComponent" when the work order
							// is not the current context, as the extra item rule does.
							IContractorCost newCost = (IContractorCost)NewComponent("Welririx.WorkManagement.ContractorCost");
							newCost.ContractorContact.ContractorId = newCust.ContractorContact.ContractorId;
							newCost.Usage = newCust.Usage;
							newCost.Comments = newCust.Comments;
							newCost.Task.TaskDefinitionKey = GetTaskDefinitionKey();

							SaveStateValue("SV_CostComponent", newCost);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds tool usage from the "ToolCost" entry component. It has no asset lookup and no hours
		/// argument.
		/// </summary>
		public Result RuleAddToolUsage()
		{
			Result result = Result.Success;
			IToolCost newToolCost = (IToolCost)CompList.GetByID("ToolCost");
			int iTaskKey = GetCurrentTaskKey();

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					result = AddNewToolUsage(
						newToolCost.Tool.Code,
						newToolCost.QuantityUsed,
						newToolCost.Comments,
						iTaskKey);

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridToolUsage");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Adds vehicle usage with the same lookup as the equipment rules. The typed vehicle ID,
		/// when found, overrides the component's vehicle and vehicle type.
		/// </summary>
		public Result RuleAddVehicleUsage()
		{
			Result result = Result.Success;
			IVehicleCost newVehicleCost = (IVehicleCost)CompList.GetByID("VehicleCost");
			ILaborCost costComp = (ILaborCost)CompList.GetByID("persist");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					//	asset validation
					string darID = GetDecoratedName("AssetControl_VEH_SearchEdit_ebID");
					if (darID != null)
					{
						String tmpID = GetControlValueContaining("AssetControl_VEH_SearchEdit_ebID").ToString();
						IVehicle veh = (IVehicle)NewComponent("Welririx.AssetManagement.Fleet.Vehicle");
						if ((tmpID.Length > 0) && (veh != null) && (newVehicleCost.Vehicle.ID != tmpID))
						{
							veh.ID = tmpID;
							result += veh.LoadByID();
							if (result.IsSuccess && (!result.IsNoDataFound))
							{
								newVehicleCost.Vehicle.ID = veh.ID;
								newVehicleCost.VehicleType.Code = veh.UnitType.Code;
							}
						}
					}

					// As in the equipment rules, assignment drops any Result gathered from the
					// vehicle lookup.
					result = AddNewVehicleUsage(
						newVehicleCost.Vehicle.ID,
						newVehicleCost.VehicleType.Code,
						newVehicleCost.Operator.EmployeeID,
						newVehicleCost.QuantityUsed,
						costComp.HoursWorked,
						newVehicleCost.Comments,
						GetCurrentTaskKey());

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridVehicleUsage");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Vehicle type-only usage passes an empty vehicle ID and 0 hours, so the charge rests on
		/// type, operator and quantity.
		/// </summary>
		public Result RuleAddVehicleTypeUsage()
		{
			Result result = Result.Success;
			IVehicleCost newVehicleCost = (IVehicleCost)CompList.GetByID("VehicleCost");

			if (ValidatePageControls())
			{
				result += ValidateChildApplets();

				if (result.IsSuccess && result.Severity == ResultSeverity.Information)
				{
					result = AddNewVehicleUsage(
						"",
						newVehicleCost.VehicleType.Code,
						newVehicleCost.Operator.EmployeeID,
						newVehicleCost.QuantityUsed,
						0,
						newVehicleCost.Comments,
						GetCurrentTaskKey());

					if (result.IsSuccess)
					{
						UpdateCostsGrid("gridVehicleTypeUsage");
					}
				}
			}

			return result;
		}

	}
	#endregion
}
