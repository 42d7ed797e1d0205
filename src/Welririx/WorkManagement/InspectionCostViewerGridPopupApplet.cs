/*
 * Shows a popup grid that breaks down inspection costs for one subtotal group picked in a cost
 * viewer. InitView opens the popup page, stores the search filters and loads the asset inspection
 * collection; AddWhere either adds a filter on asset type, responsibility or inspection type, or
 * narrows the charge-date range for Daily and Monthly groups. InitialLoad then runs one query per
 * inspection across seven cost tables, scales the amounts by how much of the inspection's length
 * falls inside the searched distance range, and fills the grid and a grand-total box. The filter
 * fields are kept between requests through the state settings methods, and InspectionPopup opens
 * the inspection applet for a grid row.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Business;
using Welririx.Core.Enum;
using Welririx.AssetManagement;

namespace Welririx.WorkManagement
{
    public class InspectionCostViewerGridPopupApplet : ChildVisualApplet
    {
        /// <summary>
        /// ID under which SetDefaultValues registers the inspection collection; InitialLoad and
        /// GetData look the collection up by this same ID.
        /// </summary>
        const string m_BO_AIC = "AssetInspectionCol";

        /// <summary>
        /// Page that InitView opens in the popup window.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                return PagePath + "/CostViewers/InspectionCostPopup.aspx";
            }
        }
        private string m_searchValue = "";
        private string m_subTotalType = "";
        /// <summary>
        /// -1 means no distance filter. GetPercentDistanceSelected applies the distance range only
        /// when both ends are set to something other than -1.
        /// </summary>
        private double m_srchDistanceFromFt = -1;
        private double m_srchDistanceToFt = -1;
        /// <summary>
        /// NullDefault.DateTimeDefault means the bound is unset, so GetCostDataForSingleInspection
        /// adds no date condition for it. AddWhere can overwrite both bounds for Daily and Monthly
        /// groups.
        /// </summary>
        private DateTime m_dtChargeTo = NullDefault.DateTimeDefault;
        private DateTime m_dtChargeFrom = NullDefault.DateTimeDefault;
   

        public InspectionCostViewerGridPopupApplet()
        {
        }

        /// <summary>
        /// Keeps every filter field between requests. The keys must match the ones read in
        /// RetrieveStateSettings and cleared in CleanUpStateSettings.
        /// </summary>
        protected override void SaveStateSettings(bool final)
        {
            SaveStateValue("sChargeTo", m_dtChargeTo);
            SaveStateValue("sChargeFrom", m_dtChargeFrom);
            SaveStateValue("sSearchValue", m_searchValue);
            SaveStateValue("sSubtotalType", m_subTotalType);
            SaveStateValue("mSRCHDISTTOFT", m_srchDistanceToFt);
            SaveStateValue("mSRCHDISTFROMFT", m_srchDistanceFromFt);
            base.SaveStateSettings(final);
        }


        /// <summary>
        /// Restores the fields written by SaveStateSettings, so InitialLoad sees the filters that
        /// InitView set on an earlier request.
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            //load state settings
            m_dtChargeTo = (DateTime)(DateTime)GetStateValue("sChargeTo");
            m_dtChargeFrom = (DateTime)(DateTime)GetStateValue("sChargeFrom");
            m_searchValue = (string)GetStateValue("sSearchValue");
            m_subTotalType = (string)GetStateValue("sSubtotalType");
            m_srchDistanceToFt = (double)(double)GetStateValue("mSRCHDISTTOFT");
            m_srchDistanceFromFt = (double)(double)GetStateValue("mSRCHDISTFROMFT");
            return base.RetrieveStateSettings();
        }

        //Override this method to clean up application specific state settings that
        //you don't want to persist throughout application sessions.
        protected override void CleanUpStateSettings()
        {
            // Clears the same six keys that SaveStateSettings writes.
            ClearStateValue("sChargeTo");
            ClearStateValue("sChargeFrom");
            ClearStateValue("sSubtotalType");
            ClearStateValue("sSearchValue");
            ClearStateValue("mSRCHDISTTOFT");
            ClearStateValue("mSRCHDISTFROMFT");
            base.CleanUpStateSettings();
        }


        /// <summary>
        /// Replaces the component list with the single inspection collection that GetData loads and
        /// InitialLoad reads.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result oResult = base.SetDefaultValues();
            oResult += CompList.Clear();
            CompList.Add("Welririx.AssetManagement.AssetInspectionCollection", m_BO_AIC);

            return oResult;
        }

        protected override Result InitialLoad()
        {
            Result oResult = Result.Success;

            DataTable dt;
            IAssetInspectionCollection cAssInsp = (IAssetInspectionCollection)CompList.GetByID(m_BO_AIC);
            decimal dTotalSum = 0;


            if (oResult.IsSuccess)
            { 
                // The table's column order must match the order of the values that AddDataTableRow
                // adds to each row.
                oResult += this.BuildDataTableColumns(out dt);

                // Each inspection adds at most one row, and its total is added to dTotalSum even
                // when no row is added.
                foreach (IAssetInspection assetInsp in cAssInsp)
                {
                   oResult += this.AddDataTableRow(assetInsp, ref dt, ref dTotalSum); 
                }

                Grid gdSubGrid = (Grid)FindControl("gdSubGrid");
                if (gdSubGrid != null)
                {
                    // For an "AssetType" subtotal the grid column at index 3 is hidden; for
                    // "RequestType" the column at index 1 is hidden. Any other type shows every
                    // column.
                    if (m_subTotalType == "AssetType")
                        gdSubGrid.Columns[3].HideAlways = true;
                    else if (m_subTotalType == "RequestType")
                        gdSubGrid.Columns[1].HideAlways = true;

                    oResult += gdSubGrid.AddData(dt, false);
                }

                EditBox ebSubtotalType = (EditBox)FindControl("ebSubtotalType");
                    if (ebSubtotalType != null)
                    {
                        ebSubtotalType.Text = m_searchValue;
                        // A WorkOrderCostViewerApplet is created only to look up the localized
                        // label for the subtotal type; the box itself shows the group's search
                        // value.
                        WorkOrderCostViewerApplet oWOApp = new WorkOrderCostViewerApplet();
                        string sLabelText=oWOApp.LoadLocalString(m_subTotalType);
                        ebSubtotalType.LabelText = sLabelText;
                    }

                    EditBox ebSubtotal = (EditBox)FindControl("ebSubtotal");
                    if (ebSubtotal != null)
                    {
                        // Shows the sum of every inspection's scaled cost total.
                        ebSubtotal.Text = Converter.CastToString(dTotalSum);
                    }


                

            } // end if oResult.IsSuccess 
            // Runs after the grid has its data, whether or not the steps above succeeded.
            oResult += base.InitialLoad();
            
            return oResult;
        }

        /// <summary>
        /// Entry point that opens the popup and loads its data. Nothing is stored or loaded unless
        /// both searchValue and subTotalType are non-null. The date arguments must be boxed
        /// DateTime values, and the operative arguments must be DBOperativeCollection objects. A
        /// null distance or date argument leaves that field at its unset default.
        /// </summary>
        public Result InitView(object searchValue, object subTotalType, object selectOperatives, object whereOperatives, object dtChargeFrom, object dtChargeTo, object srchFromFeet, object srchToFeet)
        {
            Result oResult = Result.Success;
            
            // The window is opened before the null check, so it opens even when no data is loaded.
            oResult += OpenWindow(PageUrl, 925, 516);
            if ((searchValue != null) && (subTotalType != null))
            {
                m_subTotalType = subTotalType.ToString();
                m_searchValue = searchValue.ToString();
                if (srchToFeet != null)
                {
                    m_srchDistanceToFt = Converter.CastToDouble(srchToFeet);
                }

                if (srchFromFeet != null)
                {
                    m_srchDistanceFromFt = Converter.CastToDouble(srchFromFeet);
                }

                if (dtChargeFrom != null)
                {
                    m_dtChargeFrom = (DateTime)dtChargeFrom;
                }

                if (dtChargeTo != null)
                {
                    m_dtChargeTo = (DateTime)dtChargeTo;
                }

                // Null operative arguments are replaced with empty collections, so GetData always
                // gets non-null collections from here.
                DBOperativeCollection dbWhere = null;
                if (whereOperatives != null)
                    dbWhere = (DBOperativeCollection)whereOperatives;
                else
                    dbWhere = new DBOperativeCollection();

                DBOperativeCollection dbSelect = null;
                if (selectOperatives != null)
                    dbSelect = (DBOperativeCollection)selectOperatives;
                else
                    dbSelect = new DBOperativeCollection();

                // AddWhere inside GetData may change the charge-date fields, and
                // GetCostDataForSingleInspection uses those fields later.
                oResult += GetData(m_subTotalType, m_searchValue, dbSelect, dbWhere);
            }
            return oResult;
        }
        /// <summary>
        /// Turns the subtotal group into a filter. Field-based types add a where operative. Daily
        /// and Monthly change the charge-date range instead, so they affect the cost queries rather
        /// than which inspections load. Any other type adds nothing.
        /// </summary>
        private Result AddWhere(DBOperativeCollection oWhere, string sType, string sValue)
        {
            Result oResult = Result.Success;
            string sGroup = "AssetManagement";

            //get the corrrect field ID needed in order to filter the data according to the specified criteria
            string sField;
            switch (sType)
            { 
                case "AssetType":
                    sField = "AssetInspection.AssetType.Description";
                    break;
                case "Responsibility":
                    sField = "AssetInspection.Responsibility";
                    break;
                case "InspectionType":
                    sField = "AssetInspection.InspectionType";
                    break;
                default:
                    sField = "";
                    break;
            }

            // All three field names are longer than 10 characters and the default is empty, so
            // this test separates field-based types from the date types.
            if (sField.Length > 10)
            {
                if(sValue != "")
                    oWhere.Add(new IDOperativeByCommonID(sGroup, sField, ComparisonOperator.EqualTo, sValue));
                else if(sType == "Responsibility" || sType =="InspectionType")
                    oWhere.Add(new IDOpFreeForm(" " +sField+" IS NULL "));
            }
            else if (sType == "Daily")
            {
                // A Daily group narrows both bounds to the parsed day.
                // GetCostDataForSingleInspection then widens them to that day's midnight and
                // 23:59:59.
                m_dtChargeFrom = DateTime.Parse(sValue);
                m_dtChargeTo = DateTime.Parse(sValue);
            }
            else if (sType == "Monthly")
            {
                DateTime dtVal = DateTime.Parse(sValue);
                // Moves the range start to the month value when the start is unset or falls before
                // that month. The full date is compared, including the year.
                if (m_dtChargeFrom < dtVal || m_dtChargeFrom == NullDefault.DateTimeDefault)
                {
                    m_dtChargeFrom = dtVal;
                }
                // The end bound becomes the day before the same day of the next month. For
                // example, a value on the 1st of a 31-day month gives the 31st of that month. The
                // end is only narrowed, never widened, unless it was unset.
                if (m_dtChargeTo > dtVal.AddMonths(1).AddDays(-1) || m_dtChargeTo == NullDefault.DateTimeDefault)
                {
                    dtVal = dtVal.AddMonths(1);
                    dtVal = dtVal.AddDays(-1);
                    m_dtChargeTo = dtVal;
                }

            }
            return oResult;
        }

        /// <summary>
        /// Adds one grid row for an inspection and adds its cost total to dTotalSum.
        /// </summary>
        private Result AddDataTableRow(IAssetInspection oAI, ref DataTable dt, ref decimal dTotalSum)
        {
            Result oResult = Result.Success;
            DataTable dtRow;

            //Step 1. Calculate the total for select inspection 
            oResult += this.GetCostDataForSingleInspection(out dtRow, oAI.InspectionNumber, oAI.AssetType.AssetType);
            if (oResult.IsSuccess)
            {
                // For Daily or Monthly groups, an inspection with no cost rows inside the date
                // range is skipped. For other groups it is processed even with no rows, which adds
                // zero.
                if ((dtRow.Rows.Count > 0) || !((m_subTotalType == "Daily")||(m_subTotalType=="Monthly")))
                {
                    // One slot for each of the seven cost tables. Each slot index matches the
                    // position of its table in GetCostDataForSingleInspection and the order of the
                    // cost columns from gcContCost to gcFEQCost.
                    ArrayList alSubCost = new ArrayList(7); // Holds the subcost for each sub-total row
                    for (int i = 0; i < 7; i++)
                        alSubCost.Add(0);
                    decimal dEach;
                    object val;
                    decimal dTot = 0;
                    int iIndex;

                    for (int i = 0; i < dtRow.Rows.Count; i++)
                    {
                        val = dtRow.Rows[i].ItemArray[0];
                        // The second column is the table index that the query returns as a string
                        // literal. Rows with a null cost are skipped.
                        iIndex = Converter.CastToInt(dtRow.Rows[i].ItemArray[1].ToString());

                        if (val != null && val != System.DBNull.Value)
                        {
                            dEach = decimal.Parse(alSubCost[iIndex].ToString());
                            dEach += decimal.Parse(val.ToString());
                            alSubCost[iIndex] = dEach;
                            dTot += decimal.Parse(val.ToString());
                        }
                    }

                    string sCol = "";
                    int iAssetType = oAI.AssetType.AssetType;
                    // Builds the sort key from the asset type padded to 3 characters, a dash, and
                    // the inspection number padded to 10. For example, type 5 with inspection 1234
                    // gives "  5-      1234". InspectionPopup splits this key on the dash.
                    sCol = iAssetType.ToString().PadLeft(3, ' ') + "-";
                    sCol += oAI.InspectionNumber.ToString().PadLeft(10, ' ');
                    //add a new data row with all subcost and total cost
                    if (dTot != 0)
                    {
                        // Only inspections with a nonzero total get a row; the values follow the
                        // column order from BuildDataTableColumns.
                        dt.Rows.Add(new object[] { sCol, oAI.InspectionNumber.ToString(), oAI.AssetType.Description, oAI.Asset.GetFormattedAssetID(), oAI.CompletedDateTime, dTot, alSubCost[0], alSubCost[1], alSubCost[2], alSubCost[3], alSubCost[4], alSubCost[5], alSubCost[6] });
                    }
                    // A zero total adds nothing, so this is the same as adding only when a row is
                    // added.
                    dTotalSum += dTot;
                }
            }
            return oResult;
        }

        /// <summary>
        /// Defines the grid's columns. Their names and order must match the row arrays built in
        /// AddDataTableRow.
        /// </summary>
        private Result BuildDataTableColumns(out DataTable dt)
        {
            dt = new DataTable();
            dt.Columns.Add("gcSortCol", typeof(string));
            dt.Columns.Add("gcInspectionNum", typeof(string));
            dt.Columns.Add("gcAssetType", typeof(string));
            dt.Columns.Add("gcUnitID", typeof(string));
            dt.Columns.Add("gcCompleted", typeof(DateTime));
            dt.Columns.Add("gcSubtotal", typeof(decimal));
            dt.Columns.Add("gcContCost", typeof(decimal));
            dt.Columns.Add("gcLabrCost", typeof(decimal));
            dt.Columns.Add("gcToolCost", typeof(decimal));
            dt.Columns.Add("gcVehCost", typeof(decimal));
            dt.Columns.Add("gcXtraCost", typeof(decimal));
            dt.Columns.Add("gcPEQCost", typeof(decimal));
            dt.Columns.Add("gcFEQCost", typeof(decimal));

            return Result.Success;
        }

        /// <summary>
        /// Adds the subtotal filter to the where collection and loads the inspection collection
        /// with it. If no where collection is given, a new empty one is used. Nothing loads if the
        /// collection is not registered.
        /// </summary>
        private Result GetData(string subTotalType, string searchValue, DBOperativeCollection oSelect, DBOperativeCollection oWhere)
        {
            Result oResult = Result.Success;

            IAssetInspectionCollection oAssInspCol = (IAssetInspectionCollection)CompList.GetByID(m_BO_AIC);
            if (oAssInspCol != null)
            {
                if (oWhere != null)
                {
                    oResult += AddWhere(oWhere, subTotalType, searchValue);
                    oResult += oAssInspCol.Load(oSelect, oWhere, null, true, true, MappingScope.All);
                }
                else
                {
                    DBOperativeCollection dbOperatives = new DBOperativeCollection();
                    oResult += AddWhere(dbOperatives, subTotalType, searchValue);
                    oResult += oAssInspCol.Load(oSelect, dbOperatives, null, true, true, MappingScope.All);
                }
            }

            return oResult;
        }

        /// <summary>
        /// Returns one row per cost record of the inspection across all seven cost tables. Each row
        /// holds the cost times the selected-distance fraction, plus the table's index. On failure
        /// or no data, an empty table is returned.
        /// </summary>
        private Result GetCostDataForSingleInspection(out DataTable dataTable, int iInspectionNum, int iAssetTypeKey)
        {
            Result oResult = Result.Success;
            DataSet DsCost;
            DBParameterCollection DBParams = new DBParameterCollection();

            //calculate the percentage of the inspection that was selected, based on the distance from/from as filtered
            double dPctInspSelected = 0;
            oResult += GetPercentDistanceSelected(iAssetTypeKey, iInspectionNum, out dPctInspSelected);

            ArrayList cost = new ArrayList();
            cost.Add("INSPCOSTCONT");
            cost.Add("INSPCOSTLABR");
            cost.Add("INSPCOSTTOOL");
            cost.Add("INSPCOSTVEH");
            cost.Add("INSPCOSTXTRA");
            cost.Add("INSPCOSTPEQ");
            cost.Add("INSPCOSTFEQ");
            
            string sql = String.Empty;

            CurrentUser.GetProvider();

            for (int i = 0; i < cost.Count; i++)
            {
                // The fraction is written with the invariant culture so a decimal comma cannot
                // break the SQL. The index i is returned as a literal so the caller knows which
                // table each row came from.
                sql += "SELECT (TOTCOST * " + dPctInspSelected.ToString(CultureInfo.InvariantCulture) + "), '" + i + "'";
                sql += " FROM ASSETMANAGEMENT." + cost[i];
                sql += " WHERE INSPKEY = " + iInspectionNum;
                sql += " AND COMPTYPE = " + iAssetTypeKey;

                DateTime dtTemp;
                if (m_dtChargeFrom != NullDefault.DateTimeDefault)
                {
                    // The lower bound is set to midnight and the upper bound to 23:59:59, so whole
                    // days are included. Rows with a null charge date are always kept. Suffixing
                    // each parameter name with i keeps the names unique across the joined selects.
                    dtTemp = new DateTime(m_dtChargeFrom.Year, m_dtChargeFrom.Month, m_dtChargeFrom.Day, 0, 0, 0);
                    sql += " AND ( CHRGDTTM >= @DateFrom" + i.ToString() + "  OR CHRGDTTM is null )";
                    DBParams.Add(new DBParameter("@DateFrom" + i.ToString(), dtTemp));
                }
                if (m_dtChargeTo != NullDefault.DateTimeDefault)
                {
                    dtTemp = new DateTime(m_dtChargeTo.Year, m_dtChargeTo.Month, m_dtChargeTo.Day, 23, 59, 59);
                    sql += " AND ( CHRGDTTM <= @DateTo" + i.ToString() + "  OR CHRGDTTM is null )";
                    DBParams.Add(new DBParameter("@DateTo" + i.ToString(), dtTemp));
                }
                // Every select except the last is followed by UNION ALL, so all seven run as a
                // single statement.
                if (i != cost.Count - 1)
                {
                    sql += " UNION ALL ";
                }
            }

            oResult += DataServices.ExecSQL(CurrentUser.UserInfo.UsersDefaultProvider, sql, DBParams, out DsCost);

            // Only a successful result with data uses the returned table.
            if (oResult.IsSuccess && !oResult.IsNoDataFound && DsCost.Tables[0] != null)
            {
                dataTable = DsCost.Tables[0];
            }
            else
            {
                dataTable = new DataTable();
            }
            return oResult;
        }

        public Result InspectionPopup(object sortCol)
        { 
            Result oResult = Result.Success;

            string sCol = "";
            if (sortCol != null)
                sCol = Converter.CastToString(sortCol);

            // Expects the "type-number" sort key: the first part is the asset type key and the
            // second the inspection number.
            string[] oSplitCol = sCol.Split('-');
            // Keys that do not split into exactly two parts are ignored.
            if (oSplitCol.Length == 2)
            {
                int iAssetTypeKey = Converter.CastToInt(oSplitCol[0]);
                int iInspectionNumber = Converter.CastToInt(oSplitCol[1]);
                // Asset type keys of 1 or less open nothing.
                if (iAssetTypeKey > 1) //ignore assetgroup type
                {
                    // No applet is opened when no moniker exists for the asset type.
                    string sMoniker = BaseClassUtil.GetAssetInspectionAppletMoniker(iAssetTypeKey, "S");
                    if (sMoniker != null)
                    {
                        oResult += CallChildApplet(sMoniker, null, iInspectionNumber, true);
                    }
                }
                
            }
            return oResult;
        }

        /// <summary>
        /// Determines the percentage of the inspection selected according to Distance from and Distance to
        /// </summary>
        /// <param name="assetType">Asset Type Key</param>
        /// <param name="inspKey"></param>
        /// <returns></returns>
        private Result GetPercentDistanceSelected(int assetType, int inspKey, out double dPercent)
        {
            Result result = Result.Success;
            
            // Both values stay at -1 when the inspection cannot be loaded, and the check below
            // then leaves the fraction at 1.
            double iSelectedDistMax = -1;
            double iSelectedDistMin = -1;
            // 1 means the full cost is counted; it is returned unchanged when no distance filter
            // is set.
            dPercent = 1;

            if (m_srchDistanceToFt != -1 && m_srchDistanceFromFt != -1)
            {
                //First we need to load the inspection
                string moniker = BaseClassUtil.GetAssetInspectionTableMoniker(assetType, "S");
                if (moniker != null)
                {
                    IComponent inspection = NewComponent(moniker);
                    if (inspection != null)
                    {
                        inspection.SetProperty("InspectionNumber", inspKey);
                        result += inspection.Load();
                        if (result.IsSuccess)
                        {
                            iSelectedDistMin = (double)inspection.GetProperty("LinearFromFeet");
                            iSelectedDistMax = (double)inspection.GetProperty("LinearToFeet");
                        }
                    }
                }

                // Requires a usable length range for the inspection; otherwise the fraction stays
                // 1.
                if (iSelectedDistMin > -1 && iSelectedDistMax > 0)
                {

                    // A search range that lies entirely outside the inspection's range gives a
                    // fraction of 0.
                    if (m_srchDistanceToFt < iSelectedDistMin || m_srchDistanceFromFt > iSelectedDistMax)
                    {
                        //if the selected distance does  not fall within the selected range, no cost can be assigned to this
                        dPercent = 0;
                    }
                    else if (m_srchDistanceToFt > 0) //if both are 0 all costs have already been chosen since distance parameter was not considered
                    {
                        double dInspLength = iSelectedDistMax - iSelectedDistMin;
                        // Inspections with a length of 0.00005 or less keep a fraction of 1, which
                        // avoids dividing by a near-zero length.
                        if (dInspLength > 0.00005)
                        {
                            double dSrchMax;
                            double dSrchMin;
                            // The overlap is clipped to the inspection's own range. For example,
                            // an inspection from 100 to 300 feet and a search from 150 to 400
                            // gives min 150 and max 300, so the fraction is (300 - 150) / 200 =
                            // 0.75.
                            if (m_srchDistanceFromFt > iSelectedDistMin)
                                dSrchMin = m_srchDistanceFromFt;
                            else
                                dSrchMin = iSelectedDistMin;

                            if (m_srchDistanceToFt < iSelectedDistMax)
                                dSrchMax = m_srchDistanceToFt;
                            else
                                dSrchMax = iSelectedDistMax;

                            dPercent = (dSrchMax - dSrchMin) / dInspLength;
                        }
                    }
                }
            }

            return result;
        }
    }
}
