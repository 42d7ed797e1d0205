/*
 * Shows and edits the month-by-month planned inspections of one plan inspection type in a popup,
 * with planned and actual units and costs. InitView sets the committed flag and the type key, then
 * opens the page. InitialLoad loads the type, builds the in-memory table m_dt_Inspections and
 * binds it to the controls. The edit handlers only change that table and m_TotalPlannedUnits and
 * then redraw through RefreshInspectionInfo; the database writes start from DefaultCloseRule. The
 * four fields live in page state between requests, so the save, restore and clear methods must use
 * the same keys.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.Planning;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.WorkManagement
{
	public class UpdatePlanInspectionPopupApplet : ChildVisualApplet
	{
		/// <summary>
		/// ID under which the plan inspection type component is registered in CompList; every
		/// GetByID lookup in this class uses it.
		/// </summary>
		private const string m_BO_PlanInspType = "PlanInspectionType";
		
		#region Property Accessors

		protected override string PageUrl
		{
			get { return PagePath + "/ResourcePlanner/UpdateInspectionsPopup.aspx"; }
		}
		#endregion // Property Accessors


		#region Object Variables
		
		/// <summary>
		/// When true, the grid and the planned-units box are made read-only, the stored PlannedCost
		/// is shown instead of a recomputed one, and DefaultCloseRule writes nothing.
		/// </summary>
		protected bool	m_bCommitted;
		/// <summary>
		/// Columns are read by position elsewhere: 0 is the plan inspection key, 1 the date, 2 the
		/// current planned units, 5 the planned cost and 7 the units as loaded, which close-time
		/// saving compares against column 2.
		/// </summary>
		private DataTable m_dt_Inspections;
		/// <summary>
		/// Cost of one planned unit; every planned cost here is units multiplied by this value.
		/// </summary>
		private decimal m_CostPerUnit;
		/// <summary>
		/// Running total of planned units, kept in step with column 2 by the edit handlers and
		/// shown in ebPlannedUnits.
		/// </summary>
		private double m_TotalPlannedUnits;
		
		#endregion 


		/// <summary>
		/// The unboxing casts need every key to have been saved by SaveStateSettings first, because
		/// a null value cannot be cast to bool, decimal or double.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();
			
			m_bCommitted = (bool) GetStateValue("m_bCommitted");
			m_CostPerUnit = (decimal) GetStateValue("m_CostPerUnit");
			m_dt_Inspections = (DataTable) GetStateValue("m_dt_Inspections");
			m_TotalPlannedUnits = (double) GetStateValue("m_TotalPlannedUnits");
			
			return result;
		}
		
		/// <summary>
		/// Key names here must match those read in RetrieveStateSettings and cleared in
		/// CleanUpStateSettings.
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
			
			SaveStateValue("m_bCommitted", m_bCommitted);
			SaveStateValue("m_CostPerUnit", m_CostPerUnit);
			SaveStateValue("m_dt_Inspections", m_dt_Inspections);
			SaveStateValue("m_TotalPlannedUnits", m_TotalPlannedUnits);
		}		
		
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			
			ClearStateValue("m_bCommitted");
			ClearStateValue("m_CostPerUnit");
			ClearStateValue("m_dt_Inspections");
			ClearStateValue("m_TotalPlannedUnits");			
		}

		/// <summary>
		/// Empties the component list and registers the PlanInspectionType component, so that later
		/// GetByID calls with m_BO_PlanInspType find it.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();
			if (result.IsSuccess)
			{
				result += CompList.Clear();
				CompList.Add("Welririx.Planning.PlanInspectionType", m_BO_PlanInspType);
			}
			return result;
		}
		
		/// <summary>
		/// Both arguments are untyped: a bCommitted that is not a bool leaves the flag as it was,
		/// and a key that is not an int leaves the type key unset before the page opens at 825 by
		/// 461.
		/// </summary>
		public Result InitView(object key, object bCommitted)
		{
			Result result = Result.Success;
			
			if (bCommitted is bool)
			{
				m_bCommitted = (bool)bCommitted;
			}
				
			if (key is int)
			{
				IPlanInspectionType oPIT = (IPlanInspectionType)CompList.GetByID(m_BO_PlanInspType);
				if (oPIT != null)	oPIT.PlanInspectionTypeKey = (int)key;
			}				
			
			result += OpenWindow(PageUrl, 825, 461);		
			return result;
		}		
		
		protected override Result InitialLoad()
		{
			Result result = Result.Success;			
			
			// The type must be loaded before InitializeInspectionInfo, which reads its
			// inspections, plan dates and planned units; RefreshInspectionInfo then binds the
			// table it built.
			result += base.InitialLoad();
			IPlanInspectionType oPIT = (IPlanInspectionType)CompList.GetByID(m_BO_PlanInspType);
			if (oPIT != null) result += oPIT.Load();
			result += InitializeInspectionInfo();			
			result += RefreshInspectionInfo();
			
			// A committed plan is view-only, so both editing paths, the grid and the total box,
			// are switched off.
			if(m_bCommitted)
			{
				Grid gdPlanInsp = (Grid)FindControl("gdPlanInsp");
				if(gdPlanInsp != null)
				{
					gdPlanInsp.CanEdit=false;
				}
				
				EditBox oEditBox = (EditBox)FindControl("ebPlannedUnits");
				if (oEditBox != null)
				{
					oEditBox.Enabled = false;
				}
			}
			
			return result;
		}		
		
		/// <summary>
		/// Rebuilds the table from scratch, clearing rows and columns of an existing one so
		/// repeated loads do not add duplicate columns. Actual values are looked up per inspection
		/// for a one-month window, and their sums fill the actual cost and unit boxes. If the type
		/// is not found, no rows are added and both totals show 0.
		/// </summary>
		private Result InitializeInspectionInfo()
		{
			Result result = Result.Success;
			
			if (m_dt_Inspections != null)
			{
				m_dt_Inspections.Clear();
				m_dt_Inspections.Columns.Clear();
			}
			else
				m_dt_Inspections = new DataTable();
			
			m_dt_Inspections.Columns.Add("gcPlanInspectionKey", typeof(int));
			m_dt_Inspections.Columns.Add("gcDate", typeof(DateTime));
			m_dt_Inspections.Columns.Add("gcPlannedUnits", typeof(double));
			m_dt_Inspections.Columns.Add("gcActualUnits", typeof(double));
			m_dt_Inspections.Columns.Add("gcUOW", typeof(string));
			m_dt_Inspections.Columns.Add("gcPlannedCost", typeof(decimal));
			m_dt_Inspections.Columns.Add("gcActualCost", typeof(decimal));
			m_dt_Inspections.Columns.Add("OriginalPlannedUnits", typeof(double));

			EditBox oEditBox;
			double dActualUnits = 0;
			double dActualUnitsTotal = 0;
			decimal dPlannedCost = 0;
			decimal dActCost = 0;
			decimal dActCostTotal = 0;
			
			DateTime dtStart;
			DateTime dtNext;
			DateTime dtPlanStart;
			DateTime dtPlanEnd;
			
			IPlanInspectionType oPIT = (IPlanInspectionType)CompList.GetByID(m_BO_PlanInspType);
			
			if (oPIT != null)
			{
				// Sort the inspection collection by PlanInspectionDate...
				result += oPIT.PlanInspections.SetOrderBy("PlanInspectionDate", OrderByDirection.Ascending);
				result += oPIT.PlanInspections.Load();
				string	sAssetType = oPIT.AssetType.ComponentTypeCode;
				dtPlanStart = oPIT.PlanKey.FromDate; // grab the fromDate for the scheduled inspection
				dtPlanEnd = oPIT.PlanKey.ToDate; // grab the ToDate for the scheduled inspection
				m_TotalPlannedUnits = oPIT.PlannedUnits; // Retrieve total planned units for this inspection type
				result += ResourcePlannerUtils.CalculateCostPerUnit(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out m_CostPerUnit, CurrentUser.GetProvider()); // Retreive cost per unit for assets of this type...
				
				string	sInspTableMoniker;
				IComponent oInspBO;
				object oValue;
					
				foreach (IPlanInspection oPlanInsp in oPIT.PlanInspections)
				{
					// Set the cost values...
					if (!m_bCommitted)
					{
						// The quantity goes through its string form to become a decimal; for
						// example 2.5 units at a cost per unit of 40 gives a planned cost of 100.
						dPlannedCost = decimal.Parse(oPlanInsp.PlannedQuantity.ToString()) * m_CostPerUnit;
					}
					else
					{
						dPlannedCost = oPlanInsp.PlannedCost;
					}
					
					// Get the Actual values...
					dtStart = oPlanInsp.PlanInspectionDate;
					// The window runs from the inspection date to one day short of a month later,
					// then is clipped to the plan dates; for example 15 Jan gives 15 Jan to 14
					// Feb, and if the plan ends 31 Jan the window ends there.
					dtNext = dtStart.AddMonths(1).AddDays(-1);
					if (dtStart < dtPlanStart)
						dtStart = dtPlanStart;
					if (dtNext > dtPlanEnd)
						dtNext = dtPlanEnd;
					result += ResourcePlannerUtils.FindActualValuesByInspection(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, oPIT.PlanKey.PlanKey, dtStart, dtNext, out dActCost, out dActualUnits, CurrentUser.GetProvider(), CurrentUser);
						
					dActCostTotal += dActCost;
					dActualUnitsTotal += dActualUnits;
					
					// The last value repeats PlannedQuantity into column 7 so later code can tell
					// which rows were edited.
					m_dt_Inspections.Rows.Add(new object[] {oPlanInsp.PlanInspectionKey, oPlanInsp.PlanInspectionDate, oPlanInsp.PlannedQuantity, dActualUnits, "Each", dPlannedCost, dActCost, oPlanInsp.PlannedQuantity });
				}
					
				// Set the Inspection Type...
				oEditBox = (EditBox)FindControl("ebInspectionType");
				if (oEditBox != null)
				{
					// The inspection type name comes from a table chosen by asset type; any
					// missing moniker, component or value leaves the box unchanged.
					sInspTableMoniker = Welririx.AssetManagement.BaseClassUtil.GetAssetInspectionTypeTableMoniker(oPIT.AssetType.AssetType, "S");
					if (sInspTableMoniker != null)
					{
						oInspBO = NewComponent(sInspTableMoniker);
						if (oInspBO != null)
						{
							oInspBO.SetProperty("InspectionTypeKey", oPIT.InspectionTypeKey);									
							result += oInspBO.Load();
							oValue = oInspBO.GetProperty("InspectionType");
							if (oValue != null)
							{
								oEditBox.Text = oValue.ToString();									
							}									
						}										
					}						
				}						
			}
			
			// Set the total cost and the actual unit values...
			oEditBox = (EditBox)FindControl("ebActualCost");
			if (oEditBox != null)
			{
				oEditBox.Text = dActCostTotal.ToString();
			}
			
			oEditBox = (EditBox)FindControl("ebActualUnits");
			if (oEditBox != null)
			{
				oEditBox.Text = dActualUnitsTotal.ToString();
			}

			return result;
		}
		
		/// <summary>
		/// Writes the total units and the total planned cost, which is total units times cost per
		/// unit, and re-binds the table to the grid. When a control is not found, the value goes
		/// through SetControlValue instead of being dropped.
		/// </summary>
		public Result RefreshInspectionInfo()
		{
		 	Result result = Result.Success;
			
			EditBox oEditBox = (EditBox)FindControl("ebPlannedUnits");
			if (oEditBox != null)
			{
				oEditBox.Text = m_TotalPlannedUnits.ToString();
			}
			else
			{
				result += SetControlValue("ebPlannedUnits", m_TotalPlannedUnits);
			}
			
			oEditBox = (EditBox)FindControl("ebPlannedCost");
			if (oEditBox != null)
			{
				oEditBox.Text = Converter.CastToString(decimal.Parse(m_TotalPlannedUnits.ToString()) * m_CostPerUnit);
			}
			else
			{
				result += SetControlValue("ebPlannedCost", decimal.Parse(m_TotalPlannedUnits.ToString()) * m_CostPerUnit);
			}
			
			// Existing grid state is preferred over the control itself, so the table reaches the
			// grid on both first load and later requests.
			GridState oGridState = (GridState)GetControlValueContaining("gdPlanInsp");
			if(oGridState!=null)
			{
				result += oGridState.AddData(m_dt_Inspections, false);
			}
			else
			{
				Grid oGrid = (Grid)FindControl("gdPlanInsp");
				if (oGrid != null)
				{
					result += oGrid.AddData(m_dt_Inspections, false);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Only asks for confirmation; the redistribution happens in
		/// ReturnFromUpdateTotalPlannedUnits when the answer comes back.
		/// </summary>
		public Result UpdateTotalPlannedUnits()
		{
			Result result = Result.Success;
			
			string CONFIRM_MESSAGE = "Existing Monthly Available values will be lost and Re-calculated. OK?";

			OpenMessageBox(CONFIRM_MESSAGE, CmdShowMessageBox.MessageBoxType.YesNo, new EventDelegate(this.ReturnFromUpdateTotalPlannedUnits), CmdShowMessageBox.MessageBoxButton.DefaultButton);
			
			return result;
		}
		
		public Result ReturnFromUpdateTotalPlannedUnits(params object[] parameters)
		{
			Result result = Result.Success;
			
			// -1 marks no usable value: any answer but "Yes", or an empty box, keeps it, and the
			// table stays as it was while the display is still refreshed.
			double dPlannedUnits = -1;
			
			if (parameters.Length > 0 && parameters[0].ToString()=="Yes")
			{
				string sValue = (string)GetControlValueContaining("ebPlannedUnits");
				if (sValue!=null)
				{
					dPlannedUnits = Converter.CastToDouble(sValue);
				}
			}
			
			// Values of -1 or less are ignored, and an empty table is skipped so the division
			// below never divides by zero.
			if(dPlannedUnits>-1 && m_dt_Inspections.Rows.Count>0)
			{
				// Distribute the planned quantity evenly among the planned inspections within this period:
				// The database will be updated when the popup is closed, in "DefaultCloseRule".
				double dValue = dPlannedUnits / m_dt_Inspections.Rows.Count;
				decimal dPlannedCost = decimal.Parse(dValue.ToString()) * m_CostPerUnit;
				foreach(DataRow oRow in m_dt_Inspections.Rows)
				{					
					oRow[2] = dValue;
					oRow[5] = dPlannedCost;
				}
				
				// Reset the total units for this inspection...
				m_TotalPlannedUnits = dPlannedUnits;
			}
			
			result += RefreshInspectionInfo();
			
			return result;
		}
		
		/// <summary>
		/// Applies a single grid edit: only the first updated row is read, its units and cost are
		/// rewritten in the table, and the total moves by the difference. For example a total of 12
		/// with one row changed from 3 to 5 becomes 14.
		/// </summary>
		public Result UpdatePlannedUnits()
		{
			Result result = Result.Success;
			
		 	int iPlanInspKey=0;
			double dValueNew=0;
			double dValueOld=0;
			decimal dPlannedCost=0;
			
			GridUpdatedCollection oUpdatedCollection;
			GridState moGridState = (GridState)GetControlValue("gdPlanInsp");
			if (moGridState!=null)
			{
				oUpdatedCollection = moGridState.UpdatedRows;
				if (oUpdatedCollection.Count>0)
				{
					iPlanInspKey = Converter.CastToInt(oUpdatedCollection[0].Cells[0].Value);
					dValueNew = Converter.CastToDouble(oUpdatedCollection[0].Cells[2].Value);
					DataRow oRow;
					result += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Inspections, iPlanInspKey, out oRow);
					dValueOld = Converter.CastToDouble(oRow[2]);
					ResourcePlannerUtils.UpdateDataTable(ref m_dt_Inspections, iPlanInspKey, 2, dValueNew);
					dPlannedCost = decimal.Parse(dValueNew.ToString()) * m_CostPerUnit;
					ResourcePlannerUtils.UpdateDataTable(ref m_dt_Inspections, iPlanInspKey, 5, dPlannedCost);
					
					m_TotalPlannedUnits = m_TotalPlannedUnits + dValueNew - dValueOld;
				}																
			}
			
			result += RefreshInspectionInfo();
			
			return result;
		}
		
		/// <summary>
		/// Saves each row whose units differ from the loaded value, then writes the sum of all rows
		/// as the new type total even when no row changed. Column 7 is left as loaded, which
		/// SetMonthlyResourceNeeds depends on afterwards.
		/// </summary>
		private Result UpdateDatabasePlannedUnits()
		{
			Result result = Result.Success;
			
			double dCurrValue;
			double dOldValue;
			double dTotValue = 0;
			int iPlanInspKey = 0;
			
			foreach(DataRow oRow in m_dt_Inspections.Rows)
			{
				dCurrValue = Converter.CastToDouble(oRow[2]);
				dOldValue = Converter.CastToDouble(oRow[7]);
				iPlanInspKey = Converter.CastToInt(oRow[0]);				
				dTotValue += dCurrValue;
				
				if (dCurrValue!=dOldValue)
				{
					// Inspection value was changed so update the database:
					result += UpdatePlanInspection(iPlanInspKey, dCurrValue);
				}
			}
			
			result += UpdatePlanInspectionType(dTotValue);
			
			return result;
		}
		
		/// <summary>
		/// Begin, update, then commit on success or roll back on failure; if the transaction cannot
		/// begin, nothing is updated. The same name is passed to all three calls.
		/// </summary>
		public Result UpdatePlanInspectionType(double dTotalPlannedUnits)
		{
			Result result = Result.Success;
			
			IPlanInspectionType oPlanInspType = (IPlanInspectionType)CompList.GetByID(m_BO_PlanInspType);
			if (oPlanInspType != null)
			{
				oPlanInspType.PlannedUnits = dTotalPlannedUnits;
				result += oPlanInspType.BeginTransaction("SP_UPDT_PLANINSPTYPE");
				if (result.IsSuccess)
				{
					result += oPlanInspType.Update();
					if (result.IsSuccess)
					{
						result += oPlanInspType.CommitTransaction("SP_UPDT_PLANINSPTYPE");
					}
					else
					{
						result += oPlanInspType.RollBackTransaction("SP_UPDT_PLANINSPTYPE");
					}
				}				
			}
			
			return result;
		}
				
		/// <summary>
		/// Loads a fresh component by key so only the planned quantity changes; a failed load skips
		/// the update.
		/// </summary>
		public Result UpdatePlanInspection(int iPlanInspKey, double dPlannedUnits)
		{
			Result result = Result.Success;
			
			IPlanInspection oPlanInsp = (IPlanInspection)NewComponent("Welririx.Planning.PlanInspection");
			if (oPlanInsp != null)
			{
				oPlanInsp.PlanInspectionKey = iPlanInspKey;
				result += oPlanInsp.Load();
				if (result.IsSuccess)
				{
					oPlanInsp.PlannedQuantity = dPlannedUnits;
					result += oPlanInsp.BeginTransaction("SP_PLANINSP");
					if (result.IsSuccess)
					{
						result += oPlanInsp.Update();
						if (result.IsSuccess)
						{
							result += oPlanInsp.CommitTransaction("SP_PLANINSP");
						}
						else
						{
							result += oPlanInsp.RollBackTransaction("SP_PLANINSP");
						}
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Column 0 of each need row holds the need per unit, column 1 the resource type and column
		/// 2 a one-letter category. A row applies to a resource type only when both category and
		/// resource type match, and then that resource's monthly needs are adjusted.
		/// </summary>
		public Result SetResourceNeed(IPlanInspectionType oPIT, IPlanResourceTypeCollection oPRTC)
		{
			Result result = Result.Success;
			string	sUOW= "";
			ResourceCategory eRsrcCat;

			DataTable dt;
			result += ResourcePlannerUtils.GetNeedByInspection(oPIT.AssetType.AssetType, oPIT.InspectionTypeKey, out dt, CurrentUser.GetProvider());
			if (result.IsSuccess)
			{
				foreach(IPlanResourceType oPRT in oPRTC)
				{
					foreach(DataRow	oRow in dt.Rows)
					{
						result += GetResourceCategory(oRow.ItemArray[2].ToString(), out eRsrcCat, out sUOW, sUOW);
						if(oPRT.Category==eRsrcCat && oRow.ItemArray[1].Equals(oPRT.ResourceType))
						{
							result += SetMonthlyResourceNeeds(oPRT, Converter.CastToDouble(oRow.ItemArray[0]));
						}
					}
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Adds the change in planned units times the need per unit to each month's resource, and
		/// the summed change to the resource type. For example a row moved from 3 to 5 units with a
		/// need per unit of 2 adds 4 to that month and 4 to the type.
		/// </summary>
		public Result SetMonthlyResourceNeeds(IPlanResourceType oPRT, double NeedPerUnit)
		{
			Result result = Result.Success;
			
			double dTotValue = 0;
			double dTotNeed = 0;
			
			IPlanResource	oPlanRsrc;
			DateTime dtPlanRsrcDate;
			double dValueNew=0;
			double dValueOld=0;
			int	i=0;
			
			result += oPRT.PlanResources.SetOrderBy("PlanResourceDate", OrderByDirection.Ascending);
			result += oPRT.PlanResources.Load();
			
			// Rows and monthly resources are paired by position after both are sorted by date, so
			// a different count skips everything; within a pair, differing dates skip that month
			// and leave it out of the type total.
			if(m_dt_Inspections.Rows.Count==oPRT.PlanResources.Count)
			{
				foreach(DataRow oRow in m_dt_Inspections.Rows)
				{
					oPlanRsrc = (IPlanResource)oPRT.PlanResources[i];
					i++;
					
					dtPlanRsrcDate = DateTime.Parse(oRow[1].ToString());
					
					if(dtPlanRsrcDate==oPlanRsrc.PlanResourceDate)
					{
						dValueOld = Converter.CastToDouble(oRow[7]);
						dValueNew = Converter.CastToDouble(oRow[2]);
						dTotValue = dValueNew - dValueOld;
						dTotNeed += dTotValue;
						oPlanRsrc.Need += dTotValue * NeedPerUnit;
					
						result += oPlanRsrc.BeginTransaction("SP_UPDT_PLANRSRCNEED");
						if (result.IsSuccess)
						{
							result += oPlanRsrc.Update();
							if (result.IsSuccess)
							{
								result += oPlanRsrc.CommitTransaction("SP_UPDT_PLANRSRCNEED");
							}
							else
							{
								result += oPlanRsrc.RollBackTransaction("SP_UPDT_PLANRSRCNEED");
							}
						}						
					}
				}
				
				oPRT.Need += NeedPerUnit * dTotNeed;
				result += oPRT.BeginTransaction("SP_UPDT_PLANRSRCTYPENEED");
				if (result.IsSuccess)
				{
					result += oPRT.Update();
					if (result.IsSuccess)
					{
						result += oPRT.CommitTransaction("SP_UPDT_PLANRSRCTYPENEED");
					}
					else
					{
						result += oPRT.RollBackTransaction("SP_UPDT_PLANRSRCTYPENEED");
					}
				}	
			}
			
			return result;
		}
		
		/// <summary>
		/// L maps to Labor with "Hour"; V, P and F load the matching equipment type by code to read
		/// its unit of work. A failed or empty load keeps the category but leaves the unit empty,
		/// and any other letter gives None and an empty unit.
		/// </summary>
		public Result GetResourceCategory(string singleCharCategory, out ResourceCategory rg, out string unitOfWork, string sRsrcType)
		{
			rg = ResourceCategory.None;
			unitOfWork = "";
			Result result = Result.Success;
			
			// First Calculate the resource key based on category:
			switch (singleCharCategory)
			{
				case "L":
					rg = ResourceCategory.Labor;
					unitOfWork = "Hour";
					break;
				case "V":
					rg = ResourceCategory.Vehicle;
					IVehicleType oVType = (IVehicleType)NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
					oVType.Code = sRsrcType;
					result += oVType.Load();
					if (!result.IsSuccess || result.IsNoDataFound)
						break;
					unitOfWork = oVType.UnitOfWork.Code;
					break;
				case "P":
					rg = ResourceCategory.Plant;
					IPlantEquipmentType oPEType = (IPlantEquipmentType)NewComponent("Welririx.AssetManagement.Plant.PlantEquipmentType");					
					oPEType.Code = sRsrcType;
					result += oPEType.Load();
					if (!result.IsSuccess || result.IsNoDataFound)
						break;
					unitOfWork = oPEType.UnitOfWork.Code;					
					break;
				case "F":
					rg = ResourceCategory.Fleet;
					IFleetEquipmentType oFEType = (IFleetEquipmentType)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipmentType");					
					oFEType.Code = sRsrcType;
					result += oFEType.Load();
					if (!result.IsSuccess || result.IsNoDataFound)
						break;
					unitOfWork = oFEType.UnitOfWork.Code;										
					break;
			}
		
			return result;
		}		
		
		public override Result DefaultCloseRule()
		{
			Result result = Result.Success;
			
			// The order matters: units are saved first, and resource needs then compare column 2
			// with the still-unchanged column 7. The base close rule runs whether or not the plan
			// is committed.
			if (!m_bCommitted)
			{
				// Update the Planned Units in the database just before closing the popup...
				result += UpdateDatabasePlannedUnits();
				IPlanInspectionType oPIT = (IPlanInspectionType)CompList.GetByID(m_BO_PlanInspType);
				IPlanResourceTypeCollection oPRClt = (IPlanResourceTypeCollection)NewComponent("Welririx.Planning.PlanResourceTypeCollection");
				if (oPRClt != null)
				{
					oPRClt.PlanKey = oPIT.PlanKey.PlanKey;
					result += oPRClt.Load();
					result += SetResourceNeed(oPIT, oPRClt);
				}
			}
			result += base.DefaultCloseRule();
			
			return result;
		}		
	}
}
