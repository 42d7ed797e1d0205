/*
 * Handles the grid rules of this group project costs applet. They save one edited material cost
 * line, load usage group costing rows and the project's resource schedules into grids, and turn
 * chosen rows into usage cost lines through AddNewLaborUsage and its vehicle, fleet and plant
 * counterparts. Grids are read as posted GridState values under decorated names, with a fallback
 * to the Grid control itself. The add rules branch on the first letter of gcOrdinal, stop at the
 * first failure, and reload the current usages grid only when every row succeeded. The job class
 * popups hand the calling control's ID to ReturnFromJobClass through the session.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Json;
using Welririx.Core.References;
using Welririx.Database.Configuration;
using Welririx.Resources;
using Welririx.Inventory;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
namespace Welririx.WorkManagement
{
	public partial class GroupProjectCostsAddApplet : VisualApplet
	{
		// <summary>
		// Result RuleUpdateMaterialGrid(object[] info )
		// </summary>
		public Result RuleUpdateMaterialGrid(params object[] info)
		{
			// Stays Success when the materials grid has no decorated name or no posted state, so
			// the rule then does nothing.
			Result resultRuleUpdateMaterialGrid = Result.Success;


			String stVarName;
			GridState gridMaterialsUsage;

			stVarName = GetDecoratedName("gridMaterialsUsage");
			gridMaterialsUsage = null;
			if (stVarName != null)
			{
				gridMaterialsUsage = (GridState)GetControlValue(stVarName);
			}
			
			IGroupProject gp;
			IGroupProjectPartCost partCost;
			IComponent partCostComponent = null;

			if (gridMaterialsUsage != null)
			{
				// The group project is taken from the applet's component list, and its part cost
				// collection is searched for the edited line.
				gp = (IGroupProject)CompList.GetByID("GroupProject");
				partCost = (IGroupProjectPartCost)NewComponent("Welririx.WorkManagement.GroupProjectPartCost");
				int key = 1;

				// Only the first updated row is applied; gcCostKey must hold a boxed int or this
				// cast throws.
				key = (int)gridMaterialsUsage.UpdatedRows[0].Cells["gcCostKey"].Value;

				int index = 0;
				// FindByKey fills partCostComponent and index by reference, and its result decides
				// whether the edits are applied at all.
				resultRuleUpdateMaterialGrid = gp.GroupProjectPartCosts.FindByKey(key, ref partCostComponent, ref index);

				// A found component replaces the freshly created part cost, so the edits land on
				// the existing line held in the collection.
				if (partCostComponent != null)
				{
					partCost = (IGroupProjectPartCost)partCostComponent;
				}
				if (resultRuleUpdateMaterialGrid.IsSuccess && partCost != null)
				{
					// Blank part numbers ("" or a single space) skip the part lookup. Any other
					// value is loaded, and a failed load blocks the transaction further down.
					partCost.Part.PartNumber = (String)gridMaterialsUsage.UpdatedRows[0].Cells["gcStocklessPart"].Value;
					if (!partCost.Part.PartNumber.Equals("") && !partCost.Part.PartNumber.Equals(" "))
					{
						resultRuleUpdateMaterialGrid = partCost.Part.LoadByID();
					}
					partCost.QuantityUsed = (Double)gridMaterialsUsage.UpdatedRows[0].Cells["gcQuantityUsed"].Value;
					partCost.ChargeDateTime = (DateTime)gridMaterialsUsage.UpdatedRows[0].Cells["gcChargeFrom"].Value;
					partCost.Comments = (String)gridMaterialsUsage.UpdatedRows[0].Cells["gcComments"].Value;
					// Each budget key is a new BudgetNumber component, looked up by the code text
					// taken from its grid cell.
					partCost.SourceBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					partCost.SourceBudgetKey.Code = gridMaterialsUsage.UpdatedRows[0].Cells["gcSourceBudgetNum"].Value.ToString();
					partCost.SourceBudgetKey.Load();
					partCost.DestinationBudgetKey = (IBudgetNumber)NewComponent("Welririx.Resources.BudgetNumber");
					partCost.DestinationBudgetKey.Code = gridMaterialsUsage.UpdatedRows[0].Cells["gcDestBudgetNum"].Value.ToString();
					partCost.DestinationBudgetKey.Load();
					// Rate is found by scanning the cells for column ID gcRate. When no such
					// column exists, Rate keeps its current value; the value must be a boxed
					// decimal.
					foreach (GridState.GridCell gridCell in gridMaterialsUsage.UpdatedRows[0].Cells)
					{
						if (gridCell.Column.ID.Equals("gcRate"))
						{
							partCost.Rate = (Decimal)gridCell.Value;
						}
					}

					if (resultRuleUpdateMaterialGrid.IsSuccess)
					{
						// The begin, commit and rollback calls must share the transaction name
						// "UpdateMatCost" to act on the same transaction.
						resultRuleUpdateMaterialGrid = partCost.BeginTransaction("UpdateMatCost");
					}
					if (resultRuleUpdateMaterialGrid.IsSuccess)
					{
						resultRuleUpdateMaterialGrid = (Result)partCost.Update();
						// The collection is reloaded and the grid refreshed inside the open
						// transaction, before the commit below.
						gp.GroupProjectPartCosts.Load();
						gridMaterialsUsage.Refresh(true);
					}

					// A failed update rolls back; the rollback's own result is discarded, so the
					// update failure is what gets returned.
					if (resultRuleUpdateMaterialGrid.IsSuccess)
					{
						resultRuleUpdateMaterialGrid = (Result)partCost.CommitTransaction("UpdateMatCost");
					}
					else
					{
						partCost.RollBackTransaction("UpdateMatCost");
					}
				}
			}


			return resultRuleUpdateMaterialGrid;
		}

		/// <summary>
		/// Loads the costing data of the selected usage group into the usage grid
		/// </summary>
		/// <returns></returns>
		public Result RuleSelectUsageGroup()
		{
			Result resultRuleSelectUsageGroup = Result.Success;

			DataSet usages = null;
			// 1 serves as "nothing selected": any key of 1 or less counts as no selection and
			// triggers the dropdown fallback below.
			int usageGroupKey = 1;
			Object value = GetControlValueContaining("ddbUsageGroup");
			if (value != null)
			{
				usageGroupKey = Converter.CastToInt(value);
			}

			// Example: a null control value leaves the key at 1, so the key is read from the
			// dropdown's SelectedValue instead.
			if (usageGroupKey <= 1)
			{
				DropDownBox ddbUsageGroup = (DropDownBox)FindControl("ddbUsageGroup");

				if (ddbUsageGroup != null)
				{
					usageGroupKey = Converter.CastToInt(ddbUsageGroup.SelectedValue);
				}
			}

			// Only keys above 1 load anything; otherwise Success is returned and the grid is left
			// untouched.
			if (usageGroupKey > 1)
			{
				Welririx.ResourcesManager.Scheduling.IUsageGroupType usageGroup = (Welririx.ResourcesManager.Scheduling.IUsageGroupType)NewComponent("Welririx.ResourcesManager.Scheduling.UsageGroupType");

				if (usageGroup != null)
				{
					usageGroup.UsageGroupKey = usageGroupKey;

					resultRuleSelectUsageGroup = usageGroup.LoadByKey();

					// A NoDataFound result counts as success but skips the costing load, so the
					// usage grid keeps its old rows.
					if (resultRuleSelectUsageGroup.IsSuccess && !resultRuleSelectUsageGroup.IsNoDataFound)
					{
						// GetCostingData fills the usages data set by reference.
						resultRuleSelectUsageGroup = usageGroup.GetCostingData(ref usages);

						GridState gridUsage = (GridState)GetControlValue(GetDecoratedName("gridUsageGroups"));

						if (gridUsage != null)
						{
							// The first table feeds the grid; a null or table-less data set clears
							// it instead.
							if (usages != null && usages.Tables.Count > 0)
							{
								gridUsage.AddData(usages.Tables[0], false);
							}
							else
							{
								gridUsage.ClearData();
							}

							// Selections are cleared so that stale selected rows do not carry over
							// to the new group's data; that result is merged into the returned
							// one.
							resultRuleSelectUsageGroup += gridUsage.ClearSelections();
						}
						else
						{
							// With no posted state, the Grid control is used directly, and its
							// State is cleared when there is no data.
							Grid grid = (Grid)FindControl("gridUsageGroups");

							if (grid != null)
							{
								if (usages != null && usages.Tables.Count > 0)
								{
									grid.AddData(usages.Tables[0], false);
								}
								else
								{
									grid.State.ClearData();
								}
							}
						}
					}
				}
			}

			return resultRuleSelectUsageGroup;
		}

		/// <summary>
		/// Iterates through all usages in the usage list
		/// and adds a usage cost line for each usage type
		/// </summary>
		/// <remarks>
		/// resultRuleAddAllGroupUsages is Result.Success if the processing is successful
		/// resultRuleAddAllGroupUsages is SqlResult.Failure("message") if an error occurs,
		/// where "message" is the message to be returned to the browser.
		/// </remarks>
		public Result RuleAddAllGroupUsages()
		{
			Result resultRuleAddAllGroupUsages = Result.Success;

			// The rule runs only when the posted value is a GridState; otherwise it returns
			// Success.
			Object oGridUsgGroups = GetControlValue(GetDecoratedName("gridUsageGroups"));

			if (oGridUsgGroups is GridState)
			{
				GridState gridUsgGroups = (GridState)oGridUsgGroups;
				DataView dView = gridUsgGroups.Data;

				// Walks the rows of the underlying table, not the view, so any filter or sort on
				// the view does not limit which rows are costed.
				foreach (DataRow usageRow in dView.Table.Rows)
				{
					// Each value is fetched by the column's index. A missing column yields index
					// -1 and makes GetValue throw, and a DBNull value makes the string cast throw.
					string ordinal = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcOrdinal"));
					string unitType = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcUnitType"));
					string ID = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcID"));
					// The usage amount comes from the ebUsage control and is the same for every
					// row. The row's gcTotalUsage goes only to the equipment helpers.
					double usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));
					string jobClass = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcJobClass"));
					double totalUsage = Converter.CastToDouble(usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcTotalUsage")));

					// The first letter of the ordinal picks the helper; for example, "V12" goes to
					// AddNewVehicleUsage. Any other letter leaves the result as it was and skips
					// the row, and an empty ordinal makes Substring throw.
					switch (ordinal.Substring(0, 1))
					{
						case "E"://Labor
							resultRuleAddAllGroupUsages = AddNewLaborUsage(ID, jobClass, usage, "");
							break;
						case "V"://Vehicle Equipment
							resultRuleAddAllGroupUsages = AddNewVehicleUsage(ID, unitType, "", usage, totalUsage, "");
							break;
						case "F"://Fleet Equipment
							resultRuleAddAllGroupUsages = AddNewFleetEquipmentUsage(ID, unitType, "", usage, totalUsage, "");
							break;
						case "P"://Plant Equipment
							resultRuleAddAllGroupUsages = AddNewPlantEquipmentUsage(ID, unitType, "", usage, totalUsage, "");
							break;
					}

					// Stops at the first failed row; lines added for earlier rows are kept.
					if (!resultRuleAddAllGroupUsages.IsSuccess)
					{
						break;
					}
				}

				// The current usages grid is reloaded only when every row succeeded.
				if (resultRuleAddAllGroupUsages.IsSuccess)
				{
					//refresh existing costing lines
					LoadCurrentUsagesGrid();
				}
			}

			return resultRuleAddAllGroupUsages;
		}
		/// <summary>
		/// Retrieves all the selected usage group rows from the grid
		/// and adds a usage cost line for each row
		/// </summary>
		/// <returns>
		/// Returns a Result object used to display error messages.
		/// </returns>
		/// <remarks>
		/// resultRuleAddSelectedGroupUsages is Result.Success if the processing is successful
		/// resultRuleAddSelectedGroupUsages is SqlResult.Failure("message") if an error occurs,
		/// where "message" is the message to be returned to the browser.
		/// </remarks>
		public Result RuleAddSelectedGroupUsages()
		{
			Result resultRuleAddSelectedGroupUsages = Result.Success;

			Object oGridUsgGroups = GetControlValue(GetDecoratedName("gridUsageGroups"));

			if (oGridUsgGroups is GridState)
			{
				GridState gridUsgGroups = (GridState)oGridUsgGroups;

				// The usage amount is read once and applied to every selected row.
				Double usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));

				// With no rows selected, a localized "SelectResources" message box is shown and
				// nothing is added. The box's result is merged into the returned one.
				if (gridUsgGroups.SelectedRows.Count == 0)
				{
					String message = LoadLocalString("SelectResources");

					resultRuleAddSelectedGroupUsages += OpenMessageBox(message);
				}
				else
				{
					string ordinal;
					string unitType;
					string ID;
					string jobClass;
					double totalUsage;

					// Cell values are read by column name, with the same letter dispatch and
					// stop-on-failure as RuleAddAllGroupUsages.
					foreach (GridState.GridRow usageRow in gridUsgGroups.SelectedRows)
					{
						ordinal = (string)usageRow.Cells["gcOrdinal"].Value;
						unitType = (string)usageRow.Cells["gcUnitType"].Value;
						ID = (string)usageRow.Cells["gcID"].Value;
						jobClass = (string)usageRow.Cells["gcJobClass"].Value;
						totalUsage = Converter.CastToDouble(usageRow.Cells["gcTotalUsage"].Value);

						switch (ordinal.Substring(0, 1))
						{
							case "E"://Labor
								resultRuleAddSelectedGroupUsages = AddNewLaborUsage(ID, jobClass, usage, "");
								break;
							case "V"://Vehicle Equipment
								resultRuleAddSelectedGroupUsages = AddNewVehicleUsage(ID, unitType, "", usage, totalUsage, "");
								break;
							case "F"://Fleet Equipment
								resultRuleAddSelectedGroupUsages = AddNewFleetEquipmentUsage(ID, unitType, "", usage, totalUsage, "");
								break;
							case "P"://Plant Equipment
								resultRuleAddSelectedGroupUsages = AddNewPlantEquipmentUsage(ID, unitType, "", usage, totalUsage, "");
								break;
						}

						if (!resultRuleAddSelectedGroupUsages.IsSuccess)
						{
							break;
						}
					}


					if (resultRuleAddSelectedGroupUsages.IsSuccess)
					{
						//refresh existing costing lines
						LoadCurrentUsagesGrid();
					}
				}
			}

			return resultRuleAddSelectedGroupUsages;
		}

		/// <summary>
		/// Pushes the posted edits of the usage groups grid into its data view, so that later rules
		/// reading Data see them.
		/// </summary>
		public Result RuleChangeUsage(params object[] info)
		{
			Result resultRuleChangeUsage;

			Object oGridUsage = GetControlValue(GetDecoratedName("gridUsageGroups"));
			resultRuleChangeUsage = Result.Success;

			if (oGridUsage is GridState)
			{
				GridState gridUsage = (GridState)oGridUsage;

				resultRuleChangeUsage = gridUsage.SynchronizeDataView("");
			}

			return resultRuleChangeUsage;
		}

		/// <summary>
		/// Opens the job class popup for the usage grid row being edited. The editor key is a type
		/// letter followed by a key; for example, "E1234" opens the popup with employee key "1234".
		/// Keys starting with any other letter do nothing.
		/// </summary>
		public Result PopupJobClassFromUsg()
		{
			Result result = Result.Success;
			Object oGridUsage = GetControlValue(GetDecoratedName("gridUsageGroups"));

			if (oGridUsage is GridState)
			{
				GridState gridUsage = (GridState)oGridUsage;

				string foreignKey = (string)gridUsage.EditorKey;

				string UsageType = foreignKey.Substring(0, 1);
				switch (UsageType)
				{
					case "E":
						// Launch the job class popup for the employee
						VContext.Session[SessionPopupSource] = VContext.SourceID;

						String empKey = foreignKey.Substring(1);

						CallChildApplet("Welririx.Resources.JobClassForEmployeePopupApplet", new EventDelegate(ReturnFromJobClass), empKey);
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Callback for both job class popups. It reads and removes the stored source ID, then
		/// writes the popup grid's selected key into that control.
		/// </summary>
		public Result ReturnFromJobClass(params Object[] obj)
		{
			Result result = Result.Success;

			// Without a stored source ID, nothing is set, so a return with no matching popup call
			// has no effect.
			if (VContext.Session[SessionPopupSource] != null)
			{
				string id = (string)VContext.Session[SessionPopupSource];
				// Remove the value from the popup source from the session.
				VContext.Session.Remove(SessionPopupSource);
				// Do not clear the control value if the popup is cancelled or fails.
				if (obj != null && obj.Length > 0 && obj[0] is GridState)
				{
					GridState gridJobClass = obj[0] as GridState;

					String value = gridJobClass.SelectedKey.ToString();

					SetControlValue(id, value);
				}
			}

			return result;
		}

		/// <summary>
		/// Builds one schedule table for the project from the employee, plant, fleet and vehicle
		/// schedule collections, in that order, and shows it in the schedules grid. Each collection
		/// reassigns the result, so the returned value comes from the last collection that ran.
		/// </summary>
		public Result RuleSelectSchedules()
		{
			Result resultRuleSelectSchedules = Result.Success;

			// This schema fixes the column names and types that each GetCostingData call appends
			// rows to. The add schedule rules read gcFromTime, gcToTime and gcScheduleKey from
			// these columns.
			DataSet ds = new DataSet();
			ds.Tables.Add();
			ds.Tables[0].Columns.Add("gcOrdinal", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcTaskKey", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcUsageType", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcID", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcDescription", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcUnitType", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcJobClass", Type.GetType("System.String"));
			ds.Tables[0].Columns.Add("gcTotalUsage", Type.GetType("System.Double"));
			ds.Tables[0].Columns.Add("gcFromTime", Type.GetType("System.DateTime"));
			ds.Tables[0].Columns.Add("gcToTime", Type.GetType("System.DateTime"));
			ds.Tables[0].Columns.Add("gcIsCosted", Type.GetType("System.Boolean"));
			ds.Tables[0].Columns.Add("gcScheduleKey", Type.GetType("System.Int32"));

			// Without a GroupProject component, no collection is loaded and the grid receives the
			// empty table.
			IGroupProject GroupProject = (IGroupProject)CompList.GetByID("GroupProject");

			if (GroupProject != null)
			{
				Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection empScheduleColl = (Welririx.ResourcesManager.Scheduling.IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");

				if (empScheduleColl != null)
				{
					// Each collection is filtered by the project's key before loading; NoDataFound
					// skips its costing rows without failing.
					empScheduleColl.GroupProject = GroupProject.GroupProjectKey;
					resultRuleSelectSchedules = empScheduleColl.Load();

					if (resultRuleSelectSchedules.IsSuccess && !resultRuleSelectSchedules.IsNoDataFound)
					{
						resultRuleSelectSchedules = empScheduleColl.GetCostingData(ref ds);
					}
				}

				Welririx.ResourcesManager.Scheduling.IPlantEquipmentScheduleCollection peqScheduleColl = (Welririx.ResourcesManager.Scheduling.IPlantEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");

				if (peqScheduleColl != null)
				{
					peqScheduleColl.GroupProject = GroupProject.GroupProjectKey;
					resultRuleSelectSchedules = peqScheduleColl.Load();
					if (resultRuleSelectSchedules.IsSuccess && !resultRuleSelectSchedules.IsNoDataFound)
					{
						resultRuleSelectSchedules = peqScheduleColl.GetCostingData(ref ds);
					}
				}

				Welririx.ResourcesManager.Scheduling.IFleetEquipmentScheduleCollection feqScheduleColl = (Welririx.ResourcesManager.Scheduling.IFleetEquipmentScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");

				if (feqScheduleColl != null)
				{
					feqScheduleColl.GroupProject = GroupProject.GroupProjectKey;
					resultRuleSelectSchedules = feqScheduleColl.Load();


					if (resultRuleSelectSchedules.IsSuccess && !resultRuleSelectSchedules.IsNoDataFound)
					{
						resultRuleSelectSchedules = feqScheduleColl.GetCostingData(ref ds);
					}
				}

				Welririx.ResourcesManager.Scheduling.IVehicleScheduleCollection vehScheduleColl = (Welririx.ResourcesManager.Scheduling.IVehicleScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");

				if (vehScheduleColl != null)
				{
					vehScheduleColl.GroupProject = GroupProject.GroupProjectKey;
					resultRuleSelectSchedules = vehScheduleColl.Load();
					if (resultRuleSelectSchedules.IsSuccess && !resultRuleSelectSchedules.IsNoDataFound)
					{
						resultRuleSelectSchedules = vehScheduleColl.GetCostingData(ref ds);
					}
				}
			}

			// Fills the grid the same way as RuleSelectUsageGroup: posted state first, Grid
			// control as the fallback.
			GridState gridSchedules = (GridState)GetControlValue(GetDecoratedName("gridSchedules"));

			if (gridSchedules != null)
			{
				if (ds != null && ds.Tables.Count > 0)
				{
					gridSchedules.AddData(ds.Tables[0], false);
				}
				else
				{
					gridSchedules.ClearData();
				}
			}
			else
			{
				Grid grid = (Grid)FindControl("gridSchedules");

				if (grid != null)
				{
					if (ds != null && ds.Tables.Count > 0)
					{
						grid.AddData(ds.Tables[0], false);
					}
					else
					{
						grid.State.ClearData();
					}
				}
			}

			return resultRuleSelectSchedules;
		}

		/// <summary>
		/// Same as PopupJobClassFromUsg, but takes the editor key from the schedules grid.
		/// </summary>
		public Result PopupJobClassFromSched()
		{
			Result result = Result.Success;
			Object oGridSchedules = GetControlValue(GetDecoratedName("gridSchedules"));

			if (oGridSchedules is GridState)
			{
				GridState gridSchedules = (GridState)oGridSchedules;

				string foreignKey = (string)gridSchedules.EditorKey;

				string UsageType = foreignKey.Substring(0, 1);
				switch (UsageType)
				{
					case "E":
						// Launch the job class popup for the employee
						VContext.Session[SessionPopupSource] = VContext.SourceID;

						String empKey = foreignKey.Substring(1);

						CallChildApplet("Welririx.Resources.JobClassForEmployeePopupApplet", new EventDelegate(ReturnFromJobClass), empKey);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Pushes the posted edits of the schedules grid into its data view before the add rules
		/// read it.
		/// </summary>
		public Result RuleChangeSchedule(params object[] info)
		{
			Result resultRuleChangeSchedule;

			Object oGridSchedules = GetControlValue(GetDecoratedName("gridSchedules"));
			resultRuleChangeSchedule = Result.Success;

			if (oGridSchedules is GridState)
			{
				GridState gridSchedules = (GridState)oGridSchedules;

				resultRuleChangeSchedule = gridSchedules.SynchronizeDataView("");
			}

			return resultRuleChangeSchedule;
		}

		/// <summary>
		/// Iterates through all schedules in the schedule list,
		/// adds a usage cost line for each and marks the schedule as costed
		/// </summary>
		/// <remarks>
		/// resultRuleAddAllSchedules is Result.Success if the processing is successful
		/// resultRuleAddAllSchedules is SqlResult.Failure("message") if an error occurs,
		/// where "message" is the message to be returned to the browser.
		/// </remarks>
		public Result RuleAddAllSchedules()
		{
			// Uses the same column reads and letter dispatch as RuleAddAllGroupUsages, and also
			// passes each schedule's time span.
			Result resultRuleAddAllSchedules = Result.Success;

			Object oGridSchedules = GetControlValue(GetDecoratedName("gridSchedules"));

			if (oGridSchedules is GridState)
			{
				GridState gridSchedules = (GridState)oGridSchedules;
				DataView dView = gridSchedules.Data;

				foreach (DataRow usageRow in dView.Table.Rows)
				{
					string ordinal = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcOrdinal"));
					string unitType = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcUnitType"));
					string ID = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcID"));
					double usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));
					string jobClass = (string)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcJobClass"));
					double totalUsage = Converter.CastToDouble(usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcTotalUsage")));
					// The times are cast directly, so a DBNull in gcFromTime or gcToTime throws.
					DateTime fromTime = (DateTime)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcFromTime"));
					DateTime toTime = (DateTime)usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcToTime"));
					int ScheduleKey = Converter.CastToInt(usageRow.ItemArray.GetValue(dView.Table.Columns.IndexOf("gcScheduleKey")));



					// The from and to times are passed twice to each helper. After a cost line is
					// added, the matching schedule is marked costed, and the two results are
					// merged.
					switch (ordinal.Substring(0, 1))
					{
						case "E"://Labor
							resultRuleAddAllSchedules = AddNewLaborUsage(ID, jobClass, usage, "", fromTime, toTime, fromTime, toTime);


							if (resultRuleAddAllSchedules.IsSuccess)
							{
								// update the employee schedule as costed
								resultRuleAddAllSchedules += UpdateEmpScheduleCosted(ScheduleKey);
							}
							break;
						case "V"://Vehicle Equipment
							resultRuleAddAllSchedules = AddNewVehicleUsage(ID, unitType, "", usage, totalUsage, "", fromTime, toTime, fromTime, toTime);

							if (resultRuleAddAllSchedules.IsSuccess)
							{
								// update the vehicle schedule as costed
								resultRuleAddAllSchedules += UpdateVehScheduleCosted(ScheduleKey);
							}

							break;
						case "F"://Fleet Equipment
							resultRuleAddAllSchedules = AddNewFleetEquipmentUsage(ID, unitType, "", usage, totalUsage, "", fromTime, toTime, fromTime, toTime);

							if (resultRuleAddAllSchedules.IsSuccess)
							{
								// update the fleet equipment schedule as costed
								resultRuleAddAllSchedules += UpdateFeqScheduleCosted(ScheduleKey);
							}

							break;
						case "P"://Plant Equipment
							resultRuleAddAllSchedules = AddNewPlantEquipmentUsage(ID, unitType, "", usage, totalUsage, "", fromTime, toTime, fromTime, toTime);
							if (resultRuleAddAllSchedules.IsSuccess)
							{
								// update the plant equipment schedule as costed
								resultRuleAddAllSchedules += UpdatePeqScheduleCosted(ScheduleKey);
							}
							break;
					}

					// A failure in either adding the line or marking the schedule stops the loop;
					// a line already added for that row stays.
					if (!resultRuleAddAllSchedules.IsSuccess)
					{
						break;
					}
				}

				// Only a complete run reloads the current usages grid.
				if (resultRuleAddAllSchedules.IsSuccess)
				{
					//refresh existing costing lines
					LoadCurrentUsagesGrid();
				}
			}

			return resultRuleAddAllSchedules;
		}

		/// <summary>
		/// Retrieves all the selected schedule rows from the grid,
		/// adds a usage cost line for each and marks the schedule as costed
		/// </summary>
		/// <returns>
		///  result object.
		/// </returns>
		public Result RuleAddSelectedSchedules()
		{
			// Unlike RuleAddSelectedGroupUsages, no message is shown when nothing is selected: the
			// loop is skipped, Success is returned, and the usages grid is still reloaded.
			Result resultRuleAddSelectedSchedules = Result.Success;

			Object oGridSchedules = GetControlValue(GetDecoratedName("gridSchedules"));

			if (oGridSchedules is GridState)
			{
				GridState gridSchedules = (GridState)oGridSchedules;

				double usage = Converter.CastToDouble(GetControlValueContaining("ebUsage"));

				string ordinal, unitType, ID, jobClass;
				double totalUsage;
				DateTime fromTime, toTime;
				int ScheduleKey;

				// Each selected row is costed and marked in turn; the first failure stops the
				// loop.
				foreach (GridState.GridRow usageRow in gridSchedules.SelectedRows)
				{
					ordinal = (string)usageRow.Cells["gcOrdinal"].Value;
					unitType = (string)usageRow.Cells["gcUnitType"].Value;
					ID = (string)usageRow.Cells["gcID"].Value;
					jobClass = (string)usageRow.Cells["gcJobClass"].Value;
					totalUsage = Converter.CastToDouble(usageRow.Cells["gcTotalUsage"].Value);
					fromTime = (DateTime)usageRow.Cells["gcFromTime"].Value;
					toTime = (DateTime)usageRow.Cells["gcToTime"].Value;
					ScheduleKey = Converter.CastToInt(usageRow.Cells["gcScheduleKey"].Value);

					switch (ordinal.Substring(0, 1))
					{
						case "E"://Labor
							resultRuleAddSelectedSchedules = AddNewLaborUsage(ID, jobClass, usage, "", fromTime, toTime, fromTime, toTime);

							if (resultRuleAddSelectedSchedules.IsSuccess)
							{
								// update the employee schedule as costed
								resultRuleAddSelectedSchedules += UpdateEmpScheduleCosted(ScheduleKey);
							}
							break;
						case "V"://Vehicle Equipment
							resultRuleAddSelectedSchedules = AddNewVehicleUsage(ID, unitType, "", usage, totalUsage, "", fromTime, toTime, fromTime, toTime);

							if (resultRuleAddSelectedSchedules.IsSuccess)
							{
								// update the vehicle schedule as costed
								resultRuleAddSelectedSchedules += UpdateVehScheduleCosted(ScheduleKey);
							}
							break;
						case "F"://Fleet Equipment
							resultRuleAddSelectedSchedules = AddNewFleetEquipmentUsage(ID, unitType, "", usage, totalUsage, "", fromTime, toTime, fromTime, toTime);

							if (resultRuleAddSelectedSchedules.IsSuccess)
							{
								// update the fleet equipment schedule as costed
								resultRuleAddSelectedSchedules += UpdateFeqScheduleCosted(ScheduleKey);
							}
							break;
						case "P"://Plant Equipment
							resultRuleAddSelectedSchedules = AddNewPlantEquipmentUsage(ID, unitType, "", usage, totalUsage, "", fromTime, toTime, fromTime, toTime);

							if (resultRuleAddSelectedSchedules.IsSuccess)
							{
								// update the plant equipment schedule as costed
								resultRuleAddSelectedSchedules += UpdatePeqScheduleCosted(ScheduleKey);
							}
							break;
					}

					if (!resultRuleAddSelectedSchedules.IsSuccess)
					{
						break;
					}
				}


				if (resultRuleAddSelectedSchedules.IsSuccess)
				{
					//refresh existing costing lines
					LoadCurrentUsagesGrid();
				}

			}

			return resultRuleAddSelectedSchedules;
		}

		/// <summary>
		/// Loads the employee schedule by key and sets IsCosted inside transaction "UpdSchedule".
		/// NoDataFound returns that result with no update.
		/// </summary>
		private Result UpdateEmpScheduleCosted(Int32 ScheduleKey)
		{
			Result result = Result.Success;
			Welririx.ResourcesManager.Scheduling.IEmployeeSchedule empSchedule = (Welririx.ResourcesManager.Scheduling.IEmployeeSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeSchedule");

			if (empSchedule != null)
			{
				empSchedule.ScheduleKey = ScheduleKey;
				result = empSchedule.LoadByKey();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					// The begin result replaces the load result; later steps merge into it with
					// +=.
					result = empSchedule.BeginTransaction("UpdSchedule");

					if (result.IsSuccess)
					{
						// has been costed
						empSchedule.IsCosted = true;

						result += empSchedule.Update();
					}

					// A failed begin or update rolls back, and the rollback result is merged too,
					// so the combined result reports the failure.
					if (result.IsSuccess)
					{
						result += empSchedule.CommitTransaction("UpdSchedule");
					}
					else
					{
						result += empSchedule.RollBackTransaction("UpdSchedule");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same load, flag and commit-or-rollback sequence as UpdateEmpScheduleCosted, applied to a
		/// fleet equipment schedule.
		/// </summary>
		private Result UpdateFeqScheduleCosted(Int32 ScheduleKey)
		{
			Result result = Result.Success;
			Welririx.ResourcesManager.Scheduling.IFleetEquipmentSchedule feqSchedule = (Welririx.ResourcesManager.Scheduling.IFleetEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule");

			if (feqSchedule != null)
			{
				feqSchedule.ScheduleKey = ScheduleKey;
				result = feqSchedule.LoadByKey();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					result = feqSchedule.BeginTransaction("UpdSchedule");

					if (result.IsSuccess)
					{
						// has been costed
						feqSchedule.IsCosted = true;

						result += feqSchedule.Update();
					}

					if (result.IsSuccess)
					{
						result += feqSchedule.CommitTransaction("UpdSchedule");
					}
					else
					{
						result += feqSchedule.RollBackTransaction("UpdSchedule");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same load, flag and commit-or-rollback sequence as UpdateEmpScheduleCosted, applied to a
		/// plant equipment schedule.
		/// </summary>
		private Result UpdatePeqScheduleCosted(Int32 ScheduleKey)
		{
			Result result = Result.Success;
			Welririx.ResourcesManager.Scheduling.IPlantEquipmentSchedule peqSchedule = (Welririx.ResourcesManager.Scheduling.IPlantEquipmentSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.PlantEquipmentSchedule");

			if (peqSchedule != null)
			{
				peqSchedule.ScheduleKey = ScheduleKey;
				result = peqSchedule.LoadByKey();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					result = peqSchedule.BeginTransaction("UpdSchedule");

					if (result.IsSuccess)
					{
						// has been costed
						peqSchedule.IsCosted = true;

						result += peqSchedule.Update();
					}

					if (result.IsSuccess)
					{
						result += peqSchedule.CommitTransaction("UpdSchedule");
					}
					else
					{
						result += peqSchedule.RollBackTransaction("UpdSchedule");
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same load, flag and commit-or-rollback sequence as UpdateEmpScheduleCosted, applied to a
		/// vehicle schedule.
		/// </summary>
		private Result UpdateVehScheduleCosted(Int32 ScheduleKey)
		{
			Result result = Result.Success;
			Welririx.ResourcesManager.Scheduling.IVehicleSchedule vehSchedule = (Welririx.ResourcesManager.Scheduling.IVehicleSchedule)NewComponent("Welririx.ResourcesManager.Scheduling.VehicleSchedule");

			if (vehSchedule != null)
			{
				vehSchedule.ScheduleKey = ScheduleKey;
				result = vehSchedule.LoadByKey();

				if (result.IsSuccess && !result.IsNoDataFound)
				{
					result = vehSchedule.BeginTransaction("UpdSchedule");

					if (result.IsSuccess)
					{
						// has been costed
						vehSchedule.IsCosted = true;

						result += vehSchedule.Update();
					}

					if (result.IsSuccess)
					{
						result += vehSchedule.CommitTransaction("UpdSchedule");
					}
					else
					{
						result += vehSchedule.RollBackTransaction("UpdSchedule");
					}
				}
			}

			return result;
		}
	}
}
