/*
 * Drives a popup for editing the planned units of one plan activity type, where each plan activity
 * covers roughly a month. InitView sets the type key and committed flag and opens the page.
 * InitialLoad loads the type, derives a cost per unit and builds an in-memory table with one row
 * per activity, holding planned and actual units and costs. Single-row or whole-total edits change
 * only that table, the running total and the planned cost, and RefreshActivityInfo pushes them to
 * the controls. On close, if uncommitted, changed rows and the type total are saved and the plan's
 * resource needs are raised. Fields survive postbacks through the state overrides.
 */
using System;
using System.Data;
using System.Web.UI;
using Welririx.Addresses;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Geographic;
using Welririx.AssetManagement.Plant;
using Welririx.Billing;
using Welririx.CAM;
using Welririx.Cases;
using Welririx.Common;
using Welririx.Configuration;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Interfaces;
using Welririx.Core.SearchService;
using Welririx.Core.SearchProviders;
using Welririx.EO.Request;
using Welririx.Inspections;
using Welririx.Inspections.Data;
using Welririx.Jobs;
using Welririx.Labor;
using Welririx.Location;
using Welririx.Planning;
using Welririx.Processes;
using Welririx.Projects;
using Welririx.Security;
using Welririx.Spatial;
using Welririx.Spatial.Control;
using Welririx.Users;
using Welririx.Utilities;
using Welririx.UI.Interfaces;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Data;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Resources;

namespace Welririx.WorkManagement
{
	public class UpdatePlanActivityPopupApplet : ChildVisualApplet
	{
		#region Protected Methods
		/// <summary>
		/// Component ID under which SetDefaultValues registers the plan activity type; every
		/// CompList.GetByID lookup in this class uses it.
		/// </summary>
		private const string m_BO_PlanActType = 
			"ActPlanType";
		#endregion

		#region Protected Method Overrides

		/// <summary>
		/// Built on the base PagePath; InitView opens this URL in the popup window.
		/// </summary>
		protected override string PageUrl 
		{
			get
			{
				return base.PagePath + "/ResourcePlanner/UpdateActivityPopup.aspx";
			}
		}

		#endregion

		#region State Management

		/// <summary>
		/// Running sum of the planned units across all rows; shown in ebPlannedUnits and used to
		/// derive m_PlannedCost.
		/// </summary>
		private double m_LastTotalAvailable;
		private decimal m_PlannedCost;
		/// <summary>
		/// Set in InitialLoad from the activity; every uncommitted cost here is units times this
		/// value.
		/// </summary>
		private decimal m_CostPerUnit;
		/// <summary>
		/// When true, costs come from stored values, editing is disabled and closing saves nothing.
		/// </summary>
		private bool m_bCommitted;
		/// <summary>
		/// Column order is fixed by InitializeActivityInfo and later code indexes it by position: 0
		/// key, 1 date, 2 planned units, 5 planned cost, 7 units as first loaded.
		/// </summary>
		private DataTable m_dt_Activities;

		/// <summary>
		/// Each cast assumes SaveStateSettings stored that key with the same type, so the key
		/// strings in the three state methods must stay identical.
		/// </summary>
		protected override Result RetrieveStateSettings() 
		{
			Result res = base.RetrieveStateSettings();
			
			m_LastTotalAvailable = (double) this.GetStateValue("M_TOTALAVAIL");
			m_CostPerUnit = (decimal) this.GetStateValue("M_COSTPERUNIT");
			m_bCommitted = (bool) this.GetStateValue("M_isCOMMITTED");
			m_dt_Activities = (DataTable) this.GetStateValue("m_dt_activities");
			m_PlannedCost = (decimal) this.GetStateValue("m_PlannedCost");
			
			return res;
		}

