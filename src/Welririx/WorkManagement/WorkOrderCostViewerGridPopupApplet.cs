/*
 * Popup applet that lists the cost breakdown of every work order behind one subtotal cell and
 * shows their grand total. SetDefaultValues registers a work-order collection; InitView then opens
 * the popup, records the subtotal type, search value, charge-date range and linear-feet range, and
 * GetData builds filters from them and loads the collection. The six filter fields survive between
 * requests through the Save, Retrieve and CleanUp state overrides. On InitialLoad each work order
 * gets one query over eight cost tables, scaled by the share of its length inside the feet range,
 * and the rows go into the gdSubGrid grid and the ebSubtotal box.
 */
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	public class WorkOrderCostViewerGridPopupApplet : ChildVisualApplet
	{
		#region Member variables
		protected override String	PageUrl	{ get { return PagePath + "/CostViewers/WorkOrderCostPopup.aspx"; } }
		/// <summary>
		/// This ID is used to register the collection in SetDefaultValues and to fetch it again in
		/// GetData and InitialLoad.
		/// </summary>
		private const string		m_BO_WOC= "WorkOrderCol";

		private String m_searchValue		= "";
		private String m_subTotalType		= "";
		/// <summary>
		/// A value of -1 means no feet bound was given; GetPercentDistanceSelected applies
		/// pro-rating only when both bounds differ from -1.
		/// </summary>
		private double m_srchFromFeet		= -1;
		private double m_srchToFeet			= -1;
		/// <summary>
		/// NullDefault.DateTimeDefault means no date bound, so the cost query adds no CHRGDTTM
		/// condition for that side.
		/// </summary>
		private DateTime m_dtChargeTo		= NullDefault.DateTimeDefault;
		private DateTime m_dtChargeFrom		= NullDefault.DateTimeDefault;
		
		#endregion

		#region Methods
		/// <summary>
		/// These six keys must match the ones used in RetrieveStateSettings and
		/// CleanUpStateSettings, or a filter would be lost or left behind between requests.
		/// </summary>
		protected override void SaveStateSettings( bool final )
		{
			SaveStateValue( "sChargeTo", m_dtChargeTo );
			SaveStateValue( "sChargeFrom", m_dtChargeFrom );
			SaveStateValue( "sSearchValue", m_searchValue );
			SaveStateValue( "sSubtotalType", m_subTotalType );
			SaveStateValue( "dSrchToFeet", m_srchToFeet );
			SaveStateValue( "dSrchFromFeet", m_srchFromFeet );
			base.SaveStateSettings( final );
		}

		/// <summary>
		/// The casts unbox the stored values, so the keys must have been saved by SaveStateSettings
		/// before this runs.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{
			m_dtChargeTo = (DateTime)GetStateValue("sChargeTo");
			m_dtChargeFrom = (DateTime)GetStateValue("sChargeFrom");
			m_searchValue = (String)GetStateValue("sSearchValue");
			m_subTotalType = (String)GetStateValue("sSubtotalType");
			m_srchToFeet = (double)GetStateValue("dSrchToFeet");
			m_srchFromFeet = (double)GetStateValue("dSrchFromFeet");
			return base.RetrieveStateSettings();
		}

		protected override void CleanUpStateSettings()
		{
			ClearStateValue("sChargeTo");
			ClearStateValue("sChargeFrom");
			ClearStateValue("sSubtotalType");
			ClearStateValue("sSearchValue");
			ClearStateValue("dSrchToFeet");
			ClearStateValue("dSrchFromFeet");
			base.CleanUpStateSettings();
		}

		/// <summary>
		/// The component list is cleared before the work-order collection is registered, so
		/// CompList.GetByID(m_BO_WOC) finds exactly this collection.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			result += CompList.Clear();
			CompList.Add( "Welririx.WorkManagement.WorkOrderCollection", m_BO_WOC ); 
			return result;
		}
		
        protected override Result InitialLoad()
        {
			Result result = Result.Success;
			
			DataTable dt; 
				
			IWorkOrderCollection	oWOC = (IWorkOrderCollection)CompList.GetByID(m_BO_WOC);
			decimal dTotalSum = 0;

			if ( result.IsSuccess )
			{
				// Build a data table that contains the appropriate columns in the Subtotal Popup.
				result += BuildDataTableColumns( out dt );

				// Each work order adds at most one grid row, and its cost total is added to
				// dTotalSum through the ref parameter.
				foreach ( IWorkOrder oWO in oWOC)
				{
					result += AddDataTableRow( oWO, ref dt, ref dTotalSum );
				}

				Grid g = (Grid)FindControl("gdSubGrid");		
				if ( g != null )
				{
					// An AssetType subtotal filters on the asset type description, so column 1,
					// the asset type, would repeat the same value on every row.
					if ( m_subTotalType == "AssetType" )
					{
						g.Columns[1].HideAlways = true;
					}
					
					result += g.AddData(dt, false);
				}

				EditBox eB = (EditBox)FindControl("ebSubtotalType");
				if (eB != null)
				{
					eB.Text = m_searchValue;
					// The label text is the localized name of the subtotal type, taken from a
					// fresh WorkOrderCostViewerApplet instance.
					WorkOrderCostViewerApplet WO = new WorkOrderCostViewerApplet();
					String sOutputValue = WO.LoadLocalString(m_subTotalType);
					eB.LabelText = sOutputValue;
				}

				EditBox eBsub = (EditBox)FindControl("ebSubtotal");	
				if (eBsub != null)
				{
					eBsub.Text = Converter.CastToString(dTotalSum);
				}
			}
			
			result += base.InitialLoad();

			return result;
		}
		
		#endregion

		#region Applet Declared Methods

		public Result InitView(Object searchValue, Object subTotalType, Object selectOperatives, Object whereOperatives, Object dtChargeFrom, Object dtChargeTo, object srchFromFeet, object srchToFeet)
		{		
			Result result = Result.Success;
			
			// The window opens before the arguments are checked, so the popup appears even when no
			// search value or subtotal type is passed.
			result += base.OpenWindow(PageUrl, 925, 516 );	// custom width and height

            if( ( searchValue != null) && ( subTotalType != null ) )
            {
				m_subTotalType = subTotalType.ToString();
				m_searchValue = searchValue.ToString();

				// "_" marks a blank search value; it becomes " ", which AddWhere turns into a
				// match on either blank or NULL.
				if ( m_searchValue == "_" )
				{
					m_searchValue = " ";	// A NULL value
				}
				if ( dtChargeFrom != null )
				{
					m_dtChargeFrom = (DateTime) dtChargeFrom;
				}

				if ( dtChargeTo != null )
				{
					m_dtChargeTo = (DateTime) dtChargeTo;
				}

				if ( srchFromFeet != null )
				{
					m_srchFromFeet = Converter.CastToDouble( srchFromFeet );
				}

				if ( srchToFeet != null )
				{
					m_srchToFeet = Converter.CastToDouble( srchToFeet );
				}

				DBOperativeCollection oWhere = null;
				if ( whereOperatives != null )
				{
					oWhere = (DBOperativeCollection) whereOperatives;
				}
				else
				{
					oWhere = new DBOperativeCollection();
				}
	
				DBOperativeCollection oSelect = null;
				if ( selectOperatives != null )
				{
					oSelect = (DBOperativeCollection) selectOperatives;
				}
				else
				{
					oSelect = new DBOperativeCollection();
				}
	
				// Filters are recorded into the fields first, because AddWhere may narrow the
				// charge dates and the cost queries read those fields later.
				result += GetData( m_subTotalType, m_searchValue, oSelect, oWhere  );
            }
			
			return result;
		}

		/// <summary>
		/// Known grouping types map to a WorkManagement property path and add an equality filter.
		/// "Daily" and "Monthly" map to no property and instead narrow m_dtChargeFrom and
		/// m_dtChargeTo. Any other type adds nothing.
		/// </summary>
		private Result AddWhere(DBOperativeCollection oWhere, String sType, String sValue)
		{
			Result result = Result.Success;

			String sComponentName = "WorkManagement";
			String sPropertyName;

			switch ( sType )
			{
				case ("Activity"):
				{
					sPropertyName = "WorkOrder.Activity.ActivityCode";
					break;
				}
				case ("Area"):
				{
					sPropertyName = "WorkOrder.Asset.Area";
					break;
				}
				case ("AssetType"):
				{
					sPropertyName = "WorkOrder.AssetType.Description";
					break;
				}
				case ("Responsibility"):
				{
					sPropertyName = "WorkOrder.Responsibility.Code";
					break;
				}
				case ("MaintenanceType"):
				{
					sPropertyName = "WorkOrder.MaintenanceType.Code";
					break;
				}
				case ("Problem"):
				{
					sPropertyName = "WorkOrder.Problem.Code";
					break;
				}
				case("Project"):
				{
					sPropertyName = "WorkOrder.Project.Code";
					break;
				}
				default:
				{
					sPropertyName="";
					break;
				}
			}

			// Every mapped property path is longer than 10 characters and the default is empty, so
			// this test just separates the mapped types from the date types.
			if ( sPropertyName.Length > 10 )
			{
				/* If the user is looking for a blank value, use this */
				if ( sValue == " ")
				{
					// The Equal-on-blank and IsNull conditions are grouped in one nested
					// collection so they form a single combined condition on the property.
					DBOperativeCollection oWhereNest = new DBOperativeCollection();
					oWhereNest.Add(new IDOperativeByCommonID(sComponentName, sPropertyName, Welririx.Core.Data.ComparisonOperator.Equal, sValue));
					sValue = "";
					oWhereNest.Add(new IDOperativeByCommonID(sComponentName, sPropertyName, Welririx.Core.Data.ComparisonOperator.IsNull, null));
					oWhere.Add(new IDOpNestCollection(oWhereNest,Welririx.Core.Data.Concatinator.And,Welririx.Core.Data.Concatinator.Or));
				}
				else
				{
					oWhere.Add(new IDOperativeByCommonID(sComponentName, sPropertyName, Welririx.Core.Data.ComparisonOperator.Equal, sValue));
				}
			}
			else if ( sType == "Daily" )
			{
				// A daily subtotal sets both bounds to the same date; the cost query then widens
				// them to 00:00:00 and 23:59:59 of that day.
				m_dtChargeFrom = System.DateTime.Parse(sValue);
				m_dtChargeTo = System.DateTime.Parse(sValue);
			}
			else if ( sType == "Monthly" )
			{
				DateTime dtSelected = DateTime.Parse(sValue);

				// The whole dates are compared, so the range is cut to the selected month; e.g.
				// picking 2 Mar with no bounds gives 2 Mar to 1 Apr.
				if ( m_dtChargeFrom < dtSelected || m_dtChargeFrom == NullDefault.DateTimeDefault )
				{
					m_dtChargeFrom = dtSelected;
				}
				if ( m_dtChargeTo > dtSelected.AddMonths(1).AddDays(-1) || m_dtChargeTo == NullDefault.DateTimeDefault )
				{
					dtSelected = dtSelected.AddMonths(1);
					dtSelected = dtSelected.AddDays(-1);
					m_dtChargeTo = dtSelected;
				}
			}
			return result;
		}

		/// <summary>
		/// Cost row i holds a pro-rated amount and the index of its source table; that index
		/// chooses the oCosts slot, whose order matches the cost columns from gcContCost to
		/// gcFEQCost.
		/// </summary>
		private Result AddDataTableRow(IWorkOrder oWO, ref DataTable dt, ref decimal dTotalSum)
		{
			Result result = Result.Success;

			DataTable dtCost;
			result += GetCostDataForSingleWorkOrder(out dtCost, oWO);

			if(result.IsSuccess)
			{
				// For Daily and Monthly subtotals a work order with no cost rows in the date range
				// is skipped; other types reach the sum, where a zero total still adds no row.
				if (dtCost.Rows.Count > 0 || (m_subTotalType!="Daily" && m_subTotalType!="Monthly"))
				{
					System.Collections.ArrayList oCosts = new System.Collections.ArrayList( 8 );
					
					for (int i = 0; i < 8; i++)
					{
						oCosts.Add(0);
					}

					decimal lSum;
					object oSum;
					decimal lTotalSum = 0;
					int iIndex;
				
					for (int i = 0; i < dtCost.Rows.Count; i ++)
					{
						oSum = dtCost.Rows[i].ItemArray[0];
						iIndex = Converter.CastToInt(dtCost.Rows[i].ItemArray[1].ToString());
						
						if (oSum != null && oSum != System.DBNull.Value)
						{
							// For example, two labour rows of 10 and 5 (index 1) give oCosts[1] =
							// 15 and add 15 to lTotalSum.
							lSum = decimal.Parse(oCosts[iIndex].ToString());
							lSum += decimal.Parse(oSum.ToString());
							oCosts[iIndex] = lSum;
							lTotalSum += decimal.Parse(oSum.ToString());
						}
					}

					// Rows are added only for a nonzero total, so work orders whose costs fall
					// entirely outside the feet range (factor 0) drop out.
					if (lTotalSum != (decimal)0)
					{
						dt.Rows.Add( new object [] { oWO.WorkOrderNumber,
													oWO.AssetType.Description, oWO.Asset.GetFormattedAssetID(),
													oWO.CompletedDateTime, lTotalSum,
													oCosts[0], oCosts[1], oCosts[2], oCosts[3], oCosts[4], oCosts[5], 
													oCosts[6], oCosts[7] });
					}

					dTotalSum = dTotalSum + lTotalSum;

				}
			}
			return result;
		}

		/// <summary>
		/// The column order must match the object array built in AddDataTableRow: number, asset
		/// type, unit ID, completed date, subtotal, then the eight cost tables in query order.
		/// </summary>
		private Result BuildDataTableColumns( out DataTable dt )
		{
			dt = new DataTable();
			dt.Columns.Add("gcWorkOrderNum", typeof(int) );
			dt.Columns.Add("gcAssetType", typeof(string) );
			dt.Columns.Add("gcUnitId", typeof(string) );
			dt.Columns.Add("gcCompleted", typeof(DateTime) );
			dt.Columns.Add("gcSubtotal", typeof(decimal) );
			dt.Columns.Add("gcContCost", typeof(decimal) );
			dt.Columns.Add("gcLabrCost", typeof(decimal) );
			dt.Columns.Add("gcPartCost", typeof(decimal) );
			dt.Columns.Add("gcToolCost", typeof(decimal) );
			dt.Columns.Add("gcVehCost", typeof(decimal) );
			dt.Columns.Add("gcXtraCost", typeof(decimal) );
			dt.Columns.Add("gcPEQCost", typeof(decimal) );
			dt.Columns.Add("gcFEQCost", typeof(decimal) );
			return Result.Success;
		}
		
		private Result GetData(string subTotalType, string searchValue, DBOperativeCollection oSelect, DBOperativeCollection oWhere)
		{
			Result result = Result.Success;

			// Load BO
			IWorkOrderCollection oWOC = (IWorkOrderCollection)CompList.GetByID(m_BO_WOC);
			if (oWOC != null)
			{			 
				if (oWhere != null)
				{
					result += AddWhere(oWhere, subTotalType, searchValue);
					result += oWOC.Load(oSelect, oWhere, null, true, true, MappingScope.AllPropertyOnly);
				}
				else
				{
					DBOperativeCollection oWhereTemp = new DBOperativeCollection();
					result += AddWhere(oWhereTemp, subTotalType, searchValue);

					// Load BO
					result += oWOC.Load(oSelect, oWhere, null, true, true, MappingScope.AllPropertyOnly);
				}
			}
			return result;
		}

		/// <summary>
		/// The query unions one SELECT per cost table, each returning TOTCOST times the pro-rate
		/// factor and the table index as a literal; with factor 0.75 and work order 1234 the first
		/// is SELECT (TOTCOST * 0.75), '0' FROM WORKMANAGEMENT.COSTCONT WHERE HISTKEY = 1234.
		/// </summary>
		private Result GetCostDataForSingleWorkOrder(out DataTable dataTable, IWorkOrder oWO)
        {
			Result result = Result.Success;
			
            int iWorkOrder = oWO.WorkOrderNumber;
			DataSet dataset;
			DBParameterCollection dbParameterCollection = new DBParameterCollection();
			string strSQL="";

			// We need to get the percentage of the distance on this WO that needs to be selected
			// This is used to represent the pro-rated cost
			double dPercentProRate = GetPercentDistanceSelected( oWO );

			ArrayList lstTables = new ArrayList();    
			lstTables.Add("COSTCONT");
			lstTables.Add("COSTLABR");
			lstTables.Add("COSTPART");
			lstTables.Add("COSTTOOL");
			lstTables.Add("COSTVEH");
			lstTables.Add("COSTXTRA");
			lstTables.Add("COSTPEQ");
			lstTables.Add("COSTFEQ");

			CurrentUser.GetProvider();
            
			for (int i=0;i<lstTables.Count; i++)
			{
				// The factor is formatted with the invariant culture so the SQL always uses '.' as
				// the decimal point, whatever the server locale.
				strSQL = strSQL + "SELECT (TOTCOST * " + dPercentProRate.ToString(System.Globalization.CultureInfo.InvariantCulture) + "), '" + i + "'";
				strSQL += " FROM WORKMANAGEMENT." + lstTables[i];
				strSQL += " WHERE HISTKEY = " + iWorkOrder;
				if ( m_dtChargeFrom != NullDefault.DateTimeDefault )
				{
					DateTime dParam = new DateTime( m_dtChargeFrom.Year, m_dtChargeFrom.Month, 
						m_dtChargeFrom.Day, 0, 0, 0  );
					// The parameter names carry the table index so each unioned SELECT has its own
					// names; rows with no charge date pass either bound.
					strSQL += " AND ( CHRGDTTM >= @DateFrom" + i + "  OR CHRGDTTM is null )";
					dbParameterCollection.Add( new DBParameter( "@DateFrom" + i, dParam ) );
				}
				if ( m_dtChargeTo != NullDefault.DateTimeDefault )
				{
					// The upper bound is set to 23:59:59 so that charges at any time on the last
					// day are included.
					DateTime dParam = new DateTime( m_dtChargeTo.Year, m_dtChargeTo.Month, 
						m_dtChargeTo.Day, 23, 59, 59  );
					strSQL += " AND ( CHRGDTTM <= @DateTo" + i + "  OR CHRGDTTM is null )";
					dbParameterCollection.Add( new DBParameter( "@DateTo" + i, dParam ) );
				}
				if(i != lstTables.Count-1) strSQL += " UNION ALL ";
			}

			result += DataServices.ExecSQL(CurrentUser.UserInfo.UsersDefaultProvider, strSQL, dbParameterCollection , out dataset);
			// On failure or when no data is found, an empty table is returned so AddDataTableRow
			// can still read Rows.Count.
			if (result.IsSuccess && !result.IsNoDataFound && dataset.Tables[0] != null)
			{
				dataTable = dataset.Tables[0];
			}
			else
			{
				dataTable = new DataTable();
			}
			return result;
		}

		/// <summary>
		/// This returns 1 (full cost) unless both feet bounds are set, 0 when the ranges do not
		/// overlap, and otherwise the overlap divided by the work order's length.
		/// </summary>
		private double GetPercentDistanceSelected( IWorkOrder oWO )
		{
			double dPercentSelected = 1;
			if ( m_srchToFeet != -1 && m_srchFromFeet != -1 )
			{ 
				// The work order is not included in the range selected
				if ( m_srchToFeet < oWO.LinearFromFeet || m_srchFromFeet > oWO.LinearToFeet )
				{
					dPercentSelected = 0;
				}
				else 
				{
					// A search upper bound of 0 or less keeps the factor at 1 even though the
					// ranges touch.
					if ( m_srchToFeet > 0 )
					{
						double dFeetOnWO = oWO.LinearToFeet - oWO.LinearFromFeet;
						// A zero-length work order would divide by zero, so it keeps the factor of
						// 1.
						if ( dFeetOnWO > .00005 )	// protect against NAN
						{

							// get the greater of the two fromfeets. (Ex. 100 band starts at 25ft -- or vice versa)
							double dFeetToraiseFromFeet;
							if ( m_srchFromFeet > oWO.LinearFromFeet )
							{
								dFeetToraiseFromFeet = m_srchFromFeet;
							}
							else
							{
								dFeetToraiseFromFeet = oWO.LinearFromFeet;
							}

							// get the lesser of the two tofeets.
							double dFeetTolowerToFeet;
							if ( m_srchToFeet < oWO.LinearToFeet )
							{
								dFeetTolowerToFeet = m_srchToFeet;
							}
							else
							{
								dFeetTolowerToFeet = oWO.LinearToFeet;
							}
							
							// For a work order from 100 to 300 ft and a search from 150 to 400 ft,
							// the overlap is 300 - 150 = 150 and the factor is 150 / 200 = 0.75.
							dPercentSelected = (dFeetTolowerToFeet - dFeetToraiseFromFeet) / dFeetOnWO;
						}
					}
				}
			}
			return dPercentSelected;
		}
		#endregion
	}
}
