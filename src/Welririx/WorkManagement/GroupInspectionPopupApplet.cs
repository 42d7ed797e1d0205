/*
 * Shows one plan group's inspections for one plan inspection type as a popup, with planned and
 * actual units and costs month by month. InitView records the group key, loads the plan inspection
 * type and its inspection type name, then opens the popup page. The group key and name are saved
 * to applet state and restored on later requests. InitialLoad gathers uncommitted and committed
 * planned rows and merges them with a cost per unit. For each month it then queries actual charges
 * and completed inspection counts, and fills the grid and the total edit boxes. Every lookup
 * reaches the plan inspection type through the component that SetDefaultValues registers in
 * CompList.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.AssetManagement;
using Welririx.Planning;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Applet for the Group Inspection Popup 
	/// </summary>
	public class GroupInspectionPopupApplet : ChildVisualApplet
	{
		#region Member Variable

		/// <summary>
		/// ID under which the plan inspection type component is registered in CompList and fetched
		/// by InitView, InitialLoad and the query methods.
		/// </summary>
		private const string m_BO_PIT = "PlanInspectionType";

		private String m_sUOW = "";

		/// <summary>
		/// Plan group whose plans every query filters on; InitView sets it and applet state carries
		/// it to later requests.
		/// </summary>
		private int m_PlanGroupKey;

		/// <summary>
		/// Inspection type name that InitView resolves and InitializeEditBoxInfo shows in
		/// ebInspectionType.
		/// </summary>
		private String m_sInspectionType = "";
		#endregion


		#region Overrides

		protected override string PageUrl { get { return this.PagePath + "/ResourcePlanner/UpdateInspectionsPopup.aspx"; } }



		#region State Settings
		/// <summary>
		/// Restores the fields written by SaveStateSettings; the keys must match the ones used
		/// there and in CleanUpStateSettings. The base result is returned unchanged, since the
		/// reads add nothing to it.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			Result RetrieveStateSettings_rslt = Result.Success;

			RetrieveStateSettings_rslt = base.RetrieveStateSettings();

			this.m_PlanGroupKey = (int)this.GetStateValue("m_PlanGroupKey");
			this.m_sUOW = (String)this.GetStateValue("m_sUOW");
			this.m_sInspectionType = (String)this.GetStateValue("m_sInspectionType");


			return RetrieveStateSettings_rslt;
		}

		/// <summary>
		/// Persists the fields so that values set in InitView are still present on the request that
		/// runs InitialLoad.
		/// </summary>
		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);

			this.SaveStateValue("m_sUOW", this.m_sUOW);
			this.SaveStateValue("m_PlanGroupKey", this.m_PlanGroupKey);
			this.SaveStateValue("m_sInspectionType", this.m_sInspectionType);


		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			this.ClearStateValue("m_sUOW");
			this.ClearStateValue("m_PlanGroupKey");
			this.ClearStateValue("m_sInspectionType");


		}

		/// <summary>
		/// Runs the base defaults first. Only if they succeed does it rebuild CompList with a
		/// single PlanInspectionType component under m_BO_PIT, which the other methods fetch by
		/// that ID.
		/// </summary>
		protected override Result SetDefaultValues()
		{

			Result SetDefaultValues_rslt = Result.Success;

			SetDefaultValues_rslt = base.SetDefaultValues();
			if (SetDefaultValues_rslt.IsSuccess)
			{
				SetDefaultValues_rslt += this.CompList.Clear();
				this.CompList.Add("Welririx.Planning.PlanInspectionType", m_BO_PIT);
			}

			return SetDefaultValues_rslt;
		}

		#endregion

		#region InitView
		/// <summary>
		/// Each key arrives as object and is used only when it holds a boxed int. Otherwise the
		/// group key keeps its prior value and the inspection type is not loaded. The popup opens
		/// at 675 by 461 whatever the load results, and any failures are added to the returned
		/// result.
		/// </summary>
		public Result InitView(object iPlanInspectionTypeKey, object groupPlanKey)
		{
			Result InitView_rslt = Result.Success;

			if (groupPlanKey is int)
			{	
				m_PlanGroupKey = Converter.CastToInt(groupPlanKey);
			}
			if (iPlanInspectionTypeKey is int)
			{

				IPlanInspectionType PlanInspectionType = (IPlanInspectionType)CompList.GetByID(m_BO_PIT);
				if (PlanInspectionType != null)
				{
					PlanInspectionType.PlanInspectionTypeKey = Converter.CastToInt(iPlanInspectionTypeKey);

					InitView_rslt += PlanInspectionType.Load();

					if (InitView_rslt.IsSuccess)
					{
						// The loaded asset type selects a component moniker; a null moniker skips
						// the name lookup, leaving m_sInspectionType unchanged.
						string moniker = BaseClassUtil.GetAssetInspectionTypeTableMoniker((PlanInspectionType.AssetType as IAssetTypeBase).AssetType, "S");
						if (moniker != null)
						{
							IComponent inspectionTypeComp = NewComponent(moniker);
							if (inspectionTypeComp != null)
							{
								// The inspection type key is copied into the new component so that
								// its Load fetches that inspection type, whose InspectionType
								// property supplies the displayed name.
								InitView_rslt += inspectionTypeComp.SetProperty("InspectionTypeKey",
									(PlanInspectionType as IPlanInspectionTypeBase).InspectionTypeKey);
								InitView_rslt += inspectionTypeComp.Load();
								if (InitView_rslt.IsSuccess)
								{
									m_sInspectionType = Converter.CastToString(inspectionTypeComp.GetProperty("InspectionType"));
								}
							}
						}
					}
				}
			}
			InitView_rslt += OpenWindow(this.PageUrl, 675, 461);

			return InitView_rslt;
		}

		#endregion

		#region InitialLoad

		/// <summary>
		/// Builds the grid table, adds one row per planned month together with that month's
		/// actuals, and sends the table to the grid. It then writes the running totals into the
		/// edit boxes; base.InitialLoad runs last.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result Load_rslt = Result.Success;
			
			DataTable monthlyData;
			DataTable committedData;

			DataTable grdData = new DataTable();
			grdData.Columns.Add("gcDate", typeof(System.DateTime));
			grdData.Columns.Add("gcPlannedUnits", typeof(double));
			grdData.Columns.Add("gcActualUnits", typeof(double));
			grdData.Columns.Add("gcUOW", typeof(string));
			grdData.Columns.Add("gcPlannedCost", typeof(Decimal));
			grdData.Columns.Add("gcActualCost", typeof(Decimal));
			grdData.Columns.Add("gcPlanInspectionKey", typeof(Decimal));
			DateTime dt;
			double actualQuantity = 0.0;
			Decimal actualCost = 0;
			Decimal cpu = 0;
			double plannedQuantity = 0.0;

			double sumPlannedUnits = 0.0;
			double sumActualUnits = 0.0;
			Decimal sumPlannedCost = 0;
			Decimal sumActualCost = 0;
			
			// Get the Planned values from the Plan Tables
			Load_rslt += GetMonthlyPlannedData(out committedData, out monthlyData);

			// Determine, if possible, the cost per unit
			IPlanInspectionType PlanInspectionType = (IPlanInspectionType)CompList.GetByID(m_BO_PIT);
			// Without the component, cpu stays 0 and is passed as 0 to MergePlannedData.
			if (PlanInspectionType != null)
			{
				Load_rslt += ResourcePlannerUtils.CalculateCostPerUnit((PlanInspectionType.AssetType as IAssetTypeBase).AssetType,
					(PlanInspectionType as IPlanInspectionTypeBase).InspectionTypeKey, out cpu, CurrentUser.GetProvider());
			}

			// committedData holds rows from plans with a null committed date, because
			// GetMonthlyPlannedData's first out parameter receives those rows; monthlyData holds
			// the committed rows. Both tables and cpu are passed here, and monthlyData may be
			// updated through ref.
			Load_rslt += ResourcePlannerUtils.MergePlannedData(committedData, ref monthlyData, cpu);

			// Rows lacking a date or a planned quantity are skipped. For each kept row the date is
			// parsed from its text and GetActualDataByMonth runs up to three queries, so database
			// round trips grow with the number of months.
			foreach (DataRow drow in monthlyData.Rows)
			{
				if ((drow[0] != System.DBNull.Value)
					&& (drow[1] != System.DBNull.Value))
				{
					dt = DateTime.Parse(drow[0].ToString());
					Load_rslt += this.GetActualDataByMonth(dt, out actualQuantity, out actualCost);
					
					plannedQuantity = Converter.CastToDouble(drow[1]);
					// The third column is read as the row's planned cost and overwrites cpu; it
					// feeds both the planned cost cell and the planned cost total.
					cpu = Decimal.Parse(drow[2].ToString());

					sumPlannedUnits = sumPlannedUnits + plannedQuantity;
					sumActualUnits = sumActualUnits + actualQuantity;
					sumActualCost = sumActualCost + actualCost;
					sumPlannedCost = sumPlannedCost + cpu;

					// The unit of work is always the text "Each". Values follow the column order:
					// date, planned units, actual units, unit, planned cost, actual cost.
					grdData.Rows.Add(new Object[] { dt, plannedQuantity, 
													actualQuantity, "Each", cpu, actualCost});
				}
			}

			//Load the data in the Grid
			Grid grdPlanInspections = (Grid)this.FindControl("gdPlanInsp");
			if (grdPlanInspections != null)
			{
				grdPlanInspections.CanEdit = false;
				Load_rslt += grdPlanInspections.AddData(grdData, false);
			}

			Load_rslt += InitializeEditBoxInfo(sumPlannedUnits, sumActualUnits, sumPlannedCost, sumActualCost);

			Load_rslt += base.InitialLoad();				
			
			return Load_rslt;
		}

		/// <summary>
		/// Returns totals for one calendar month: cost summed over seven inspection cost tables,
		/// and units as the count of inspections completed in the group's plans. Both outputs start
		/// at zero and stay zero when a query finds nothing.
		/// </summary>
		public Result GetActualDataByMonth(DateTime dtMonth, out double actualUnits, out Decimal actualCost)
		{
			Result GetActualDataByMonth_rslt = Result.Success;
			DataSet ds;
			String query = "";
			DateTime nextMonth = dtMonth.AddMonths(1);
			// Normalize the day of the month for both parameters
			GetActualDataByMonth_rslt += ResourcePlannerUtils.SetDayOfMonthToOne(ref dtMonth); // it should be the 1st already
			// Both dates move to day 1. A dtMonth on the 1st of a month gives nextMonth on the 1st
			// of the following month, which the next step turns into the last day of dtMonth's
			// month.
			GetActualDataByMonth_rslt += ResourcePlannerUtils.SetDayOfMonthToOne(ref nextMonth);

			// Both date filters use < @endDate, with @endDate set to the day after this one, so
			// charges made at any time on the last day fall inside this bound.
			nextMonth = nextMonth.AddDays(-1);
			// Asset type used when CompList holds no plan inspection type.
			int assettype = 1;

			IPlanInspectionType PlanInspectionType = (IPlanInspectionType)CompList.GetByID(m_BO_PIT);
			if (PlanInspectionType != null)
			{
				assettype = (PlanInspectionType.AssetType as IAssetTypeBase).AssetType;
			}

			String tableName = BaseClassUtil.GetAssetInspectionTableMoniker(assettype, "S");
			
			actualUnits = 0.0;
			actualCost = 0;
			String baseName = "";
			String basePlan = "";
			if (tableName != null)
			{
				// Derives the inspection table from the moniker. Seven leading characters are
				// dropped and the segment after the last dot becomes basePlan. The rest, with dots
				// turned into underscores, becomes baseName; a remainder of A.B.C gives basePlan C
				// and baseName A_B.
				baseName = tableName.Remove(0, 7);
				basePlan = baseName.Substring(baseName.LastIndexOf(".") + 1);
				baseName = baseName.Substring(0, baseName.LastIndexOf("."));
				baseName = baseName.Replace(".", "_");

				// Looks up the table NAME whose COMMONID equals basePlan. The first row's value
				// then replaces basePlan, so baseName becomes A_B followed by a dot and that NAME.
				query = "Select NAME " +
					" From METADATA.DBTABLE " +
					" where COMMONID = @commonId";
				DBParameterCollection commonIdParms = new DBParameterCollection();
				commonIdParms.Add(new DBParameter("@commonId", basePlan));
				GetActualDataByMonth_rslt += DataServices.ExecSQL(this.CurrentUser.GetProvider(), query, commonIdParms, out ds);

				if (GetActualDataByMonth_rslt.IsSuccess && !GetActualDataByMonth_rslt.IsNoDataFound)
				{
					basePlan = ds.Tables[0].Rows[0].ItemArray[0].ToString();
					baseName = baseName + "." + basePlan;
				}
			}

			DBParameterCollection parms = new DBParameterCollection();
			parms.Add(new DBParameter("@startDate", dtMonth));
			parms.Add(new DBParameter("@endDate", nextMonth.AddDays(1)));
			ArrayList tableNames = new ArrayList();
			tableNames.Add("INSPCOSTLABR");
			tableNames.Add("INSPCOSTPEQ");
			tableNames.Add("INSPCOSTVEH");
			tableNames.Add("INSPCOSTFEQ");
			tableNames.Add("INSPCOSTTOOL");
			tableNames.Add("INSPCOSTCONT");
			tableNames.Add("INSPCOSTXTRA");
			query = "";
			// Each cost table adds one SELECT. UNION ALL keeps all seven sums even when two are
			// equal, where a plain UNION would merge them into one row and the total would come
			// out short.
			for (int cnt = 0; cnt < tableNames.Count; cnt++)
			{
				query += " SELECT SUM( IC.TOTCOST )";
				query += " FROM " + baseName + " TBL, AssetManagement." + tableNames[cnt] + " IC, ";
				query += " PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD ";
				query += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
				query += " AND TBL.PlanKey = PGP.PlanKey ";
				query += " AND PD.PlanKey = TBL.PlanKey ";
				query += " AND TBL.InspKey = IC.InspKey ";
				query += " AND IC.CompType = " + assettype;
				// A charge counts only when it lies in both the plan's FromDate to ToDate span and
				// the requested month. ToDate is compared with the charge's date part, so any time
				// on ToDate qualifies.
				query += " AND PD.FromDate <= IC.CHRGDTTM ";
				query += " AND PD.ToDate >= CAST(IC.CHRGDTTM AS DATE) ";
				query += " AND IC.CHRGDTTM >= @startDate";
				query += " AND IC.CHRGDTTM < @endDate";

				//If there is only one table the union statement is not needed.
				if (cnt < tableNames.Count - 1)
				{
					query += " UNION ALL ";
				}
			}
		
			// Only the dates travel as parameters; the group key and asset type are written into
			// the query text.
			GetActualDataByMonth_rslt += DataServices.ExecSQL(this.CurrentUser.GetProvider(), query, parms, out ds);

			if (GetActualDataByMonth_rslt.IsSuccess && !GetActualDataByMonth_rslt.IsNoDataFound)
			{
                // Each row is one table's sum, and a SUM over no rows yields null. Null rows are
                // therefore skipped and the rest are added into actualCost.
                foreach (DataRow drow in ds.Tables[0].Rows)
				{
					if (drow.ItemArray[0] != System.DBNull.Value)
					{
						actualCost = actualCost + Decimal.Parse(drow.ItemArray[0].ToString());
					}
				}
			}


			// The count query runs only while the accumulated result is still a success. Its
			// result replaces the accumulated one by assignment, so the returned value reflects
			// this last query.
			if (GetActualDataByMonth_rslt.IsSuccess)
			{
				parms.Clear();
				parms.Add(new DBParameter("@startDate", dtMonth));
				parms.Add(new DBParameter("@endDate", nextMonth.AddDays(1)));

				// Counts inspections in the group's plans whose COMPDTTM falls within the month;
				// this count becomes actualUnits.
				query = " SELECT COUNT( TBL.InspKey )";
				query += " FROM " + baseName + " TBL, ";
				query += " PLANNING.PLANGROUPPLANS PGP ";
				query += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
				query += " AND TBL.PlanKey = PGP.PlanKey ";
				query += " AND TBL.COMPDTTM >= @startDate";
				query += " AND TBL.COMPDTTM < @endDate";

				GetActualDataByMonth_rslt = DataServices.ExecSQL(this.CurrentUser.GetProvider(), query, parms, out ds);

				if (GetActualDataByMonth_rslt.IsSuccess && !GetActualDataByMonth_rslt.IsNoDataFound)
				{
					actualUnits = Converter.CastToDouble(ds.Tables[0].Rows[0].ItemArray[0]);
				}
			}

			return GetActualDataByMonth_rslt;
		}

		/// <summary>
		/// Runs two grouped queries over the group's plans for the selected asset type and
		/// inspection type. The first covers plans with no committed date and sums planned
		/// quantity; the second covers committed plans and also sums planned cost. Each returns one
		/// row per PLANINSPDATE, and a table stays null when its query fails or finds no rows.
		/// </summary>
		public Result GetMonthlyPlannedData(out DataTable dtNotCommitted, out DataTable dtCommitted)
		{
			Result GetMonthlyPlannedData_rslt = Result.Success;
			dtCommitted = null;
			dtNotCommitted = null;

			DataSet ds;
			String query;

			IPlanInspectionType PlanInspectionType = (IPlanInspectionType)CompList.GetByID(m_BO_PIT);	

			query = "SELECT PI.PLANINSPDATE, SUM( PI.PLANNEDQUANTITY )";
			query += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD, ";
			query += " PLANNING.PLANINSPECTIONTYPE PIT, PLANNING.PLANINSPECTION PI ";
			query += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
			query += " AND PGP.PlanKey = PIT.PlanKey ";
			query += " AND PD.PlanKey = PGP.PlanKey ";
			query += " AND PD.COMMITTEDDATE is null ";
			query += " AND PIT.AssetType = " + (PlanInspectionType.AssetType as IAssetTypeBase).AssetType;
			query += " AND PIT.InspTypeKey = " + (PlanInspectionType as IPlanInspectionTypeBase).InspectionTypeKey;
			query += " AND PIT.PlanInspectionTypeKey = PI.PlanInspectionTypeKey ";
			query += " GROUP BY PI.PLANINSPDATE ";

			GetMonthlyPlannedData_rslt += DataServices.ExecSQL(this.CurrentUser.GetProvider(), query, null, out ds);

			if (GetMonthlyPlannedData_rslt.IsSuccess && !GetMonthlyPlannedData_rslt.IsNoDataFound)
			{
				dtNotCommitted = ds.Tables[0];
			}

			query = "SELECT PI.PLANINSPDATE, SUM( PI.PLANNEDQUANTITY ), SUM( PI.PLANNEDCOST )";
			query += " FROM PLANNING.PLANGROUPPLANS PGP, PLANNING.PLANDEFN PD, ";
			query += " PLANNING.PLANINSPECTIONTYPE PIT, PLANNING.PLANINSPECTION PI ";
			query += " WHERE PGP.PlanGroupKey = " + m_PlanGroupKey;
			query += " AND PGP.PlanKey = PIT.PlanKey ";
			query += " AND PD.PlanKey = PGP.PlanKey ";
			query += " AND PD.COMMITTEDDATE is not null ";
			query += " AND PIT.AssetType = " + (PlanInspectionType.AssetType as IAssetTypeBase).AssetType;
			query += " AND PIT.InspTypeKey = " + (PlanInspectionType as IPlanInspectionTypeBase).InspectionTypeKey;
			query += " AND PIT.PlanInspectionTypeKey = PI.PlanInspectionTypeKey ";
			query += " GROUP BY PI.PLANINSPDATE ";

			GetMonthlyPlannedData_rslt += DataServices.ExecSQL(this.CurrentUser.GetProvider(), query, null, out ds);

			if (GetMonthlyPlannedData_rslt.IsSuccess && !GetMonthlyPlannedData_rslt.IsNoDataFound)
			{
				dtCommitted = ds.Tables[0];
			}

			return GetMonthlyPlannedData_rslt;
		}

		#endregion



		/// <summary>
		/// Writes the inspection type name and the four totals into their edit boxes, skipping any
		/// box that is not found on the page. Only the planned units box is disabled. It always
		/// returns success.
		/// </summary>
		public Result InitializeEditBoxInfo(double plannedUnits, double actualUnits, Decimal plannedCost, Decimal actualCost)
		{
			EditBox ebInspectionType = (EditBox)FindControl("ebInspectionType");
			if (ebInspectionType != null)
			{
				ebInspectionType.Text = m_sInspectionType;
			}

			EditBox ebPlannedUnits = (EditBox)FindControl("ebPlannedUnits");
			if (ebPlannedUnits != null)
			{
				ebPlannedUnits.Text = plannedUnits.ToString();
				ebPlannedUnits.Enabled = false;
			}


			EditBox ebActualUnits = (EditBox)FindControl("ebActualUnits");
			if (ebActualUnits != null)
			{
				ebActualUnits.Text = actualUnits.ToString();
			}


			EditBox ebPlannedCost = (EditBox)FindControl("ebPlannedCost");
			if (ebPlannedCost != null)
			{
				ebPlannedCost.Text = plannedCost.ToString();
			}


			EditBox ebActualCost = (EditBox)FindControl("ebActualCost");
			if (ebActualCost != null)
			{
				ebActualCost.Text = actualCost.ToString();
			}
			return Result.Success;
		}

		/// <summary>
		/// For one plan, finds its inspection through the asset type's inspection component. It
		/// then totals cost and quantities from the labor, fleet equipment, plant equipment and
		/// vehicle cost records charged between dtStart and dtEnd. Both outputs start at zero.
		/// </summary>
		public Result FindActualValuesByInspection(int iAssetType, DateTime dtStart, DateTime dtEnd, int iPlanKey, out Decimal actualCost, out double actualUnits)
		{
			Result FindActualValuesByInspection_rslt = Result.Success;

			String strTableName = BaseClassUtil.GetAssetInspectionTableMoniker(iAssetType, "S");

			actualUnits = 0.0;
			actualCost = 0;

			DBOperativeCollection inspOpCol = new DBOperativeCollection();

			int iInspKey = 0;

			if (strTableName != null)
			{
				IComponent oComp = this.NewComponent(strTableName);
				if (oComp != null)
				{
					inspOpCol.Clear();

					// Splits the moniker as GetActualDataByMonth does. The text before the last
					// dot names the business object, and the last segment plus ".PlanKey.PlanKey"
					// forms the relation filtered to iPlanKey.
					String strBusObj = strTableName.Remove(0, 7);
					String strRelation = strBusObj.Substring(strBusObj.LastIndexOf(".") + 1);
					strBusObj = strBusObj.Substring(0, strBusObj.LastIndexOf("."));

					strRelation += ".PlanKey.PlanKey";

					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iPlanKey));
					FindActualValuesByInspection_rslt += oComp.Load(inspOpCol);

					if (FindActualValuesByInspection_rslt.IsSuccess)
					{
						iInspKey = Converter.CastToInt(oComp.GetProperty("InspectionNumber"));
					}
				}
			}

			// The cost collections are loaded only for an inspection number above 1; for 0 or 1
			// both outputs stay zero.
			if (iInspKey > 1)
			{
				IAssetInspectionLaborCostCollection laborCosts = (IAssetInspectionLaborCostCollection)this.NewComponent("Welririx.AssetManagement.AssetInspectionLaborCostCollection");
				if (laborCosts != null)
				{
					String strBusObj = "AssetManagement";
					// One operative collection serves all four cost types, so it is cleared before
					// each type's filters are added.
					inspOpCol.Clear();

					String strRelation = "AssetInspectionLaborCost.AssetType.AssetType";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iAssetType));

					strRelation = "AssetInspectionLaborCost.InspectionKey";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iInspKey));

					strRelation = "AssetInspectionLaborCost.ChargeDateTime";
					// Greater and Less exclude charges stamped exactly at dtStart or dtEnd.
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Greater, dtStart));
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Less, dtEnd));

					FindActualValuesByInspection_rslt += laborCosts.Load(inspOpCol);
					foreach (IAssetInspectionLaborCost laborCost in laborCosts)
					{
						actualCost = actualCost + laborCost.TotalCost;
						// Labor adds hours worked as units; the fleet, plant and vehicle costs add
						// QuantityUsed instead.
						actualUnits = actualUnits + laborCost.HoursWorked;
					}
				}

				IAssetInspectionFleetEquipmentCostCollection fleetCosts = (IAssetInspectionFleetEquipmentCostCollection)this.NewComponent("Welririx.AssetManagement.AssetInspectionFleetEquipmentCostCollection");
				if (fleetCosts != null)
				{
					String strBusObj = "AssetManagement";
					inspOpCol.Clear();

					String strRelation = "AssetInspectionFleetEquipmentCost.AssetType.AssetType";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iAssetType));

					strRelation = "AssetInspectionFleetEquipmentCost.InspectionKey";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iInspKey));

					strRelation = "AssetInspectionFleetEquipmentCost.ChargeDateTime";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Greater, dtStart));
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Less, dtEnd));

					FindActualValuesByInspection_rslt += fleetCosts.Load(inspOpCol);
					foreach (IAssetInspectionFleetEquipmentCost fleetCost in fleetCosts)
					{
						actualCost = actualCost + fleetCost.TotalCost;
						actualUnits = actualUnits + fleetCost.QuantityUsed;
					}
				}

				IAssetInspectionPlantEquipmentCostCollection plantCosts = (IAssetInspectionPlantEquipmentCostCollection)this.NewComponent("Welririx.AssetManagement.AssetInspectionPlantEquipmentCostCollection");
				if (plantCosts != null)
				{
					String strBusObj = "AssetManagement";
					inspOpCol.Clear();

					String strRelation = "AssetInspectionPlantEquipmentCost.AssetType.AssetType";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iAssetType));

					strRelation = "AssetInspectionPlantEquipmentCost.InspectionKey";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iInspKey));

					strRelation = "AssetInspectionPlantEquipmentCost.ChargeDateTime";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Greater, dtStart));
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Less, dtEnd));

					FindActualValuesByInspection_rslt += plantCosts.Load(inspOpCol);
					foreach (IAssetInspectionPlantEquipmentCost plantCost in plantCosts)
					{
						actualCost = actualCost + plantCost.TotalCost;
						actualUnits = actualUnits + plantCost.QuantityUsed;
					}
				}

				IAssetInspectionVehicleCostCollection vehicleCosts = (IAssetInspectionVehicleCostCollection)this.NewComponent("Welririx.AssetManagement.AssetInspectionVehicleCostCollection");
				if (vehicleCosts != null)
				{
					String strBusObj = "AssetManagement";
					inspOpCol.Clear();

					String strRelation = "AssetInspectionVehicleCost.AssetType.AssetType";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iAssetType));

					strRelation = "AssetInspectionVehicleCost.InspectionKey";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Equal, iInspKey));

					strRelation = "AssetInspectionVehicleCost.ChargeDateTime";
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Greater, dtStart));
					inspOpCol.Add(new IDOperativeByCommonID(strBusObj, strRelation, ComparisonOperator.Less, dtEnd));

					FindActualValuesByInspection_rslt += vehicleCosts.Load(inspOpCol);
					foreach (IAssetInspectionVehicleCost vehicleCost in vehicleCosts)
					{
						actualCost = actualCost + vehicleCost.TotalCost;
						actualUnits = actualUnits + vehicleCost.QuantityUsed;
					}

				}
			}

			return FindActualValuesByInspection_rslt;

		}

		#endregion

	}
}