		protected override void SaveStateSettings(bool final) 
		{
			base.SaveStateSettings (final);
			
			this.SaveStateValue("M_TOTALAVAIL", m_LastTotalAvailable);
			this.SaveStateValue("M_COSTPERUNIT", m_CostPerUnit);
			this.SaveStateValue("M_isCOMMITTED", m_bCommitted);
			this.SaveStateValue("m_dt_activities", m_dt_Activities);
			this.SaveStateValue("m_PlannedCost", m_PlannedCost);
		}
		protected override void CleanUpStateSettings() 
		{
			base.CleanUpStateSettings ();
			
			this.ClearStateValue("M_TOTALAVAIL");
			this.ClearStateValue("M_COSTPERUNIT");
			this.ClearStateValue("M_isCOMMITTED");
			this.ClearStateValue("m_dt_activities");
			this.ClearStateValue("m_PlannedCost");
		}

		#endregion		

		#region Public Methods

		/// <summary>
		/// After the base defaults succeed, the component list is cleared and a single
		/// PlanActivityType is registered under m_BO_PlanActType, so later lookups find exactly
		/// that instance.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			res = base.SetDefaultValues();
			if (res.IsSuccess)
			{
				res += CompList.Clear();
				CompList.Add("Welririx.Planning.PlanActivityType", 
					m_BO_PlanActType);
			}
			return res;
		}
		
		/// <summary>
		/// Only an int key is copied onto the component; any other key leaves it as it was. The
		/// committed flag is stored before the window opens at 825 by 461.
		/// </summary>
		public Result InitView(object key, bool bCommitted)
		{
			Result res = Result.Success;
			
			if (key is int)
			{
				IPlanActivityType PlanActType = 
					 (IPlanActivityType) CompList.GetByID(m_BO_PlanActType);	

				if(PlanActType != null)
				{
					PlanActType.PlanActivityTypeKey = (int) key;
				}
			}
			m_bCommitted = bCommitted;

			res += (this.OpenWindow(PageUrl, 825, 461));
			
			return res;
		}

		/// <summary>
		/// Cost per unit must be known before InitializeActivityInfo, because uncommitted row costs
		/// multiply by it. A committed plan gets a read-only grid and a disabled planned-units box
		/// once the data is shown.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result res = Result.Success;

			res += base.InitialLoad();
		
			IPlanActivityType PlanActType = 
				(IPlanActivityType) CompList.GetByID(m_BO_PlanActType);	
			
			
			if (PlanActType != null)
			{
				res += PlanActType.Load();
				if (res.IsSuccess)
				{
					//Get CostPerUnit 
					res += ResourcePlannerUtils.CalculateCostPerUnit(PlanActType.Activity, out m_CostPerUnit);
				}
			}

			res += InitializeActivityInfo();
			res += RefreshActivityInfo();

			if(m_bCommitted)
			{
				Grid grid = (Grid) FindControl("gdPlanAct");
				if (grid != null)
				{
					grid.CanEdit = false;
				}
				EditBox ebPlannedUnits = (EditBox) FindControl("ebPlannedUnits");
				if(ebPlannedUnits != null)
				{
					ebPlannedUnits.Enabled = false;
				}
			}
			
