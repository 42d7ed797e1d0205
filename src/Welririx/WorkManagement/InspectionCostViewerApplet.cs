/*
 * Runs a web search screen that finds asset inspections, adds up their seven kinds of charged cost
 * and shows the totals in a grid. The totals are grouped by asset type, inspection type,
 * responsibility, day or month, or listed one row per inspection. OnSearch builds the inspection
 * query from the search controls, loads up to 10,001 records and passes them to SendToGrid.
 * SendToGrid refreshes the charge-date and distance filters, builds matching grid and DataTable
 * columns, runs one UNION ALL cost query per inspection to fill the rows, and sets a grand-total
 * title. The grouping, the blank-group placeholder, the charge-date flag and the distance range
 * are saved as applet state between requests, and ZoomRule and InspectionPopup open child applets
 * for a clicked row.
 */
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
    using Welririx.AssetManagement;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.Core.Data.Mapping;
    using Welririx.Core.Data.Paging;
    using static Welririx.Core.ServerApplication;
    using Welririx.Search;
    using Welririx.Security;
    using Welririx.UI.Web.Controls;
    using static Welririx.UI.Web.Controls.EditBox;
    using Welririx.UI.Web.Controls.SortControls;
    using Welririx.UI.Web.Events;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Web.UI.WebControls;


    /// <summary>
    /// Inspection Cost Viewer applet - Cost Viewer Applet for Inspection Costs
    /// </summary>
    public class InspectionCostViewerApplet : SearchApplet
    {
        /// <summary>
        /// Returns a new InspectionCostViewerApplet
        /// </summary>
        public InspectionCostViewerApplet()
        {
        }
        #region Data Members
        /// <summary>
        /// Charge From Date
        /// </summary>
        private DateTime m_dtChargeFrom = Welririx.Core.Business.NullDefault.DateTimeDefault;
        /// <summary>
        /// Charge To Date
        /// </summary>
        private DateTime m_dtChargeTo = Welririx.Core.Business.NullDefault.DateTimeDefault;
        /// <summary>
        /// Subtotaling
        /// </summary>
        private string m_subTotalType = "";
        /// <summary>
        /// Store any special values for groups
        /// </summary>
        private string m_subTotalTypeValueSpecial = "";
        /// <summary>
        /// Record if we allow only Inspections with valid Charge Dates
        /// </summary>
        private bool m_AllowOnlyValidChargeDate=false;
        /// <summary>
        /// Distance From chosen for Road Width 
        /// </summary>
        private double m_srchDistanceFromFt = (double)-1;
        /// <summary>
        /// Distance To Chosen for RW
        /// </summary>
        private double m_srchDistanceToFt = (double)-1;
        #endregion //Data Members
        #region Event Rules

        // Sets defaults for the applet

        #region SetDefaultValues
        /// <summary>
        /// Sets the default values.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            // Returns the base class result unchanged; the applet sets no defaults of its own.
            Result l_result = Result.Success;
            l_result = base.SetDefaultValues();
            return l_result;
        }
        #endregion

        #region RetrieveStateSettings
        /// <summary>
        /// Loads the required state settings for this applet context
        /// </summary>
        protected override Result RetrieveStateSettings()
        {
            Result l_result = base.RetrieveStateSettings();
            #region Retrieving values saved from the SaveStateSettings method into the corresponding protected members of this applet object
            // The five state keys read here must match the ones written in SaveStateSettings and
            // cleared in CleanUpStateSettings. The charge From and To dates are not among them,
            // because GetAdditionalSearchPreferences recomputes them from the srCharged control
            // before each use.
            this.m_subTotalType = (string)this.GetStateValue("mSUBTOTALTYPE");
            // Each value is unboxed with a direct cast, so the stored object must have exactly the
            // field's type, and unboxing a missing entry into bool or double throws.
            m_AllowOnlyValidChargeDate = (bool)this.GetStateValue("mb_CHARGEDATE");
            m_subTotalTypeValueSpecial = (string)this.GetStateValue("mSUBTOTALTYPEVALUE");
            m_srchDistanceToFt = (double)this.GetStateValue("mSRCHDISTTOFT");
            m_srchDistanceFromFt = (double)this.GetStateValue("mSRCHDISTFROMFT");
            #endregion

            return l_result;
        }
        #endregion

        #region SaveStateSettings
        /// <summary>
        /// Saves the required state settings for this applet object
        /// </summary>
        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);

            #region Saving value of this applet object's protected members into state variables via the SaveStateValue method

            // Saves the grouping, the blank-group placeholder, the charge-date flag and the
            // distance range in feet under keys that must stay identical to those in
            // RetrieveStateSettings and CleanUpStateSettings.
            this.SaveStateValue("mSUBTOTALTYPE", this.m_subTotalType);
            this.SaveStateValue("mb_CHARGEDATE", this.m_AllowOnlyValidChargeDate);
            this.SaveStateValue("mSUBTOTALTYPEVALUE", this.m_subTotalTypeValueSpecial);
            this.SaveStateValue("mSRCHDISTTOFT", this.m_srchDistanceToFt);
            this.SaveStateValue("mSRCHDISTFROMFT", this.m_srchDistanceFromFt);

            #endregion //Statevariables
        }
        #endregion

        #region CleanUpStateSettings
        /// <summary>
        /// Deletes state settings associated with this applet object
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            #region Removing state variables that were created for this applet object, via the ClearStateValue method
            // Clears the same five keys that SaveStateSettings writes, after the base class has
            // cleared its own.
            this.ClearStateValue("mSUBTOTALTYPE");
            this.ClearStateValue("mb_CHARGEDATE");
            this.ClearStateValue("mSUBTOTALTYPEVALUE");
            this.ClearStateValue("mSRCHDISTTOFT");
            this.ClearStateValue("mSRCHDISTFROMFT");
            #endregion
        }
        #endregion
        #region InitView
        /// <summary>
        /// Initialise the view
        /// </summary>
        public override Result InitView()
        {
            Result l_result = Result.Success;
            // The view page path is relative to PagePath; Rule_swpSearch and Rule_swpList load the
            // search and list tabs into it separately.
            l_result = base.SetViewPage(PagePath + @"/CostViewers/InspectionCostViewer.aspx");
            return l_result;
        }
        #endregion
        // InitialLoad - Stuff that should only occur on the first run of the applet.
        #region InitialLoad
        /// <summary> 
        /// Setups the initial state of the screen
        /// </summary> 
        protected override Result InitialLoad(string id)
        {
            return base.InitialLoad(id);
        }
        #endregion
        /// <summary>
        /// Fills the tab page named by keys[0] inside the current source container with the search
        /// user control; keys[0] must be a string or the cast throws.
        /// </summary>
        public Result Rule_swpSearch(params object[] keys)
        {
            Result l_result = Result.Success;
            l_result = this.FillTab(VContext.SourceID, (string)keys[0], this.PagePath + "/CostViewers/InspectionCostViewer_Search.ascx");
            return l_result;
        }
        /// <summary>
        /// Fills the tab page named by keys[0] inside the tpViewer container with the list control
        /// that hosts the gdSearch grid; SendToGrid calls this with "tpList" before it builds the
        /// grid.
        /// </summary>
        public Result Rule_swpList(params object[] keys)
        {
            Result l_result = Result.Success;
            l_result = this.FillTab("tpViewer", (string)keys[0], this.PagePath + "/CostViewers/InspectionCostViewer_List.ascx");
            return l_result;
        }
        #region Popup Boxes
        /// <summary>
        /// Open Area search
        /// </summary>
        public Result OnPopupAreaSelected()
        {
            Result l_result = Result.Success;

            // Reads the selected asset type key from the decorated asset dropdown. An empty value
            // or the NULLApplet entry means no asset type was chosen, and the user is asked to
            // pick one instead of getting a popup.
            String l_AssetControl = (string)this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl"));
            String ViewName = "";
            if (l_AssetControl != "" && l_AssetControl != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                IAssetType thisAssetType = this.NewComponent<IAssetType>();
                thisAssetType.AssetType = Convert.ToInt32(l_AssetControl);
                // l_result is replaced by the load result rather than combined with it, so the
                // returned result reflects only the load and the popup.
                l_result = thisAssetType.LoadByKey();
                if (l_result.IsSuccess && !l_result.IsNoDataFound)
                {
                    // The view name is the last dot-separated part of the asset type's moniker
                    // plus ".Area.Code", so a moniker "A.B.Hydrant" gives "Hydrant.Area.Code". If
                    // the load failed or found nothing, ViewName stays empty but the popup is
                    // still opened for the moniker.
                    ViewName = thisAssetType.ComponentMoniker.Substring(thisAssetType.ComponentMoniker.LastIndexOf(".") + 1) + ".Area.Code";
                }

                l_result += this.SystemPopupSearch(thisAssetType.ComponentMoniker, ViewName);
            }
            else
            {
                l_result += this.DisplayMessage("SelectAsset", "ebArea");
            }

            return l_result;
        }

        /// <summary>
        /// Open Sub Area search
        /// </summary>
        public Result OnPopupSubAreaSelected()
        {
            Result l_result = Result.Success;

            // Follows the same flow as OnPopupAreaSelected, except that the view name ends in
            // ".SubArea.Code" and a missing asset type marks the ebSubArea control.
            String l_AssetControl = (string)this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl"));
            String ViewName = "";
            if (l_AssetControl != "" && l_AssetControl != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                IAssetType thisAssetType = this.NewComponent<IAssetType>();
                thisAssetType.AssetType = Convert.ToInt32(l_AssetControl);
                l_result = thisAssetType.LoadByKey();
                if (l_result.IsSuccess && !l_result.IsNoDataFound)
                {
                    ViewName = thisAssetType.ComponentMoniker.Substring(thisAssetType.ComponentMoniker.LastIndexOf(".") + 1) + ".SubArea.Code";
                }

                l_result += this.SystemPopupSearch(thisAssetType.ComponentMoniker, ViewName);
            }
            else
            {
                l_result += this.DisplayMessage("SelectAsset", "ebSubArea");
            }
            return l_result;
        }
        /// <summary>
        /// Prints out MsgId to the screen
        /// </summary>
        /// <param name="p_strMsgID">message id</param>
        /// <param name="p_strControlID">control id, can be empty string for messagebox</param>
        private Result DisplayMessage(string p_strMsgID, string p_strControlID)
        {
            Result l_Result = Result.Success;
            string l_strInputValidationMessage = Welririx.Core.Business.NullDefault.StringDefault;
            // Looks up the text by message id; if the lookup fails nothing is shown and the
            // failing result goes back to the caller.
            l_Result += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref l_strInputValidationMessage, this, p_strMsgID);
            if (l_Result.IsSuccess)
            {
                // An id equal to NullDefault.StringDefault opens an OK message box. Any other id
                // is decorated with this applet's naming prefix and receives the text as its
                // validation message.
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    l_Result += this.OpenMessageBox(l_strInputValidationMessage, CmdShowMessageBox.MessageBoxType.OK);
                }
                else
                {
                    l_Result += this.Page.AddCommand(new CmdSetValidationMsg(this.GetDecoratedName(p_strControlID), l_strInputValidationMessage));
                }
            }
            return l_Result;
        }
        /// <summary>
        /// oepns the WelririxApplet for the Responsibility (not a zoom on an ebox)
        /// </summary>
        public Result ClickRule_Responsibility()
        {
            Result l_result = Result.Success;

            // Opens the standard popup search on the asset responsibility class with its Code
            // view; no close rule is registered.
            String ClassMoniker = "Welririx.AssetManagement.AssetResponsibility";
            String ViewName = "AssetResponsibility.Code";
            l_result += this.SystemPopupSearch(ClassMoniker, ViewName);

            return l_result;
        }
        /// <summary>
        /// Opens the welririx applet for GroupProject Popup search
        /// </summary>
        public Result ClickRule_GroupProject()
        {
            Result l_result = Result.Success;

            // Opens the group inspection popup as a child applet; when it closes,
            // CloseRule_GroupProject receives its grid state as the first parameter.
            l_result += this.CallChildApplet("Welririx.AssetManagement.GroupInspectionPopupApplet", new EventDelegate(CloseRule_GroupProject));

            return l_result;
        }

        /// <summary>
        /// Takes the Grid data returned and puts it in a control
        /// </summary>
        public Result CloseRule_GroupProject(params object[] parameters)
        {
            Result l_result = Result.Success;

            // An empty parameter list or a null first entry leaves the control unchanged.
            if (parameters.Length > 0 && parameters[0] != null)
            {
                GridState l_GridState = (GridState)parameters[0];

                if (l_GridState != null)
                {
                    // Takes the first cell of the first selected row as the group number, so the
                    // returned grid state must have at least one selected row.
                    string l_sGroupNum = Welririx.Core.Converter.CastToString(l_GridState.SelectedRows[0].Cells[0].Value); 
                    l_result += this.SetControlValueContaining("ebInspectionGroupProject", l_sGroupNum);
                }
            }
            return l_result;
        }
        /// <summary>
        /// Opens a zoom applet
        /// </summary>
        public Result ClickRule_EmployeeID()
        {
            Result l_result = Result.Success;

            // Opens the popup search on employees using the EmployeeID view, with no close rule
            // registered.
            String ClassMoniker = "Welririx.Resources.Employee";
            String ViewName = "Employee.EmployeeID";
            l_result += this.SystemPopupSearch(ClassMoniker, ViewName);

            return l_result;
        }
        #endregion //popup boxes here
        #region Grid Rules
        /// <summary>
        /// Builds the columns of the top grid, also creates a DataTable
        /// to hold the final set of data for the grid
        /// </summary>
        /// <returns>Result</returns>
        public Result BuildParentGrid(out DataTable dataTable, string subTotalType)
        {
            Result l_result = Result.Success;
            
            // The table is created even when gdSearch is not found, so callers always get a table,
            // which may have no columns.
            dataTable = new DataTable();
            
            // Grid columns and DataTable columns are added in the same order: grouping columns
            // first, then gcSubTotal, then the seven costs. AddRowToDataTable fills rows by
            // position in that order, so the two column lists must stay in step.
            Grid g = (Grid)this.FindControl("gdSearch");
            if (g != null)
            {
                //Clear all the existing grid columns
                g.Columns.Clear();

                // Based on sub total type, we build the correct grid into which we dump data
                l_result += this.AddSubtotalTypeGridColumns(g, subTotalType, ref dataTable);
                
                //Add the common part of the grid structure (subtotal, and all costs)
                l_result += this.AddCommonGridColumns(g, ref dataTable);
            }
            return l_result;
        }

        /// <summary>
        /// Adds the leading columns for the chosen grouping to both the grid and the DataTable.
        /// Only "AssetType" sets no SortColumn. An unrecognised grouping adds nothing, which leaves
        /// only the common columns.
        /// </summary>
        private Result AddSubtotalTypeGridColumns(Grid g, string subTotalType, ref DataTable dataTable)
        {
            Result l_result = Result.Success;
            String ColTitle;

            // This instance is used only to look up localized column titles.
            WorkOrderCostViewerApplet WOCV = new WorkOrderCostViewerApplet();
            g.SortAscending = true;

            if (subTotalType == "AssetType")
            {
                // The grid needs an asset type column on the left
                l_result += this.AddSingleColumnToGrid(g, "gcAssetType", "AssetType", false, true);
                // Group columns are zoom columns, so clicking a group value calls ZoomRule with
                // that cell's value.
                dataTable.Columns.Add("gcAssetType", System.Type.GetType("System.String"));
            }
            else if (subTotalType == "InspectionType")
            {
                // The grid needs an inspection type column on the left
                l_result += this.AddSingleColumnToGrid(g, "gcInspectionType", "InspectionType", false, true);
                g.SortColumn = "gcInspectionType";
                dataTable.Columns.Add("gcInspectionType", System.Type.GetType("System.String"));
            }
            else if (subTotalType == "Responsibility")
            {
                // The grid needs a responsibility column on the left
                l_result += this.AddSingleColumnToGrid(g, "gcResponsibility", "Responsibility", false, true);
                g.SortColumn = "gcResponsibility";
                dataTable.Columns.Add("gcResponsibility", System.Type.GetType("System.String"));
            }
            else if (subTotalType == "Daily")
            {
                //The grid needs a date column on the left with correct formatting
                ColTitle = "Daily";
                ColTitle = WOCV.LoadLocalString(ColTitle);
                // The Daily column holds DateTime values shown as dates; ZoomRule gets the cell's
                // own DateTime and turns it into a short date string.
                GridColumn col1 = new GridColumn("gcDaily", ColTitle);
                col1.Width = 150;
                col1.DataType = DataType.dDateTime;
                col1.Format = TextFormats.Date;
                col1.ZoomRule = "ZoomRule";
                col1.ZoomColumn = "gcDaily";
                g.Columns.Add(col1);
                g.SortColumn = "gcDaily";
                dataTable.Columns.Add("gcDaily", System.Type.GetType("System.DateTime"));
            }
            else if (subTotalType == "Monthly")
            {
                //The grid needs a date column on the left for correct sorting

                ColTitle = "Monthly";
                ColTitle = WOCV.LoadLocalString(ColTitle);

                //The grid needs a date column on the left
                GridColumn col1 = new GridColumn("gcMonthly", ColTitle);
                // The visible Monthly column holds a "Month / Year" string, so zooming passes the
                // hidden column instead, which holds the first day of that month as a DateTime.
                col1.Width = 150;
                col1.ZoomRule = "ZoomRule";
                col1.ZoomColumn = "gcMonthlyHidden";
                g.Columns.Add(col1);

                //This is the hidden column - still need it for correct sorting
                col1 = new GridColumn("gcMonthlyHidden", "MonthlyHide");
                col1.DataType = DataType.dDateTime;
                col1.HideAlways = true;
                col1.Format = TextFormats.Date;
                g.Columns.Add(col1);

                g.SortColumn = "gcMonthly";
                // The DataTable order here, a string label followed by the hidden DateTime,
                // matches the gridSortString and j pair that FormatSubTotalTypeDate passes in.
                dataTable.Columns.Add("gcMonthly", System.Type.GetType("System.String"));
                dataTable.Columns.Add("gcMonthlyHidden", System.Type.GetType("System.DateTime"));
            }
            else if (subTotalType == "None")
            {
                #region None Subtotal Type Case

                //This case is a straight list of all the inspections with all the costing details
                //We add a bunch of columns to the grid

                GridColumn col1 = new GridColumn("gcSortCol", "SortCol");
                // gcSortCol holds the padded "assettype-inspectionnumber" key built in
                // FormatSubTotalTypeNone; it is never shown but is the zoom value of the
                // inspection number column.
                col1.HideAlways = true;
                col1.DataType = DataType.lString;
                g.Columns.Add(col1);
                dataTable.Columns.Add("gcSortCol", System.Type.GetType("System.String"));

                ColTitle = "InspectionNum";
                ColTitle = WOCV.LoadLocalString(ColTitle);
                col1 = new GridColumn("gcInspectionNum", ColTitle);
                col1.Width = 150;
                col1.DataType = DataType.lString;
                // Clicking an inspection number calls InspectionPopup with that row's gcSortCol
                // value.
                col1.ZoomRule = "InspectionPopup";
                col1.ZoomColumn = "gcSortCol";
                g.Columns.Add(col1);
                dataTable.Columns.Add("gcInspectionNum", System.Type.GetType("System.String"));

                l_result += this.AddSingleColumnToGrid(g, "gcInspectionType", "InspectionType", false, false);
                dataTable.Columns.Add("gcInspectionType", System.Type.GetType("System.String"));

                l_result += this.AddSingleColumnToGrid(g, "gcAssetType", "AssetType", false, false);
                dataTable.Columns.Add("gcAssetType", System.Type.GetType("System.String"));

                col1 = new GridColumn("gcAssetTypeNum", "AssetTypeNum");
                // The asset type key is kept hidden and typed Int32 in the DataTable, filled from
                // the inspection's asset type number.
                col1.HideAlways = true;
                g.Columns.Add(col1);
                dataTable.Columns.Add("gcAssetTypeNum", System.Type.GetType("System.Int32"));

                ColTitle = "Completed";
                ColTitle = WOCV.LoadLocalString(ColTitle);
                col1 = new GridColumn("gcCompleted", ColTitle);
                col1.Width = 150;
                col1.DataType = DataType.dDateTime;
                col1.Format = TextFormats.Date;
                g.Columns.Add(col1);
                dataTable.Columns.Add("gcCompleted", System.Type.GetType("System.DateTime"));

                // The six columns of the None case are filled in this order by the six extra
                // values FormatSubTotalTypeNone passes to AddRowToDataTable.
                g.SortColumn = "gcInspectionNum";

                #endregion
            }
            return l_result;
        }
        /// <summary>
        /// Adds the subtotal and the seven cost columns shared by every grouping. The cost columns
        /// follow the slot order 0 to 6 produced by GetCostDataForSingleInspection: contractor,
        /// labor, tool, vehicle, extra item, plant equipment, fleet equipment.
        /// </summary>
        private Result AddCommonGridColumns(Grid g, ref DataTable dataTable)
        {
            Result l_result = Result.Success;

            String ColTitle;

            WorkOrderCostViewerApplet WOCV = new WorkOrderCostViewerApplet();
            // Build the grid

            // Subtotal is part of both Simple Grid and Full Grid
            ColTitle = "Subtotal";
            ColTitle = WOCV.LoadLocalString(ColTitle);

            GridColumn col = new GridColumn("gcSubTotal", ColTitle);
            col.Width = 160;
            col.Format = TextFormats.MoneyFormat;
            col.DataType = DataType.lNumeric;
            col.DecimalPlaces = 2;
            g.Columns.Add(col);
            // The DataTable columns are typed as strings, while the grid shows them as money with
            // two decimals.
            dataTable.Columns.Add("gcSubTotal", System.Type.GetType("System.String"));

            l_result += this.AddSingleColumnToGrid(g, "gcContractorCost", "ContractorCost", true, false);
            dataTable.Columns.Add("gcContractorCost", System.Type.GetType("System.String"));

            l_result += this.AddSingleColumnToGrid(g, "gcLaborCost", "LaborCost", true, false);
            dataTable.Columns.Add("gcLaborCost", System.Type.GetType("System.String"));

            l_result += this.AddSingleColumnToGrid(g, "gcToolCost", "ToolCost", true, false);
            dataTable.Columns.Add("gcToolCost", System.Type.GetType("System.String"));

            l_result += this.AddSingleColumnToGrid(g, "gcVehicleCost", "VehicleCost", true, false);
            dataTable.Columns.Add("gcVehicleCost", System.Type.GetType("System.String"));

            l_result += this.AddSingleColumnToGrid(g, "gcExtraItemCost", "ExtraItemCost", true, false);
            dataTable.Columns.Add("gcExtraItemCost", System.Type.GetType("System.String"));

            l_result += this.AddSingleColumnToGrid(g, "gcPlantEquipmentCost", "PlantEquipmentCost", true, false);
            dataTable.Columns.Add("gcPlantEquipmentCost", System.Type.GetType("System.String"));
            
            l_result += this.AddSingleColumnToGrid(g, "gcFleetEquipmentCost", "FleetEquipmentCost", true, false);
            dataTable.Columns.Add("gcFleetEquipmentCost", System.Type.GetType("System.String"));

            return l_result;
        }

        /// <summary>
        /// Adds one grid column only; the caller adds the matching DataTable column. The title is a
        /// localization key. Cost columns are 95 wide and money-formatted with two decimals, other
        /// columns are 150 wide, and zoom columns pass their own value to ZoomRule.
        /// </summary>
        private Result AddSingleColumnToGrid(Grid g, string colId, string colTitle, bool isCost, bool IsZoomCol)
        {
            Result l_result = Result.Success;

            WorkOrderCostViewerApplet WOCV = new WorkOrderCostViewerApplet();
            colTitle = WOCV.LoadLocalString(colTitle);

            GridColumn col = new GridColumn(colId, colTitle);
            if (isCost)
            {
                col.Width = 95;
                col.Format = TextFormats.MoneyFormat;
                col.DataType = DataType.lNumeric;
                col.DecimalPlaces = 2;
            }
            else
            {
                col.Width = 150;
            }
            if (IsZoomCol)
            {
                col.ZoomRule = "ZoomRule";
                col.ZoomColumn = colId;
            }
            g.Columns.Add(col);
            return l_result;
        }

        #endregion //grid rules
        #region Search
        public Result OnSearch()
        {
            Result l_result = Result.Success;

            SqlBuilder builder;
            ArrayList dynamicOperatives;

            bool switchPage = false;

            // GetSearchWheres turns the search controls into where operatives. The helpers below
            // then add the address select column, the YES/NO dropdown conditions and, only if no
            // condition exists yet, the charge-date subquery.
            l_result += GetSearchWheres(out builder, out dynamicOperatives);

            const string schemaName = "AssetManagement";
            const string tableName = "AssetInspection";
            builder.SelectAllColumns(schemaName, tableName);
            l_result += AddInspectionAddressLink(ref builder);
            l_result += AddDDBWhereClause(ref builder);
            l_result += AddChargeDateClause(ref builder);

            // if there are no where clauses we might page all the data in memory, so instead explicitly fetch behind the scenes and throw an error
            IAssetInspectionCollection oAIC = (IAssetInspectionCollection)this.NewComponent("Welririx.AssetManagement.AssetInspectionCollection", this.CurrentUser);
            // An empty where list means nothing was entered, and the search is refused instead of
            // loading every inspection. A charge date range alone counts, because
            // AddChargeDateClause adds its condition exactly when the list is still empty.
            if (builder.WhereOperatives.Count > 0)
            {
                if (oAIC != null)
                {
                    // paging options (with a slightly larger max on the grid, to count later)
                    const int maxRecords = 10000;
                    // Asking for one record more than the limit lets the count show an overflow:
                    // 10,001 loaded records means more than 10,000 matched.
                    oAIC.MaxRecords = maxRecords + 1;
                    oAIC.AutoPage = false;

                    // load
                    l_result += oAIC.Load(builder.SelectOperatives, builder.WhereOperatives, null, true, true, MappingScope.Shallow);

                    // prevent running out of memory on the web server by loading enough data to make grid unresponsive (1000 s of records)
                    if (oAIC.Count > maxRecords)
                    {
                        string message = "";
                        // The limit and the loaded count are passed as format arguments to the
                        // localized message. l_result is then replaced by the message box result,
                        // so if the box opens successfully the loaded records still go on to the
                        // grid.
                        l_result += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref message, null, "SearchApplet_TooManyRecords", maxRecords.ToString(), oAIC.Count.ToString());
                        if (l_result.IsSuccess)
                        {
                            l_result = OpenMessageBox(message);
                        }
                    }

                    if (l_result.IsSuccess)
                    {
                        // SendToGrid clears switchPage when it has nothing to show.
                        l_result += SendToGrid(oAIC, out switchPage);
                    }
                }

                if (l_result.IsSuccess)
                {
                    // switch to other tab if found results and on first search click
                    if (switchPage)
                    {
                        // Switches the tpViewer container to its list tab only when SendToGrid
                        // reported data.
                        l_result += Page.AddCommand(new CmdSetCurrentTab("tpViewer", "tpList"));
                    }
                }
            }
            else
            {
                l_result += OpenMessageBox("No search parameters were entered.");
            }

            return l_result;
        }
        #endregion Search

        #region Search Helpers

        /// <summary>
        /// Adds a column for Address.AddedBy to the Select portion of the statement if the user
        /// searched based on a relationship with the address table.
        /// </summary>
        /// <param name="builder">the SQL builder containing the select and where clauses to be changed</param>
        /// <returns>the error code (if any) caused by the operation</returns>
        protected Result AddInspectionAddressLink(ref SqlBuilder builder)
        {
            Result l_result = Result.Success;

            // check if search is based on a field in the address table
            IList<IDOperative> opList = builder.WhereOperatives.GetArrayList();
            bool isAddress = false;
            foreach (IDOperative op in opList)
            {
                // Does it have an associated Physical property?
                if (op is IDOperativeByCommonID)
                {
                    // The common ID is upper-cased before the prefix test, so "address." matches
                    // in any letter case, and the scan stops at the first match.
                    if (((IDOperativeByCommonID) op).QualifiedCommonID.ToUpper().StartsWith("ADDRESS."))
                    {
                        isAddress = true;
                        break;
                    }
                }
            }

            // if the search is relationship-based, then AddedBy must be added to select statement so that spatial operations can proceed
            if (isAddress)
            {
                builder.AddSelectColumn("AssetManagement", "AssetInspection.Asset.Address.AddedBy");
            }

            return l_result;
        }

        /// <summary>
        /// Check if we are to return records between two dates.
        /// </summary>
        /// <param name="builder">a SqlBuilder object</param>
        /// <returns>a Result object</returns>
        protected Result AddChargeDateClause(ref SqlBuilder builder)
        {
            Result l_result = Result.Success;

            // srCharged holds two text boxes, From then To; an empty box leaves that bound unset.
            SearchRange oSR = (SearchRange)GetControlValueContaining("srCharged");

            // The subquery is added only when no other where operative exists yet, so it is the
            // only condition of a date-only search.
            if (oSR != null && builder.WhereOperatives.Count == 0)
            {
                DateTime l_dtFrom = Welririx.Core.Business.NullDefault.DateTimeDefault;
                if (((TextBox)oSR.Items[0]).Text.Length > 0)
                {
                    // DateTime.Parse uses the current culture and throws on text that is not a
                    // date.
                    l_dtFrom = System.DateTime.Parse(Converter.CastToString(((TextBox)oSR.Items[0]).Text));
                }

                DateTime l_dtTo = Welririx.Core.Business.NullDefault.DateTimeDefault;
                if (((TextBox)oSR.Items[1]).Text.Length > 0)
                {
                    l_dtTo = System.DateTime.Parse(Converter.CastToString(((TextBox)oSR.Items[1]).Text));
                }

                if (l_dtFrom != Welririx.Core.Business.NullDefault.DateTimeDefault || l_dtTo != Welririx.Core.Business.NullDefault.DateTimeDefault)
                {
                    const string SCHEMA_NAME = "AssetManagement";

                    // Builds a free-form subquery that selects the common keys of inspections with
                    // at least one cost row, in any of the seven cost tables, whose charge dates
                    // fall in range. Each table's EXISTS matches on inspkey and comptype.
                    string WhereClause = @"SELECT insp.commonkey ";
                    WhereClause += @" FROM " + SCHEMA_NAME + ".AssetInspection insp";
                    IList<string> tableName = new List<string>();
                    tableName.Add("INSPCOSTCONT");
                    tableName.Add("INSPCOSTXTRA");
                    tableName.Add("INSPCOSTFEQ");
                    tableName.Add("INSPCOSTLABR");
                    tableName.Add("INSPCOSTPEQ");
                    tableName.Add("INSPCOSTTOOL");
                    tableName.Add("INSPCOSTVEH");

                    WhereClause += @" WHERE ";
                    for (int i = 0; i < tableName.Count; i++)
                    {
                        WhereClause += @" EXISTS ( SELECT 1 FROM " + SCHEMA_NAME + "." + tableName[i] + " WHERE inspkey = insp.inspkey";
                        WhereClause += @" AND comptype = insp.comptype AND ( ";

                        // The From bound tests CHRGDTTM and the To bound tests CHRGDTTMTO.
                        // Placeholders are numbered by which dates are present: From only gives
                        // {0}=From, To only gives {0}=To, both give {0}=From and {1}=To, matching
                        // the IDOpFreeForm argument lists below.
                        if (l_dtFrom != Welririx.Core.Business.NullDefault.DateTimeDefault)
                        {
                            WhereClause += @"CHRGDTTM >= {0} ";
                        }
                        if (l_dtTo != Welririx.Core.Business.NullDefault.DateTimeDefault)
                        {
                            if (l_dtFrom != Welririx.Core.Business.NullDefault.DateTimeDefault)
                                WhereClause += @" AND CHRGDTTMTO <= {1} ";
                            else
                                WhereClause += @"CHRGDTTMTO <= {0} ";
                        }

                        WhereClause += @") )";

                        // OR is appended after every table except INSPCOSTVEH, so that table must
                        // stay last in this list.
                        if (!tableName[i].Equals("INSPCOSTVEH"))
                            WhereClause += @" OR ";
                    }
                    WhereClause += @" AND insp.commonkey != 1";

                    IDOpFreeForm oForm;
                    if (l_dtFrom == Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        oForm = new IDOpFreeForm(WhereClause, l_dtTo);
                    }
                    else if (l_dtTo == Welririx.Core.Business.NullDefault.DateTimeDefault)
                    {
                        oForm = new IDOpFreeForm(WhereClause, l_dtFrom);
                    }
                    else
                    {
                        oForm = new IDOpFreeForm(WhereClause, l_dtFrom, l_dtTo);
                    }
                    // The subquery becomes an IN condition on AssetInspection.CommonInspectionKey.
                    builder.WhereOperatives.Add(new IDOperativeByCommonID(SCHEMA_NAME, "AssetInspection.CommonInspectionKey", ComparisonOperator.IN, oForm));
                }
            }
            return l_result;
        }

        /// <summary>
        /// Prepare the Search WHere Clause base on DDB settings.
        /// </summary>
        /// <param name="builder">a SqlBuilder object</param>
        /// <returns>a Result object</returns>
        private Result AddDDBWhereClause(ref SqlBuilder builder)
        {
            Result l_result = Result.Success;
            // Each of the four YES/NO dropdowns adds one null test: YES requires the field to be
            // set and NO requires it to be empty. Any other value, or no value, adds nothing.
            string ddbValue = (this.GetControlValue(this.GetDecoratedName("ddbAssigned")) as string);
            if (ddbValue != null)
            {
                if (ddbValue.Equals("YES"))
                {
                    // AssignedTo uses the IsNotNull and IsNull operators with a blank value, while
                    // the date fields below use NotNull and Null with a null value.
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.AssignedTo", ComparisonOperator.IsNotNull, " "));
                }
                else if (ddbValue.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.AssignedTo", ComparisonOperator.IsNull, " "));
                }
            }

            ddbValue = Welririx.Core.Business.NullDefault.StringDefault; 
            ddbValue = this.GetControlValue(this.GetDecoratedName("ddbScheduled")) as string;
            if (ddbValue != null)
            {
                if (ddbValue.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.ScheduledDateTime", ComparisonOperator.NotNull, null));
                }
                else if (ddbValue.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.ScheduledDateTime", ComparisonOperator.Null, null));
                }
            }

            ddbValue = Welririx.Core.Business.NullDefault.StringDefault;
            ddbValue = this.GetControlValue(this.GetDecoratedName("ddbStarted")) as string;
            if (ddbValue != null)
            {
                if (ddbValue.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.StartDateTime", ComparisonOperator.NotNull, null));
                }
                else if (ddbValue.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.StartDateTime", ComparisonOperator.Null, null));
                }
            }

            ddbValue = Welririx.Core.Business.NullDefault.StringDefault;
            ddbValue = this.GetControlValue(this.GetDecoratedName("ddbCompleted")) as string;
            if (ddbValue != null)
            {
                if (ddbValue.Equals("YES"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.CompletedDateTime", ComparisonOperator.NotNull, null));
                }
                else if (ddbValue.Equals("NO"))
                {
                    builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID("AssetManagement", "AssetInspection.CompletedDateTime", ComparisonOperator.Null, null));
                }
            }
            return l_result;
        }

        /// <summary>
        /// Implements the generation of the additional Search WHere Clause.
        /// </summary>
        private Result GetAdditionalSearchPreferences()
        {
            // Refreshes the fields the cost totals depend on: the charge From and To dates,
            // m_AllowOnlyValidChargeDate and the distance range in feet. SendToGrid and ZoomRule
            // call it first, so IsValidChargeDate and GetPercentDistanceSelected see the current
            // control values.
            Result l_result = Result.Success;

            #region charge dates for filter
            // charge dates - either valid, or none at all
            this.m_AllowOnlyValidChargeDate = false;
            // The flag starts false on each call and turns true when either date is entered.
            // Inspections whose cost rows all fall outside the range are then dropped instead of
            // shown with zero cost.
            SearchRange oSR = (SearchRange)GetControlValueContaining("srCharged");
            if (oSR != null)
            {
                DateTime l_dtFrom;
                l_dtFrom = Welririx.Core.Business.NullDefault.DateTimeDefault;
                if (((TextBox)oSR.Items[0]).Text.Length > 0)
                {
                    l_dtFrom = System.DateTime.Parse(Converter.CastToString(((TextBox)oSR.Items[0]).Text));
                }
                // A date counts as entered only if it is later than DateTime.MinValue; otherwise
                // the bound is reset to NullDefault.DateTimeDefault, which IsValidChargeDate
                // treats as open.
                if (l_dtFrom > System.DateTime.MinValue)
                {
                    this.m_dtChargeFrom = l_dtFrom;
                    this.m_AllowOnlyValidChargeDate = true;
                }
                else
                    this.m_dtChargeFrom = Welririx.Core.Business.NullDefault.DateTimeDefault;
                
                DateTime l_dtTo;
                l_dtTo = Welririx.Core.Business.NullDefault.DateTimeDefault;
                if (((TextBox)oSR.Items[1]).Text.Length > 0)
                {
                    l_dtTo = System.DateTime.Parse(Converter.CastToString(((TextBox)oSR.Items[1]).Text));
                }
                if (l_dtTo > System.DateTime.MinValue)
                {
                    this.m_dtChargeTo = l_dtTo;
                    this.m_AllowOnlyValidChargeDate = true;
                }
                else
                    this.m_dtChargeTo = Welririx.Core.Business.NullDefault.DateTimeDefault;
            }
            #endregion charge dates for filter

            #region distance block for road only filter
            // The asset type code is compared as text with "100"; only in that case are the From
            // and To distances read and converted.
            String l_AssetControl = (string)this.GetControlValueContaining("SearchEdit_AssetControl1typecodeEB");
            double dTotalFrom, dTotalTo;
            dTotalFrom = (double)-1;
            dTotalTo = (double)-1;
            double dFrom, dFromUom, dTo, dToUom;
            // road asset type
            if (l_AssetControl == 100.ToString())
            {
                // Each distance is multiplied by the numeric value of its unit dropdown, so a From
                // of 2 with a unit value of "3" gives 6. The edit box values must be boxed doubles
                // and the unit values numeric text.
                dFrom = (double)((double)this.GetControlValueContaining("SearchEdit_ebRWFrom"));
                dFromUom = Double.Parse((string)this.GetControlValueContaining("ddbFromUom"));
                dTotalFrom = dFrom * dFromUom;

                dTo = (double)((double)this.GetControlValueContaining("SearchEdit_ebRWTo"));
                dToUom = Double.Parse((string)this.GetControlValueContaining("ddbToUom"));
                dTotalTo = dTo * dToUom;
            }
            // The stored range is reset to -1, meaning no distance filter, before the new range is
            // checked.
            this.m_srchDistanceFromFt = (double)-1;
            this.m_srchDistanceToFt = (double)-1;

            // since this.m_dTotal[From/To]Ft default to -1, anything above zero is valid for a check               
            if (dTotalTo > (double)0)
            {
                // A range whose From is at or above its To, such as 500 to 200, puts a validation
                // message on the From box and adds NoDataFound, which makes SendToGrid show
                // nothing. A To of zero or less leaves the range unset.
                if (dTotalFrom >= dTotalTo)
                {
                    l_result += this.DisplayMessage("InvalidDistanceRange", "SearchEdit_ebRWFrom");
                    l_result += Result.NoDataFound;
                }
                else
                {
                    // good to go - via protected members
                    this.m_srchDistanceFromFt = dTotalFrom;
                    this.m_srchDistanceToFt = dTotalTo;
                }
            }
            #endregion distance block for road only filter
            
            return l_result;
        }

        /// <summary>
        /// Sends the retrieved IAssetInspectionCollection to the grid - prepares the grid first
        /// </summary>
        protected Result SendToGrid(IAssetInspectionCollection oAIC, out bool switchPage)
        {
            Result l_result = Result.Success;
            // switchPage starts true and is cleared only when no grid data is produced.
            switchPage = true;

            #region Check for Filters
            // Check for a set of filters that always exist and are extra search options from new screen
            l_result += GetAdditionalSearchPreferences();
            #endregion Check for Filters

            #region Prepare the Subtotal type
            // A null grouping replaces the accumulated result with NoDataFound, so the grid
            // columns are built but no rows are filled.
            this.m_subTotalType = (string)this.GetControlValueContaining("ddbSubtotalOn");
            if (this.m_subTotalType == null)
                l_result = Result.NoDataFound;
            #endregion Prepare the Subtotal type            

            // Necessary in order to show grid data
            l_result += this.Rule_swpList(new object[] { "tpList" });

            #region Prepare the Grid - Top and Sub
            // Prepare the top grid
            DataTable dtGridData;
            // Rule_swpList runs just before this, and BuildParentGrid then finds gdSearch with
            // FindControl; if the grid is not found, no columns are built.
            l_result += this.BuildParentGrid(out dtGridData, this.m_subTotalType);
            decimal grandTotal = (decimal)0;
            #endregion Prepare the Grid - Top and Sub

            // Rows are filled only when every step so far succeeded with data; a NoDataFound from
            // the filters or the grouping leads to the else branch.
            if (l_result.IsSuccess && !l_result.IsNoDataFound)
            {
                if (this.m_subTotalType == "None")
                {
                    #region No Subtotaling done case

                    //Special Case - no subtotaling
                    //just an ordinary grid, with cost as the additional column
                    l_result += this.FormatSubTotalTypeNone(oAIC, ref dtGridData, out grandTotal);
                    #endregion
                }
                else if ((this.m_subTotalType == "Daily") || (this.m_subTotalType == "Monthly"))
                {
                    // Cases of Daily and Monthly subtotals
                    l_result += this.FormatSubTotalTypeDate(this.m_subTotalType, oAIC, ref dtGridData, out grandTotal);
                }
                else
                {
                    // The 3 Standard Cases ... Asset Type, Responsibility, and Inspection Type
                    ArrayList subTotalTypeValues;
                    // For asset type, responsibility and inspection type, each distinct group
                    // value is totalled separately by scanning the whole collection again.
                    l_result += this.GetUniqueSubTotalValues(out subTotalTypeValues, this.m_subTotalType, oAIC);

                    for (int iCounter = 0; iCounter < subTotalTypeValues.Count; iCounter++)
                    {
                        ArrayList subTotals;
                        Result l_groupResult = this.GetSubGridDataTableAndTotals(out subTotals, this.m_subTotalType, (string)subTotalTypeValues[iCounter], oAIC);
                        // Only a failing group result is added to the overall result. A successful
                        // one, even if flagged as no data, adds plain Success, so a group with no
                        // usable costs is skipped without marking the whole search as empty.
                        l_result += l_groupResult.IsSuccess ? Result.Success : l_groupResult;
                        if (l_result.IsSuccess && l_groupResult.IsSuccess && !l_groupResult.IsNoDataFound)
                        {
                            decimal subTotalCalc = (decimal)0;
                            l_result += this.CalculateSubTotal(subTotals, out subTotalCalc);
                            grandTotal += subTotalCalc;

                            String SubTotalVal = (string)subTotalTypeValues[iCounter];
                            // A label that is a single space is shown as "_". Other blank labels,
                            // such as an empty string, are kept in m_subTotalTypeValueSpecial and
                            // shown as "__". ZoomRule maps both back. Only one special value is
                            // held, so a later blank label replaces an earlier one.
                            if (SubTotalVal == " ")
                            {
                                SubTotalVal = "_";
                            }
                            if (SubTotalVal.Trim() == "")
                            {
                                this.m_subTotalTypeValueSpecial = SubTotalVal;
                                SubTotalVal = "__";
                            }
                            l_result += this.AddRowToDataTable(subTotals, ref dtGridData, subTotalCalc, SubTotalVal);
                        }
                    }
                }

                // Add the searched data to the grid ... then calc and set the title for the grid
                Grid grid = (Grid)this.FindControl("gdSearch");
                if (grid != null && l_result.IsSuccess)
                {
                    grid.AddData(dtGridData, false);

                    String Title = "GrandTotal";
                    WorkOrderCostViewerApplet WOCV = new WorkOrderCostViewerApplet();
                    Title = WOCV.LoadLocalString(Title);
                    // The title is the localized GrandTotal text followed by the total formatted
                    // as currency in Strings.Culture.
                    Title += grandTotal.ToString("C", Strings.Culture);
                    grid.Title = Title;
                }
            }
            else
            {
                // will display no data found
                switchPage = false;
            }

            return l_result;
        }

        /// <summary>
        /// Correctly formats the data (and sends back Grand Total) for a no grouping option
        /// </summary>
        private Result FormatSubTotalTypeNone(IAssetInspectionCollection oAIC, ref DataTable dataTable, out decimal grandTotal)
        {
            // Builds one row per inspection. Each inspection's seven costs come from
            // GetIndividualSubGridTotals, which clears and refills singleSubGridData every time,
            // so each row is added before the list is overwritten.
            Result l_result = Result.Success;
            Result l_internalResult = Result.Success;

            ArrayList singleSubGridData = new ArrayList(7);
            grandTotal = (decimal)0;

            foreach (IAssetInspection oAI in oAIC)
            {
                // Once a step fails, no further inspections are processed.
                if (l_result.IsSuccess)
                {
                    l_internalResult = this.GetIndividualSubGridTotals(ref singleSubGridData, oAI.InspectionNumber, ((IAssetType)oAI.AssetType).AssetType);
                    if (l_internalResult.IsSuccess)
                    {
                        // Without a charge-date filter, an inspection is kept even when none of
                        // its cost rows matched; its subtotal is then zero and AddRowToDataTable
                        // drops it. With the filter on, an inspection with no in-range cost row is
                        // skipped.
                        if (!this.m_AllowOnlyValidChargeDate || !l_internalResult.IsNoDataFound)
                        {
                            decimal calcSubTotal;
                            l_result += this.CalculateSubTotal(singleSubGridData, out calcSubTotal);
                            grandTotal += calcSubTotal;

                            // The sort key pads the asset type to 3 characters and the inspection
                            // number to 10, so text order follows numeric order; asset type 7 and
                            // inspection 123 give "  7-       123". InspectionPopup splits this
                            // key back apart on the hyphen.
                            String sortCol = ((IAssetType)oAI.Asset.AssetType).AssetType.ToString().PadLeft(3, ' ') + "-";
                            sortCol += oAI.InspectionNumber.ToString().PadLeft(10, ' ');
                            
                            // The six extra values follow the None column order from
                            // AddSubtotalTypeGridColumns: sort key, inspection number as text,
                            // inspection type, asset type description, asset type key and
                            // completed date.
                            l_result += this.AddRowToDataTable(singleSubGridData, ref dataTable, calcSubTotal,
                                                            sortCol,
                                                            Converter.CastToString(oAI.InspectionNumber),
                                                            oAI.InspectionType,
                                                            ((IAssetType)oAI.Asset.AssetType).Description,
                                                            ((IAssetType)oAI.AssetType).AssetType,
                                                            oAI.CompletedDateTime);
                        }
                    }
                }
            }

            return l_result;
        }

        /// <summary>
        /// Decides whether an inspection belongs to a group. It compares the same text
        /// GetUniqueSubTotalValues used to build the group list: asset type description,
        /// responsibility, or inspection type as text. Any other grouping matches nothing.
        /// </summary>
        private bool IsMatchingRecord(IAssetInspection oAI, string subTotalType, string subTotalValue)
        {
            bool bParm = false;
            if (subTotalType == "AssetType")
            {
                if (((IAssetType)oAI.AssetType).Description == subTotalValue)
                {
                    bParm = true;
                }
            }
            else if (subTotalType == "Responsibility")
            {
                if (oAI.Responsibility == subTotalValue)
                {
                    bParm = true;
                }
            }
            else if (subTotalType == "InspectionType")
            {
                if (oAI.InspectionType.ToString() == subTotalValue)
                {
                    bParm = true;
                }
            }
            else
            {
                bParm = false;
            }

            return bParm;
        }
        /// <summary>
        /// Gets the Subtotals and the Grid data if required
        /// </summary>
        private Result GetSubGridDataTableAndTotals(out ArrayList subTotals, string subTotalType, string subTotalValue, IAssetInspectionCollection oAIC)
        {
            // Sums the seven costs of every inspection in the given group into subTotals, which
            // starts as seven zeros. The result carries NoDataFound when no inspection
            // contributed, and SendToGrid uses that to skip the group.
            Result l_result = Result.Success;
            Result l_internalResult = Result.Success;

            // Have to get the set of data for each individual InspectionNumber
            bool AnyRecordsFound = false;
            ArrayList singleSubGridData = new ArrayList();
            subTotals = new ArrayList();   // should have 7 total values in it
            for (int nFills = 0; nFills < 7; nFills++)
            {
                subTotals.Add((int)0);
            }

            if (l_result.IsSuccess)
            {
                foreach (IAssetInspection oAI in oAIC)
                {
                    if (this.IsMatchingRecord(oAI, subTotalType, subTotalValue))
                    {
                        l_internalResult = this.GetIndividualSubGridTotals(ref singleSubGridData, oAI.InspectionNumber, ((IAssetType)oAI.AssetType).AssetType);
                        if (l_internalResult.IsSuccess)
                        {
                            // Follows the rule in FormatSubTotalTypeNone: without the charge-date
                            // filter, an inspection with no in-range cost rows still counts and
                            // adds zeros.
                            if (!this.m_AllowOnlyValidChargeDate || !l_internalResult.IsNoDataFound)
                            {
                                l_result += this.AddSubGridRowToTotal(singleSubGridData, ref subTotals);
                                AnyRecordsFound = true;
                                continue;
                            }
                        }

                        // if failure, then did not load record, or no data found due to date range
                        if (!l_internalResult.IsSuccess)
                        {
                            // Load failures are collected, but the scan continues with the next
                            // inspection.
                            l_result += l_internalResult;
                        }
                    }
                }
            }
            if (!AnyRecordsFound)
            {
                l_result += Result.NoDataFound;
            }
            return l_result;
        }

        /// <summary>
        /// Lists each distinct group label once, in the order first seen in the collection.
        /// Comparison is exact and case-sensitive, so "Main" and "main" form separate groups. An
        /// unknown grouping gives an empty list.
        /// </summary>
        private Result GetUniqueSubTotalValues(out ArrayList values, string subTotalType, IAssetInspectionCollection oAIC)
        {
            Result l_result = Result.Success;

            bool bParm = true;     // already used searchtype to verify, so set it to true so do not have to check for else 

            values = new ArrayList();
            string strUniqueVal = "";
            foreach (IAssetInspection oAI in oAIC)
            {
                bParm = true;
                if (subTotalType == "AssetType")
                {
                    strUniqueVal = ((IAssetType)oAI.AssetType).Description;
                }
                else if (subTotalType == "Responsibility")
                {
                    strUniqueVal = oAI.Responsibility;
                }
                else if (subTotalType == "InspectionType")
                {
                    strUniqueVal = oAI.InspectionType.ToString();
                }
                else
                {
                    bParm = false;
                }
                if (bParm)
                {
                    if (! values.Contains(strUniqueVal))
                    {
                        values.Add(strUniqueVal);
                    }
                }
            }
            return l_result;
        }
        /// <summary>
        /// Groups cost rows, not inspections, by charge date. Each row goes under its day, or under
        /// the first day of its month, so one inspection's costs can spread over several grid rows.
        /// The hashtable maps that date to seven cost slots.
        /// </summary>
        private Result FormatSubTotalTypeDate(string subTotalType, IAssetInspectionCollection oAIC, ref DataTable gridData, out decimal grandTotal)
        {
            Result l_result = Result.Success;
            Result l_internalResult = Result.Success;

            Hashtable dateTableFinal = new Hashtable();
            grandTotal = (decimal)0;

            DateTime dateTime;
            string dateRecord;
            DataTable dataTable;
            //Get data in order to calc the values
            foreach (IAssetInspection oAI in oAIC)
            {
                // l_internalResult builds up across inspections; the first failure replaces
                // l_result and ends the loop.
                l_internalResult += this.GetCostDataForSingleInspection(out dataTable, oAI.InspectionNumber, ((IAssetType)oAI.AssetType).AssetType);
                if (l_internalResult.IsSuccess)
                {
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // Rows with no charge date, rows outside the charge range and rows with a
                        // null cost are all skipped.
                        if (row[1] != System.DBNull.Value)
                        {
                            dateRecord = Converter.CastToString(row[1]);
                            // need to ensure that the charge date falls into range
                            if (this.IsValidChargeDate(System.DateTime.Parse(dateRecord)))
                            {
                                if (row[0] != System.DBNull.Value)
                                {
                                    dateTime = System.DateTime.Parse(dateRecord);
                                    l_result += this.GetHashKeyFromDate(ref dateTime, subTotalType);
                                    // Column 0 holds the cost already scaled by the distance
                                    // share, and column 2 holds the slot index, 0 to 6.
                                    decimal calcDate = decimal.Parse(row[0].ToString());
                                    int calcCost = Converter.CastToInt(row[2]);
                                    ArrayList temp;
                                    // For example, under Monthly two labor rows of 40 and 60
                                    // charged in the same month both key to that month's first
                                    // day, so slot 1 ends at 100.
                                    if (dateTableFinal.ContainsKey(dateTime))
                                    {
                                        temp = (ArrayList)dateTableFinal[dateTime];
                                        decimal costAmt = decimal.Parse(temp[calcCost].ToString());
                                        costAmt += calcDate;
                                        temp[calcCost] = costAmt;
                                    }
                                    else
                                    {
                                        // A new entry starts with the row's cost in its slot and
                                        // integer zeros elsewhere. Later sums go through ToString
                                        // and decimal.Parse, which handles the mix of int and
                                        // decimal values.
                                        temp = new ArrayList(7);
                                        for (int i = 0; i < 7; i++)
                                        {
                                            if (i == calcCost)
                                            {
                                                temp.Insert(i, calcDate);
                                            }
                                            else
                                            {
                                                temp.Insert(i, 0);
                                            }
                                        }
                                        dateTableFinal.Add(dateTime, temp);
                                    }
                                }           // IF valid cost
                            }               // IF valid Charge Date
                        }
                    }                       // foreach row in the CostInfoTable
                }                           // IF query done correctly
                else
                {
                    // something is wrong, but for now toss it
                    l_result = l_internalResult;
                    break;
                }
            }
            // Hashtable enumeration order is not defined, so rows enter the table unordered and
            // the grid's SortColumn puts them in order.
            foreach (DictionaryEntry pairs in dateTableFinal)
            {
                decimal subTotal = (decimal)0;
                ArrayList costArray = (ArrayList)pairs.Value;
                
                //Add the costs into a sub total
                for (int i = 0; i < costArray.Count; i++)
                {
                    subTotal += decimal.Parse(costArray[i].ToString());
                }
                grandTotal += subTotal;
                
                // Add to the screen
                if (subTotalType == "Daily")
                {
                    // The key is turned into text and parsed back, which relies on the current
                    // culture reading its own date format.
                    DateTime j = System.DateTime.Parse(pairs.Key.ToString());
                    
                    // For Daily, the Grid has only an extra column for Date
                    l_result += this.AddRowToDataTable(costArray, ref gridData, subTotal, j);
                }
                else if (subTotalType == "Monthly")
                {
                    DateTime j = System.DateTime.Parse(pairs.Key.ToString());
                    // simply set a placeholder, so it has more space in the grid
                    string gridSortString = j.ToShortDateString();
                    // it stores the date doing hashing, but add in a column that is month/year as string
                    l_result += this.GetMonthStringFromDate(ref gridSortString, j);

                    if (l_result.IsSuccess)
                        l_result += this.AddRowToDataTable(costArray, ref gridData, subTotal, gridSortString, j);
                }
            }
            return l_result;
        }
        /// <summary>
        /// Turns a date into its group key: midnight of the same day for Daily, or the first of its
        /// month for Monthly. Any other grouping leaves the date unchanged.
        /// </summary>
        private Result GetHashKeyFromDate(ref DateTime dtConvert, string subTotalType)
        {
            Result l_result = Result.Success;

            if (subTotalType == "Daily")
            {
                dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, dtConvert.Day);
            }
            else if (subTotalType == "Monthly")
            {
                dtConvert = new DateTime(dtConvert.Year, dtConvert.Month, 1);
            }
            return l_result;
        }
        /// <summary>
        /// Turns a month number into an English month name used as a localization key, then appends
        /// " / " and the year. Month 3 gives the localized March text followed by " / " and the
        /// year.
        /// </summary>
        private Result GetMonthStringFromDate(ref string sDate, DateTime dtConvert)
        {
            Result l_result = Result.Success;

            switch (dtConvert.Month)
            {
                case 1:
                    sDate = "January";
                    break;
                case 2:
                    sDate = "February";
                    break;
                case 3:
                    sDate = "March";
                    break;
                case 4:
                    sDate = "April";
                    break;
                case 5:
                    sDate = "May";
                    break;
                case 6:
                    sDate = "June";
                    break;
                case 7:
                    sDate = "July";
                    break;
                case 8:
                    sDate = "August";
                    break;
                case 9:
                    sDate = "September";
                    break;
                case 10:
                    sDate = "October";
                    break;
                case 11:
                    sDate = "November";
                    break;
                case 12:
                    sDate = "December";
                    break;
                default:
                    sDate = Converter.CastToString(dtConvert.Month);
                    break;
            }
            // The English name is the lookup key and is replaced by the localized text.
            l_result += this.LoadLocalString(ref sDate, sDate);
            sDate = sDate + " / " + Converter.CastToString(dtConvert.Year);
            return l_result;
        }

        /// <summary>
        /// Adds a single row of costs into the running totals
        /// </summary>
        private Result AddSubGridRowToTotal(ArrayList singleRow, ref ArrayList subGridTotals)
        {
            // Adds a row to the running totals slot by slot. Lists of different lengths leave the
            // totals unchanged, so both must hold seven entries.
            Result l_result = Result.Success;

            if (singleRow.Count == subGridTotals.Count)
            {
                for (int i = 0; i < subGridTotals.Count; i++)
                {
                    subGridTotals[i] = decimal.Parse(subGridTotals[i].ToString()) + decimal.Parse(singleRow[i].ToString());
                }
            }
            return l_result;
        }

        /// <summary>
        /// Sums every entry of the list, whatever its numeric type, by parsing its text as a
        /// decimal; costs of 10, 0, 5, 0, 0, 0, 0 give 15.
        /// </summary>
        private Result CalculateSubTotal(ArrayList costTotals, out decimal subTotal)
        {
            Result l_result = Result.Success;

            subTotal = (decimal)0;
            for (int i = 0; i < costTotals.Count; i++)
            {
                subTotal += decimal.Parse(costTotals[i].ToString());
            }
            return l_result;
        }

        /// <summary>
        /// Takes data (query result) and converts into a grid row, also prepares a sub total
        /// </summary>
        private Result AddRowToDataTable(ArrayList costs, ref DataTable dataTable, decimal dSubTotal, params object[] otherColumns)
        {
            Result l_result = Result.Success;

            // Row width is the number of extra leading values, plus one subtotal, plus the costs.
            // With one group label and seven costs it is 9, matching one label column, gcSubTotal
            // and seven cost columns.
            int arraySize = otherColumns.Length + costs.Count + 1;
            int i = 0;
            // Rows whose subtotal is exactly zero are never added, so groups, days or inspections
            // with no cost do not appear in the grid.
            if ((arraySize > 0) && (dSubTotal != decimal.Zero))
            {
                // Subtotal + Costs should always be there, but sometimes splitting by something else (extra items)
                object[] formatRowRet = new object[arraySize];

                for (int j = 0; j < otherColumns.Length; j++)
                {
                    formatRowRet[i] = otherColumns[j];
                    i++;
                }

                // First is Sub Total
                formatRowRet[i] = dSubTotal;
                i++;

                // Then all the costs
                for (int iCount = 0; iCount < costs.Count; iCount++)
                {
                    formatRowRet[i] = decimal.Parse(costs[iCount].ToString());
                    i++;
                }

                // Values are placed by position, so the array order must match the DataTable
                // column order built in BuildParentGrid.
                dataTable.Rows.Add(formatRowRet);
            }
            return l_result;
        }
        /// <summary>
        /// Runs one UNION ALL query over the seven cost tables for one inspection and asset type
        /// key. Each row holds the cost times the distance share, the charge date, and the table's
        /// slot index as a text literal. The slot order here sets the meaning of slots 0 to 6
        /// everywhere else.
        /// </summary>
        private Result GetCostDataForSingleInspection(out DataTable dataTable, int iInspectionNum, int iAssetTypeKey)
        {
            Result l_result = Result.Success;

            DataSet Ds;

            DBParameterCollection p_Param = new Welririx.Core.Data.DBParameterCollection();

            // Get percentage of distance worked since road only
            double pct;
            l_result += this.GetPercentDistanceSelected(iAssetTypeKey, iInspectionNum, out pct);
            
            ArrayList tableName = new ArrayList();
            tableName.Add("INSPCOSTCONT");
            tableName.Add("INSPCOSTLABR");
            tableName.Add("INSPCOSTTOOL");
            tableName.Add("INSPCOSTVEH");
            tableName.Add("INSPCOSTXTRA");
            tableName.Add("INSPCOSTPEQ");
            tableName.Add("INSPCOSTFEQ");

            String l_query = "";
            for (int i = 0; i < tableName.Count; i++)
            {
                // Get TotalCost, ChargeDate, and a numerical value
                l_query += "SELECT (TOTCOST * " + pct.ToString(System.Globalization.CultureInfo.InvariantCulture) + "), CHRGDTTM, '" + i + "'";
                l_query += " FROM ASSETMANAGEMENT." + tableName[i];
                l_query += " WHERE INSPKEY = " + iInspectionNum;
                l_query += " AND COMPTYPE = " + iAssetTypeKey;

                // If it isn't the last element, then append a UNION ALL to the string
                if (i != tableName.Count - 1)
                {
                    l_query += " UNION ALL ";
                }
            }
            l_result += DataServices.ExecSQL(this.CurrentUser.UserInfo.UsersDefaultProvider, l_query, p_Param, out Ds);
            // On failure or no data an empty DataTable is returned, so callers can still loop over
            // its rows.
            if (l_result.IsSuccess && !l_result.IsNoDataFound && Ds.Tables[0] != null)
            {
                dataTable = Ds.Tables[0];
            }
            else
            {
                dataTable = new DataTable();
            }
            return l_result;
        }
        /// <summary>
        /// Returns the share of an inspection's linear extent that lies inside the searched
        /// distance range, used to scale its costs. The share stays 1 when no distance range is set
        /// or the extent cannot be read.
        /// </summary>
        private Result GetPercentDistanceSelected(int assetType, int inspKey, out double dPercent)
        {
            Result l_result = Result.Success;
            
            // Get percentage of distance worked since road only
            double ToFeet, FromFeet;
            
            // don't change dPercent unless it is a valid case we need to calculate
            ToFeet = (double)-1;
            FromFeet = (double)-1;
            dPercent = (double)1;
            if (this.m_srchDistanceToFt != (double)-1 && this.m_srchDistanceFromFt != (double)-1)
            {
                // Loads the inspection's own record through a moniker chosen by asset type, to
                // read its LinearFromFeet and LinearToFeet.
                string Moniker = BaseClassUtil.GetAssetInspectionTableMoniker(assetType, "S");
                if (Moniker != null)
                {
                    IComponent oCom = this.NewComponent(Moniker);
                    if (oCom != null)
                    {
                        oCom.SetProperty("InspectionNumber", inspKey);
                        l_result += oCom.Load();
                        if (l_result.IsSuccess)
                        {
                            FromFeet = (double)oCom.GetProperty("LinearFromFeet");
                            ToFeet = (double)oCom.GetProperty("LinearToFeet");
                        }
                    }
                }
                if (FromFeet > (double)-1 && ToFeet > (double)0)
                {
                    // Ranges that do not overlap give a share of 0, which turns every cost of that
                    // inspection into zero.
                    if (this.m_srchDistanceToFt < FromFeet || this.m_srchDistanceFromFt > ToFeet)
                    {
                        // no overlap at all, so return out no results for this distance
                        dPercent = (double)0;
                    }
                    else if (this.m_srchDistanceToFt > (double)0)
                    {
                        double diff = ToFeet - FromFeet;
                        if (diff > (double)0.00005)     // catch double issues with millionths decimal
                        {
                            double pctFrom;
                            // The overlap is clipped to both ranges: searching 100 to 300 feet on
                            // an inspection covering 0 to 400 gives (300 - 100) / 400 = 0.5. An
                            // extent of 0.00005 feet or less keeps the share at 1.
                            if (this.m_srchDistanceFromFt > FromFeet)
                                pctFrom = this.m_srchDistanceFromFt;
                            else
                                pctFrom = FromFeet;

                            double pctTo;
                            if (this.m_srchDistanceToFt < ToFeet)
                                pctTo = this.m_srchDistanceToFt;
                            else
                                pctTo = ToFeet;

                            dPercent = pctTo - pctFrom;
                            dPercent /= diff;
                        }
                    }
                }
            }
            return l_result;
        }
        /// <summary>
        /// Returns totals of all 7 types of costs related to the Inspection
        /// </summary>
        private Result GetIndividualSubGridTotals(ref ArrayList tableInput, int iInspectionNum, int iAssetTypeKey)
        {
            // Fills tableInput with seven cost totals for one inspection, counting only rows whose
            // charge date passes IsValidChargeDate. NoDataFound is added when no row passed,
            // including when the query returned no rows.
            Result l_result = Result.Success;

            DataTable dataTable;

            l_result += this.GetCostDataForSingleInspection(out dataTable, iInspectionNum, iAssetTypeKey);
            int index = 0;
            decimal tableItem = (decimal)0;
            DateTime dtTest;
            string l_sTest;

            // bool indicates if any records are retrieved that match range of costs
            bool AnyRecords = false;

            if (tableInput != null)
            {
                // The caller's list is cleared and refilled, so the same list can be passed for
                // every inspection.
                tableInput.Clear();

                // Create the basic row
                for (int i = 0; i < 7; i++)
                {
                    tableInput.Add(0);
                }
                if (l_result.IsSuccess && !l_result.IsNoDataFound && dataTable != null)
                {
                    // Clean the rows for better sorting, as some values are going to be null
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // A missing charge date is tested as NullDefault.DateTimeDefault, so
                        // whether it passes depends on which bounds are set.
                        l_sTest = Converter.CastToString(row[1]);
                        if (l_sTest != null)
                        {
                            dtTest = System.DateTime.Parse(l_sTest);
                        }
                        else
                        {
                            dtTest = NullDefault.DateTimeDefault;
                        }
                        if (this.IsValidChargeDate(dtTest) == true)
                        {
                            AnyRecords = true;
                            index = Converter.CastToInt(row[2]);

                            tableItem = (decimal)0;
                            // A null cost counts as zero but still marks the inspection as having
                            // a matching record.
                            if (row[0] != System.DBNull.Value)
                            {
                                tableItem = decimal.Parse(row[0].ToString());
                            }
                            tableItem += decimal.Parse(tableInput[index].ToString());
                            tableInput[index] = tableItem;
                        }
                    }
                }
            }
            if (!AnyRecords)
            {
                l_result += Result.NoDataFound;
            }

            return l_result;
        }

        /// <summary>
        /// Both bounds are inclusive and an unset bound is open, so with no bounds every date
        /// passes. A To date entered without a time means midnight, so charges later that same day
        /// fall outside the range.
        /// </summary>
        private bool IsValidChargeDate(DateTime dtCharge)
        {
            bool blnParm = true;
            if (this.m_dtChargeFrom != Welririx.Core.Business.NullDefault.DateTimeDefault)
            {
                if (this.m_dtChargeFrom <= dtCharge)
                {
                    blnParm = true;
                }
                else
                    blnParm = false;
            }
            if (this.m_dtChargeTo != Welririx.Core.Business.NullDefault.DateTimeDefault)
            {
                if (this.m_dtChargeTo >= dtCharge && blnParm != false)
                {
                    blnParm = true;
                }
                else
                    blnParm = false;
            }
            return blnParm;
        }

        /// <summary>
        /// Opens the grid popup for one clicked group. The clicked value is turned into text, with
        /// dates as short date strings, and the "_" and "__" placeholders set in SendToGrid are
        /// mapped back to the real blank label.
        /// </summary>
        public Result ZoomRule(object zoomCol)
        {
            Result l_result = Result.Success;
            string subTotalValue = "";
            if (zoomCol != null)
            {
                subTotalValue = zoomCol.ToString();
            }

            if (zoomCol is DateTime)
            {
                DateTime dt = (DateTime)zoomCol;
                subTotalValue = dt.ToShortDateString();
            }

            if (subTotalValue == "_")
            {
                subTotalValue = " ";
            }
            if (subTotalValue == "__")
            {
                subTotalValue = this.m_subTotalTypeValueSpecial;
            }
            
            // General stuff done to ensure popup runs correctly
            SqlBuilder builder;
            ArrayList dynamicOperatives;
            // The search conditions are rebuilt from the controls rather than reused, and the
            // charge-date subquery is not added. Instead, the charge dates and distance range
            // refreshed by GetAdditionalSearchPreferences are passed to the popup.
            l_result += GetSearchWheres(out builder, out dynamicOperatives);
            l_result += AddDDBWhereClause(ref builder);
            l_result += this.GetAdditionalSearchPreferences();
            builder.SelectAllColumns("AssetManagement", "AssetInspection");
            l_result += AddInspectionAddressLink(ref builder);

            // Open a popup
            l_result += this.CallChildApplet("Welririx.WorkManagement.InspectionCostViewerGridPopupApplet", null,
                            subTotalValue, this.m_subTotalType,
                            builder.SelectOperatives, builder.WhereOperatives,
                            this.m_dtChargeFrom, this.m_dtChargeTo,
                            this.m_srchDistanceFromFt, this.m_srchDistanceToFt
                            );
            return l_result;
        }
        /// <summary>
        /// Opens the inspection applet for a row of the ungrouped list. The value is the gcSortCol
        /// key "asset type-inspection number", and any value that does not split into exactly two
        /// parts is ignored.
        /// </summary>
        public Result InspectionPopup(object sortCol)
        {
            Result l_result = Result.Success;
            
            String key = "";
            if (sortCol != null)
            {
                key = Converter.CastToString(sortCol);
            }

            string[] inspKeyValues = key.Split('-');  // should be 2 since not caring about the inspection #

            if (inspKeyValues.Length == 2)
            {
                int l_assetType = Converter.CastToInt(inspKeyValues[0]);
                int l_inspKey = Converter.CastToInt(inspKeyValues[1]);
                
                // if the given value is 1 or under, then it is an invalid number, so throw it away
                if (l_inspKey > 1)
                {
                    // The applet moniker is chosen from the asset type key, and the inspection
                    // number and true are passed to it as arguments.
                    string moniker = BaseClassUtil.GetAssetInspectionAppletMoniker(l_assetType, "S");
                    if (moniker != null)
                    {
                        l_result += this.CallChildApplet(moniker, null, l_inspKey, true);
                    }
                }
            }

            return l_result;
        }
        #endregion //Search Helpers
        #endregion //Event Rules

    }

}
