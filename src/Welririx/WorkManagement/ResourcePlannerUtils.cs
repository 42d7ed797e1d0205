#region "Using Directives"
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.AccessControl;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.Planning;
using Welririx.Resources;
#endregion

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Defines a series of helper methods
	/// </summary>
	public class ResourcePlannerUtils
	{
		#region DataTable Helpers

		/// <summary>
		/// Updates a data table based on a keyfield (an ID field)
		/// </summary>
		/// <param name="dt">The data table to update</param>
		/// <param name="keyToRow">The key in the ID feild</param>
		/// <param name="index">The column to get the row</param>
		/// <param name="newObject">The Object that is being inserted in the Index column</param>
		/// <returns>Result.Success</returns>
		public static Result UpdateDataTable(ref DataTable dt, int keyToRow, int index, object newObject)
		{
			Result oResult = Result.Success;
			
			foreach(DataRow eachRow in dt.Rows)
			{
				// The key is compared against column 0 as a boxed int, so a key column of another
				// numeric type, such as long or decimal, never matches.
				if(eachRow.ItemArray[0].Equals(keyToRow))
				{
					eachRow[index] = (object)newObject;
					break;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Removes a Row from a datatable based on a key field (an ID column)
		/// </summary>
		/// <param name="dt">The datatble to remove from</param>
		/// <param name="keyToRow">The key in ID column to the row</param>
		/// <returns>Result.Success</returns>
		public static Result RemoveFromDataTable(ref DataTable dt, int keyToRow)
		{
			Result oResult = Result.Success;
			
			foreach(DataRow eachRow in dt.Rows)
			{
				// Only the first matching row is removed; the break is also needed because
				// removing a row while enumerating dt.Rows would break the loop.
				if(eachRow.ItemArray[0].Equals(keyToRow))
				{
					dt.Rows.Remove(eachRow);
					break;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Returns a datatable filtered
		/// </summary>
		/// <param name="dt">The data table to filter on from</param>
		/// <param name="keyToRow">The id of the row in the ID column</param>
		/// <param name="dRow">The row that is returned, or null if it is not found</param>
		/// <returns>Result.Success</returns>
		public static Result GetRowFromDataTable(DataTable dt, int keyToRow, out DataRow dRow)
		{
			Result oResult = Result.Success;
			// If no row matches, dRow stays null while the method still returns success.
			dRow = null;

			foreach(DataRow eachRow in dt.Rows)
			{
				if(eachRow.ItemArray[0].Equals(keyToRow))
				{
					dRow = eachRow;
					break;
				}
			}
			return oResult;
		}

		#endregion

		#region ResourcePatternBusinessSErvices

		/// <summary>
		/// Calculates the Need (based on a quantity) for each inspection in the Master table and gets the results
		/// </summary>
		/// <param name="iAssetType">The entity type of the inspection</param>
		/// <param name="iInspType">The inspection type key</param>
		/// <param name="dt">A datatable of the needs </param>
		/// <param name="provider">The DBProvider</param>
		/// <returns>Result.Success, or Result.Failed</returns>
		public static Result GetNeedByInspection(int iAssetType, int iInspType, out DataTable dt, CDBProvider provider)
		{
			Result oResult = Result.Success;
			DataSet oDS;

			//Builds the SQL - gets the aggregated needs, which includes;
			// Hours for each Job Class type;
			// Units for each Fleet, Plant, Vehicle and PEQ
			string strSQL = "Select sum( ITL.QTYREQD * ITL.STDHRS ), ITL.JOBCLASS, 'L' ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPELABR ITL";
			strSQL += " WHERE ITL.ASSETTYPE = " + iAssetType;
			strSQL += " AND ITL.INSPTYPEKEY = " + iInspType;
			strSQL += " GROUP BY ITL.JOBCLASS ";			

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( FEQ.QTYREQD * FEQ.STDUSG ), FEQ.FEQCODE, 'F' ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEFEQ FEQ";
			strSQL += " WHERE FEQ.ASSETTYPE = " + iAssetType;
			strSQL += " AND FEQ.INSPTYPEKEY = " + iInspType;
			strSQL += " GROUP BY FEQ.FEQCODE";

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( PEQ.QTYREQD * PEQ.STDUSG ), PEQ.PEQCODE, 'P' ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEPEQ PEQ";
			strSQL += " WHERE PEQ.ASSETTYPE = " + iAssetType;
			strSQL += " AND PEQ.INSPTYPEKEY = " + iInspType;
			strSQL += " GROUP BY PEQ.PEQCODE";			

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( VEH.QTYREQD * VEH.STDUSG ), VEH.VEHCODE, 'V' ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEVEHICLE VEH";
			strSQL += " WHERE VEH.ASSETTYPE = " + iAssetType;
			strSQL += " AND VEH.INSPTYPEKEY = " + iInspType;
			strSQL += " GROUP BY VEH.VEHCODE";

			oResult += DataServices.ExecSQL(provider, strSQL, null, out oDS);	
			
			// On failure or when no table comes back, an empty table is returned instead of null.
			if (oResult.IsSuccess && oDS.Tables.Count > 0)
			{
				dt = oDS.Tables[0];
			}
			else
			{
				dt = new DataTable();
			}
			
			return oResult;
		}

		/// <summary>
		/// This method iterates through all the inspections in the Inspection Type to spread the need of the resource type across each inspection collection
		/// </summary>
		/// <param name="oPIT">The plan Inspection type</param>
		/// <param name="oPRT">The plan resource type</param>
		/// <param name="needPerUnit">The amount of need per unit i.e 2hours per inspection</param>
		/// <param name="oUser">The AccessUser</param>
		/// <returns>Result.Success, or Result.Failed</returns>
		public static Result SetMonthlyResourceNeeds(IPlanInspectionType oPIT, IPlanResourceType oPRT, double needPerUnit, IAccessUser oUser)
		{                
			Result oResult = Result.Success;
			//The Plan Resource that needs updating
			IPlanResource oPlanResource;
			double iTotalQty = 0;

			//A componentCollection of the Plan Resources
			IPlanResourceCollection oPRTCol = (IPlanResourceCollection)ServerApplication.NewComponent("Welririx.Planning.PlanResourceCollection", oUser);
			//A componentCollection of all the Inspections
			IPlanInspectionCollection oPICol = (IPlanInspectionCollection)ServerApplication.NewComponent("Welririx.Planning.PlanInspectionCollection", oUser);

			oResult += oPRTCol.SetOrderBy("PlanResourceDate", OrderByDirection.Ascending);
			oResult += oPICol.SetOrderBy("PlanInspectionDate", OrderByDirection.Ascending);

			oPRTCol.PlanResourceTypeKey = oPRT.PlanResourceTypeKey;
			oPICol.PlanInspectionTypeKey = oPIT.PlanInspectionTypeKey;
	
			oResult += oPRT.Load();
			oResult += oPIT.Load();
			oResult += oPRTCol.Load();
			oResult += oPICol.Load();

			//this checks that we have resource collections and aspecific inspection collections to process the months plan resource type needs
			if (oPIT.PlanInspections.Count == oPRT.PlanResources.Count)
			{
				//Dbopertive that will be used to load the specific resource in the resource collection
				DBOperativeCollection opers = new DBOperativeCollection();
				string strTableMoniker = "Planning";
				string strColName = "";
				IPlanResourceCollection oSpecificPRTCol;

				foreach(IPlanInspection oPI in oPICol)
				{
					// The total runs over every inspection, including months with no matching
					// resource, so the type-level need can end up larger than the sum of the
					// monthly needs.
					iTotalQty += oPI.PlannedQuantity;

					oSpecificPRTCol = (IPlanResourceCollection)ServerApplication.NewComponent("Welririx.Planning.PlanResourceCollection", oUser);
					opers.Clear();
					strColName = "PlanResource.PlanResourceDate";
					// The match is on the inspection's date and this resource type's key; at most
					// one plan resource is expected per month.
					opers.Add( new IDOperativeByCommonID(strTableMoniker,strColName, ComparisonOperator.Like, oPI.PlanInspectionDate));
					strColName = "PlanResource.PlanResourceTypeKey";
					opers.Add( new IDOperativeByCommonID(strTableMoniker,strColName, ComparisonOperator.Like, oPRT.PlanResourceTypeKey ));
					oResult += oSpecificPRTCol.Load(opers);

					//if the collection actually returns something, i.e in the event that the schedule has recurring types, there may be no planResourceTypes
					if (oResult.IsSuccess && oSpecificPRTCol.Count == 1)
					{
						oPlanResource = (IPlanResource)oSpecificPRTCol[0];	
						// Need is added to what is already stored, not set, so running this twice
						// for the same figures doubles the need.
						oPlanResource.Need += needPerUnit * oPI.PlannedQuantity;
						
						oResult += oPlanResource.BeginTransaction("SP_UPDT_PLANRSRCNEED");
						if(oResult.IsSuccess)
						{
							oResult += oPlanResource.Update();
							if (oResult.IsSuccess)
								oResult += oPlanResource.CommitTransaction("SP_UPDT_PLANRSRCNEED");
							else
								oResult += oPlanResource.RollBackTransaction("SP_UPDT_PLANRSRCNEED");
						}	
					}
				}

				// The type-level need grows by needPerUnit times the total quantity. For example,
				// 2 hours per unit over quantities of 3 and 5 adds 16.
				oPRT.Need += needPerUnit * iTotalQty;
				oResult += oPRT.BeginTransaction("SP_UPDT_PLANRSRCTYPENEED");
				if(oResult.IsSuccess)
				{
					oResult += oPRT.Update();
					if (oResult.IsSuccess)
						oResult += oPRT.CommitTransaction("SP_UPDT_PLANRSRCTYPENEED");
					else
						oResult += oPRT.RollBackTransaction("SP_UPDT_PLANRSRCTYPENEED");
				}
			}
			return oResult;
		}


		/// <summary>
		/// Calculates a aggregated cost based on fixed cost inspections needs
		/// </summary>
		/// <param name="iAssetType">The type of cost type to include in the query</param>
		/// <param name="iInspType">The inspection type to include in the query</param>
		/// <param name="dCostPerUnit">The calculated cost</param>
		/// <param name="provider">The DBProvider</param>
		/// <returns>Result.Success, Result.Failed</returns>
		public static Result CalculateCostPerUnit(int iAssetType, int iInspType, 
			out decimal dCostPerUnit, CDBProvider provider)
		{
			Result oResult = Result.Success;
			dCostPerUnit = 0;

			DataSet ds;
			
			//Builds a line of SQL that aggregates the cost
			string strSQL = " SELECT sum( CONT.RATE * CONT.STDHRS )";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPECONT CONT";
			strSQL += " WHERE CONT.ASSETTYPE = " + iAssetType;
			strSQL += " AND CONT.INSPTYPEKEY = " + iInspType;

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( ITT.STDUSG * ITT.QTYREQD * TOOL.RATE ) ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPETOOL ITT, WORKMANAGEMENT.TOOL TOOL";
			strSQL += " WHERE ITT.ASSETTYPE = " + iAssetType;
			strSQL += " AND ITT.INSPTYPEKEY = " + iInspType;
			strSQL += " AND ITT.TOOLCODE = TOOL.CODE";

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( ITX.STDUSG * ITX.QTYREQD * XTRA.RATE ) ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEXTRA ITX, WORKMANAGEMENT.EXTRAITEM XTRA";
			strSQL += " WHERE ITX.ASSETTYPE = " + iAssetType;
			strSQL += " AND ITX.INSPTYPEKEY = " + iInspType;
			strSQL += " AND ITX.XTRACODE = XTRA.CODE";

			strSQL += " UNION ALL ";
			strSQL += " Select sum( ITL.QTYREQD * ITL.STDHRS * JCT.HRLYRATE )";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPELABR ITL, RESOURCES.EMPJOBCLASSTYPE JCT";
			strSQL += " WHERE ITL.ASSETTYPE = " + iAssetType;
			strSQL += " AND ITL.INSPTYPEKEY = " + iInspType;
			strSQL += " AND ITL.JOBCLASS = JCT.CODE";

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( FEQ.QTYREQD * FEQ.STDUSG * FET.RATE ) ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEFEQ FEQ, ASSETMANAGEMENT_FLEET.FLEETEQUIPMENTTYPE FET";
			strSQL += " WHERE FEQ.ASSETTYPE = " + iAssetType;
			strSQL += " AND FEQ.INSPTYPEKEY = " + iInspType; 
			strSQL += " AND FEQ.FEQCODE = FET.CODE";

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( PEQ.QTYREQD * PEQ.STDUSG * PET.RATE ) ";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEPEQ PEQ, ASSETMANAGEMENT_PLANT.PLANTEQUIPMENTTYPE PET";
			strSQL += " WHERE PEQ.ASSETTYPE = " + iAssetType;
			strSQL += " AND PEQ.INSPTYPEKEY = " + iInspType;
			strSQL += " AND PEQ.PEQCODE = PET.CODE";

			strSQL += " UNION ALL ";
			strSQL += " SELECT sum( VEH.QTYREQD * VEH.STDUSG * FVT.RATE )";
			strSQL += " FROM ASSETMANAGEMENT.INSPTYPEVEHICLE VEH, ASSETMANAGEMENT_FLEET.FLEETVEHICLETYPE FVT";
			strSQL += " WHERE VEH.ASSETTYPE = " + iAssetType;
			strSQL += " AND VEH.INSPTYPEKEY = " + iInspType;
			strSQL += " AND VEH.VEHCODE = FVT.CODE";
			

			//Execs SQL
			oResult += DataServices.ExecSQL(provider, strSQL, null, out ds);
			
			//If there is data, i.e there are Fixed cost Inspections with these inspection types in the Cost Tables
			if (oResult.IsSuccess && !oResult.IsNoDataFound && ds.Tables.Count > 0)
			{
				//aggregate the results
				foreach(DataRow eachRow in ds.Tables[0].Rows)
				{
					// A branch with no matching rows sums to NULL and is skipped, so a resource
					// kind with no entries adds nothing.
					if (eachRow.ItemArray[0] != DBNull.Value)
					{
						dCostPerUnit += decimal.Parse(eachRow.ItemArray[0].ToString());
					}
				}
			}
			return oResult;
		}

		/// <summary>
		/// Calculates the aggregated cost of labor, plant, veh, feq, xtra, tool and cont based on 
		/// ONLY CostType Inspections - Inspections which have fixed and Variable isFixed = false
		/// </summary>
		/// <param name="oAct">The activity in question</param>
		/// <param name="dCostPerUnit">The aggregated cost</param>
		/// <returns>Result.Success</returns>
		public static Result CalculateCostPerUnit(IActivityDefinition oAct, out decimal dCostPerUnit)
		{
			Result oResult = Result.Success;

			double dActAWU = oAct.StandardWorkUnits;
			double dActAPPWO = oAct.AverageProductionPerWorkOrder;
			dCostPerUnit = 0;
			decimal decTempCost = 0;

			dCostPerUnit = oAct.ActivityCost;
			// the activity must have a standard work units,and a average production work order to work out the average cost
			if (dActAWU > 0 && dActAPPWO > 0 && dCostPerUnit == 0)
			{
				// decTempCost is reset for each task because it holds only that task's cost before
				// it is weighted by ProbabilityOfUse.
				foreach(ITaskDefinition oTDef in oAct.TaskDefnActKey)
				{
					decTempCost = 0;
					decimal tempCost;

					TaskLaborCost(oTDef.LaborTasks, dActAPPWO, dActAWU, oTDef.IsFixedCost, out tempCost);
					decTempCost += tempCost;

					TaskVehicleCost(oTDef.TaskVehicles, dActAPPWO, dActAWU, oTDef.IsFixedCost , out tempCost);
					decTempCost += tempCost;
					
					TaskFEQCost(oTDef.TaskFleetEquUnits, dActAPPWO, dActAWU, oTDef.IsFixedCost, out tempCost);
					decTempCost += tempCost;

					TaskPEQCost(oTDef.TaskPlantEquUnits, dActAPPWO, dActAWU, oTDef.IsFixedCost, out tempCost);
					decTempCost += tempCost;

					TaskToolCost(oTDef.TaskTools, dActAPPWO, dActAWU, oTDef.IsFixedCost, out tempCost);
					decTempCost += tempCost;

					TaskExtraItemCost(oTDef.TaskExtraItems, dActAPPWO, dActAWU, oTDef.IsFixedCost, out tempCost);
					decTempCost += tempCost;

					TaskContractorCost(oTDef.TaskContractors, dActAPPWO, dActAWU, oTDef.IsFixedCost, out tempCost);
					decTempCost += tempCost;

					// Each task's cost is weighted by its probability of use. For example, a task
					// costing 40 with a probability of 0.5 adds 20.
					decTempCost = decTempCost * decimal.Parse(oTDef.ProbabilityOfUse.ToString());
					dCostPerUnit = dCostPerUnit + decTempCost;
				}
			}
			return oResult;
		}


		/// <summary>
		/// Calculates the cost based on the collection of tools and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskToolCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskToolCost(ITaskToolCollection oTskToolCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;
			cost = 0;
			double cost2;
			
			foreach(ITaskTool oTskTool in oTskToolCol)
			{
				if (bIsFixed)
				{
					// For a fixed-cost task, the usage per work order is spread over the average
					// production per work order; a variable task divides by the standard work
					// units instead. For example, 6 hours of usage with APPWO 3 gives 2 per unit.
					cost2 = (1/APPWO) *  oTskTool.StandardUsage * oTskTool.QuantityRequired;
					// The double is turned into a decimal through its text form before it is
					// multiplied by the rate.
					cost += decimal.Parse(cost2.ToString()) * oTskTool.Tool.Rate;
				}
				else
				{
					cost2 = ( ( oTskTool.StandardUsage * oTskTool.QuantityRequired ) / SWU) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskTool.Tool.Rate;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Calculates the cost based on the collection of extra items and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskXtraCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskExtraItemCost(ITaskExtraItemCollection oTskXtraCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;

			cost = 0;
			double cost2;
			
			foreach(ITaskExtraItem oTskXtra in oTskXtraCol)
			{
				if (bIsFixed)
				{
					cost2 = (1/APPWO) *  oTskXtra.StandardUsageTime * oTskXtra.QuantityRequired;
					cost += decimal.Parse(cost2.ToString()) * oTskXtra.ExtraItem.Rate;
				}
				else
				{
					cost2 = ( ( oTskXtra.StandardUsageTime * oTskXtra.QuantityRequired ) / SWU) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskXtra.ExtraItem.Rate;
				}
			}
			return oResult;
		}		

		/// <summary>
		/// Calculates the cost based on the collection of contractors and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskContCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskContractorCost(ITaskContractorCollection oTskContCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;

			cost = 0;
			double cost2;
			
			foreach(ITaskContractor oTskCont in oTskContCol)
			{
				if (bIsFixed)
				{
					cost2 = (1/APPWO) *  oTskCont.StandardUsageHours;
					cost += decimal.Parse(cost2.ToString()) * oTskCont.Rate;
				}
				else
				{
					cost2 = ( ( oTskCont.StandardUsageHours ) / SWU) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskCont.Rate;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Calculates the cost based on the collection of labor and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskLbrCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskLaborCost(ITaskLaborCollection oTskLbrCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;

			cost = 0;
			double cost2;
			
			foreach(ITaskLabor oTskLbr in oTskLbrCol)
			{
				if (bIsFixed)
				{
					cost2 = (1/APPWO) *  oTskLbr.StandardCompletionHours * oTskLbr.RequiredQuantity;
					cost += decimal.Parse(cost2.ToString()) * oTskLbr.JobClassification.HourlyRate;
				}
				else
				{
					cost2 = ( ( oTskLbr.StandardCompletionHours * oTskLbr.RequiredQuantity) / SWU ) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskLbr.JobClassification.HourlyRate;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Calculates the cost based on the collection of vehicles and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskVehCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskVehicleCost(ITaskVehicleCollection oTskVehCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;

			cost = 0;
			double cost2;
			
			foreach(ITaskVehicle oTskVeh in oTskVehCol)
			{
				if (bIsFixed)
				{
					cost2 = (1/APPWO) * oTskVeh.StandardUsageTime * oTskVeh.QuantityRequired;
					cost += decimal.Parse(cost2.ToString()) * oTskVeh.RequiredVehicleType.Rate;
				}
				else
				{
					cost2 = ( (oTskVeh.StandardUsageTime * oTskVeh.QuantityRequired) / SWU ) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskVeh.RequiredVehicleType.Rate;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Calculates the cost based on the collection of fleetequip and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskFEQCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskFEQCost(ITaskFleetEquipmentCollection oTskFEQCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;

			cost = 0;
			double cost2;
			
			foreach(ITaskFleetEquipment oTskFEQ in oTskFEQCol)
			{
				if (bIsFixed)
				{
					cost2 = (1/APPWO) * oTskFEQ.StandardUsageTime * oTskFEQ.QuantityRequired;
					cost += decimal.Parse(cost2.ToString()) * oTskFEQ.EquipmentType.Rate;
				}
				else
				{
					cost2 = ( (oTskFEQ.StandardUsageTime * oTskFEQ.QuantityRequired) / SWU) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskFEQ.EquipmentType.Rate;
				}
			}
			return oResult;
		}

		/// <summary>
		/// Calculates the cost based on the collection of plant and a predetermined activitiy's Attributes
		/// </summary>
		/// <param name="oTskPEQCol">The collection to get the cost off</param>
		/// <param name="APPWO">the average production per work order</param>
		/// <param name="SWU">The standard work units</param>
		/// <param name="bIsFixed">Whether the cost is fixed or variable</param>
		/// <param name="cost">The cost</param>
		/// <returns>Result.Success</returns>
		public static Result TaskPEQCost(ITaskPlantEquipmentCollection oTskPEQCol, double APPWO, double SWU, 
			bool bIsFixed, out decimal cost)
		{
			Result oResult = Result.Success;

			cost = 0;
			double cost2;
			
			foreach(ITaskPlantEquipment oTskPEQ in oTskPEQCol)
			{
				if (bIsFixed)
				{
					cost2 = (1/APPWO) *  oTskPEQ.StandardUsageTime * oTskPEQ.QuantityRequired;
					cost += decimal.Parse(cost2.ToString()) * oTskPEQ.EquipmentType.Rate;
				}
				else
				{
					cost2 = ( (oTskPEQ.StandardUsageTime  * oTskPEQ.QuantityRequired) / SWU) * 1;
					cost += decimal.Parse(cost2.ToString()) * oTskPEQ.EquipmentType.Rate;
				}
			}
			return oResult;
		}

		/// <summary>
		/// With a predetermined Plan Activity Type and Plan Resource Type, determines
		/// a need in the resource type based on the planned unit in the activity type
		/// </summary>
		/// <param name="oPAT">Plan Activity Type</param>
		/// <param name="oPRT">Plan Resource Type</param>
		/// <param name="needPerUnit">The amount of money of time neede per unit</param>
		/// <param name="oUser">The AccessUser</param>
		/// <returns>Result.Success, or Result.Failed </returns>
		public static Result SetMonthlyResourceNeeds(IPlanActivityType oPAT, IPlanResourceType oPRT, double needPerUnit, IAccessUser oUser)
		{                    
			Result oResult = Result.Success;
			//This is the resource that will be updated on a per day basis
			IPlanResource oPlanResource;
			//The total resource needs for the plan activity type
			double iTotalQty = 0;

			//Will load a collection of Plan Resources
			IPlanResourceCollection oPRTCol = (IPlanResourceCollection)ServerApplication.NewComponent("Welririx.Planning.PlanResourceCollection", oUser);
			//Will load a collection of Plan Activities
			IPlanActivityCollection oPACol = (IPlanActivityCollection)ServerApplication.NewComponent("Welririx.Planning.PlanActivityCollection", oUser);
			
			//The Cols are ordered so that they will match eachother
			oResult += oPRTCol.SetOrderBy("PlanResourceDate", OrderByDirection.Ascending);
			oResult += oPACol.SetOrderBy("PlanActivityDate", OrderByDirection.Ascending);

			//Only Loads resource resource types that are linked to the current resource type
			oPRTCol.PlanResourceTypeKey = oPRT.PlanResourceTypeKey;
			//Only loads activity types that are linked to the current activity type
			oPACol.PlanActivityTypeKey = oPAT.PlanActivityTypeKey;
	
			//Loads Resource Types and Activity Types
			oResult += oPRT.Load();
			oResult += oPAT.Load();

			//Loads the resource Types and Activities based on the above criteria
			oResult += oPRTCol.Load();
			oResult += oPACol.Load();

			//this checks that we have resource collections and aspecific Activity collections to process the months plan resource type needs
			if (oPAT.PlanActivities.Count == oPRT.PlanResources.Count)
			{
				//Dbopertive that will be used to load the specific resource in the resource collection
				DBOperativeCollection opers = new DBOperativeCollection();
				//the tablemonkier Planning is the only way to compare DATES
				string strTableMoniker = "Planning";
				string strColName = "";
				//Specifico Plan Resource Collection - has a single date in it
				IPlanResourceCollection oSpecificPRTCol;

				foreach(IPlanActivity oPACol2 in oPACol)
				{
					//work out the total planned units by the Plan Activity
					iTotalQty += oPACol2.PlannedUnits;
						
					//aggregated results
					oSpecificPRTCol = (IPlanResourceCollection)ServerApplication.NewComponent("Welririx.Planning.PlanResourceCollection", oUser);
					opers.Clear();
					strColName = "PlanResource.PlanResourceDate";
					opers.Add( new IDOperativeByCommonID(strTableMoniker,strColName, ComparisonOperator.Like, oPACol2.PlanActivityDate));
					strColName = "PlanResource.PlanResourceTypeKey";
					opers.Add( new IDOperativeByCommonID(strTableMoniker,strColName, ComparisonOperator.Like, oPRT.PlanResourceTypeKey ));
					oResult += oSpecificPRTCol.Load(opers);

					//if the collection actually returns something, i.e in the event that the schedule has recurring types, there may be no planResourceTypes
					if (oResult.IsSuccess && oSpecificPRTCol.Count == 1)
					{
						//takes the result and puts it in a single plan resoruce
						oPlanResource = (IPlanResource)oSpecificPRTCol[0];	
						// The activity's need is added on top of any need already stored for the
						// month, so several activity or inspection types can share one resource
						// type.
						oPlanResource.Need += needPerUnit * (oPACol2).PlannedUnits;
						
						//updates the Plan Resource
						oResult += oPlanResource.BeginTransaction("SP_UPDT_PLANRSRCNEED");
						if(oResult.IsSuccess)
						{
							oResult += oPlanResource.Update();
							if (oResult.IsSuccess)
								oResult += oPlanResource.CommitTransaction("SP_UPDT_PLANRSRCNEED");
							else
								oResult += oPlanResource.RollBackTransaction("SP_UPDT_PLANRSRCNEED");
						}	
					}
				}

				//updates the Plan Resource Type
				oPRT.Need += needPerUnit * iTotalQty;
				oResult += oPRT.BeginTransaction("SP_UPDT_PLANRSRCTYPENEED");
				if(oResult.IsSuccess)
				{
					oResult += oPRT.Update();
					if (oResult.IsSuccess)
						oResult += oPRT.CommitTransaction("SP_UPDT_PLANRSRCTYPENEED");
					else
						oResult += oPRT.RollBackTransaction("SP_UPDT_PLANRSRCTYPENEED");
				}
			}
			return oResult;
		}

		/// <summary>
		/// Get an aggregated cost of the predetermined activity, based on how much the labor, plant, tools, xtra items, fleet equip and such cost in units (hours, cost or km)
		/// </summary>
		/// <param name="oAct">The activity to use</param>
		/// <param name="dt">The datatable of returned results</param>
		/// <param name="provider">The DBProvider</param>
		/// <returns>Result.Success, or Result.Failed</returns>
		public static Result GetNeedByActivity(IActivityDefinition oAct, out DataTable dt, CDBProvider provider)
		{
			Result oResult = Result.Success;
			
			string strSQL = null;
			string sqlDiv = null;
			string sqlNotDiv = null;

			DataSet ds;

			DBParameterCollection dbParams = new DBParameterCollection();
			
			//gets a sql statement that factors in cost per units based on the units of complete Work order
			if (oAct.AverageProductionPerWorkOrder != 0)
			{
				// "Y" chooses fixed-cost tasks, which are divided by the average production per
				// work order; "N" chooses variable tasks, which are divided by the standard work
				// units.
				sqlDiv = BuildNeedByActivityQuery(oAct.ActivityDefinitionKey, "Y", oAct.AverageProductionPerWorkOrder);
			}
			//gets a sql statement that factors in cost per units based on the standard work unit, i.e if one work unit is 3 kilometers of work and so on
			if (oAct.StandardWorkUnits != 0)
			{
				sqlNotDiv = BuildNeedByActivityQuery(oAct.ActivityDefinitionKey, "N", oAct.StandardWorkUnits);
			}

			//min the two sqls together
			if( (sqlDiv != null) && (sqlNotDiv != null) )
				strSQL = sqlDiv + " UNION ALL " + sqlNotDiv;
			else if (sqlDiv != null)
				strSQL = sqlDiv;
			else if (sqlNotDiv != null)
				strSQL = sqlNotDiv;
			

			//if there is a sql, exec it
			if(strSQL != null)
			{
				oResult += DataServices.ExecSQL(provider, strSQL, dbParams, out ds);	
			
				// The table is only read when the query ran with data; otherwise an empty table is
				// returned, so callers never get null.
				if (oResult.IsSuccess && !oResult.IsNoDataFound && ds.Tables[0] != null)
				{
					dt = ds.Tables[0];
				}
				else
				{
					dt = new DataTable();
				}
			}
			else
			{
				dt = new DataTable();
			}
			return oResult;
		}

		/// <summary>
		/// Builds a sql of aggregateed resource needs based on an Activity ID, the Appwo or SWUs of that plan 
		/// </summary>
		/// <param name="iActDefKey">The activity ID</param>
		/// <param name="YesOrNo">Whether the cost is fixed or variable</param>
		/// <param name="dDivisor">The dividing unit, either APPWO of SWUS</param>
		/// <returns>SQL Statement</returns>
		private static string BuildNeedByActivityQuery(int iActDefKey, string YesOrNo, double dDivisor )
		{
			//returns a table of aggregated costs
			string strSQL = " SELECT SUM( TASK.PROBABILITYOFUSE * TL.QTYREQD * TL.STDHRS ) / " + dDivisor + ", TL.JOBCLASS, 'L'";
			strSQL += " FROM WorkManagement.TASKDEFN TASK,";
			strSQL += " WorkManagement.TASKLABR TL";
			strSQL += " WHERE TASK.ParentActivity = " + iActDefKey;
			strSQL += " AND TASK.TaskKey = TL.TaskKey ";
			strSQL += " AND TASK.FixedCostFlag = '" + YesOrNo + "'";
			strSQL += " GROUP BY TL.JOBCLASS ";

			strSQL += " UNION ALL ";
			// Each branch returns amount, code and a one-letter kind, the same letters that
			// SingleCharResourceCategory produces.
			strSQL += " SELECT SUM( TASK.PROBABILITYOFUSE * TPEQ.STDUSG * TPEQ.QTYREQD ) / " + dDivisor + ", TPEQ.EQCODE, 'P'";
			strSQL += " FROM WorkManagement.TASKDEFN TASK, ";
			strSQL += " WorkManagement.TASKPEQ TPEQ";
			strSQL += " WHERE TASK.ParentActivity = " + iActDefKey;
			strSQL += " AND TASK.TaskKey = TPEQ.TaskKey ";
			strSQL += " AND TASK.FixedCostFlag = '" + YesOrNo + "'";
			strSQL += " GROUP BY TPEQ.EQCODE "; 

			strSQL += " UNION ALL ";
			strSQL += " SELECT SUM( TASK.PROBABILITYOFUSE * TFEQ.STDUSG * TFEQ.QTYREQD ) / " + dDivisor + ", TFEQ.EQCODE, 'F'";
			strSQL += " FROM WorkManagement.TASKDEFN TASK, ";
			strSQL += " WorkManagement.TASKFEQ TFEQ";
			strSQL += " WHERE TASK.ParentActivity = " + iActDefKey;
			strSQL += " AND TASK.TaskKey = TFEQ.TaskKey ";
			strSQL += " AND TASK.FixedCostFlag = '" + YesOrNo + "'";
			strSQL += " GROUP BY TFEQ.EQCODE ";

			strSQL += " UNION ALL ";
			strSQL += " SELECT SUM( TASK.PROBABILITYOFUSE * TV.STDUSG * TV.QTYREQD ) / " + dDivisor + ", TV.VehCode, 'V'";
			strSQL += " FROM WorkManagement.TASKDEFN TASK, ";
			strSQL += " WorkManagement.TASKVEH TV";
			strSQL += " WHERE TASK.ParentActivity = " + iActDefKey;
			strSQL += " AND TASK.TaskKey = TV.TaskKey ";
			strSQL += " AND TASK.FixedCostFlag = '" + YesOrNo + "'";
			strSQL += " GROUP BY TV.VehCode ";
			
			return strSQL;
		}


		#endregion

		#region Helper Methods

		/// <summary>
		/// A helper method that takes a date and sets the days to the first
		/// </summary>
		/// <param name="dt">The date to be set</param>
		/// <returns>Result.Success</returns>
		public static Result SetDayOfMonthToOne(ref DateTime dt)
		{
			// The time of day is dropped as well, so the result is always midnight on the first of
			// the month.
			DateTime dtTemp = new DateTime(dt.Year, dt.Month, 1);
			dt = dtTemp;
			return Result.Success;
		}


		/// <summary>
		/// Impelements a switch statement to decide which single character (used for usage in deciding if usage 
		/// was work hours, km or actual cost) should be used for a resource type - these wills ingle characters and resource types are hardcoded
		/// </summary>
		/// <param name="category">The resource Type</param>
		/// <returns>A single character for the resource type, or the category itself if it is not known</returns>
		public static string SingleCharResourceCategory(string category)
		{
			string tempResourceCategory = category;
			// Matching ignores case; an unknown category is returned unchanged rather than being
			// mapped.
			switch (category.ToLower())
			{
				case "labor": 
					tempResourceCategory = "L";
					break;
				case "vehicle":
					tempResourceCategory = "V";
					break;
				case "fleetequipment":
					tempResourceCategory = "F";
					break;
				case "plantequipment":
					tempResourceCategory = "P";
					break;
			}
			return tempResourceCategory;
		}

		/// <summary>
		/// Finds actual works done on an activity, based on the actkey and and plan key
		/// </summary>
		/// <param name="iActivityKey">Activit key</param>
		/// <param name="iPlanKey">Plan key</param>
		/// <param name="dtStartDate">Start date to search for actual values</param>
		/// <param name="dtEndDate">End Date to search for actual values</param>
		/// <param name="totalCost">The total cost of the Actuals</param>
		/// <param name="actualUnits">The total Units (actualqty) from the History(Work Order) Table</param>
		/// <param name="provider">The DBProvider</param>
		/// <returns>Result.Success, Result.Failed</returns>
		public static Result FindActualValuesByActivity(int iActivityKey, int iPlanKey, 
			DateTime dtStartDate, DateTime dtEndDate, 
			out decimal totalCost, out double actualUnits, CDBProvider provider)
		{
				Result oResult = Result.Success;
				string sqlStatement = "";
				DataSet oDs;
				DBParameterCollection params2 = new DBParameterCollection();
				ArrayList al = new ArrayList();
				al.Add("COSTLABR");	al.Add("COSTVEH");al.Add("COSTPEQ");
                al.Add("COSTFEQ"); al.Add("COSTCONT");al.Add("COSTPART");
				al.Add("COSTXTRA"); al.Add("COSTTOOL");
				totalCost = 0;
				actualUnits = 0;

				params2.Add(new DBParameter("@startDate", dtStartDate));
				params2.Add(new DBParameter("@endDate", dtEndDate.Date.AddDays(1)));

				//loops through the cost table and aggregates thems all together
				for (int i=0;i<al.Count;i++)
				{
					// Each cost table gets its own alias, COST0 to COST7, so the UNION ALL
					// branches never share an alias.
					string tempCost = "COST" + i;
					string strMon = Converter.CastToString(al[i]);
					sqlStatement += "SELECT SUM( " + tempCost +".TOTCOST ) ";
                    sqlStatement += " FROM WorkManagement." + strMon + " " + tempCost + ", WorkManagement.History WO";
					sqlStatement += " WHERE WO.PLANKEY = "+ iPlanKey;
					sqlStatement += " AND WO.ACTKEY = " + iActivityKey;
					sqlStatement += " AND " + tempCost + ".HISTKEY = WO.HISTKEY ";
					sqlStatement += " AND " + tempCost + ".CHRGDTTM >= @startDate";
					sqlStatement += " AND " + tempCost + ".CHRGDTTM < @endDate";

					// The union is always followed by the units select after the loop, so the last
					// cost branch never leaves a dangling UNION ALL.
					sqlStatement += " UNION ALL ";
				}
				
				sqlStatement += " SELECT SUM( WO.ACTUALQTY )";
				sqlStatement += " FROM WorkManagement.History WO";
				sqlStatement += " WHERE WO.PLANKEY = " + iPlanKey;
				sqlStatement += " AND WO.ACTKEY = " + iActivityKey;
				sqlStatement += " AND WO.COMPDTTM >= @startDate";
				sqlStatement += " AND WO.COMPDTTM < @endDate";

				oResult += DataServices.ExecSQL(provider, sqlStatement, params2, out oDs);

				// The batch is eight cost selects followed by one units select, so a complete
				// answer has exactly nine rows. Any other count leaves both totals at zero.
				if (oResult.IsSuccess && !oResult.IsNoDataFound && oDs.Tables[0] != null && oDs.Tables[0].Rows.Count == 9)
				{
					// Rows 0 to 7 come from the eight cost tables in the list order above; row 8
					// is the actual quantity, which is read separately below.
					for (int j=0; j<8;j++)
					{
						object o = oDs.Tables[0].Rows[j].ItemArray[0];
						if (o != DBNull.Value)
						{
							totalCost = totalCost + decimal.Parse(o.ToString());
						}
					}
					actualUnits = Converter.CastToDouble(oDs.Tables[0].Rows[8].ItemArray[0]);
				}
				return oResult;
		}


		/// <summary>
		/// Helper method that finds all actuals by the plan and inpsection type ID
		/// </summary>
		/// <param name="iAssetType">The asset type involved in the inspection</param>
		/// <param name="iInspectionType">The inspection type key</param>
		/// <param name="iPlanKey">The plan key</param>
		/// <param name="dtStart">The start date to search for actuals</param>
		/// <param name="dtEnd">The end date to search for actuals</param>
		/// <param name="actualCost">Actual costs for the inspections</param>
		/// <param name="actualUnits">Actual Units for the inspections</param>
		/// <param name="provider">The DBProvider</param>
		/// <param name="currentUser">The AccessUser for ServerApplication</param>
		/// <returns>Result.Success, or Result.Failed</returns>
		public static Result FindActualValuesByInspection(int iAssetType, int iInspectionType, int iPlanKey, 
			DateTime dtStart, DateTime dtEnd, out decimal actualCost, out double actualUnits, 
			CDBProvider provider, IAccessUser currentUser)
		{
			Result oResult = Result.Success;
			DataSet oDS;
			string strSQL = "";
			// A null moniker leaves the table name empty, and the FROM clauses below then name no
			// table.
			string strInspectionTableMoniker = AssetManagement.BaseClassUtil.GetAssetInspectionTableMoniker( iAssetType, "S" );
			actualUnits = 0;
			actualCost = 0;
			
			string strTablesProductFamily = "";
			string strInspectionTableName = "";
			if ( strInspectionTableMoniker != null )
			{
				IComponent oTemp = ServerApplication.NewComponent(strInspectionTableMoniker,currentUser);
				strInspectionTableName = oTemp.TableName;
				strTablesProductFamily = oTemp.TablesProductFamily ;
				// The product family's dots are swapped for underscores to make the schema part of
				// a schema.table name.
				strTablesProductFamily = strTablesProductFamily.Replace(".", "_" );
				strTablesProductFamily +=  "." + strInspectionTableName;
			}

			DBParameterCollection params2 = new DBParameterCollection();
			params2.Add(new DBParameter("@startDate", dtStart));
			params2.Add(new DBParameter("@endDate", dtEnd.Date.AddDays(1)));

			ArrayList al = new ArrayList();

			//loops through the cost tables and aggregates all the actual values
			al.Add("INSPCOSTLABR"); al.Add("INSPCOSTPEQ");al.Add("INSPCOSTVEH");
			al.Add("INSPCOSTFEQ");al.Add("INSPCOSTCONT");al.Add("INSPCOSTTOOL");
			al.Add("INSPCOSTXTRA");
            
			strSQL = "";
			for (int i=0;i<al.Count;i++)
			{
				strSQL += " SELECT SUM( IC.TOTCOST )";
				strSQL += " FROM " + strTablesProductFamily + " TBL, AssetManagement." + al[i].ToString() + " IC, ";
				strSQL += " PLANNING.PLANDEFN PD ";
				strSQL += " WHERE PD.PlanKey = " + iPlanKey;  
				strSQL += " AND PD.PlanKey = TBL.PlanKey ";
				strSQL += " AND TBL.InspKey = IC.InspKey ";
				strSQL += " AND IC.InspType = " + iInspectionType;
				strSQL += " AND IC.CompType = " + iAssetType;
				strSQL += " AND PD.FromDate <= IC.CHRGDTTM ";
				strSQL += " AND PD.ToDate >= CAST(IC.CHRGDTTM AS DATE) ";
				strSQL += " AND IC.CHRGDTTM >= @startDate";
				strSQL += " AND IC.CHRGDTTM < @endDate";

				// UNION ALL goes only between branches, since nothing follows the last one.
				if(i < al.Count-1)
					strSQL += " UNION ALL ";
			}

			oResult += DataServices.ExecSQL(provider,strSQL,params2,out oDS);
            
			if (oResult.IsSuccess && !oResult.IsNoDataFound)
			{
				foreach(DataRow eachRow in oDS.Tables[0].Rows)
				{
					if(eachRow.ItemArray[0] != DBNull.Value)
					{
						actualCost = actualCost + decimal.Parse(eachRow.ItemArray[0].ToString()) ;
					}
				}
			}

			//Gets the actual inspection of all inspections in the type and plan period
			if (oResult.IsSuccess)
			{
				params2.Clear();
				params2.Add(new DBParameter("@startDate", dtStart));
				params2.Add(new DBParameter("@endDate", dtEnd.Date.AddDays(1)));
				strSQL = " SELECT COUNT( TBL.InspKey )";
				strSQL += " FROM " + strTablesProductFamily + " TBL ";
				strSQL += " WHERE TBL.PlanKey = " + iPlanKey;
				strSQL += " AND TBL.INSPTYPEKEY = " + iInspectionType;
				strSQL += " AND TBL.COMPDTTM >= @startDate";
				strSQL += " AND TBL.COMPDTTM < @endDate";
                
				// This assigns rather than adds, so a success from the cost query is replaced by
				// the outcome of the count query.
				oResult = DataServices.ExecSQL(provider,strSQL,params2,out oDS);
            
				if (oResult.IsSuccess && !oResult.IsNoDataFound)
				{
					actualUnits = Converter.CastToDouble(oDS.Tables[0].Rows[0].ItemArray[0]);
				}
			}
			return oResult;
		}


		/// <summary>
		/// Helper method that mixes the planned data and the data table of actuals to produce the planned vs. actual data on graphs
		/// </summary>
		/// <param name="dtNotCommitted">The not committed data</param>
		/// <param name="dtCommitted">The committed or actual data</param>
		/// <param name="CostPerUnit">Used to work out the total cost of the mixed planned and actual data</param>
		/// <returns>Result.Success</returns>
		public static Result MergePlannedData(DataTable dtNotCommitted,	ref DataTable dtCommitted, decimal CostPerUnit)
		{
			Result oResult = Result.Success;
			double unitI = 0;
			decimal costI = 0;
			//If theres an actual values table and a plan values table, merge them into the Actual Values only table
			if (dtCommitted != null && dtNotCommitted != null)
			{
				double actualUnits = 0;
				double notActualUnits = 0;
				decimal tempCost = 0;

				//Loop through actual values table, and compare to the planned values table
				foreach(DataRow eachPFRow in dtCommitted.Rows)
				{
					//get the date of the "actual row"
					string eachPFDate = eachPFRow[0].ToString();
					// Despite its name, this starts out as the committed row's own units. The
					// planned units found below are added to it, so the row ends up holding
					// committed plus planned.
					notActualUnits = Converter.CastToDouble(eachPFRow[1]);
					tempCost = 0;

					//beginning cost for the day
					if (eachPFRow[2] != DBNull.Value)
						tempCost =decimal.Parse(eachPFRow[2].ToString());

					actualUnits = 0;
					// Matching compares the date column of both tables as text, so both tables
					// must format their dates the same way or no planned row will ever merge.
					foreach(DataRow notPerfRow in dtNotCommitted.Rows)
					{
						// if the actual and planned dates are the same merge them together
						if (notPerfRow[0].ToString() == eachPFDate)
						{
							actualUnits = Converter.CastToDouble(notPerfRow[1]);
							
							//Remove the row, each actual value can only have 1 planned value on that
							//day, no more and no less
							dtNotCommitted.Rows.Remove(notPerfRow);
							break;
						}
					}

					//add the newly found planned value plus the actual value and add the cost
					notActualUnits += actualUnits;
					// Only the planned part is priced at CostPerUnit; the committed cost already
					// read from the row is kept as it is. For example, a committed cost of 100, 4
					// planned units and a CostPerUnit of 25 give 100 + 4 * 25 = 200.
					tempCost += decimal.Parse(actualUnits.ToString()) * CostPerUnit;

					//update the actual value table
					eachPFRow[1] = notActualUnits;
					eachPFRow[2] = tempCost;
				}
			}
			
			//create the actual values table if there is no actual values avaialble (e.g on the preview tab or if actual are turned off)
			if(dtCommitted == null)
			{
				// The new table gets the date, units and cost columns in the same order the merge
				// loop reads by index: 0 is the date, 1 is units and 2 is cost.
				dtCommitted = new DataTable();
				dtCommitted.Columns.Add("date",typeof (System.DateTime));
				dtCommitted.Columns.Add("Units",typeof(System.Double));
				dtCommitted.Columns.Add("Cost", typeof(System.Decimal));
			}

			if(dtNotCommitted != null)
			{
				//loop through the and add the remaining not committed values to the actual values table
				foreach(DataRow eachRow in dtNotCommitted.Rows)
				{
					unitI = Converter.CastToDouble(eachRow[1]);
					costI = decimal.Parse(unitI.ToString()) * CostPerUnit;
					// The date text is parsed back into a DateTime because the new table's first
					// column is typed as DateTime; text that does not parse as a date throws here.
					dtCommitted.Rows.Add(new object[] {DateTime.Parse(eachRow[0].ToString()), unitI, costI} );
				}
				
			}
			return oResult;
		}
		#endregion

	}
}