			return res;
		}

		/// <summary>
		/// Grid data goes through the posted GridState when one exists and otherwise straight into
		/// the Grid control. Each edit box is set the same way, by Text if the control is found and
		/// by SetControlValue if not.
		/// </summary>
		public Result RefreshActivityInfo()
		{
			Result res = Result.Success;

			GridState gdPlanActVal = (GridState) GetControlValueContaining("gdPlanAct");
					
			if(gdPlanActVal != null)
			{
				res += gdPlanActVal.AddData(m_dt_Activities, false);
			}
			else
			{
				Grid gdPlanAct = (Grid) FindControl("gdPlanAct");
				if (gdPlanAct != null)
				{
					res += gdPlanAct.AddData(m_dt_Activities);
				}
			}

			EditBox ebPlanUnits = (EditBox) FindControl("ebPlannedUnits");
			if(ebPlanUnits != null)
			{
				ebPlanUnits.Text = m_LastTotalAvailable.ToString();
			}
			else
			{
				res += SetControlValue("ebPlannedUnits", m_LastTotalAvailable);
			}

			// The variable is reused here for the planned-cost box.
			ebPlanUnits = (EditBox) FindControl("ebPlannedCost");
			if(ebPlanUnits != null)
			{
				ebPlanUnits.Text = m_PlannedCost.ToString();
			}
			else
			{
				res += SetControlValue("ebPlannedCost", m_PlannedCost);
			}
			return res;
		}

		/// <summary>
		/// Reset drops both rows and columns, so the columns can be re-added on a reload without
		/// duplicates.
		/// </summary>
		public Result InitializeActivityInfo()
		{
			Result res = Result.Success;

			if (m_dt_Activities == null)
			{
				m_dt_Activities = new DataTable();
			}
			else
			{
				m_dt_Activities.Reset();
			}

			decimal dPlannedCost = 0;
			decimal dActualCost = 0;
			double dActualUnits = 0;
			decimal dUpdatedPlanned = 0;
			double dTotalActualUnits = 0;
			decimal dTotalActualCost = 0;

			//Set DataTable for Activity Data.
			m_dt_Activities.Columns.Add("gcPlanActKey", typeof(int));
			m_dt_Activities.Columns.Add("gcPlanActDate", typeof(DateTime));
			m_dt_Activities.Columns.Add("gcPlannedUnits", typeof(double));
			m_dt_Activities.Columns.Add("gcActualUnits", typeof(double));
			m_dt_Activities.Columns.Add("gcUOW", typeof(string));
			m_dt_Activities.Columns.Add("gcPlannedCost", typeof(decimal));
			m_dt_Activities.Columns.Add("gcActualCost", typeof(decimal));
			// Holds the planned units as loaded; UpdateDatabasePlannedUnits compares column 2 with
			// it to find rows that were changed.
			m_dt_Activities.Columns.Add("dOriginalPlannedUnits", typeof(double));

			m_LastTotalAvailable = 0;

			IPlanActivityType PlanActType = 
				(IPlanActivityType) CompList.GetByID(m_BO_PlanActType);	

			if (PlanActType != null)
			{
				// The order is set before loading so rows run by ascending date;
				// SetMonthlyResourceNeeds pairs rows with resources by position and relies on
				// this.
				res += PlanActType.PlanActivities.SetOrderBy("PlanActivityDate", OrderByDirection.Asc);
				res += PlanActType.Load();
				res += PlanActType.PlanActivities.Load();

				DateTime dtPlanFromDate = PlanActType.PlanKey.FromDate;
				DateTime dtPlanEndDate = PlanActType.PlanKey.ToDate;

				foreach (IPlanActivity PlanActivity in PlanActType.PlanActivities)
				{
					// Uncommitted rows price units at the current rate, e.g. 12.5 units at 8 per
					// unit gives 100; committed rows keep the stored cost.
					if(!m_bCommitted)
					{
						dUpdatedPlanned = decimal.Parse(PlanActivity.PlannedUnits.ToString());
						dPlannedCost = dUpdatedPlanned * m_CostPerUnit;
					}
					else
					{
						dPlannedCost = PlanActivity.PlannedCost;
					}
					m_LastTotalAvailable += PlanActivity.PlannedUnits;
					
					DateTime tmpFromDate = PlanActivity.PlanActivityDate;
					// Each activity spans from its date to the day before the same day next month,
					// clipped to the plan's from and to dates; actuals are looked up over that
					// window.
					DateTime tmpEndDate = PlanActivity.PlanActivityDate.AddMonths(1).AddDays(-1);
					
					if(tmpFromDate < dtPlanFromDate)
					{
						tmpFromDate = dtPlanFromDate ;
					}
					if (tmpEndDate > dtPlanEndDate)
					{
						tmpEndDate = dtPlanEndDate;
					}
					res += ResourcePlannerUtils.FindActualValuesByActivity(PlanActType.Activity.ActivityDefinitionKey,
						PlanActType.PlanKey.PlanKey,tmpFromDate,tmpEndDate,
						out dActualCost, out dActualUnits, CurrentUser.UsersDefaultProvider);
					// These totals go only to the actual-units and actual-cost boxes below;
					// RefreshActivityInfo never rewrites them.
					dTotalActualUnits += dActualUnits; 
					dTotalActualCost += dActualCost;

					// Values follow the column order; PlannedUnits is given twice so column 7
					// keeps the loaded value after edits.
					m_dt_Activities.Rows.Add(new object[] { PlanActivity.PlanActivityKey,
																 PlanActivity.PlanActivityDate,
																 PlanActivity.PlannedUnits,
																 dActualUnits,
																 PlanActType.Activity.AverageDailyProductionUnit.Code,
																 dPlannedCost,
																 dActualCost,
																 PlanActivity.PlannedUnits} );
				} // foreach PlanActivity
				
				// Uncommitted: total units times rate, e.g. 3 rows of 10 units at 2.5 gives 75.
				// Committed: the type's stored cost.
				if(!m_bCommitted)
				{
					m_PlannedCost = decimal.Parse(m_LastTotalAvailable.ToString()) * m_CostPerUnit;
				}
				else
				{
					m_PlannedCost = PlanActType.PlannedCost;
				}

				EditBox eb = (EditBox) FindControl("ebActualUnits");

				if(eb != null)
				{
					eb.Text = dTotalActualUnits.ToString();
				}
				eb = (EditBox) FindControl("ebActualCost");

				if(eb != null)
				{
					eb.Text = dTotalActualCost.ToString();
				}


			}

			
			return res;
		}

		/// <summary>
		/// Reads only the first updated grid row: its key from cell 0 and its new units by column
		/// name. The difference from the table value moves the running total, e.g. a row going from
		/// 10 to 14 with a total of 40 gives 44, and the total cost is recomputed from it. Columns
		/// 2 and 5 of the matching row then take the new units and cost.
		/// </summary>
		public Result UpdatePlannedUnits()
		{
			Result res = Result.Success;
			double dPlannedUnits = 0D;
			double dUpdatedPlanned = 0D;
			double dPlannedDelta = 0D;
			int iPlanActKey = 0;
			decimal dPlannedCost = 0;


			GridState PlanActGridInfo = (GridState) GetControlValueContaining("gdPlanAct");

			if (PlanActGridInfo != null)
			{
				iPlanActKey = Converter.CastToInt(PlanActGridInfo.UpdatedRows[0].Cells[0].Value);
				string  str = PlanActGridInfo.UpdatedRows[0].Cells["gcPlannedUnits"].Value.ToString();
				dUpdatedPlanned = Converter.CastToDouble(str);
				
				DataRow rowToUpdate;
				
				res += ResourcePlannerUtils.GetRowFromDataTable(m_dt_Activities,iPlanActKey,out rowToUpdate);

				if(rowToUpdate != null)
				{
					dPlannedUnits = Converter.CastToDouble(rowToUpdate[2]); 
					dPlannedDelta =  dUpdatedPlanned - dPlannedUnits;
					m_LastTotalAvailable += dPlannedDelta;
					m_PlannedCost = decimal.Parse(m_LastTotalAvailable.ToString()) * m_CostPerUnit;
				}

				//Update Datatable 
				res += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Activities,iPlanActKey,2,dUpdatedPlanned); 


				//Update Planned Cost
				dPlannedCost = decimal.Parse(dUpdatedPlanned.ToString()) * m_CostPerUnit;

				//Update Datatable 
				res += ResourcePlannerUtils.UpdateDataTable(ref m_dt_Activities,iPlanActKey,5,dPlannedCost); 

				//Refresh Controls
				res += RefreshActivityInfo();

			}//PlanActGridInfo
					
			


			return res;
		}

		/// <summary>
		/// The Yes or No answer is routed to ReturnFromUpdateTotalPlannedUnits.
		/// </summary>
		public Result UpdateTotalPlannedUnits()
		{
			Result res = Result.Success;

			string strMsg = base.GetMessageFromResource("UPDATETOTALUNITS");

			res += OpenMessageBox(strMsg,
				CmdShowMessageBox.MessageBoxType.Question,
				new EventDelegate(ReturnFromUpdateTotalPlannedUnits),
				CmdShowMessageBox.MessageBoxButton.YesNo);

			
			return res;
		}

		/// <summary>
		/// Only a Yes answer with at least one row spreads the total evenly, e.g. 100 units over 4
		/// rows gives 25 per row, each priced at 25 times the rate. An empty table changes nothing,
		/// which also keeps the division from running with zero.
		/// </summary>
		public Result ReturnFromUpdateTotalPlannedUnits(params object[] p_parameters)
		{
			Result res = Result.Success;
			string strTotalPlannedUnits = (string) GetControlValueContaining("ebPlannedUnits");

			if (p_parameters.Length > 0 && p_parameters[0].ToString() == "Yes")
			{
				if (m_dt_Activities.Rows.Count > 0)
				{
					double dTotalPlannedUnits = Converter.CastToDouble(strTotalPlannedUnits);
					double dActivityPlannedUnits = dTotalPlannedUnits / m_dt_Activities.Rows.Count;
					decimal dActPlanCost = decimal.Parse(dActivityPlannedUnits.ToString()) * m_CostPerUnit;

					foreach (DataRow drPlanAct in m_dt_Activities.Rows)
					{
						drPlanAct[2] = dActivityPlannedUnits;
						drPlanAct[5] = dActPlanCost;
					} //m_dt_Activities
					m_LastTotalAvailable = dTotalPlannedUnits;
					m_PlannedCost = decimal.Parse(dTotalPlannedUnits.ToString()) * m_CostPerUnit;
					//Refresh Controls
					res += RefreshActivityInfo();
				} //m_dt_Activities count
			} //Yes

			return res;
		}

		/// <summary>
		/// Each row whose column 2 differs from its loaded value in column 7 is saved on its own.
		/// The type total is then set to the sum of column 2 over all rows, whether they changed or
		/// not.
		/// </summary>
		private Result UpdateDatabasePlannedUnits()
		{
			Result res = Result.Success;
			double dPlannedUnits;
			double dUpdatedPlanned;
			double dTotalPlannedUnits = 0;
			int iPlanActKey = 0;
			foreach (DataRow drPlanAct in m_dt_Activities.Rows)
			{
				dPlannedUnits = Converter.CastToDouble(drPlanAct[2]); 
				dUpdatedPlanned = Converter.CastToDouble(drPlanAct[7]); 
				iPlanActKey = Converter.CastToInt(drPlanAct[0]); 
				dTotalPlannedUnits += dPlannedUnits;
				if (dPlannedUnits != dUpdatedPlanned)
				{
					res+= UpdatePlanActivity(iPlanActKey, dPlannedUnits);
				}
			} //m_dt_Activities
			
			res += UpdatePlanActivityType(dTotalPlannedUnits);

			return res;
		}

		/// <summary>
		/// Update runs only if the transaction began, and it is then either committed or rolled
		/// back.
		/// </summary>
		public Result UpdatePlanActivityType(double dTotalPlannedUnits)
		{
			Result res = Result.Success;

			IPlanActivityType PlanActType = 
				(IPlanActivityType) CompList.GetByID(m_BO_PlanActType);	

			if (PlanActType != null)
			{
				PlanActType.PlannedUnits = dTotalPlannedUnits;
				res += PlanActType.BeginTransaction("SP_UPDT_PLANACTTYPE");
				if (res.IsSuccess)
				{
					res += PlanActType.Update();
					if (res.IsSuccess)
					{
						res += PlanActType.CommitTransaction("SP_UPDT_PLANACTTYPE");
					}
					else
						res += PlanActType.RollBackTransaction("SP_UPDT_PLANACTTYPE");
				}
			}

			return res;
		}

		/// <summary>
		/// Loads a fresh activity by key and changes it only if the load succeeded, so other stored
		/// fields are kept.
		/// </summary>
		public Result UpdatePlanActivity(int iPlanActKey, double dPlannedUnits)
		{
			Result res = Result.Success;
			
			IPlanActivity PlanAct = (IPlanActivity) NewComponent("Welririx.Planning.PlanActivity");
			
			if(PlanAct != null)
			{
				PlanAct.PlanActivityKey = iPlanActKey;
				res += PlanAct.Load();
			
				if(res.IsSuccess)
				{
					PlanAct.PlannedUnits = dPlannedUnits;
					res += PlanAct.BeginTransaction("SP_PLANACT");
					if (res.IsSuccess)
					{
						res += PlanAct.Update();
						if (res.IsSuccess)
						{
							res += PlanAct.CommitTransaction("SP_PLANACT");
						}
						else
							res += PlanAct.RollBackTransaction("SP_PLANACT");
					}
				}
			}

			return res;
		}
		#endregion

		#region Event Rule
		/// <summary>
		/// Uncommitted plans save units first, then load every resource type of the plan to raise
		/// its needs. The base close rule runs in both cases, last.
		/// </summary>
		public override Result DefaultCloseRule()
		{
			Result res = Result.Success;

			if (!m_bCommitted)
			{

			//Update PlanActivity and PlanActivityType
			res += UpdateDatabasePlannedUnits();

			//Update PlanResource, PlanResourceType
			IPlanActivityType PlanActType = 
				(IPlanActivityType) CompList.GetByID(m_BO_PlanActType);	

			IPlanResourceTypeCollection PRTypeColl = (IPlanResourceTypeCollection) NewComponent("Welririx.Planning.PlanResourceTypeCollection");

			if (PRTypeColl != null)
			{
				PRTypeColl.PlanKey = PlanActType.PlanKey.PlanKey;
				res += PRTypeColl.Load();
				res += SetResourceNeed(PlanActType, PRTypeColl);
			}
			}

			res += base.DefaultCloseRule();		
			return res;
		}
		#endregion
		
		#region Private Methods
		/// <summary>
		/// Works only when the row count equals the resource count, pairing the i-th row with the
		/// i-th resource. The need added is the change from the loaded units times needPerUnit,
		/// e.g. 10 to 14 at 0.5 adds 2, written only if the short dates match. The type's need
		/// grows by the sum of all row changes, including rows whose dates did not match.
		/// </summary>
		private Result SetMonthlyResourceNeeds(IPlanResourceType oPRT, double needPerUnit)
		{
			Result res = Result.Success;
			int i = 0;
			IPlanResource oPR;
			DateTime workDate;
			double dNeedPerDay = 0.0;
			double dPlannedUnits = 0.0;
			double dActualUnits = 0.0;
			double dGrandTotalNeeded = 0.0;

			res += oPRT.PlanResources.SetOrderBy("PlanResourceDate", OrderByDirection.Asc);
			res += oPRT.PlanResources.Load();
			
			if (m_dt_Activities.Rows.Count == oPRT.PlanResources.Count)
			{

				foreach (DataRow drPlanAct in m_dt_Activities.Rows)
				{
					oPR = (IPlanResource) oPRT.PlanResources[i];
					i++;
					workDate = DateTime.Parse(drPlanAct[1].ToString());
					dPlannedUnits = Converter.CastToDouble(drPlanAct[2]); 
					dActualUnits = Converter.CastToDouble(drPlanAct[7]); 
					dNeedPerDay = dPlannedUnits - dActualUnits;	
					dGrandTotalNeeded += dNeedPerDay;

					if(workDate.ToShortDateString() == oPR.PlanResourceDate.ToShortDateString())
					{
						oPR.Need += (needPerUnit * dNeedPerDay);
						res += oPR.BeginTransaction("SP_UPDT_PLANRSRCNEED");
						if (res.IsSuccess)
						{
							res += oPR.Update();
							if (res.IsSuccess)
							{
								res += oPR.CommitTransaction("SP_UPDT_PLANRSRCNEED");
							}
							else
								res += oPR.RollBackTransaction("SP_UPDT_PLANRSRCNEED");
						}

					}

				}
				oPRT.Need += (needPerUnit * dGrandTotalNeeded);
				res += oPRT.BeginTransaction("SP_UPDT_PLANRSRCTYPENEED");
				if (res.IsSuccess)
				{
					res += oPRT.Update();
					if (res.IsSuccess)
					{
						res += oPRT.CommitTransaction("SP_UPDT_PLANRSRCTYPENEED");
					}
					else
						res += oPRT.RollBackTransaction("SP_UPDT_PLANRSRCTYPENEED");
				}
	
			}
			
			return res;
		}

		/// <summary>
		/// Item 0 of each returned row is the need per unit, item 1 the resource type code and item
		/// 2 a one-letter category. Each plan resource type is checked against every row, and a
		/// match on category and type code triggers the monthly update.
		/// </summary>
		private Result SetResourceNeed(IPlanActivityType oPAT, IPlanResourceTypeCollection oPRTC)
		{
			Result res = Result.Success;
			String strCat = "";
			DataTable dtFirstPassResources;

			res += ResourcePlannerUtils.GetNeedByActivity(oPAT.Activity, out dtFirstPassResources, CurrentUser.GetProvider());
			
			if (res.IsSuccess)
			{
				ResourceCategory eRsrcCat;	
				foreach(IPlanResourceType PRT in oPRTC)
				{
					foreach (DataRow drResource in dtFirstPassResources.Rows)
					{
						  res += GetResourceCategory(drResource.ItemArray[2].ToString(), 
							out eRsrcCat, out strCat, drResource.ItemArray[1].ToString());
					
						if (PRT.Category == eRsrcCat
							&& drResource.ItemArray[1].Equals(PRT.ResourceType))
						{
							res += SetMonthlyResourceNeeds(PRT, Converter.CastToDouble(drResource.ItemArray[0]));
						}
					} //fpr
				}//for each PlanResourceType
			} //GetActivity

			return res;
		}

		/// <summary>
		/// L maps to labour with a fixed unit of Hour. V, P and F load the type by code and take
		/// its unit of work only if the load succeeds. Any other letter leaves Unknown and an empty
		/// unit.
		/// </summary>
		public Result GetResourceCategory(string singleCharCategory, out ResourceCategory rg,
			out string unitOfWork, string sRsrcType)
		{
			rg = ResourceCategory.Unknown;
			unitOfWork = "";
			Result res = Result.Success;
			switch (singleCharCategory) 
			{
				case "L":
					rg = ResourceCategory.Labor;
					unitOfWork = "Hour";
					break;
				case "V":
					rg = ResourceCategory.Vehicle;
					IVehicleType veh = (IVehicleType) NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
					veh.Code = sRsrcType;
					res += veh.Load();
					if (res.IsSuccess)
					{
					unitOfWork = veh.UnitOfWork.Code;
					}
					break;
				case "P":
					rg = ResourceCategory.Equipment;
					IPlantEquipmentType plant = (IPlantEquipmentType) NewComponent("Welririx.AssetManagement.Plant.PlantEquipmentType");
					plant.Code = sRsrcType;
					res += plant.Load();
					if (res.IsSuccess)
					{
					unitOfWork = plant.UnitOfWork.Code;
					}
					break;
				case "F":
					rg = ResourceCategory.Fleet;
					IFleetEquipmentType fleet = (IFleetEquipmentType) NewComponent("Welririx.AssetManagement.Fleet.FleetEquipmentType");
					fleet.Code = sRsrcType;	
					res += fleet.Load();
					if (res.IsSuccess)
					{
						unitOfWork = fleet.UnitOfWork.Code;
					}
					break;
			}
			return res;
		}
		#endregion
	}
}
