/*
 * Shows, in a popup grid, the costs of each service request that falls in one subtotal bucket.
 * InitView opens the popup, stores the search filters in fields and calls GetData, which adds a
 * bucket filter through AddWhere and loads the service request collection that SetDefaultValues
 * registers. InitialLoad then runs, per loaded request, one UNION ALL query over eight cost
 * tables, scaled by the share of the request's linear extent inside the searched distance range.
 * It adds one grid row per request with a nonzero total and keeps a grand total. The filter fields
 * survive between requests through the save, retrieve and clean-up state overrides, whose keys
 * must match.
 */
using System;
using System.Collections;
using System.Data;
using Welririx.CRM;
using Welririx.AssetManagement;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.WorkManagement
{
    /// <summary>
    /// Service Request Cost Viewer Grid Popup Applet
    /// </summary>
    public class ServiceRequestCostViewerGridPopupApplet : ChildVisualApplet
    {
        /// <summary>
        /// Key of the service request collection in CompList; SetDefaultValues registers it under
        /// this ID and both GetData and InitialLoad fetch it with the same ID.
        /// </summary>
        const string m_BO_SRC = "ServiceRequestCol";
        
        /// <summary>
        /// PageUrl property
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/CostViewers/ServiceRequestCostPopup.aspx"; }
        }

        #region private variables

        /// <summary>
        /// Value of the chosen bucket; InitView turns "_" into a single space, which AddWhere
        /// matches against a space or null.
        /// </summary>
        private string m_searchValue = "";
        /// <summary>
        /// Bucket dimension; AddWhere filters on AssetType, Responsibility or RequestType and turns
        /// Daily or Monthly into charge date bounds, while InitialLoad hides one grid column for
        /// AssetType and RequestType.
        /// </summary>
        private string m_subTotalType = "";
        /// <summary>
        /// NullDefault.DateTimeDefault means no bound, and GetCostDataForSingleServiceRequest then
        /// adds no date condition for that side.
        /// </summary>
        private DateTime m_dtChargeTo = NullDefault.DateTimeDefault;
        private DateTime m_dtChargeFrom = NullDefault.DateTimeDefault;
        /// <summary>
        /// -1 in either distance field means no distance range, so GetPercentDistanceSelected
        /// returns 1 and costs are not scaled.
        /// </summary>
        private double m_srchDistanceFromFt = -1;
        private double m_srchDistanceToFt = -1;

        #endregion

        #region state management
        /// <summary>
        /// Save member variables
        /// </summary>
        /// <param name="final"></param>
        protected override void SaveStateSettings(bool final)
        {
            // These keys must match the ones read in RetrieveStateSettings and cleared in
            // CleanUpStateSettings.
            SaveStateValue("sChargeTo", m_dtChargeTo);
            SaveStateValue("sChargeFrom", m_dtChargeFrom);
            SaveStateValue("sSearchValue", m_searchValue);
            SaveStateValue("sSubtotalType", m_subTotalType);
            SaveStateValue("mSRCHDISTTOFT", m_srchDistanceToFt);
            SaveStateValue("mSRCHDISTFROMFT", m_srchDistanceFromFt);
            
            base.SaveStateSettings(final);
        }
        /// <summary>
        /// Retrieve member variable
        /// </summary>
        /// <returns></returns>
        protected override Result RetrieveStateSettings()
        {
            // The unboxing casts need each key to hold a value of exactly this type, so
            // SaveStateSettings must have run before this.
            m_dtChargeTo = (DateTime) GetStateValue("sChargeTo");
            m_dtChargeFrom = (DateTime) GetStateValue("sChargeFrom");
            m_searchValue = (string) GetStateValue("sSearchValue");
            m_subTotalType = (string)GetStateValue("sSubtotalType");
            m_srchDistanceToFt = (double)GetStateValue("mSRCHDISTTOFT");
            m_srchDistanceFromFt = (double)GetStateValue("mSRCHDISTFROMFT");
            
            return base.RetrieveStateSettings();
        }
        /// <summary>
        /// CleanupStateSettings
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            ClearStateValue("sChargeTo");
            ClearStateValue("sChargeFrom");
            ClearStateValue("sSubtotalType");
            ClearStateValue("sSearchValue");
            ClearStateValue("mSRCHDISTTOFT");
            ClearStateValue("mSRCHDISTFROMFT");
            
            base.CleanUpStateSettings();
        }

        #endregion

        #region overridden core methods
        /// <summary>
        /// Sets default values
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();

            // After clearing, the list holds only the service request collection, the one GetData
            // loads and InitialLoad reads.
            result += CompList.Clear();
            CompList.Add("Welririx.CRM.ServiceRequestCollection", m_BO_SRC);

            return result;
        }
        /// <summary>
        /// Initial load
        /// </summary>
        /// <returns></returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            // The collection already holds the requests loaded by GetData from InitView; it is
            // read here without reloading.
            IServiceRequestCollection oWOs = (IServiceRequestCollection)CompList.GetByID(m_BO_SRC);
            DataTable dt;
            Decimal dTotalSum = 0; 
            
            if (result.IsSuccess)
            {
                // The columns are built first, then each request adds at most one row and its cost
                // to dTotalSum.
                result += this.BuildDataTableColumns(out dt);

                foreach (IServiceRequest oSR in oWOs)
                {
                    result += this.AddDataTableRow(oSR, ref dt, ref dTotalSum);
                }

                Grid oGd = (Grid)this.FindControl("gdSubGrid");
                if (oGd != null)
                {
                    // Column index 2 is gcAssetType in BuildDataTableColumns order and index 1 is
                    // gcRequestType; every row in these buckets carries the value filtered on in
                    // AddWhere, so that column repeats one value.
                    if (m_subTotalType == "AssetType")
                    {
                        oGd.Columns[2].HideAlways = true;
                    }
                    else if (m_subTotalType == "RequestType")
                    {
                        oGd.Columns[1].HideAlways = true;
                    }
                    result += oGd.AddData(dt, false);
                }

                EditBox ebSubtotalType = (EditBox)this.FindControl("ebSubtotalType");
                if (ebSubtotalType != null)
                {
                    // The box shows the bucket value, with a blank bucket shown as a space, and
                    // its label comes from WorkOrderCostViewerApplet.LoadLocalString keyed by the
                    // subtotal type.
                    ebSubtotalType.Text = m_searchValue;
                    WorkOrderCostViewerApplet oWoApplet = new WorkOrderCostViewerApplet();
                    string m_sComponent = oWoApplet.LoadLocalString(m_subTotalType);
                    ebSubtotalType.LabelText = m_sComponent;
                }

                EditBox ebSubtotal = (EditBox)this.FindControl("ebSubtotal");
                if (ebSubtotal != null)
                {
                    // Requests whose row is skipped add zero, so this total equals the sum of the
                    // shown Subtotal column.
                    ebSubtotal.Text = Converter.CastToString(dTotalSum);
                }
            }

            result += base.InitialLoad();

            return result;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// This method calls GetData
        /// </summary>
        public Result InitView(object searchValue, object subTotalType, object selectOperatives, object whereOperatives, object dtChargeFrom, object dtChargeTo, object srchFromFeet, object srchToFeet)
        {
            Result result = Result.Success;

            // The window opens even when searchValue or subTotalType is null, in which case no
            // filter is set and nothing is loaded.
            result += OpenWindow(this.PageUrl, 925, 516);

            if (searchValue != null && subTotalType != null)
            {
                m_subTotalType = subTotalType.ToString();
                
                m_searchValue = searchValue.ToString();
                // "_" stands for a blank bucket; the space it becomes makes AddWhere match a space
                // or null.
                if (m_searchValue == "_")
                {
                    m_searchValue = " ";
                }
                // A null argument leaves the field unchanged, so a value restored from state stays
                // in force.
                if (srchFromFeet != null)
                {
                    m_srchDistanceFromFt = Converter.CastToDouble(srchFromFeet);
                }
                if (srchToFeet != null)
                {
                    m_srchDistanceToFt = Converter.CastToDouble(srchToFeet);
                }
                if (dtChargeFrom != null)
                {
                    // The argument must be a boxed DateTime; the cast does not convert other
                    // types.
                    m_dtChargeFrom = (DateTime)dtChargeFrom;
                }
                if (dtChargeTo != null)
                {
                    m_dtChargeTo = (DateTime)dtChargeTo;
                }
                
                // Missing collections are replaced by empty ones so GetData never gets null; a
                // passed where collection is the caller's own object, and AddWhere adds to it.
                DBOperativeCollection oWhere = null;
                if (whereOperatives != null)
                {
                    oWhere = (DBOperativeCollection)whereOperatives;
                }
                else
                {
                    oWhere = new DBOperativeCollection();
                }

                DBOperativeCollection oSelect = null;
                if (selectOperatives != null)
                {
                    oSelect = (DBOperativeCollection)selectOperatives;
                }
                else
                {
                    oSelect = new DBOperativeCollection();
                }
                
                result += GetData(m_subTotalType, m_searchValue, oSelect, oWhere);
            }
            return result;
        }
        /// <summary>
        /// This method adds the where depending on the search done
        /// </summary>
        /// <param name="oWhere"></param>
        /// <param name="sType"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        private Result AddWhere(DBOperativeCollection oWhere, string sType, string sValue)
        {
            Result result = Result.Success;

            // Every filter added here targets the CRM component.
            string sComponent = "CRM";

            string sProp;

            switch (sType)
            {
                case "AssetType":
                    sProp = "ServiceRequest.Asset.AssetType.Description";
                    break;
                case "Responsibility":
                    sProp = "ServiceRequest.Responsibility.Code";
                    break;
                case "RequestType":
                    sProp = "ServiceRequest.RequestType.RequestType";
                    break;
                default: 
                    sProp = "";
                    break;
            }
            
            // The length test tells a mapped property path from the empty default, so Daily,
            // Monthly and unknown types fall to the date branches or do nothing.
            if (sProp.Length > 10)
            {
                // For a blank bucket the two conditions, equal to a space and IS null, are put in
                // a nested group so that either one can match.
                if (sValue == " ")
                {
                    DBOperativeCollection oIn = new DBOperativeCollection();
                    oIn.Add(new IDOperativeByCommonID(sComponent, sProp, ComparisonOperator.Equal, sValue));
                    oIn.Add(new IDOperativeByCommonID(sComponent, sProp, ComparisonOperator.Is, null));

                    oWhere.Add(new IDOpNestCollection(oIn, Concatinator.And, Concatinator.Or));
                }
                else
                {
                    oWhere.Add(new IDOperativeByCommonID(sComponent, sProp, ComparisonOperator.Equal, sValue));
                }
            }
            else if (sType == "Daily")
            {
                // Daily adds no where clause; both bounds become the parsed day, which
                // GetCostDataForSingleServiceRequest widens to 00:00:00 through 23:59:59 of that
                // day.
                m_dtChargeFrom = DateTime.Parse(sValue);
                m_dtChargeTo = DateTime.Parse(sValue);
            }
            else if (sType == "Monthly")
            {
                // Monthly narrows the existing range to the month starting at the parsed date: the
                // start only moves later, the end only moves earlier, and an unset bound takes the
                // month's limit; the 1st of a 31-day month gives an end on the 31st.
                DateTime dtTempDate = DateTime.Parse(sValue);
                if (m_dtChargeFrom < dtTempDate || m_dtChargeFrom == NullDefault.DateTimeDefault)
                {
                    m_dtChargeFrom = dtTempDate;
                }
                if (m_dtChargeTo > dtTempDate.AddMonths(1).AddDays(-1) || m_dtChargeTo == NullDefault.DateTimeDefault)
                {
                    dtTempDate = dtTempDate.AddMonths(1);
                    dtTempDate = dtTempDate.AddDays(-1);
                    
                    m_dtChargeTo = dtTempDate;
                }
            }
            return result;
        }
        /// <summary>
        /// This method adds data rows to datatable
        /// </summary>
        /// <param name="oSR"></param>
        /// <param name="dt"></param>
        /// <param name="dTotalSum"></param>
        /// <returns></returns>
        private Result AddDataTableRow(IServiceRequest oSR, ref DataTable dt, ref Decimal dTotalSum)
        {
            Result result = Result.Success;

            DataTable rs;
            // Each cost row holds the scaled cost in column 0 and, in column 1, the index of its
            // cost table as text.
            result += GetCostDataForSingleServiceRequest(out rs, oSR);
            
            if (result.IsSuccess)
            {
                // For Daily and Monthly a request with no charges in the date window stops here;
                // for other types it goes on, but with no rows its total stays zero and it gets no
                // row.
                if (rs.Rows.Count > 0 || (m_subTotalType != "Daily" && m_subTotalType != "Monthly"))
                {
                    Decimal dTempTotalCost = 0;
                    // Eight slots, one per cost table in the order of
                    // GetCostDataForSingleServiceRequest, matching gcContCost through gcFEQCost.
                    ArrayList alCosts = new ArrayList(8);
                    Decimal temp;
                    object oCost;

                    // Initialize the ArrayList
                    for (int i = 0; i < 8; i++)
                    {
                        alCosts.Add(0);
                    }

                    // Sort the costs in the array
                    for (int i = 0; i < rs.Rows.Count; i++)
                    {
                        oCost = rs.Rows[i].ItemArray[0];
                        int type = Converter.CastToInt(rs.Rows[i].ItemArray[1].ToString());
                        // Null costs, such as a null TOTCOST, add nothing to either the slot or
                        // the total.
                        if (oCost != null && oCost != DBNull.Value)
                        {
                            // The slots start as boxed int 0, so each sum goes through string
                            // parsing; two rows of type 1 worth 10 and 5.5 leave slot 1 at 15.5
                            // and add 15.5 to the total.
                            temp = Decimal.Parse(alCosts[type].ToString());
                            temp += Decimal.Parse(oCost.ToString());
                            alCosts[type] = temp;
                            dTempTotalCost += Decimal.Parse(oCost.ToString());
                        }
                    }

                    // A request whose costs sum to zero, including positive and negative costs
                    // that cancel, gets no grid row.
                    if (dTempTotalCost != 0)
                    {
                        // The argument order must match the column order in BuildDataTableColumns.
                        dt.Rows.Add(oSR.ServiceRequestNumber,
                                    oSR.RequestType.RequestType,
                                    oSR.Asset.AssetType.Description,
                                    oSR.Asset.GetFormattedAssetID(),
                                    oSR.ScheduledInspCompDateTime, 
                                    dTempTotalCost, alCosts[0],
                                    alCosts[1], alCosts[2], 
                                    alCosts[3], alCosts[4],
                                    alCosts[5], alCosts[6], 
                                    alCosts[7]);
                    }

                    dTotalSum = dTotalSum + dTempTotalCost;
                }
            }
            return result;
        }
        /// <summary>
        /// This method builds columns for datatable
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private Result BuildDataTableColumns(out DataTable dt)
        {
            // Column order fixes the argument order in AddDataTableRow and the column indexes
            // InitialLoad hides.
            dt = new DataTable();

            dt.Columns.Add("gcServiceRequestNum", typeof(int));
            dt.Columns.Add("gcRequestType", typeof(string));
            dt.Columns.Add("gcAssetType", typeof(string));
            dt.Columns.Add("gcUnitID", typeof(string));
            dt.Columns.Add("gcCompleted", typeof(DateTime));
            dt.Columns.Add("gcSubtotal", typeof(Decimal));
            dt.Columns.Add("gcContCost", typeof(Decimal));
            dt.Columns.Add("gcLabrCost", typeof(Decimal));
            dt.Columns.Add("gcPartCost", typeof(Decimal));
            dt.Columns.Add("gcToolCost", typeof(Decimal));
            dt.Columns.Add("gcVehCost", typeof(Decimal));
            dt.Columns.Add("gcXtraCost", typeof(Decimal));
            dt.Columns.Add("gcPEQCost", typeof(Decimal));
            dt.Columns.Add("gcFEQCost", typeof(Decimal));

            return Result.Success;
        }
        /// <summary>
        /// This method loads the service requests that match the search options and the
        /// selected subtotal value into the collection.
        /// </summary>
        /// <param name="subTotalType"></param>
        /// <param name="searchValue"></param>
        /// <param name="oSelect"></param>
        /// <param name="oWhere"></param>
        /// <returns></returns>
        private Result GetData(string subTotalType, string searchValue, DBOperativeCollection oSelect, DBOperativeCollection oWhere)
        {
            Result result = Result.Success;

            IServiceRequestCollection oSRs = (IServiceRequestCollection)CompList.GetByID(m_BO_SRC);

            if (oSRs != null)
            {
                // Both branches add the bucket filter and load with the same arguments; InitView
                // always passes a non-null where collection.
                if (oWhere != null)
                {
                    result += this.AddWhere(oWhere, subTotalType, searchValue);
                    result += ((IComponentCollection)oSRs).Load(oSelect, oWhere, null, true, true, MappingScope.SubEntities);
                }
                else
                {
                    DBOperativeCollection oNewWhere = new DBOperativeCollection();
                    
                    // Add new where clause
                    result += this.AddWhere(oNewWhere, subTotalType, searchValue);
                    result += ((IComponentCollection)oSRs).Load(oSelect, oNewWhere, null, true, true, MappingScope.SubEntities);
                }
            }

            return result;
        }
        /// <summary>
        /// This method gets cost data for a single service request
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="oSR"></param>
        /// <returns></returns>
        private Result GetCostDataForSingleServiceRequest(out DataTable dataTable, IServiceRequest oSR)
        {
            Result result = Result.Success;
            DataSet objData;

            DBParameterCollection oParamCol = new DBParameterCollection();

            int iRecordNum = oSR.ServiceRequestNumber;
            // One percentage per request scales the TOTCOST of all eight cost tables.
            double dPercentDistanceSelected = GetPercentDistanceSelected(oSR);
            
            
            // A table's position here is the index written into its rows, which AddDataTableRow
            // uses to pick the cost slot.
            ArrayList alCosts = new ArrayList();
            alCosts.Add("ICSTCONT");
            alCosts.Add("ICSTLABR");
            alCosts.Add("ICSTPART");
            alCosts.Add("ICSTTOOL");
            alCosts.Add("ICSTVEH");
            alCosts.Add("ICSTXTRA");
            alCosts.Add("ICSTPEQ");
            alCosts.Add("ICSTFEQ");

            // String to be used as commandtext for SQL command
            string sSql = "";

             // Get provider
            string sProvider = ((IReadOnlyComponent)CurrentUser).GetProvider();

            // Loop through estimate costs for each distribution table
            for (int i = 0; i < alCosts.Count; i++)
            {
                // The suffix gives each subquery its own parameter names; for i = 1 this yields
                // SELECT (TOTCOST * @Percent1), '1' FROM CRM.ICSTLABR WHERE SERVNO = @ServNo1.
                sSql += "SELECT (TOTCOST * @Percent" + i.ToString() + "), '" + i + "'";
                sSql += " FROM CRM." + alCosts[i] + "";
                sSql += " WHERE SERVNO = @ServNo" + i.ToString();
                oParamCol.Add(new DBParameter("@Percent" + i.ToString(), dPercentDistanceSelected));
                oParamCol.Add(new DBParameter("@ServNo" + i.ToString(), iRecordNum));

                if (m_dtChargeFrom != NullDefault.DateTimeDefault)
                {
                    // The start bound is cut to midnight so the whole first day counts; charges
                    // with a null CHRGDTTM pass both date conditions.
                    DateTime df = new DateTime(m_dtChargeFrom.Year, m_dtChargeFrom.Month, m_dtChargeFrom.Day, 0, 0, 0);

                    sSql += " AND ( CHRGDTTM >= @DateFrom" + i.ToString() + "  OR CHRGDTTM is null )";
                    oParamCol.Add(new DBParameter("@DateFrom" + i.ToString(), df));
                }

                if (m_dtChargeTo != NullDefault.DateTimeDefault)
                {
                    // The end bound is set to 23:59:59 so charges during the last day are kept.
                    DateTime dto = new DateTime(m_dtChargeTo.Year, m_dtChargeTo.Month, m_dtChargeTo.Day, 23, 59, 59);
                    
                    sSql += " AND ( CHRGDTTM <= @DateTo" + i.ToString() + "  OR CHRGDTTM is null )";
                    oParamCol.Add(new DBParameter("@DateTo" + i.ToString(), dto));
                }

                if (i != alCosts.Count - 1)
                {
                    // UNION ALL keeps identical rows that plain UNION would merge, so two equal
                    // charges are both counted.
                    sSql += " UNION ALL ";
                }
            }

            result += DataServices.ExecSQL(CurrentUser.UserInfo.UsersDefaultProvider, sSql, oParamCol, out objData);

            // On failure or no data an empty table is returned, but the returned result still
            // carries the failure, and AddDataTableRow reads the table only on success.
            if (result.IsSuccess && !result.IsNoDataFound && objData.Tables[0] != null)
            {
                dataTable = objData.Tables[0];
            }
            else
            {
                dataTable = new DataTable();
            }

            return result;
        }

        /// <summary>
        /// This method returns the percentage of the selected linear range that is contained by the Service Request's location
        /// </summary>
        /// <param name="oSR"></param>
        /// <returns></returns>
        private double GetPercentDistanceSelected(IServiceRequest oSR)
        {
            // 1 means the full cost of the request is counted.
            double dPercent = 1;

            if (m_srchDistanceToFt != -1 && m_srchDistanceFromFt != -1)//check if these variables were set by the search.  if user hits reset on search then these are set to -1
            {
                // No overlap with the searched range gives 0, which zeroes every cost of the
                // request so it gets no row.
                if (m_srchDistanceToFt < oSR.LinearFromFeet || m_srchDistanceFromFt > oSR.LinearToFeet)//check if the request is in the searched area
                {
                    dPercent = 0;
                }
                else
                {
                    // A nonpositive end of the search range leaves the percentage at 1.
                    if (m_srchDistanceToFt > 0)
                    {
                        double dSRdist = oSR.LinearToFeet - oSR.LinearFromFeet;//the distance the sr covers on the map
                        // prevent div by 0 exception
                        if (dSRdist > 0.00005)
                        {
                            double dFromfeet, dTofeet;
                            if (m_srchDistanceFromFt > oSR.LinearFromFeet)//if search is in the request.start location in the request
                            {
                                dFromfeet = m_srchDistanceFromFt;
                            }
                            else
                            {
                                dFromfeet = oSR.LinearFromFeet;//start within the searched area
                            }

                            if (m_srchDistanceToFt < oSR.LinearToFeet)//if search is in the request.end location in the request
                            {
                                dTofeet = m_srchDistanceToFt;
                            }
                            else
                            {
                                dTofeet = oSR.LinearToFeet;//end within the searched area
                            }

                            // A request covering 100 to 300 ft searched over 200 to 500 ft
                            // overlaps from 200 to 300, giving 100 / 200 = 0.5, so each cost is
                            // halved; zero-length requests keep 1.
                            dPercent = (dTofeet - dFromfeet) / (dSRdist);//the percentage of the request that fell inside the search area
                        }
                    }
                }
            }
            return dPercent;
        }
        #endregion
    }
}
