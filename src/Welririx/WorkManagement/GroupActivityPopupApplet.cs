#region Imports

using System;
using System.Data;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;


#endregion

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Popup applet that shows individually assigned suggested cost/unit information for an activity in a macro plan group.
	/// </summary>
	public class GroupActivityPopupApplet : ChildVisualApplet
	{
		#region Private/Protected Member Variables

		//activity key of activity we're updating
		private int m_ActivityKey = 0;
		//group plan key of group plan we're updating activity in
		private int m_PlanGroupKey = 0;
		//unit of work cd
		private string m_sUOW = "";
		//activity code
		private string m_sActCode = "";

		#endregion
		#region Protected Overrides 

		/// <summary>
		/// Override to give the page of the popup.
		/// </summary>
		protected override string PageUrl 
		{ 
			get { return PagePath + "/ResourcePlanner/UpdateActivityPopup.aspx"; } 
		}

		/// <summary>
		/// Override RetrieveStateSettings to retrieve member variables
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			// The keys must match the ones used in SaveStateSettings; the casts assume the values
			// were saved as those types.
			m_ActivityKey = (int)GetStateValue("m_ActivityKey");
			m_PlanGroupKey = (int)GetStateValue("m_PlanGroupKey");
			m_sUOW = (string)GetStateValue("m_sUOW");
			m_sActCode = (string)GetStateValue("m_sActCode");

			return result;
		}

		/// <summary>
		/// Override SaveStateSettings to Save member variables
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			SaveStateValue("m_ActivityKey", m_ActivityKey);
			SaveStateValue("m_sUOW", m_sUOW);
			SaveStateValue("m_PlanGroupKey", m_PlanGroupKey);
			SaveStateValue("m_sActCode", m_sActCode);
		}

		/// <summary>
		/// Override CleanUpStateSettings to clean up member variables
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			
			ClearStateValue("m_ActivityKey");
			ClearStateValue("m_sUOW");
			ClearStateValue("m_PlanGroupKey");
			ClearStateValue("m_sActCode");
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();
			if( result.IsSuccess )
			{
				// The component list is cleared only when the base defaults succeed.
				result += CompList.Clear();
			}
			return result;
		}
		#endregion

		#region Public Methods

		public Result InitView( object sActCode, object groupPlanKey, object sUOW )
		{
			Result result = Result.Success;
			// Each argument is applied only when it has the expected type; otherwise the value
			// kept from an earlier call stays.
			if( sActCode is string )
			{
				IActivityDefinition actDef = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
				actDef.ActivityCode = sActCode.ToString();
				result += actDef.Load();
				if( result.IsSuccess )
				{
					// The key is set only when the activity loads; the code is stored even if the
					// load fails.
					m_ActivityKey = actDef.ActivityDefinitionKey;
				}
				m_sActCode = sActCode.ToString();
			}

			if( groupPlanKey is int )
			{
				m_PlanGroupKey = Converter.CastToInt(groupPlanKey);
			}

			if( sUOW is string )
			{
				m_sUOW = sUOW.ToString();
			}

			// The members are set before the window opens so that they are in place when the state
			// is saved and read back for the popup page.
			result += OpenWindow(PageUrl, 675, 461);
			return result;
		}

		/// <summary>
		/// This method will do an initial load of the data.
		/// </summary>
		/// <returns>A Result indicating the success or failure of the method.</returns>
		/// <devdoc>
		///		This method is available for users to override the default initial load
		///		behaviour.
		/// </devdoc>
		protected override Result InitialLoad()
		{
			Result result = Result.Success;


			DataTable dtNotComm;
			DataTable dtCommitted;

			//build a data table for planned/actual values
			DataTable dbCombined = new DataTable();
			dbCombined.Columns.Add("gcPlanActDate", typeof(DateTime));
			dbCombined.Columns.Add("gcPlannedUnits", typeof(Double));
			dbCombined.Columns.Add("gcActualUnits", typeof(Double));
			dbCombined.Columns.Add("gcUOW", typeof(string));
			dbCombined.Columns.Add("gcPlannedCost", typeof(decimal));
			dbCombined.Columns.Add("gcActualCost", typeof(decimal));
			dbCombined.Columns.Add("gcPlanActKey", typeof(decimal));

			//get plan data in months
			result += GetMonthlyPlannedData(out dtNotComm, out dtCommitted);
			
			//data holders
			double actualUnits = 0;
			decimal actualCost = 0;
			decimal actualCostTot = 0;
			double plannedUnits = 0;
			double plannedUnitsTot = 0;
			double actualUnitsTot = 0;
			decimal plannedCost = 0;
			decimal plannedCostTot = 0;
			decimal plannedCostPerUnit = 0;
			DateTime dt;
			
			//calculate the cost per unit
			IActivityDefinition actDefn = (IActivityDefinition)NewComponent("Welririx.WorkManagement.ActivityDefinition");
			// If the activity fails to load, the cost per unit stays 0, so the planned cost from
			// plans that are not committed adds nothing.
			if (actDefn != null)
			{
				actDefn.ActivityDefinitionKey = m_ActivityKey;
				result += actDefn.Load();
				
				if (result.IsSuccess)
				{
					result += ResourcePlannerUtils.CalculateCostPerUnit(actDefn, out plannedCostPerUnit);
				}
			}
			//this will merge the planned data together
			result += ResourcePlannerUtils.MergePlannedData(dtNotComm, ref dtCommitted, plannedCostPerUnit);
			

			//we'll build each month row by row
			foreach (DataRow theRow in dtCommitted.Rows)
			{
				// A month missing its date, units or cost is left out of the grid and of the
				// totals.
				if( theRow[0] != DBNull.Value && theRow[1] != DBNull.Value && theRow[2] != DBNull.Value )
				{
					dt = DateTime.Parse( theRow[0].ToString() );

					//get actual data for this month
					result += GetActualDataByMonth(dt, out actualUnits, out actualCost);
								//get plan data
					plannedUnits = Converter.CastToDouble(theRow[1]);
					plannedCost = decimal.Parse( theRow[2].ToString() );

					//sum up data to calculate totals
					plannedUnitsTot += plannedUnits;
					actualUnitsTot += actualUnits;
					actualCostTot += actualCost;
					plannedCostTot += plannedCost;

					//add new row to our data source table
					dbCombined.Rows.Add( new object[] {dt, plannedUnits, actualUnits, m_sUOW, plannedCost, actualCost} );
				}
			}

			//add the data to the grid
			Grid grActivities = (Grid)FindControl("gdPlanAct");
			if( grActivities != null )
			{
				grActivities.CanEdit = false;
				result += grActivities.AddData(dbCombined, false);
			}

			//populate the edit box information on the top
			result += InitializeEditBoxInfo(plannedUnitsTot, actualUnitsTot, plannedCostTot, actualCostTot);

			// The base load runs last, after the grid and edit boxes have been filled.
			result += base.InitialLoad();
			return result;
		}
		
		#endregion

		#region Public Data Methods

		/// <summary>
		/// This method gets the actual data for the month and sums it up. Sums up all day values in the month.
		/// </summary>
		/// <param name="dtMonth">the month to sum up data for; the day is set to the first of the month</param>
		/// <param name="actualUnits">actual units for month</param>
		/// <param name="actualCost">actual cost for month</param>
		/// <returns>Result object containing the success or failure of operaton</returns>
		public Result GetActualDataByMonth(DateTime dtMonth, out double actualUnits, out decimal actualCost)
		{
			Result result = Result.Success;

			//make sure day of month is 1
			result += ResourcePlannerUtils.SetDayOfMonthToOne(ref dtMonth);
			
			//calculate the start of the next month, used as the exclusive end bound
			DateTime dtEndDate = dtMonth.AddMonths(1);
			
			actualUnits = 0;
			actualCost = 0;

			string strSQL = "";
			DataSet dataTables;

			//parameter collection for date
			DBParameterCollection paramCol = new DBParameterCollection();
			paramCol.Add(new DBParameter("@startDate", dtMonth));
			paramCol.Add(new DBParameter("@endDate", dtEndDate));

			// The order of this list fixes the order of the cost rows in the result: row i of the
			// result is the sum for resource i.
			ArrayList arrResource = new ArrayList();
			arrResource.Add("COSTLABR");
			arrResource.Add("COSTVEH");
			arrResource.Add("COSTPEQ");
			arrResource.Add("COSTFEQ");
			arrResource.Add("COSTTOOL");
			arrResource.Add("COSTXTRA");
			arrResource.Add("COSTCONT");

			string strResource, strTable;

			//for each of the resources, add sql to find the total cost
			for (int i = 0; i < arrResource.Count; i++)
			{
				// Each resource table gets its own alias, COST0 to COST6, so the same text can be
				// built for every resource.
				strTable = "COST" + i;
				strResource = Converter.CastToString(arrResource[i]);

				strSQL += "SELECT SUM( " + strTable + ".TOTCOST )";
				strSQL += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD, ";
				strSQL += " WORKMANAGEMENT.HISTORY WO, WORKMANAGEMENT." + strResource + " " + strTable;
				strSQL += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
				strSQL += " AND PGP.PlanKey = PD.PlanKey ";
				strSQL += " AND WO.PlanKey = PD.PlanKey ";
				strSQL += " AND WO.ACTKEY = " + m_ActivityKey;
				//COST# JOIN
				strSQL += " AND " + strTable + ".HistKey = WO.HistKey ";
				//DATE RANGE FILTER
				strSQL += " AND " + strTable + ".CHRGDTTM >= @startDate";
				strSQL += " AND " + strTable + ".CHRGDTTM < @endDate";
				//LIMIT TO PLAN DATE RANGE
				strSQL += " AND PD.FromDate <= " + strTable + ".CHRGDTTM";
				strSQL += " AND PD.ToDate >= CAST(" + strTable + ".CHRGDTTM AS DATE)";
				// UNION ALL keeps every row even when two sums are equal, so the result always has
				// one row per query: seven cost rows, then the units row.
				strSQL += " UNION ALL ";
			}

			// This final query gives the eighth row, read below as the actual units.
			strSQL += " SELECT SUM( WO.ACTUALQTY )";
			strSQL += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD, ";
			strSQL += " WORKMANAGEMENT.HISTORY WO ";
			strSQL += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
			strSQL += " AND PGP.PlanKey = PD.PlanKey ";
			strSQL += " AND WO.PlanKey = PD.PlanKey ";
			strSQL += " AND WO.ACTKEY = " + m_ActivityKey;
			//DATE RANGE FILTER
			strSQL += " AND WO.COMPDTTM >= @startDate";
			strSQL += " AND WO.COMPDTTM < @endDate";
			//LIMIT TO PLAN DATE RANGE
			strSQL += " AND PD.FromDate <= WO.COMPDTTM ";
			strSQL += " AND PD.ToDate >= CAST(WO.COMPDTTM AS DATE) ";

			//run the sql
			result += DataServices.ExecSQL(CurrentUser.GetProvider(), strSQL, paramCol, out dataTables);
			
			if (result.IsSuccess && !result.IsNoDataFound)
			{

				//add in the returned cost amounts to cost
				for (int i = 0; i<7; i++)
				{
					// SUM gives null when no charges match, so a resource with no charges in the
					// month adds nothing.
					if (dataTables.Tables[0].Rows[i][0] != DBNull.Value)
					{
						actualCost += decimal.Parse(dataTables.Tables[0].Rows[i][0].ToString());
					}
				}

				//the last sql is for the actual units
				actualUnits = Converter.CastToDouble(dataTables.Tables[0].Rows[7][0]);
			}
			return result;
		}

		/// <summary>
		/// This method gets the planned data for given activity in given plan group. Gets back the not committed data
		/// grouped by month, and also the commited data grouped by month. The values are the planned costs and units for the month.
		/// </summary>
		/// <param name="dtNotCommitted">plan data for not committed plans grouped by month ( {month1, plan units},{month2,....}....)</param>
		/// <param name="dtCommitted">plan data for committed plans grouped by month ( {month1, plan units, plan cost},{month2,....}....)</param>
		/// <returns>Result object containing the success or failure of operation</returns>
		public Result GetMonthlyPlannedData(out DataTable dtNotCommitted, out DataTable dtCommitted)
		{
			Result result = Result.Success;

			// Both tables stay null when their query returns no data.
			dtCommitted = null;
			dtNotCommitted = null;

			DataSet dtResults;
			string strSQL = 
			"SELECT AP.PLANACTDATETIME, SUM( AP.PLANNEDUNITS )";
			strSQL += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD, ";
			strSQL += " PLANNING.PLANACTIVITYTYPE PAT, PLANNING.ACTIVITYPLAN AP ";
			strSQL += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
			strSQL += " AND PGP.PlanKey = PAT.PlanKey ";
			strSQL += " AND PD.PlanKey = PGP.PlanKey ";
			strSQL += " AND PD.COMMITTEDDATE is null ";
			strSQL += " AND PAT.PlanActivityTypeKey = AP.PlanActivityTypeKey ";
			strSQL += " AND AP.ActKey = " + m_ActivityKey;
			strSQL += " GROUP BY AP.PLANACTDATETIME ";

			result += DataServices.ExecSQL(CurrentUser.GetProvider(), strSQL, null, out dtResults);
			if (result.IsSuccess && !result.IsNoDataFound)
			{
				//planned data is in first table
				dtNotCommitted = (DataTable)dtResults.Tables[0];
			}


			//now we'll do the same for the committed data
			strSQL = 
				"SELECT AP.PLANACTDATETIME, SUM( AP.PLANNEDUNITS ), SUM( AP.PLANNEDCOST )";
			strSQL += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD, ";
			strSQL += " PLANNING.PLANACTIVITYTYPE PAT, PLANNING.ACTIVITYPLAN AP ";
			strSQL += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
			strSQL += " AND PGP.PlanKey = PAT.PlanKey ";
			strSQL += " AND PD.PlanKey = PGP.PlanKey ";
			strSQL += " AND PD.COMMITTEDDATE is not null ";
			strSQL += " AND PAT.PlanActivityTypeKey = AP.PlanActivityTypeKey ";
			strSQL += " AND AP.ActKey = " + m_ActivityKey;
			strSQL += " GROUP BY AP.PLANACTDATETIME ";


			// The committed query runs only if the first one succeeded, and its result replaces
			// the running result instead of being added to it.
			if (result.IsSuccess)
			{
				result = DataServices.ExecSQL(CurrentUser.GetProvider(), strSQL, null, out dtResults);
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					//committed data is in first table
					dtCommitted = (DataTable)dtResults.Tables[0];
				}
			} 
			
			return result;
		}

		/// <summary>
		/// This method will initialize all the edit boxes with parameter information and calculated totals. Values are populated by columns, row by row.
		/// </summary>
		/// <param name="plannedUnits">total planned units for all months</param>
		/// <param name="actualUnits">total actual units for all months</param>
		/// <param name="plannedCost">total planned cost for all months</param>
		/// <param name="actualCost">total actual cost for all months</param>
		public Result InitializeEditBoxInfo(double plannedUnits, double actualUnits, decimal plannedCost, decimal actualCost)
		{
			
			
			EditBox ebActivity = (EditBox)FindControl("ebActivity");
			if( ebActivity != null )
			{
				ebActivity.Text = m_sActCode;
			}

			EditBox ebPlannedUnits = (EditBox)FindControl("ebPlannedUnits");
			if( ebPlannedUnits != null )
			{
				// The totals are shown with the default ToString format of the current culture.
				ebPlannedUnits.Text = plannedUnits.ToString();
				ebPlannedUnits.Enabled = false;
			}

			EditBox ebActualUnits = (EditBox)FindControl("ebActualUnits");
			if( ebActualUnits != null )
			{
				ebActualUnits.Text = actualUnits.ToString();
			}

			EditBox ebPlannedCost = (EditBox)FindControl("ebPlannedCost");
			if( ebPlannedCost != null )
			{
				ebPlannedCost.Text = plannedCost.ToString();
			}

			EditBox ebActualCost = (EditBox)FindControl("ebActualCost");
			if( ebActualCost != null )
			{
				ebActualCost.Text = actualCost.ToString();
			}


			return Result.Success;
		}
		#endregion


	}
}
