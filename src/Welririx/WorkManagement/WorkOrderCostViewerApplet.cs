/*
 * Searches work orders from a web search screen and shows their costs in one grid, either one row
 * per work order or rolled up by a chosen grouping such as activity, area, day or month. OnSearch
 * gathers the query conditions from the search controls, loads up to a capped number of work
 * orders, then passes them to SendToGrid. SendToGrid rebuilds the grid columns and a matching
 * DataTable and fills it through one of three paths. Each path reads per-work-order costs from a
 * UNION ALL query over eight cost tables, keeps only charges inside the entered charge-date range,
 * and scales them by the share of a linear work order that lies inside the entered distance range.
 * GetAdditionalSearchPreferences must set those ranges in fields before any cost is read, and zoom
 * columns call ZoomRule, which rebuilds the same conditions for a child popup.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Collections;
using System.Data;
using TextBox = System.Web.UI.WebControls.TextBox;
using Unit = System.Web.UI.WebControls.Unit;

using Welririx.Core;                          //Location of ServerApplication
using Welririx.Search;                        //Location of AdvanceSearch
using Welririx.Core.Business;                 //Location of ComponentList
using Welririx.AssetManagement;              // Location of AssetTypeList
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Builds on SearchApplet: search conditions come from GetSearchWheres, and control values are
	/// read by decorated or partial name through the GetControlValue family of calls.
	/// </summary>
	public class WorkOrderCostViewerApplet : Welririx.Search.SearchApplet
	{
        #region mandatory overrides
        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;
            result = base.SetDefaultValues();

            return result;
        }

        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();

            // Each cast assumes the key holds a value of the type SaveStateSettings wrote under
            // it, so a key or type change must be made in all three state methods; the charge-date
            // range isn't kept in state and is recomputed from the controls by
            // GetAdditionalSearchPreferences.
            m_subTotalType = (string)GetStateValue("mSUBTOTALTYPE");
            m_AllowOnlyValidChargeDate = (bool)GetStateValue("mb_CHARGEDATE");
            m_subTotalTypeValueSpecial = (string)GetStateValue("mSUBTOTALTYPEVALUE");
            m_srchDistanceToFt = (double)GetStateValue("mSRCHDISTTOFT");
            m_srchDistanceFromFt = (double)GetStateValue("mSRCHDISTFROMFT");
            return result;
        }
        #region Session Values
        /// <summary>
        /// Keeps the subtotal type, charge flag, blank-group marker and distance range, so a later
        /// request such as a ZoomRule click still has the subtotal type of the last search.
        /// </summary>
        protected override void SaveStateSettings(bool final) {
			base.SaveStateSettings(final);

            // Session values that need to be saved
            SaveStateValue("mSUBTOTALTYPE", m_subTotalType);
            SaveStateValue("mb_CHARGEDATE", m_AllowOnlyValidChargeDate);
            SaveStateValue("mSUBTOTALTYPEVALUE", m_subTotalTypeValueSpecial);
            SaveStateValue("mSRCHDISTTOFT", m_srchDistanceToFt);
            SaveStateValue("mSRCHDISTFROMFT", m_srchDistanceFromFt);
		}
		/// <summary>
		/// Removes the same five keys that SaveStateSettings writes, after the base class clears
		/// its own.
		/// </summary>
		protected override void CleanUpStateSettings() {
            base.CleanUpStateSettings();

            ClearStateValue("mSUBTOTALTYPE");
            ClearStateValue("mb_CHARGEDATE");
            ClearStateValue("mSUBTOTALTYPEVALUE");
            ClearStateValue("mSRCHDISTTOFT");
            ClearStateValue("mSRCHDISTFROMFT");
        }
		#endregion
        /// <summary>
        /// Only the page is set here; the search and list tabs are filled later by Rule_swpSearch
        /// and Rule_swpList.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;
            result = SetViewPage(PagePath + "/CostViewers/WorkOrderCostViewer.aspx");
            return result;
        }
        protected override Result InitialLoad(string id)
		{
            return base.InitialLoad(id);
		}

        #endregion

        #region swap tabs
        /// <summary>
        /// keys[0] names the tab to fill and must be present, or reading it throws an
        /// IndexOutOfRangeException; the search control goes into the control that raised the
        /// event.
        /// </summary>
        public Result Rule_swpSearch(params object[] keys)
        {
            Result result = Result.Success;
            result = FillTab(VContext.SourceID, (string)keys[0], PagePath + "/CostViewers/WorkOrderCostViewer_Search.ascx");              
			return result;
        }

        /// <summary>
        /// Fills tab keys[0] of tpViewer with the list control; SendToGrid calls it with tpList
        /// before it builds and looks up gdSearch.
        /// </summary>
        public Result Rule_swpList(params object[] keys)
        {
            Result result = Result.Success;
            result = FillTab("tpViewer", (string)keys[0], PagePath + "/CostViewers/WorkOrderCostViewer_List.ascx");
            return result;
        }

        #endregion

        #region popups
        /// <summary>
        /// This function handles popups for Activity Definition
        /// </summary>
        public Result ActivityDefnPopupSearch()
        {
            Result result = Result.Success;
            object[] args = new object[1];
            String asstType = null;

            // The value of the control that raised the event becomes the popup's only argument; if
            // GetControlValue returns null, the ToString call throws a NullReferenceException.
            asstType = GetControlValue(VContext.SourceID).ToString();

            args[0] = asstType;

            // ActvityDefnPopupClosed is registered as the callback, so whatever the popup returns
            // arrives there as its arguments.
            result = CallChildApplet("Welririx.WorkManagement.ActivityDefnPopupApplet", new Welririx.UI.Web.Events.EventDelegate(ActvityDefnPopupClosed), args);
            
            return result;
        }
        /// <summary>
        /// This function is called after the activity defintion popup is closed
        /// </summary>
        public Result ActvityDefnPopupClosed(params object[] val)
        {
            Result result = Result.Success;

            // With no arguments every control stays unchanged and success is returned.
            if (val.Length > 0)     //return value was received
            {
                string code = (string)val[0];

                // Keys are matched by suffix, so any decorated form of a name ending in ebActivity
                // qualifies, and which one counts as first follows the enumeration order of
                // ControlValues.
                System.Collections.IDictionaryEnumerator enumerator = VContext.ControlValues.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    string key = enumerator.Key.ToString();
                    if (key.EndsWith("ebActivity"))
                    {
                        result = SetControlValue(key, code);
                        break;              //only interested in the first field found ending with "ebActivity"
                    }
                }
            }
            return result;
        }
        public Result OnPopupAreaSelected()
        {
            Result result = Result.Success;

            // The dropdown holds either a numeric asset type key or the null-applet moniker; any
            // other non-numeric value makes Convert.ToInt32 throw a FormatException.
            string assetTypes = (string)GetControlValue(GetDecoratedName("AssetControl1_ddl"));
            string area = "";

            // With no asset type chosen, a SelectAsset validation message is attached to ebArea
            // instead of opening a popup.
            if (assetTypes != "" && assetTypes != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                IAssetType at = NewComponent<IAssetType>();

                at.AssetType = System.Convert.ToInt32(assetTypes);
                result = at.LoadByKey();
                // The field name is the last dot-separated segment of the component moniker plus
                // .Area.Code; a moniker ending in .Widget gives Widget.Area.Code.
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    area = at.ComponentMoniker.Substring(at.ComponentMoniker.LastIndexOf(".") + 1) + ".Area.Code";
                }

                // The popup opens even when the asset type didn't load; area then stays empty and
                // the load result is combined with the popup result.
                result += SystemPopupSearch(at.ComponentMoniker, area);
            }
            else
            {
                result += DisplayMessage("SelectAsset", "ebArea");
            }

            return result;
        }
        /// <summary>
        /// Same flow as OnPopupAreaSelected, but the field name ends in .SubArea.Code and a missing
        /// asset type is reported on ebSubArea.
        /// </summary>
        public Result OnPopupSubAreaSelected()
        {
            Result result = Result.Success;

            string assetTypes = (string)GetControlValue(GetDecoratedName("AssetControl1_ddl"));
            string subarea = "";

            if (assetTypes != "" && assetTypes != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                IAssetType at = NewComponent<IAssetType>();

                at.AssetType = System.Convert.ToInt32(assetTypes);
                result = at.LoadByKey();
                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    subarea = at.ComponentMoniker.Substring(at.ComponentMoniker.LastIndexOf(".") + 1) + ".SubArea.Code";
                }

                result += SystemPopupSearch(at.ComponentMoniker, subarea);
            }
            else
            {
                result += DisplayMessage("SelectAsset", "ebSubArea");
            }

            return result;
        }
        /// <summary>
        /// Displays a message that something was wrong with the user input.
        /// </summary>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result result = Result.Success;
            string msg = Welririx.Core.Business.NullDefault.StringDefault;

            // p_strMsgID is a localized string key; if loading it fails, nothing is shown and the
            // failed result is returned.
            result += ServerApplication.Strings.LoadLocalString(ref msg, this, p_strMsgID);
            if (result.IsSuccess)
            {
                // Passing NullDefault.StringDefault as the control ID shows a warning message box;
                // any other ID puts the message on that control as a validation message.
                if (p_strControlID.Equals(Welririx.Core.Business.NullDefault.StringDefault))
                {
                    result += OpenMessageBox(msg, CmdShowMessageBox.MessageBoxType.Warning);
                }
                else
                {
                    result += Page.AddCommand(new CmdSetValidationMsg(GetDecoratedName(p_strControlID), msg));
                }
            }
            return result;
        }
        #endregion

        #region grid section
        /// <summary>
        /// BuildParentGrid().
        /// </summary>
        public Result BuildParentGrid(out DataTable dataTable, string subTotalType)
        {
            Result result = Welririx.Core.Result.Success;
            // A fresh DataTable is returned even when gdSearch isn't found, in which case it has
            // no columns; otherwise its columns are added in the same order as the grid columns,
            // which AddRowToDataTable relies on because it fills rows by position.
            dataTable = new DataTable();

            //Get Grid.
            Grid oGrid = (Grid)FindControl("gdSearch");
            if (oGrid != null)
            {
                // Columns from an earlier search are removed so the layout follows the current
                // subtotal type.
                oGrid.Columns.Clear();
                result += AddSubtotalTypeGridColumns(oGrid, subTotalType, ref dataTable);
                result += AddCommonGridColumns(oGrid, ref dataTable);
            }
            return result;
        }
        /// <summary>
        /// Adds the first grid columns as per the SubtotalType.
        /// </summary>
        private Result AddSubtotalTypeGridColumns(Grid g, String subTotalType, ref DataTable dataTable)
        {
            Result result = Welririx.Core.Result.Success;
            GridColumn colDaily, colMonthly, colUnitId;
            string colName = "";

            // Each grouping type gets one leading 150-wide text column that zooms through ZoomRule
            // and is also the ascending sort column; an unknown type adds no leading column, so
            // rows then start with the subtotal.
            g.SortAscending = true;
            if (subTotalType == "Activity")
            {
                result += AddSingleColumnToGrid(g, "gcActivity", "Activity", false, true);
                g.SortColumn = "gcActivity";
                dataTable.Columns.Add("gcActivity", typeof(string));
            }
            else if (subTotalType == "Area")
            {
                result += AddSingleColumnToGrid(g, "gcArea", "Area", false, true);
                g.SortColumn = "gcArea";
                dataTable.Columns.Add("gcArea", typeof(string));
            }
            else if (subTotalType == "AssetType")
            {
                result += AddSingleColumnToGrid(g, "gcAssetType", "AssetType", false, true);
                dataTable.Columns.Add("gcAssetType", typeof(string));
                g.SortColumn = "gcAssetType";
            }
            else if (subTotalType == "Responsibility")
            {
                result += AddSingleColumnToGrid(g, "gcResponsibility", "Responsibility", false, true);
                g.SortColumn = "gcResponsibility";
                dataTable.Columns.Add("gcResponsibility", typeof(string));
            }
            else if (subTotalType == "MaintenanceType")
            {
                result += AddSingleColumnToGrid(g, "gcMaintenanceType", "MaintenanceType", false, true);
                g.SortColumn = "gcMaintenanceType";
                dataTable.Columns.Add("gcMaintenanceType", typeof(string));
            }
            else if (subTotalType == "Problem")
            {
                result += AddSingleColumnToGrid(g, "gcProblem", "Problem", false, true);
                g.SortColumn = "gcProblem";
                dataTable.Columns.Add("gcProblem", typeof(string));
            }
            else if (subTotalType == "Project")
            {
                result += AddSingleColumnToGrid(g, "gcProject", "Project", false, true);
                g.SortColumn = "gcProject";
                dataTable.Columns.Add("gcProject", typeof(string));
            }
            else if (subTotalType == "Daily")
            {
                // Daily groups hold the day as a DateTime, shown in long date format and passed
                // unchanged to ZoomRule when clicked.
                colName = "Daily";
                result += LoadLocalString(ref colName, colName);
                colDaily = new GridColumn("gcDaily", colName);
                colDaily.Width = (Unit)(150);
                colDaily.DataType = DataType.DtDateTime;
                colDaily.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.LongDate;
                colDaily.ZoomRule = "ZoomRule";
                colDaily.ZoomColumn = "gcDaily";
                g.Columns.Add(colDaily);

                g.SortColumn = "gcDaily";

                dataTable.Columns.Add("gcDaily", typeof(System.DateTime));
            }
            else if (subTotalType == "Monthly")
            {
                // Monthly shows a month label string but zooms on a hidden DateTime column holding
                // the first of the month, so ZoomRule receives a date rather than the label.
                colName = "Monthly";
                result += LoadLocalString(ref colName, colName);
                
                colMonthly = new GridColumn("gcMonthly", colName);
                colMonthly.Width = (Unit)(150);
                colMonthly.ZoomRule = "ZoomRule";
                colMonthly.ZoomColumn = "gcMonthlyHidden";
                g.Columns.Add(colMonthly);

                colMonthly = new GridColumn("gcMonthlyHidden", "MonthlyHide");
                colMonthly.DataType = DataType.DtDateTime;
                colMonthly.HideAlways = true;
                colMonthly.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.LongDate;
                g.Columns.Add(colMonthly);

                g.SortColumn = "gcMonthly";

                dataTable.Columns.Add("gcMonthly", typeof(string));
                dataTable.Columns.Add("gcMonthlyHidden", typeof(System.DateTime));
            }
            else if (subTotalType == "None")
            {
                // None lists one row per work order with five leading columns: number, activity,
                // asset type, unit ID and completion date; the number column opens
                // WorkOrderViewerApplet directly instead of going through ZoomRule.
                colName = "WorkOrderNum";
                result += LoadLocalString(ref colName, colName);
                colUnitId = new GridColumn("gcWorkOrderNum", colName);
                colUnitId.Width = (Unit)(150);
                colUnitId.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
                colUnitId.ZoomColumn = "gcWorkOrderNum";
                colUnitId.DataType = DataType.DtInt;
                g.Columns.Add(colUnitId);

                dataTable.Columns.Add("gcWorkOrderNum", typeof(string));

                result += AddSingleColumnToGrid(g, "gcActivity", "Activity", false, false);
                dataTable.Columns.Add("gcActivity", typeof(string));

                result += AddSingleColumnToGrid(g, "gcAssetType", "AssetType", false, false);
                dataTable.Columns.Add("gcAssetType", typeof(string));

                result += AddSingleColumnToGrid(g, "gcUnitID", "UnitID", false, false);
                dataTable.Columns.Add("gcUnitID", typeof(string));

                colName = "Completed";
                result += LoadLocalString(ref colName, colName);
                colUnitId = new GridColumn("gcCompleted", colName);
                colUnitId.DataType = DataType.DtDateTime;
                colUnitId.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.LongDate;
                g.Columns.Add(colUnitId);
                dataTable.Columns.Add("gcCompleted", typeof(System.DateTime));

                g.SortColumn = "gcWorkOrderNum";
            }

            return result;
        }
        /// <summary>
        /// Adds the standard cost and subtotal columns.
        /// </summary>
        private Result AddCommonGridColumns(Grid g, ref DataTable dataTable)
        {
            // After the leading columns come the subtotal and then eight cost columns, whose order
            // must match the cost index that GetCostDataForSingleWorkOrder returns, because every
            // cost list is written into the row by position.
            Result result = Welririx.Core.Result.Success;

            // Add Grid column Subtotal
            String columnVal = "Subtotal";
            result += LoadLocalString(ref columnVal, columnVal);
            GridColumn newColumn = new GridColumn("gcSubTotal", columnVal);
            newColumn.Width = (Unit)(160);
            newColumn.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.Currency;
            newColumn.DataType = DataType.DtDecimal;
            newColumn.DecimalPlaces = 2;
            g.Columns.Add(newColumn);
            dataTable.Columns.Add("gcSubTotal", typeof(string));

            // Add Grid column ContractorCost
            result += AddSingleColumnToGrid(g, "gcContractorCost", "ContractorCost", true, false);
            dataTable.Columns.Add("gcContractorCost", typeof(string));

            // Add Grid column LaborCost
            result += AddSingleColumnToGrid(g, "gcLaborCost", "LaborCost", true, false);
            dataTable.Columns.Add("gcLaborCost", typeof(string));

            // Add Grid column MaterialCost
            result += AddSingleColumnToGrid(g, "gcMaterialCost", "MaterialCost", true, false);
            dataTable.Columns.Add("gcMaterialCost", typeof(string));

            // Add Grid column ToolCost
            result += AddSingleColumnToGrid(g, "gcToolCost", "ToolCost", true, false);
            dataTable.Columns.Add("gcToolCost", typeof(string));            
            
            // Add Grid column VehicleCost
            result += AddSingleColumnToGrid(g, "gcVehicleCost", "VehicleCost", true, false);
            dataTable.Columns.Add("gcVehicleCost", typeof(string));

            // Add Grid column ExtraItemCost
            result += AddSingleColumnToGrid(g, "gcExtraItemCost", "ExtraItemCost", true, false);
            dataTable.Columns.Add("gcExtraItemCost", typeof(string));

            // Add Grid column PlantEquipmentCost
            result += AddSingleColumnToGrid(g, "gcPlantEquipmentCost", "PlantEquipmentCost", true, false);
            dataTable.Columns.Add("gcPlantEquipmentCost", typeof(string));

            // Add Grid column FleetEquipmentCost
            result += AddSingleColumnToGrid(g, "gcFleetEquipmentCost", "FleetEquipmentCost", true, false);
            dataTable.Columns.Add("gcFleetEquipmentCost", typeof(string));
            
            return result;
        }
        /// <summary>
        /// Adds a single column to the grid, formatted as a cost column if requested.
        /// </summary>
        private Result AddSingleColumnToGrid(Grid g, string colId, string colTitle, bool isCost, bool IsZoomCol)
        {
            Result result = Result.Success;

            // colTitle is both the localization key and the ref target, so the title shown is
            // whatever LoadLocalString leaves in it.
            result += LoadLocalString(ref colTitle, colTitle);
            GridColumn newColumn = new GridColumn(colId, colTitle);
            // Cost columns are 95 wide and shown as currency decimals with two places; all other
            // columns are 150 wide.
            if (isCost)
            {
                newColumn.Width = (Unit)(95);
                newColumn.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.Currency;
                newColumn.DataType = DataType.DtDecimal;
                newColumn.DecimalPlaces = 2;
            }
            else
            {
                newColumn.Width = (Unit)(150);
            }

            // A zoom column passes its own cell value to ZoomRule when clicked.
            if (IsZoomCol)
            {
                newColumn.ZoomRule = "ZoomRule";
                newColumn.ZoomColumn = colId;
            }
            g.Columns.Add(newColumn);

            return result;
        }
        #endregion

        #region Search
        public Result OnSearch()
        {
            // Runs the whole search: gather conditions, load the work orders, fill the grid, then
            // switch to the list tab.
            Result result = Result.Success;

            SqlBuilder sqBuilder;
            ArrayList oParentFields;

            bool bNoRecordsFound = false;

            // Order matters here: the charge-date clause is added last and only when no other
            // condition exists yet, so any condition from GetSearchWheres or a Yes/No dropdown
            // makes it skip its subquery.
            result += GetSearchWheres(out sqBuilder, out oParentFields);

            String moniker = "WorkManagement";
            String table = "WorkOrder";
            sqBuilder.SelectAllColumns(moniker, table);
            result += AddWorkOrderAddressLink(ref sqBuilder);
            result += AddDDBWhereClause(ref sqBuilder);
            result += AddChargeDateClause(ref sqBuilder);
            

            //Perform search only if user entered Parameters
		    if ( sqBuilder.WhereOperatives.Count > 0)
    		{
		        // If the collection component isn't created, nothing loads and bNoRecordsFound
		        // stays false, so the tab isn't switched.
		        IWorkOrderCollection oWOC = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection", CurrentUser);

                if (oWOC != null)
                {
                    // One record more than the cap is requested so an over-limit search can be
                    // detected: with a cap of 10000, a load returning 10001 rows shows the
                    // too-many-records message, and those rows still go to the grid if that
                    // succeeds.
                    int iMaxSearchPopulation = 10000;
                    oWOC.MaxRecords = iMaxSearchPopulation + 1;
                    oWOC.AutoPage = false;

                    result += oWOC.Load(sqBuilder.SelectOperatives, sqBuilder.WhereOperatives);
                    if (oWOC.Count > iMaxSearchPopulation)
                    {
                        string msg = "";
                        result += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref msg, null, "SearchApplet_TooManyRecords", new string[] { iMaxSearchPopulation.ToString(), oWOC.Count.ToString() });
                        if (result.IsSuccess)
                        {
                            // The message box result replaces the running result rather than being
                            // combined with it.
                            result = OpenMessageBox(msg);
                        }
                    }

                    if (result.IsSuccess)
                    {
                        result += SendToGrid(oWOC, out bNoRecordsFound);
                    }
                }

                if (result.IsSuccess)
                {
                    // bNoRecordsFound holds SendToGrid's switchPage output, which is true once the
                    // list tab was filled; only then is the viewer moved to tpList.
                    if (bNoRecordsFound)
                    {
                        result += Page.AddCommand(new CmdSetCurrentTab("tpViewer","tpList"));
                    }
                }
            }
            else
            {
                // Reached when GetSearchWheres, the Yes/No dropdowns and the charge-date range
                // together produced no condition.
                result += OpenMessageBox("No search parameters were entered.");
            }

            return result;
        }

        protected Result AddWorkOrderAddressLink(ref SqlBuilder builder)
        {
            Result result = Result.Success;

            // Only conditions keyed by common ID are checked; the ID is upper-cased first, so
            // address.Street and ADDRESS.Street both match the prefix.
            System.Collections.Generic.IList<IDOperative> allOps = builder.WhereOperatives.GetArrayList(); ;
            bool isAddressCommonIDFound = false;
            foreach (IDOperative op in allOps)
            {
                if (op is IDOperativeByCommonID)
                {
                    if (((IDOperativeByCommonID)op).QualifiedCommonID.ToUpper().StartsWith("ADDRESS."))
                    {
                        isAddressCommonIDFound = true;
                        break;
                    }
                }
            }

            // A single select column from the address link is added only when an address condition
            // exists; otherwise the select list stays as SelectAllColumns set it.
            if (isAddressCommonIDFound)
            {
               builder.AddSelectColumn("WorkManagement", "WorkOrder.Address.AddedBy");
            }
            return result;
        }

        protected Result AddChargeDateClause(ref SqlBuilder builder)
        {
            Result result = Welririx.Core.Result.Success;

            // Items[0] of the range control is the from box and Items[1] the to box; each is empty
            // or text that DateTime.Parse accepts, and other text throws a FormatException.
            SearchRange srCharged = (SearchRange)GetControlValueContaining("srCharged");
            if (srCharged != null)
            {
                // The subquery is added only when the builder has no conditions at all; with other
                // conditions present, charge dates are still applied per cost row by
                // IsValidChargeDate during totalling.
                if (builder.WhereOperatives.Count == 0)
                {
                    //get the dates entered
                    DateTime dt1 = NullDefault.DateTimeDefault;
                    if (((TextBox)srCharged.Items[0]).Text.Length > 0)
                    {
                        dt1 = DateTime.Parse(Converter.CastToString(((TextBox)srCharged.Items[0]).Text));
                    }
                    DateTime dt2 = NullDefault.DateTimeDefault;
                    if (((TextBox)srCharged.Items[1]).Text.Length > 0)
                    {
                        dt2 = DateTime.Parse(Converter.CastToString(((TextBox)srCharged.Items[1]).Text));
                    }

                    if (dt1 != NullDefault.DateTimeDefault || dt2 != NullDefault.DateTimeDefault)
                    {
                        String moniker = "WorkManagement";
                        // The subquery returns history keys of work orders with at least one
                        // charge in range in any of the eight cost tables, each table tested by
                        // its own EXISTS joined by OR.
                        String sql = "SELECT wo.histkey ";
                        sql += " FROM " + moniker + ".HISTORY wo";

                        IList<string> costTables = new List<String>();
                        costTables.Add("COSTCONT");
                        costTables.Add("COSTXTRA");
                        costTables.Add("COSTFEQ");
                        costTables.Add("COSTLABR");
                        costTables.Add("COSTPART");
                        costTables.Add("COSTPEQ");
                        costTables.Add("COSTTOOL");
                        costTables.Add("COSTVEH");

                        sql += " WHERE ";
                        foreach (String table in costTables)
                        {
                            sql = sql + " EXISTS ( SELECT 1 FROM " + moniker + "." + table + " WHERE histkey = wo.histkey AND ( ";
                            // Placeholders are numbered by which bounds exist: a lone from or a
                            // lone to bound uses {0}, and with both, from is {0} and to is {1},
                            // matching the argument order given to IDOpFreeForm below.
                            if (dt1 != NullDefault.DateTimeDefault)
                            {
                                sql += "CHRGDTTM >= {0} ";
                            }
                            // For the upper bound COSTPART is compared on CHRGDTTM and every other
                            // table on CHRGDTTMTO.
                            if (dt2 != NullDefault.DateTimeDefault)
                            {
                                String param = "{0} ";
                                if (dt1 != NullDefault.DateTimeDefault)
                                {
                                    sql += " AND ";
                                    param = "{1} ";
                                }
                                //PART
                                if (table.Equals("COSTPART"))
                                {
                                    sql = sql + "CHRGDTTM <= " + param;
                                }
                                else
                                {
                                    sql = sql + "CHRGDTTMTO <= " + param;
                                }
                            }
                            sql += ") )";
                            // COSTVEH is last in costTables, so it alone gets no trailing OR;
                            // reordering the list would require changing this test.
                            if (!table.Equals("COSTVEH"))
                            {
                                sql += " OR ";
                            }
                        }

                        sql += " AND wo.histkey != 1";

                        //Add Free Form Where Clause
                        IDOpFreeForm whereClause;
                        // Arguments follow the placeholder numbering: a lone bound goes in as {0},
                        // and both bounds go in from then to.
                        if (dt1 == NullDefault.DateTimeDefault)
                        {
                            whereClause = new IDOpFreeForm(sql, dt2);
                        }
                        else if (dt2 == NullDefault.DateTimeDefault)
                        {
                            whereClause = new IDOpFreeForm(sql, dt1);
                        }
                        else
                        {
                            whereClause = new IDOpFreeForm(sql, dt1, dt2);
                        }

                        // The subquery is attached as WorkOrderNumber IN (...), so work order
                        // numbers are matched against the history keys it returns.
                        builder.WhereOperatives.Add(new IDOperativeByCommonID(moniker, "WorkOrder.WorkOrderNumber", ComparisonOperator.In, whereClause));
                    }
                }
            }

            return result;
        }

        private Result AddDDBWhereClause(ref SqlBuilder builder)
        {
            // Each Yes/No dropdown adds conditions only for the exact values YES and NO; null or
            // any other value adds nothing. NO uses NotEqual Y rather than a test for N, so any
            // flag value other than Y counts as no.
            Result result = Result.Success;

            //Assigned
            string ddbVal = GetControlValue(GetDecoratedName("ddbAssigned")) as string;
            if (ddbVal != null)
            {
                if (ddbVal.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.Equal, "Y"));
                }
                else if (ddbVal.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsAssigned", ComparisonOperator.NotEqual, "Y"));
                }
            }

            //Initiated
            ddbVal = NullDefault.StringDefault;
            ddbVal = GetControlValue(GetDecoratedName("ddbInitiated")) as string;
            if (ddbVal != null)
            {
                if (ddbVal.Equals("YES"))
                {
                    // Initiated is judged by whether InitiatedDateTime holds a value rather than
                    // by a flag.
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.NotNull, null));
                }
                else if (ddbVal.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.InitiatedDateTime", ComparisonOperator.Null, null));
                }
            }

            //Scheduled
            ddbVal = NullDefault.StringDefault;
            ddbVal = GetControlValue(GetDecoratedName("ddbScheduled")) as string;
            if (ddbVal != null)
            {
                if (ddbVal.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.Equal, "Y"));                    
                }
                else if (ddbVal.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsScheduled", ComparisonOperator.NotEqual, "Y"));                    
                }
            }

            //Started
            ddbVal = NullDefault.StringDefault;
            ddbVal = GetControlValue(GetDecoratedName("ddbStarted")) as string;
            if (ddbVal != null)
            {
                if (ddbVal.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.Equal, "Y"));
                }
                else if (ddbVal.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsWorkStarted", ComparisonOperator.NotEqual, "Y"));
                }
            }

            //Due
            ddbVal = NullDefault.StringDefault;
            ddbVal = GetControlValue(GetDecoratedName("ddbDue")) as string;
            if (ddbVal != null)
            {
                if (ddbVal.Equals("YES"))
                {
                    //due date is past and the work order is incomplete
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.LessThan, Welririx.Core.ServerApplication.GetDateNow()));
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));
                }
                else if (ddbVal.Equals("NO"))
                {
                    // Due NO only requires a due date at or after now; completion isn't tested, so
                    // a completed order due later is included.
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.DueDateTime", ComparisonOperator.GreaterThanOrEqual, Welririx.Core.ServerApplication.GetDateNow()));
                }
            }

            //Completed
            ddbVal = NullDefault.StringDefault;
            ddbVal = GetControlValue(GetDecoratedName("ddbCompleted")) as string;
            if (ddbVal != null)
            {
                if (ddbVal.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.Equal, "Y"));
                }
                else if (ddbVal.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("WorkManagement", "WorkOrder.IsCompleted", ComparisonOperator.NotEqual, "Y"));
                }
            }

            return result;
        }

        /// <summary>
        /// Get extra preferences from the controls.
        /// </summary>
        private Result GetAdditionalSearchPreferences()
        {
            Result result = Result.Success;

            // The charge flag is reset first, so it's true only when this call finds a charge
            // bound; every cost read in SendToGrid depends on the fields set here.
            m_AllowOnlyValidChargeDate = false;
            DateTime dr;

            //Actual charge date
            SearchRange srCharged = (SearchRange)GetControlValueContaining("srCharged");
            if (srCharged != null)
            {
                dr = NullDefault.DateTimeDefault;
                if (((TextBox)srCharged.Items[0]).Text.Length > 0)
                {
                    dr = DateTime.Parse(Converter.CastToString(((TextBox)srCharged.Items[0]).Text));
                }
                // A bound counts only when the parsed date is after DateTime.MinValue; otherwise
                // the field goes back to NullDefault.DateTimeDefault, which IsValidChargeDate
                // treats as no bound.
                if (dr > DateTime.MinValue)
                {
                    m_dtChargeFrom = dr;
                    m_AllowOnlyValidChargeDate = true;
                }
                else
                {
                    m_dtChargeFrom = NullDefault.DateTimeDefault;
                }

                dr = NullDefault.DateTimeDefault;
                if (((TextBox)srCharged.Items[1]).Text.Length > 0)
                {
                    dr = DateTime.Parse(Converter.CastToString(((TextBox)srCharged.Items[1]).Text));
                }
                if (dr > DateTime.MinValue)
                {
                    m_dtChargeTo = dr;
                    m_AllowOnlyValidChargeDate = true;
                }
                else
                {
                    m_dtChargeTo = NullDefault.DateTimeDefault;
                }
            }

            //REF: AssetControl.cs of AssetManagement
            //Extent: 100 = Linear
            string assetType = (string)GetControlValueContaining("SearchEdit_AssetControl1typecodeEB");
            // -1 marks a missing distance bound, the same marker GetPercentDistanceSelected tests
            // for.
            double distFrom = -1;
            double distTo = -1;

            if (assetType == 100.ToString())
            {
                // Each distance is the entered number times the value of the matching unit
                // dropdown, so 2 with a dropdown value of 3 gives 6; the edit boxes must hold
                // doubles and the dropdown values must parse, or the cast or Double.Parse throws.
                double doubleVal = (double)GetControlValueContaining("SearchEdit_ebRWFrom");
                double compare = Double.Parse((string)GetControlValueContaining("ddbFromUom"));
                distFrom = doubleVal * compare;

                doubleVal = (double)GetControlValueContaining("SearchEdit_ebRWTo");
                compare = Double.Parse((string)GetControlValueContaining("ddbToUom"));
                distTo = doubleVal * compare;                
            }

            m_srchDistanceFromFt = -1;
            m_srchDistanceToFt = -1;
            // The range is kept only with a positive upper end and from strictly below to; from
            // 500 and to 300 reports InvalidDistanceRange on the from box and adds NoDataFound,
            // which stops SendToGrid from building the grid, and both fields stay -1. With to at 0
            // or less there is no distance filter.
            if (distTo > 0)
            {
                if (distFrom >= distTo)
                {
                    result += DisplayMessage("InvalidDistanceRange","SearchEdit_ebRWFrom");
                    result += Result.NoDataFound;
                }
                else
                {
                    m_srchDistanceFromFt = distFrom;
                    m_srchDistanceToFt = distTo;
                }
            }
           
            return result;
        }

        #region Cost Search and Fill Datatable
        protected Result SendToGrid(IWorkOrderCollection oWOC, out bool switchPage)
        {
            Result result = Result.Success;
            // Must run first: it sets the charge range, charge flag and distance range that every
            // cost lookup below reads, and its NoDataFound result stops the grid from being built.
            result += GetAdditionalSearchPreferences();

            m_subTotalType = (string)GetControlValueContaining("ddbSubtotalOn");

            // A missing subtotal choice replaces the result with NoDataFound, which skips both the
            // tab fill and the grid.
            if (m_subTotalType == null)     // to check for runtime errors
            {
                result = Result.NoDataFound;
            }

            DataTable dataTable;
            decimal grandTotal = 0;
            switchPage = false;

            // switchPage is set whenever the list tab was filled here, even if later steps fail.
            if (!result.IsNoDataFound)
            {
                result += Rule_swpList("tpList");
                switchPage = true;
            }

            if ((result.IsSuccess) && (!result.IsNoDataFound))
            {
                // Grid columns and an empty matching DataTable are rebuilt before any path adds
                // rows.
                result += BuildParentGrid(out dataTable, m_subTotalType);

                if (m_subTotalType == "None")
                {
                    result += FormatSubTotalTypeNone(oWOC, ref dataTable, out grandTotal);
                }
                else if (m_subTotalType == "Daily" || m_subTotalType == "Monthly")
                {
                    result += FormatSubTotalTypeDate(m_subTotalType, oWOC, ref dataTable, out grandTotal);
                }
                else
                {
                    // Grouped types: each distinct value among the loaded work orders becomes one
                    // row, whose costs are the column-by-column sum over all work orders with that
                    // value.
                    ArrayList UniqueSubTotalValues;

                    result += GetUniqueSubTotalValues(out UniqueSubTotalValues, m_subTotalType, oWOC);
                    //for each unique value in the List,
                    for (int x=0; x < UniqueSubTotalValues.Count;x++ )
                    {
                        ArrayList costPerSubTotalValue;
                        decimal finalSubTotal = 0;
                        // Each pass scans the whole collection and totals only the work orders
                        // whose grouping value matches the current one.
                        result += GetSubGridDataTableAndTotals(out costPerSubTotalValue, m_subTotalType, (String)UniqueSubTotalValues[x], oWOC);
                        result += CalculateSubTotal(costPerSubTotalValue, out finalSubTotal);
                        grandTotal += finalSubTotal;

                        string subTotalValue = (string)UniqueSubTotalValues[x];
                        // Blank groups appear under the label _, and that marker is kept in
                        // m_subTotalTypeValueSpecial, which is saved to page state.
                        if (subTotalValue == "_")     //blank so set it to this.
                        {
                            m_subTotalTypeValueSpecial = subTotalValue;
                        }

                        result += AddRowToDataTable(costPerSubTotalValue, ref dataTable, finalSubTotal, subTotalValue);
                    }
                }

                // The table is bound only if every step succeeded; the title becomes the localized
                // GrandTotal text followed by the total in the culture's currency format, so
                // groups of 120.50 and 79.50 give 200.00.
                Grid oGrid = (Grid)FindControl("gdSearch");
                if ((oGrid != null) && (result.IsSuccess))
                {
                    oGrid.AddData(dataTable, false);

                    string sResult = "GrandTotal";
                    result += LoadLocalString(ref sResult, sResult);
                    sResult += grandTotal.ToString("C", ServerApplication.Strings.Culture);
                    oGrid.Title = sResult;
                }
            }
            return result;
        }

        /// <summary>
        /// Format the grid when the SubTotal Type is None.  
        /// Each row is populated by values in a single Work Order, along with some cost columns.
        /// </summary>
        private Welririx.Core.Result FormatSubTotalTypeNone (IWorkOrderCollection oWOC, ref DataTable dataTable, out decimal grandTotal)
        {
            Result result = Welririx.Core.Result.Success;
            Welririx.Core.Result workOrderSelectionResult = Welririx.Core.Result.Success;
            // One cost list is reused for every work order; GetIndividualSubGridTotals clears and
            // refills it with eight entries each time.
            ArrayList singleWoIndividualCost = new ArrayList(NumCostColumns);
            grandTotal = 0;
            decimal tempSubTotal;

            foreach (IWorkOrder oWO in oWOC)
            {
                // After the first failure from CalculateSubTotal or AddRowToDataTable, the
                // remaining work orders are skipped.
                if (result.IsSuccess)
                {
                    workOrderSelectionResult = GetIndividualSubGridTotals(ref singleWoIndividualCost, oWO);
                    // A failed cost query skips that work order without failing the whole result.
                    if (workOrderSelectionResult.IsSuccess)
                    {
                        // grandTotal because the function above also compares to the CostValidDates
                        if ((!m_AllowOnlyValidChargeDate) || (!workOrderSelectionResult.IsNoDataFound))
                        {
                            // to get TempSubTotal, add up elements of the array
                            result += CalculateSubTotal(singleWoIndividualCost, out tempSubTotal);
                            grandTotal += tempSubTotal;

                            // The five leading values follow the None column order set in
                            // AddSubtotalTypeGridColumns; a work order whose costs sum to zero
                            // adds nothing to grandTotal and gets no row.
                            result += AddRowToDataTable(singleWoIndividualCost, ref dataTable, tempSubTotal, Converter.CastToString(oWO.WorkOrderNumber),
                                                                oWO.Activity.ActivityCode, oWO.AssetType.Description, oWO.Asset.GetFormattedAssetID(),
                                                                oWO.CompletedDateTime);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Is the Work Order being iterated over the SubGrid information.  
        /// </summary>
        private bool IsMatchingRecord (IWorkOrder oWO, string subTotalType, string subTotalValue)
        {
            // Reads the same field per type as GetUniqueSubTotalValues, so the two must stay in
            // step. The value _ also matches work orders whose field is blank or whitespace,
            // mirroring how blanks were labelled there; for unlisted types tempVal stays empty.
            bool retFlag = false;
            string tempVal = "";

            if (subTotalType == "Activity")
            {
                tempVal = oWO.Activity.ActivityCode;
            }
            else if (subTotalType == "Area")
            {
                tempVal = oWO.Asset.Area;
            }
            else if (subTotalType == "AssetType")
            {
                tempVal = oWO.AssetType.Description;
            }
            else if (subTotalType == "Responsibility")
            {
                tempVal = oWO.Responsibility.Code;
            }
            else if (subTotalType == "MaintenanceType")
            {
                tempVal = oWO.MaintenanceType.Code;
            }
            else if (subTotalType == "Problem")
            {
                 tempVal = oWO.Problem.Code;
            }
            else if (subTotalType == "Project")
            {
                tempVal = oWO.Project.Code;
            }
            if (tempVal == subTotalValue)
            {
                retFlag = true;
            }
            else if ((subTotalValue == "_") && (tempVal.Trim().Length == 0))     //blank value?
            {
                retFlag = true;
            }
            return retFlag;
        }

        /// <summary>
        /// Compile an ArrayList with the costs of Work Orders in oWOC that match subtotaltype:subtotalvalue
        /// </summary>
        private Result GetSubGridDataTableAndTotals(out ArrayList subTotals, string subTotalType, string subTotalValue,IWorkOrderCollection oWOC)
        {
            Result result = Welririx.Core.Result.Success;
            Welririx.Core.Result workOrderSelectionResult = Welririx.Core.Result.Success;
            ArrayList singleWoIndividualCost = new ArrayList();
            // subTotals starts as eight zeros so positions line up with cost column indexes even
            // when no work order matches.
            subTotals = new ArrayList();
            for (int z = 0; z < NumCostColumns; z++)
            {
                subTotals.Add(0);
            }

            if (result.IsSuccess)
            {
                foreach (IWorkOrder oWO in oWOC)
                {
                    if (this.IsMatchingRecord(oWO, subTotalType, subTotalValue))
                    {
                        workOrderSelectionResult = GetIndividualSubGridTotals(ref singleWoIndividualCost, oWO);
                        if (workOrderSelectionResult.IsSuccess)
                        {
                            // Without a charge range every matching order's costs are added; with
                            // one, an order whose cost query came back NoDataFound is left out and
                            // its result is merged into the return value.
                            if ((!m_AllowOnlyValidChargeDate) || (!workOrderSelectionResult.IsNoDataFound))
                            {
                                result += AddSubGridRowToTotal(singleWoIndividualCost, ref subTotals);
                            }                                                                  
                            else
                            {
                                // if the choose to filter with m_AllowOnlyValidChargeDate = true
                                result += workOrderSelectionResult;
                            }
                        }
                        else
                        {
                            // A failed cost query is merged into the result but doesn't stop the
                            // loop.
                            result += workOrderSelectionResult;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieve unique values that exist for a sub total type.
        /// </summary>
        private Welririx.Core.Result GetUniqueSubTotalValues (out ArrayList values, string subTotalType, IWorkOrderCollection oWOC)
        {
            Result result = Welririx.Core.Result.Success;
            bool addValue = true;

            // Values keep first-seen order, and blank or whitespace values collapse to the single
            // label _; codes A, empty, B, A and a space give A, _, B. For Daily, Monthly or None
            // the list stays empty.
            values = new ArrayList();
            string temp = "";

            //From a collection of Work Orders        
            foreach (IWorkOrder oWO in oWOC)    
            {
                addValue = true;
                if (subTotalType == "Activity")
                {
                    temp = oWO.Activity.ActivityCode;
                }
                else if (subTotalType == "Area")
                {
                    temp = oWO.Asset.Area;
                }
                else if (subTotalType == "AssetType")
                {
                    temp = oWO.AssetType.Description;
                }
                else if (subTotalType == "Responsibility")
                {
                    temp = oWO.Responsibility.Code;
                }
                else if (subTotalType == "MaintenanceType")
                {
                    temp = oWO.MaintenanceType.Code;
                }
                else if (subTotalType == "Problem")
                {
                    temp = oWO.Problem.Code;
                }
                else if (subTotalType == "Project")
                {
                    temp = oWO.Project.Code;
                }
                else
                {
                    addValue = false;
                }

                //add to the list if not already there.
                if (addValue)
                {
                    if (temp.Trim().Length == 0)  //if blank at this point,
                    {
                        temp = "_";
                    }
                    if (!values.Contains(temp))
                    {
                        values.Add(temp);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// When the user selects to subtotal a grid in either Daily or Monthly format.
        /// </summary>
        private Result FormatSubTotalTypeDate(string subTotalType, IWorkOrderCollection oWOC, ref DataTable gridData, out decimal grandTotal)
        {
            Result result = Result.Success;
            Result costSelectionResult = Result.Success;
            // Maps each truncated charge date to an eight-entry cost list; Hashtable enumeration
            // order isn't sorted, so displayed row order comes from the grid's sort column.
            Hashtable totalOnDate = new Hashtable();
            grandTotal = 0;

            string tempChargeDateString;
            DateTime tempChargeDateTime;

            //for every "Welririx.WorkManagement.WorkOrder" in the collection,
            foreach (IWorkOrder oWO in oWOC)
            {
                DataTable dataTable;
                // costSelectionResult accumulates across work orders, and the first failure ends
                // the loop with that result.
                costSelectionResult += GetCostDataForSingleWorkOrder(out dataTable, oWO);
                if (costSelectionResult.IsSuccess)
                {
                    // get each row in the datatable and find out which bucket to put into, based on the date. (index of an arraylist/ key in a hashtable)
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // Row columns are 0 cost, 1 charge date and 2 cost column index; rows with
                        // no charge date, an out-of-range date or a null cost are dropped.
                        if (dr[1] != System.DBNull.Value)     //if the charge date is NOT null
                        {
                            tempChargeDateString = Converter.CastToString(dr[1]);
                            if (IsValidChargeDate(DateTime.Parse(tempChargeDateString)))    // if the dates are valid.
                            {
                                if (dr[0] != System.DBNull.Value)   // if the totalcost is NOT null
                                {
                                    tempChargeDateTime = DateTime.Parse(tempChargeDateString);      //convert to datetime
                                    // Truncation makes every charge in the same day, or the same
                                    // month, share one key.
                                    result += GetHashKeyFromDate(ref tempChargeDateTime, subTotalType);

                                    decimal rowCost = decimal.Parse((dr[0]).ToString());
                                    // An existing bucket adds the cost at its column index, and a
                                    // new one starts as eight zeros with the cost at that index; a
                                    // cost of 40 then 10, both at index 3 on the same day, leaves
                                    // 50 at position 3.
                                    int arrayIndex = Converter.CastToInt(dr[2]);

                                    //if key already in there, then something is already in there
                                    if (totalOnDate.ContainsKey(tempChargeDateTime))
                                    {
                                        ArrayList arrToAdd = (ArrayList)totalOnDate[tempChargeDateTime];
                                        decimal d = decimal.Parse((arrToAdd[arrayIndex]).ToString());
                                        d += rowCost;
                                        arrToAdd[arrayIndex] = d;
                                    }
                                    else
                                    {
                                        //else add a new entry to the hashtable
                                        ArrayList arrToAdd = new ArrayList(NumCostColumns);
                                        for (int i = 0; i < NumCostColumns; i++)
                                        {
                                            if (i == arrayIndex)     //this is the "bucket", so add it there.
                                            {
                                                arrToAdd.Insert(i, rowCost);
                                            }
                                            else
                                            {
                                                arrToAdd.Insert(i, 0);
                                            }
                                        }
                                        totalOnDate.Add(tempChargeDateTime, arrToAdd);
                                    }
                                }
                            }//only add if valid charge date
                        }
                    }
                }
                else
                {
                    result = costSelectionResult;
                    break;
                }
            }

            //Add the data to the DataTable
            foreach (DictionaryEntry entry in totalOnDate)
            {
                // Each bucket's row total is the sum of its eight entries, and it also adds to
                // grandTotal.
                decimal subTotal = 0;
                ArrayList arrayListToSend = (ArrayList)entry.Value;
                for (int i = 0; i < NumCostColumns; i++)    //calculate the sum
                {
                    subTotal += decimal.Parse(arrayListToSend[i].ToString());
                }
                grandTotal += subTotal;

                if (subTotalType == "Daily")
                {
                    // The key is turned into a string and parsed back; Daily rows get that date as
                    // their only leading value.
                    DateTime dt = DateTime.Parse(entry.Key.ToString());
                    result += AddRowToDataTable(arrayListToSend, ref gridData, subTotal, dt);     //add the new row with subtotal and the date.
                }
                else if (subTotalType == "Monthly")
                {
                    // Monthly rows get two leading values, the month label and the first-of-month
                    // date, filling gcMonthly and the hidden gcMonthlyHidden.
                    DateTime dt = DateTime.Parse(entry.Key.ToString());
                    string dtString = dt.ToShortDateString();
                    result += GetMonthStringFromDate(ref dtString, dt);

                    if (result.IsSuccess)
                    {
                        result += AddRowToDataTable(arrayListToSend, ref gridData, subTotal, dtString, dt);     //add the new row with subtotal and the date.
                    }
                }
            }
            return result;
        }
        private Result GetHashKeyFromDate(ref DateTime dtConvert, string subTotalType)
        {
            Result result = Result.Success;
            // Daily drops the time of day and Monthly also drops the day, so a charge on the 17th
            // at 14:30 becomes the 17th or the 1st at midnight; other types leave the value
            // unchanged.
            if (subTotalType == "Daily")
            {
                dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, dtConvert.Day);
            }
            else if (subTotalType == "Monthly")
            {
                dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, 1);
            }
            return result;
        }
        private Result GetMonthStringFromDate(ref string sDate, DateTime dtConvert)
        {
            Result result = Result.Success;
            // The English month name is the localization key, and " / " plus the year are appended
            // to the localized text.
            switch (dtConvert.Month)
            {
                case 1: sDate = "January"; break;
                case 2: sDate = "February"; break;
                case 3: sDate = "March"; break;
                case 4: sDate = "April"; break;
                case 5: sDate = "May"; break;
                case 6: sDate = "June"; break;
                case 7: sDate = "July"; break;
                case 8: sDate = "August"; break;
                case 9: sDate = "September"; break;
                case 10: sDate = "October"; break;
                case 11: sDate = "November"; break;
                case 12: sDate = "December"; break;
                default: sDate = Converter.CastToString(dtConvert.Month); break;
            }
            result += LoadLocalString(ref sDate, sDate);
            sDate += " / " + Converter.CastToString(dtConvert.Year);
            return result;
        }
        /// <summary>
        /// takes an array list of integers, and adds up the columns.
        /// E.g., subGridTotals[4] is the SUM of all rows for column 4.
        /// </summary>
        private Result AddSubGridRowToTotal(ArrayList singleRow, ref ArrayList subGridTotals)
        {
            Result result = Result.Success;

            // Adds entry by entry only when both lists have the same length; otherwise the totals
            // stay unchanged and success is still returned. Entries may be boxed ints or decimals,
            // so each is parsed from its string form, and [0, 5] plus [2.5, 1] gives [2.5, 6].
            if (singleRow.Count == subGridTotals.Count)
            {
                for (int i = 0; i < subGridTotals.Count; i++)
                {
                    subGridTotals[i] = (decimal.Parse(subGridTotals[i].ToString()) + decimal.Parse(singleRow[i].ToString()));
                }
            }
            return result;
        }
        /// <summary>
        /// Adds up all the cost columns of a row.
        /// </summary>
        private Result CalculateSubTotal(ArrayList costTotals, out decimal subTotal)
        {
            Result result = Result.Success;
            // Sums every entry whatever the count, so 12.50, 7.50 and six zeros give 20.00, and an
            // empty list gives 0.
            subTotal = 0;

            for (int i = 0; i < costTotals.Count; i++)
            {
                subTotal += decimal.Parse(costTotals[i].ToString());
            }
            return result;
        }
        /// <summary>
        /// Adds a row to the DataTable: the leading columns, then the subtotal, then the costs.
        /// Rows with a zero subtotal are not added.
        /// </summary>
        private Result AddRowToDataTable(ArrayList costs, ref DataTable dataTable, decimal dSubTotal, params object[] otherColumns)
        {
            Result result = Result.Success;
            // The row holds the leading values, then the subtotal, then each cost, so its length
            // must equal the column count BuildParentGrid created; for None that's 5 + 1 + 8 = 14.
            int columnCount = otherColumns.Length + costs.Count + 1;
            int index = 0;

            if (columnCount > 0 && dSubTotal != 0)
            {
                object[] row = new object[columnCount];
                for (int i = 0; i < otherColumns.Length; i++)
                {
                    row[index] = otherColumns[i];
                    index++;
                }

                row[index] = dSubTotal;
                index++;

                for (int i = 0; i < costs.Count; i++)
                {
                    // Costs become decimals even when the list holds boxed integer zeros.
                    row[index] = decimal.Parse(costs[i].ToString());
                    index++;
                }
                dataTable.Rows.Add(row);
            }
            return result;
        }
        /// <summary>
        /// Selects the cost rows of a single Work Order from all cost tables.
        /// Columns: total cost (weighted by the selected distance), charge date, index of the cost column.
        /// </summary>
        private Result GetCostDataForSingleWorkOrder(out DataTable dataTable, IWorkOrder oWO)
        {
            Result result = Result.Success;
            int workOrderNumber = oWO.WorkOrderNumber;
            // The distance share is worked out once and scales every cost row of this work order.
            double percentSelected = GetPercentDistanceSelected(oWO);
            DataSet dataSet;
            DBParameterCollection parameters = new DBParameterCollection();

            // A table's position in this list becomes the cost column index returned in the third
            // column, so the order must match the cost columns added in AddCommonGridColumns.
            ArrayList costTables = new ArrayList();
            costTables.Add("COSTCONT");
            costTables.Add("COSTLABR");
            costTables.Add("COSTPART");
            costTables.Add("COSTTOOL");
            costTables.Add("COSTVEH");
            costTables.Add("COSTXTRA");
            costTables.Add("COSTPEQ");
            costTables.Add("COSTFEQ");

            string sql = "";
            for (int i = 0; i < costTables.Count; i++)
            {
                // The share and work order number are written with the invariant culture so the
                // SQL uses a period as the decimal point; a share of 0.25 gives TOTCOST * 0.25.
                // The index is selected as a quoted literal, and callers turn it back into a
                // number with Converter.CastToInt.
                sql += "SELECT (TOTCOST * " + percentSelected.ToString(System.Globalization.CultureInfo.InvariantCulture) + "), CHRGDTTM, '" + i + "'";
                sql += " FROM WORKMANAGEMENT." + costTables[i];
                sql += " WHERE HISTKEY = " + workOrderNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                // UNION ALL keeps duplicate rows, so two equal charges in one table both count.
                if (i != costTables.Count - 1)
                {
                    sql += " UNION ALL ";
                }
            }

            result += DataServices.ExecSQL(CurrentUser.UserInfo.UsersDefaultProvider, sql, parameters, out dataSet);
            // On failure or no data an empty DataTable with no columns comes back, so callers see
            // zero rows, while the ExecSQL result still reaches them.
            if (result.IsSuccess && !result.IsNoDataFound && dataSet.Tables[0] != null)
            {
                dataTable = dataSet.Tables[0];
            }
            else
            {
                dataTable = new DataTable();
            }
            return result;
        }
        /// <summary>
        /// Returns the part of a linear Work Order that lies within the searched distance range.
        /// </summary>
        private double GetPercentDistanceSelected(IWorkOrder oWO)
        {
            // The whole cost, 1, is used unless both search bounds are set.
            double percent = 1;

            if (m_srchDistanceToFt != -1 && m_srchDistanceFromFt != -1)
            {
                // A work order lying entirely outside the searched range counts for nothing.
                if (m_srchDistanceToFt < oWO.LinearFromFeet || m_srchDistanceFromFt > oWO.LinearToFeet)
                {
                    percent = 0;
                }
                else if (m_srchDistanceToFt > 0)
                {
                    double woLength = oWO.LinearToFeet - oWO.LinearFromFeet;
                    // Orders of near-zero length keep the full share instead of being divided by
                    // their length.
                    if (woLength > 0.00005)
                    {
                        double toFt, fromFt;
                        if (m_srchDistanceFromFt > oWO.LinearFromFeet)
                        {
                            fromFt = m_srchDistanceFromFt;
                        }
                        else
                        {
                            fromFt = oWO.LinearFromFeet;
                        }
                        if (m_srchDistanceToFt < oWO.LinearToFeet)
                        {
                            toFt = m_srchDistanceToFt;
                        }
                        else
                        {
                            toFt = oWO.LinearToFeet;
                        }
                        // The share is the overlap of the search range and the work order divided
                        // by the order's length: searching 100 to 300 over an order from 200 to
                        // 600 gives (300 - 200) / 400 = 0.25.
                        percent = (toFt - fromFt) / woLength;
                    }
                }
            }
            return percent;
        }
        /// <summary>
        /// Fills tableInput with the costs of a single Work Order, one entry per cost column.
        /// </summary>
        private Result GetIndividualSubGridTotals(ref ArrayList tableInput, IWorkOrder oWO)
        {
            Result result = Result.Success;
            DataTable dataTable;
            // tableInput is reset to eight zeros even when the query fails, so callers always get
            // eight entries; a null list stays null.
            result += GetCostDataForSingleWorkOrder(out dataTable, oWO);
            int costIndex = 0;
            decimal cost = 0;

            if (tableInput != null)
            {
                tableInput.Clear();
                DateTime chargeDate;
                string chargeDateString;
                for (int i = 0; i < NumCostColumns; i++)
                {
                    tableInput.Add(0);
                }

                if (result.IsSuccess && !result.IsNoDataFound && dataTable != null)
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // A charge date that converts to null falls back to
                        // NullDefault.DateTimeDefault before the range check.
                        chargeDateString = Converter.CastToString(dr[1]);
                        if (chargeDateString != null)
                        {
                            chargeDate = DateTime.Parse(chargeDateString);
                        }
                        else
                        {
                            chargeDate = NullDefault.DateTimeDefault;
                        }

                        if (IsValidChargeDate(chargeDate))
                        {
                            costIndex = Converter.CastToInt(dr[2]);
                            cost = 0;
                            // A null cost adds 0, and costs at the same index add up, so 30 and 20
                            // at index 1 give 50.
                            if (dr[0] != System.DBNull.Value)
                            {
                                cost = decimal.Parse(dr[0].ToString());
                            }
                            cost += decimal.Parse(tableInput[costIndex].ToString());
                            tableInput[costIndex] = cost;
                        }
                    }
                }
            }
            // The returned result carries the cost query's NoDataFound, which callers test when a
            // charge range is set.
            return result;
        }
        /// <summary>
        /// Checks the charge date against the charge date range entered by the user.
        /// </summary>
        private bool IsValidChargeDate(DateTime dtCharge)
        {
            // Both bounds are inclusive and each applies only when set, with
            // NullDefault.DateTimeDefault meaning unset; with only a from bound any later or equal
            // date passes, and with both the date must fall on or between them.
            bool isValid = true;

            if (m_dtChargeFrom != NullDefault.DateTimeDefault)
            {
                if (m_dtChargeFrom <= dtCharge)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }
            if (m_dtChargeTo != NullDefault.DateTimeDefault)
            {
                if (m_dtChargeTo >= dtCharge && isValid)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }
            }
            return isValid;
        }
        #endregion

        /// <summary>
        /// Opens the popup with the Work Orders behind the selected grid value.
        /// </summary>
        public Result ZoomRule(object zoomCol)
        {
            Result result = Result.Success;
            // zoomCol is the clicked cell value: a grouping value, a day, or for Monthly the
            // first-of-month date from the hidden column; dates are sent on as short date strings.
            string zoomValue = "";
            if (zoomCol != null)
            {
                zoomValue = zoomCol.ToString();
            }

            SqlBuilder sqBuilder;
            ArrayList oParentFields;

            if (zoomCol is DateTime)
            {
                DateTime zoomDate = (DateTime)zoomCol;
                zoomValue = zoomDate.ToShortDateString();
            }

            // The conditions are rebuilt from the current controls rather than taken from the
            // loaded collection, and without the charge-date subquery; the charge and distance
            // ranges are passed separately instead.
            result += GetSearchWheres(out sqBuilder, out oParentFields);
            result += AddDDBWhereClause(ref sqBuilder);
            sqBuilder.SelectAllColumns("WorkManagement", "WorkOrder");
            result += AddWorkOrderAddressLink(ref sqBuilder);
            result += GetAdditionalSearchPreferences();

            // The popup receives these eight values by position, so their order must stay as
            // listed; m_subTotalType comes from page state or from the last search.
            object[] args = new object[] { zoomValue, m_subTotalType, sqBuilder.SelectOperatives, sqBuilder.WhereOperatives,
                                           m_dtChargeFrom, m_dtChargeTo, m_srchDistanceFromFt, m_srchDistanceToFt };
            // No callback is registered, so nothing comes back to this applet when the popup
            // closes.
            result += CallChildApplet("Welririx.WorkManagement.WorkOrderCostViewerGridPopupApplet", null, args);
            return result;
        }
        #endregion

        #region Members
        /// <summary>
        /// Count of cost tables and cost columns; every per-work-order cost list has this many
        /// entries, indexed like the cost columns.
        /// </summary>
        private const int NumCostColumns = 8;

        /// <summary>
        /// True when the last GetAdditionalSearchPreferences call found a charge bound; then work
        /// orders whose cost query reported no data are left out of the totals.
        /// </summary>
        private bool m_AllowOnlyValidChargeDate;
        /// <summary>
        /// Charge range bounds read by IsValidChargeDate, where NullDefault.DateTimeDefault means
        /// unbounded; they aren't kept in page state.
        /// </summary>
        private DateTime m_dtChargeFrom = NullDefault.DateTimeDefault;
        private DateTime m_dtChargeTo = NullDefault.DateTimeDefault;
        /// <summary>
        /// Set to _ when a blank group appears, and saved to page state.
        /// </summary>
        private string m_subTotalTypeValueSpecial = "";
        /// <summary>
        /// Grouping read from ddbSubtotalOn; the code handles Activity, Area, AssetType,
        /// Responsibility, MaintenanceType, Problem, Project, Daily, Monthly and None.
        /// </summary>
        private string m_subTotalType = "";
        /// <summary>
        /// Distance range set by GetAdditionalSearchPreferences; -1 on either end turns distance
        /// scaling off.
        /// </summary>
        private double m_srchDistanceFromFt = -1;
        private double m_srchDistanceToFt = -1;
        #endregion
	}
}
