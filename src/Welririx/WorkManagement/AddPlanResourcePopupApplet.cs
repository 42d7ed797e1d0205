/*
 * A popup that adds one resource type to a plan and gives that type one zero-filled record per
 * month of the plan's date range. InitView takes the plan key and opens the page, and the state
 * methods carry that key from one request to the next. OnResourceTypePopup opens a search for the
 * chosen category, and its callback writes the picked code into the ebResourceType box.
 * SaveResourceType checks the code with GetResourceCategory and rejects duplicates with
 * DoesRecordExist. It then inserts the type and its monthly rows, and last calls SetResourceNeed,
 * which fills in needs from the plan's activities and inspections.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security;
using Welririx.Planning;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.User;
using Welririx.Core.Data;
using Welririx.Core.Message;
using System.Data;
using WelririxJobClass = Welririx.Resources.IJobClass;
using WelririxFleetEquipmentType = Welririx.AssetManagement.Fleet.IFleetEquipmentType;
using WelririxPlantEquipmentType = Welririx.AssetManagement.Plant.IPlantEquipmentType;
using WelririxVehicleType = Welririx.AssetManagement.Fleet.IVehicleType;

namespace Welririx.WorkManagement
{
	public class AddPlanResourcePopupApplet : Welririx.UI.Web.ChildVisualApplet
	{
		/// <summary>
		/// Key of the plan that resource types are added to; every load, duplicate check and insert
		/// below filters or stamps with it.
		/// </summary>
		private int m_PlanKey;
		
		protected override string PageUrl
		{
			get
			{
				return PagePath + @"/ResourcePlanner/AddResourcePopup.aspx";
			}
		}

		protected override Result RetrieveStateSettings()
		{
			Result oResult = base.RetrieveStateSettings();

			// The key lives only in page state between requests, so it has to be read back here
			// before any handler uses it.
			m_PlanKey = (int)GetStateValue("M_PLANKEY");
			return oResult;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			SaveStateValue(@"M_PLANKEY", m_PlanKey);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			// Clears the key saved by SaveStateSettings so that it does not remain in state once
			// the popup is cleaned up.
			ClearStateValue(@"M_PLANKEY");
		}

		protected override Result SetDefaultValues()
		{
			Result oResult = Result.Success;

			oResult = base.SetDefaultValues();

			if (oResult.IsSuccess)
			{
				// Clearing runs only when the base defaults succeeded, and its result is added
				// onto the base result.
				oResult += CompList.Clear();				
			}

			return oResult;
		}

		public override Result InitView(object key)
		{
			Result oResult = Result.Success;

			// A key that is not an int leaves m_PlanKey as it was, but the window still opens.
			if (key is int)
			{
				m_PlanKey = Converter.CastToInt(key);
			}

			oResult += OpenWindow(PageUrl, 700, 600);

			return oResult;
		}

		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;

			oResult += base.InitialLoad();

			return oResult;
		}

		public Result OnResourceTypePopup()
		{
			Result oResult = Result.Success;
			string sCat = (string)GetControlValueContaining("ddbCategory");

			// The single-letter codes L, V, F and P map to job class, vehicle type, fleet
			// equipment type and plant equipment type. Any other value opens no search and returns
			// Success.
			switch (sCat)
			{
				case "L":
					oResult += SystemPopupSearch(@"Welririx.Resources.JobClass", "JobClass.Code", new EventDelegate(this.ReturnFromResourceTypePopup));
					break;
				case "V":
					oResult += SystemPopupSearch(@"Welririx.AssetManagement.Fleet.VehicleType", "VehicleType.Code", new EventDelegate(this.ReturnFromResourceTypePopup));
					break;
				case "F":
					oResult += SystemPopupSearch(@"Welririx.AssetManagement.Fleet.FleetEquipmentType", "FleetEquipmentType.Code", new EventDelegate(this.ReturnFromResourceTypePopup));
					break;
				case "P":
					oResult += SystemPopupSearch(@"Welririx.AssetManagement.Plant.PlantEquipmentType", "PlantEquipmentType.Code", new EventDelegate(this.ReturnFromResourceTypePopup));
					break;
			}
			return oResult;
		}

		public Result ReturnFromResourceTypePopup(params object[] p_parameters)
		{
			Result oResult = Result.Success;
			// The callback acts only when its first argument is a GridState; the selected key
			// becomes the resource type code.
			if (p_parameters.Length > 0 && p_parameters[0] is GridState)
			{
				GridState gs = (GridState)p_parameters[0];
				string sCode = Converter.CastToString(gs.SelectedKey);
				oResult += SetControlValue("ebResourceType", sCode);
			}

			return oResult;
		}

		public Result GetPlanStartEndMonths(out DateTime startMonth, out DateTime endMonth)
		{
			Result oResult = Result.Success;
			// Both months default to today, so callers get a usable value even when the plan
			// cannot be created or loaded.
			startMonth = DateTime.Today;
			endMonth = DateTime.Today;
			IPlan oPlan = (IPlan)NewComponent("Welririx.Planning.Plan");
			
			if (oPlan != null)
			{
				((IPlanBase)oPlan).PlanKey = m_PlanKey;
				oResult += ((IReadOnlyComponent)oPlan).Load();

				if (oResult.IsSuccess)
				{
					endMonth = ((IPlanBase)oPlan).ToDate;
					startMonth = ((IPlanBase)oPlan).FromDate;
				}
			}
			else
			{
				oResult += Result.NoDataFound;
			}

			return oResult;
		}

		/// <summary>
		/// Maps a category letter to a ResourceCategory and loads the matching component by code to
		/// find its unit of work. An unknown letter returns Success with None and an empty unit.
		/// NoDataFound in the result tells the caller that the code does not exist.
		/// </summary>
		public Result GetResourceCategory(string singleCharCategory, out ResourceCategory rg, out string unitOfWork, string sRsrcType)
		{
			rg = ResourceCategory.None;
			unitOfWork = "";

			Result oResult = Result.Success;
			WelririxJobClass oJobClass;
			WelririxVehicleType oVehicle;
			WelririxPlantEquipmentType oPlantEquip;
			WelririxFleetEquipmentType oFleetEquip;

			switch (singleCharCategory)
			{
				case "L":
					rg = ResourceCategory.JobClass;
					oJobClass = (WelririxJobClass)NewComponent("Welririx.Resources.JobClass");
					oJobClass.Code = sRsrcType;
					oResult += ((IReadOnlyComponent)oJobClass).Load();

					// Labour always uses Hour, even when the job class load fails or finds
					// nothing; the load result is still returned to the caller.
					unitOfWork = "Hour";
					break;
				case "V":
					rg = ResourceCategory.VehicleType;
					oVehicle = (WelririxVehicleType)NewComponent("Welririx.AssetManagement.Fleet.VehicleType");
					oVehicle.Code = sRsrcType;
					oResult += ((IReadOnlyComponent)oVehicle).Load();
					// The unit of work is read only from a record that actually loaded.
					if (!oResult.IsSuccess || oResult.IsNoDataFound) break;
					unitOfWork = oVehicle.UnitOfWork.Code;
					break;
				case "P":
					rg = ResourceCategory.PlantEquipmentType;
					oPlantEquip = (WelririxPlantEquipmentType)NewComponent("Welririx.AssetManagement.Plant.PlantEquipmentType");
					oPlantEquip.Code = sRsrcType;
					oResult += ((IReadOnlyComponent)oPlantEquip).Load();
					if (!oResult.IsSuccess || oResult.IsNoDataFound) break;
					unitOfWork = oPlantEquip.UnitOfWork.Code;
					break;
				case "F":
					rg = ResourceCategory.FleetEquipment;
					oFleetEquip = (WelririxFleetEquipmentType)NewComponent("Welririx.AssetManagement.Fleet.FleetEquipmentType");
					oFleetEquip.Code = sRsrcType;
					oResult += ((IReadOnlyComponent)oFleetEquip).Load();
					if (oResult.IsSuccess && !oResult.IsNoDataFound)
					{
						unitOfWork = oFleetEquip.UnitOfWork.Code;
					}
					break;
			}
			return oResult;
		}

		/// <summary>
		/// Looks for an existing row with the same plan, category letter and resource type.
		/// NoDataFound means the type is not yet in the plan; any other result counts as a match.
		/// Because of this, callers must test for NoDataFound rather than for success.
		/// </summary>
		public Result DoesRecordExist(ResourceCategory rg, string sType)
		{
			Result oResult = Result.Success;
			string CID = @"Planning";
			string sField;

			// The enum name is turned back into the same single letter that is stored in the
			// Category column.
			string sCat = ResourcePlannerUtils.SingleCharResourceCategory(rg.ToString());

			IPlanResourceType oPlanResourceType = (IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
			if (oPlanResourceType != null)
			{
				DBOperativeCollection oOperativeCollection = new DBOperativeCollection();
				sField = "PlanResourceType.PlanKey";
				oOperativeCollection.Add(new IDOperativeByCommonID(CID, sField, ComparisonOperator.Equal, m_PlanKey));
				sField = "PlanResourceType.Category";
				oOperativeCollection.Add(new IDOperativeByCommonID(CID, sField, ComparisonOperator.Equal, sCat));
				sField = "PlanResourceType.ResourceType";
				oOperativeCollection.Add(new IDOperativeByCommonID(CID, sField, ComparisonOperator.Equal, sType));
				oResult += oPlanResourceType.Load(oOperativeCollection);
			}

			return oResult;
		}

		public Result SaveResourceType()
		{
			Result oResult = Result.Success;
			bool bStatus = false;			

			string sType = (string)GetControlValueContaining("ebResourceType");
			string sCategory = (string)GetControlValueContaining("ddbCategory");
			string sUOW = "";
			ResourceCategory RsrcCat = new ResourceCategory();
			int iPlanResourceKey = 0;
			
			oResult += GetResourceCategory(sCategory, out RsrcCat, out sUOW, sType);

			// Going on requires a code that resolved to a real record; otherwise the branch below
			// shows a validation message on the type box.
			if (!oResult.IsNoDataFound && oResult.IsSuccess)
			{
				bStatus = true;

				// The result is replaced rather than added to, so the later NoDataFound test sees
				// only the outcome of the duplicate check.
				oResult = DoesRecordExist(RsrcCat, sType);

				if (!oResult.IsNoDataFound)
				{
					bStatus = false;

					string sMessage = LoadLocalString("DuplicateRecord");
					// A duplicate replaces the result with an error, which also keeps the insert
					// block below from running.
					oResult = new Result(21, ResultSeverity.Error, sMessage);
				}
			}
			else
			{
				string sMessage = LoadLocalString("InvalidRsrcType");
				oResult = Page.AddCommand(new CmdSetValidationMsg("ebResourceType", sMessage));
				bStatus = false;
			}

			// Inserts happen only for a non-blank code whose duplicate check returned NoDataFound.
			if (sType.Trim().Length > 0 && oResult.IsNoDataFound)
			{
				if (bStatus)
				{
				IPlanResourceType oPlanResourceType = (IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
				if (oPlanResourceType != null)
				{
					oPlanResourceType.PlanKey.PlanKey = m_PlanKey;
					oPlanResourceType.Need = 0;
					oPlanResourceType.Available = 0;
					oPlanResourceType.Category = RsrcCat;
					oPlanResourceType.UnitOfWork = sUOW;
					oPlanResourceType.ResourceType = sType;

					// The type row is added inside its own named transaction and is rolled back if
					// Add fails.
					oResult += oPlanResourceType.BeginTransaction("SP_ADD_PLANRSRCTYPE");
					if (oResult.IsSuccess)
					{
						oResult += oPlanResourceType.Add();
						if (oResult.IsSuccess)
						{
							oResult += oPlanResourceType.CommitTransaction("SP_ADD_PLANRSRCTYPE");
							bStatus = true;
						}
						else
						{
							oResult += oPlanResourceType.RollBackTransaction("SP_ADD_PLANRSRCTYPE");
							bStatus = false;
						}
					}
					
					//cache our key so that we dont have to get it again after SetResourceNeed(int iPlanResourceTypeKey)
					iPlanResourceKey = oPlanResourceType.PlanResourceTypeKey;

				}
				}

				DateTime startMonth, endMonth;
				bool bGo = true;

				oResult += GetPlanStartEndMonths(out startMonth, out endMonth);

				// Writes one PlanResource per month, stepping from the plan's start month.
				// Example: a plan from the 15th of January to the 10th of March writes rows for
				// January 1, February 1 and March 1. After the March row, startMonth is April 15,
				// which is neither before March 10 nor in month 3, so the loop stops.
				while (bGo && oResult.IsSuccess)
				{
					/*date must always be set with day of month = 1 */
					DateTime date = startMonth;
					// Each monthly row is keyed to the first of its month whatever the plan's
					// start day.
					ResourcePlannerUtils.SetDayOfMonthToOne(ref date);

					IPlanResource oPlanResource = (IPlanResource)NewComponent("Welririx.Planning.PlanResource");

					oPlanResource.PlanResourceDate = date;
					oPlanResource.Available = 0;
					oPlanResource.Need = 0;
					oPlanResource.Category = RsrcCat;
					oPlanResource.ResourceType = sType;
					// Links every monthly row to the key taken from the type row inserted above.
					oPlanResource.PlanResourceTypeKey.PlanResourceTypeKey = iPlanResourceKey;

					// The month is advanced before the insert so that the test at the end of the
					// loop checks the next month.
					startMonth = startMonth.AddMonths(1);

					oResult += oPlanResource.BeginTransaction();
					if (oResult.IsSuccess)
					{
						oResult += oPlanResource.Add();
						if (oResult.IsSuccess)
						{
							oResult += oPlanResource.CommitTransaction();
						}
						else
						{
							oResult += oPlanResource.RollBackTransaction();
						}
					}

					bGo = false;

					// The loop also continues when the next month has the same month number as the
					// end date, so the end date's own month gets a row even when its day comes
					// earlier than the start day.
					if (startMonth < endMonth)
					{
						bGo = true;
					}
					else if (startMonth.Month == endMonth.Month)
					{
						bGo = true;
					}
				}
			}

			//we need to do this after the save monthly resource section because SetResourceNeed(int iPlanResourceTypeKey)
			//does a query that retrieves newly saved data
			if (iPlanResourceKey > 1)
			{
				// Needs are set and the window is closed only when the saved type key is greater
				// than 1.
				oResult += SetResourceNeed(iPlanResourceKey);
				oResult += DefaultCloseRule();
			}


			return oResult;
		}

		/// <summary>
		/// Recalculates monthly needs for one new resource type. It reads the need rows of every
		/// activity and inspection in the plan and passes each row whose category and type match
		/// the new type to SetMonthlyResourceNeeds. Each row holds the need amount, the type code
		/// and the category letter, in that order.
		/// </summary>
		private Result SetResourceNeed(int iPlanResourceTypeKey)
		{
			Result oResult = Result.Success;

			string type = "";
			ResourceCategory rc;

			DataTable dt;
			IPlanResourceType oPlanResourceType = (IPlanResourceType)NewComponent("Welririx.Planning.PlanResourceType");
			if (oPlanResourceType != null)
			{
				oPlanResourceType.PlanResourceTypeKey = iPlanResourceTypeKey;
				oResult += oPlanResourceType.Load();
			}

			//Get all Activities
			IPlanActivityTypeCollection colPlanActTypes = (IPlanActivityTypeCollection)NewComponent("Welririx.Planning.PlanActivityTypeCollection");

			if (colPlanActTypes != null)
			{
				colPlanActTypes.PlanKey = m_PlanKey;
				oResult += colPlanActTypes.Load();

				foreach (IPlanActivityType oPlanActivityType in colPlanActTypes)
				{
					oResult += ResourcePlannerUtils.GetNeedByActivity(oPlanActivityType.Activity, out dt, CurrentUser.GetProvider());
					if (oResult.IsSuccess)
					{
						foreach (DataRow dr in dt.Rows)
						{
							//Retrieve the Category and Saved Type (ex: Job Class Cat and QLA)
							oResult += GetResourceCategory(dr.ItemArray[2].ToString(), out rc, out type, dr.ItemArray[1].ToString());
							// GetResourceCategory is used here only to turn the row's letter into
							// a ResourceCategory. The type itself is compared as the raw row value
							// against the saved ResourceType.
							if (oPlanResourceType.Category == rc && dr.ItemArray[1].Equals(oPlanResourceType.ResourceType))
							{
								oResult += ResourcePlannerUtils.SetMonthlyResourceNeeds(oPlanActivityType, oPlanResourceType, Converter.CastToDouble(dr.ItemArray[0]), CurrentUser);
							}
						}
					}
				}
			}

			//Get all Inspections
			IPlanInspectionTypeCollection colPlanInspectTypes = (IPlanInspectionTypeCollection)NewComponent("Welririx.Planning.PlanInspectionTypeCollection");
			if (colPlanInspectTypes != null)
			{
				colPlanInspectTypes.PlanKey = m_PlanKey;
			    oResult += colPlanInspectTypes.Load();

				foreach (IPlanInspectionType oPlanInspectType in colPlanInspectTypes)
				{
					// Inspections are looked up by asset type and inspection type key, and the
					// rows they return are matched the same way as the activity rows.
					oResult += ResourcePlannerUtils.GetNeedByInspection(oPlanInspectType.AssetType.AssetType, oPlanInspectType.InspectionTypeKey, out dt, CurrentUser.GetProvider());
					if (oResult.IsSuccess)
					{
						foreach (DataRow dr in dt.Rows)
						{
							//Retrieve the Category and Saved Type (ex: Job Class Category and QLA)
							oResult += GetResourceCategory(dr.ItemArray[2].ToString(), out rc, out type, dr.ItemArray[1].ToString());
							if (oPlanResourceType.Category == rc && dr.ItemArray[1].Equals(oPlanResourceType.ResourceType))
							{
								oResult += ResourcePlannerUtils.SetMonthlyResourceNeeds(oPlanInspectType, oPlanResourceType, Converter.CastToDouble(dr.ItemArray[0]), CurrentUser);
							}
						}
					}
				}
			}

			return oResult;
		}
	}
}
