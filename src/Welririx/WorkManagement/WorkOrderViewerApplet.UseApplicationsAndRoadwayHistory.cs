/*
 * Handles the work order viewer's popup callbacks and tab swaps: it adds an estimated task from a
 * chosen task definition, links and unlinks use applications, builds the roadway history grid,
 * opens related viewers and lookups, and starts task completion. Most actions fetch the work order
 * from CompList by bo_WorkOrder, change it or a new component inside a named transaction, and then
 * call ReloadWorkOrder(false) to redraw. Popups are opened with CallChildApplet and an
 * EventDelegate that names the method to run when they close, for example AddUseApplications with
 * PopupClosed, and OnUpdateApprovalLog with OnReloadApprovals. Roadway history runs from
 * Swap_RoadwayHistory, which picks a unit of measure, through RoadwayHistoryGrid and
 * GetConvertedRoadwayDistance, into a DataTable that is bound to the grid.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml;

using Welririx.Core.Business;
using Welririx.Core.Business.Prefs;
using Welririx.Core.Data;
using Welririx.Core.Configuration;
using Welririx.Core.Prefs;
using Welririx.Core.Task;
using Welririx.Core.Exceptions;
using Welririx.Core.Localization;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.AssetManagement.Roadway;

namespace Welririx.WorkManagement
{
    public partial class WorkOrderViewerApplet : InfoViewerApplet
    {
        #region Public methods

        /// <summary>
        /// return from EstimatedTaskCollectionApplet
        /// </summary>
        ///  <parameter name="EstTaskCollection">EstimatedTask collection</parameter>        
        public Result ReturnFromEstimatedTaskCollection(params object[] EstTaskCollection)
        {
            Result result = Result.Success;

            // The cast assumes the component under bo_WorkOrder is an IWorkOrder, and it is
            // dereferenced below without a null check.
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            // skip reload WO if WO is new
            if (workOrder.WorkOrderNumber > 1)
            {
                // A work order number of 1 or less is treated as not yet saved, so only saved
                // orders are reloaded before their estimated cost is recalculated.
                result += workOrder.Load();

                // The cost is updated only when the load both succeeded and found the record; a
                // missing record leaves the cost as it was.
                if (result.IsSuccess && !result.IsNoDataFound)
            {
                    result += workOrder.UpdateEstimatedCost(true);
                }
            }

            // Runs whatever happened above, new work orders included, so the viewer always shows
            // the current state.
            result += ReloadWorkOrder(false);

            return result;
        }

        /// <summary>
        /// update estimated cost & number of estimated tasks after user closed the newly created estimated task popup
        /// </summary>
        public Result ReturnFromEstimatedTaskPopup(params object[] val)
        {
            Result result = Result.Success;

            // ignore when there are no parameter (ie cancel)
            if (val == null || val.Length == 0)
            {
                // An empty or null argument list means the popup was cancelled, so nothing is
                // created and Success is returned.
                return result;
            }

            // now create the new estimated task
            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // Every write to the new task happens inside the "AddEstimatedTask" transaction. Each
            // branch below that does not commit rolls back under that same name, so an abandoned
            // task leaves nothing behind.
            IEstimatedTask estTask = (IEstimatedTask)NewComponent("Welririx.WorkManagement.EstimatedTask");
            estTask.WorkOrder = workOrder;
            result += estTask.BeginTransaction("AddEstimatedTask");
            if (result.IsSuccess)
            {
                // we need to store AssetTypeCode in the EstimatedTask
                ITaskDefinition taskDef = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
                // val[0] must be a boxed int holding the task definition key; any other type
                // throws InvalidCastException here.
                taskDef.TaskDefinitionKey = (int)val[0];
                // Plain assignment: this replaces the accumulated result, so the branches below
                // test only the outcome of the definition load.
                result =  taskDef.Load();

                // Two checks run before anything is copied. The task code must not already be in
                // use, and it must exist under the definition's parent activity. Each failure
                // shows a message and rolls back.
                if (!DoesUnitIDExist(taskDef.TaskCode))
                {
                    if (DoesTaskDefnUnitIDExist(taskDef.TaskCode, taskDef.ParentActivity.ActivityCode))
                    {
                        // On a successful load, the definition's completion time, probability of
                        // use, fixed cost flag, comments, code and description are copied to the
                        // new task.
                        if (result.IsSuccess)
                        {
                            // copy values over
                            estTask.StandardCompletionDays = taskDef.StandardCompletionDays;
                            estTask.ProbabilityOfUse = taskDef.ProbabilityOfUse;
                            estTask.IsFixedCost = taskDef.IsFixedCost;
                            estTask.StandardCompletionHours = taskDef.StandardCompletionHours;
                            estTask.StandardCompletionMinutes = taskDef.StandardCompletionMinutes;
                            estTask.Comments = taskDef.Comments;
                            estTask.TaskCode = taskDef.TaskCode;
                            estTask.TaskDescription = taskDef.Description;

                            // take care of estimated resource
                            result += estTask.AddEstimatedResources(taskDef.TaskDefinitionKey, estTask.WorkOrder.PlannedQuantity);

                            // The task is committed only if its resources were added as well, so a
                            // task is never saved without its resources.
                            if (result.IsSuccess)
                            {
                                result += estTask.CommitTransaction("AddEstimatedTask");
                            }
                            else
                            {
                                result += estTask.RollBackTransaction("AddEstimatedTask");
                            }
                        }
                        else
                        {
                            result += estTask.RollBackTransaction("AddEstimatedTask");
                        }
                    }
                    else
                    {
                        OpenMessageBox("This Task does not exist in the Activity definition");
                        result += estTask.RollBackTransaction("AddEstimatedTask");
                    }
                }
                else
                {
                    OpenMessageBox(taskDef.TaskCode + " is already taken.");
                    result += estTask.RollBackTransaction("AddEstimatedTask");
                }
            }
            else
            {
                result += estTask.RollBackTransaction("AddEstimatedTask");
            }

            // skip reload WO if WO is new
            if (workOrder.WorkOrderNumber > 1)
            {
                // The same reload and cost update as in ReturnFromEstimatedTaskCollection. It also
                // runs after a rollback, so the displayed totals match storage.
                result += workOrder.Load();

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    result += workOrder.UpdateEstimatedCost(true);
                }
            }

            // Redraws the viewer whichever branch was taken above.
            result += ReloadWorkOrder(false);

            return result;
        }

        /// <summary>
        /// Method used to swap in the Estimated Costs & resources gridviews 
        /// </summary>
        /// <parameter name="keys">Array[0] = tabid, Array[1] = label </parameter>
        public Result Swap_EstimatedCosts(params object[] keys)
        {
            Result result = Result.Success;

            // if UCC only
            if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                // When there are exactly two keys and the first is "UCC", keys[1] is used as the
                // view label. For example, {"UCC", "Costs"} swaps the costs control into the
                // "Costs" view and then loads its data.
                result += SwapView(keys[1].ToString(), PagePath + "/EstimatedCosts.ascx");
        
                // load data
                result += LoadCosts();
            }
            else
            {
	            // Any other call fills the tab whose id is keys[0]. A non-string first key throws
	            // on this cast, and an empty array throws on the index.
	            result = FillTab(VContext.SourceID, (string) keys[0], PagePath + "/EstimatedCosts.ascx");
            }

            return result;
        }

        /// <summary>
        /// Method used to open the resource plan viewer
        /// </summary>
        public Result OpenPlan()
        {
            Result result = Result.Success;

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            // A plan key above 1 counts as a real plan. A missing work order or an unset plan
            // opens nothing and still returns Success.
            if( workOrder != null && workOrder.PlanKey.PlanKey > 1 )
            {
                result += CallChildApplet("Welririx.WorkManagement.ResourcePlanViewerApplet", null, new object[] { workOrder.PlanKey.PlanKey } );
            }
            
            return result;
        }

        /// <summary>
        /// Method used to open the Use Applications popup
        /// </summary>
        public Result AddUseApplications()
        {
            Result result = Result.Success;

            // The three boolean flags are passed by position to the use applications popup, and
            // PopupClosed receives the selection when the popup closes.
            result = CallChildApplet( "Welririx.CDR.Use.UseApplicationsPopupApplet", 
                                      new EventDelegate(PopupClosed), 
                                      new object[] { true, false, true } );

            return result;
        }

        /// <summary>
        /// Method dealing with child applet closing and saving preference
        /// </summary>
        public Result PopupClosed(params object[] parms)
        {
            Result result = Result.Success;
            
            // check for valid parameters
            if ( ( parms == null ) || (parms.Length <= 0) )
            {
                // A null or empty argument list means the popup was cancelled, so nothing is
                // linked or reloaded.
                return result;
            }

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
            IWorkApplication workApp = (IWorkApplication) NewComponent("Welririx.WorkManagement.WorkApplication");
            Welririx.CDR.Use.IUseApplication use = (Welririx.CDR.Use.IUseApplication) NewComponent("Welririx.CDR.Use.UseApplication");
            bool isChange = false;

                // Only a GridState in the first argument is processed. Any other type skips both
                // the linking and the reload.
                if ( parms[0] is GridState )
                {
                    GridState stateUseApplications = ( GridState ) parms[0];

                    if( stateUseApplications.SelectedRows.Count > 0 )
                    {
                        int   iUseAppKey;
                        int   iWORKOrderKey;

                        foreach ( GridState.GridRow selectedRow in stateUseApplications.SelectedRows )
                        {
                            // The key is read from the "UseApplication.UseApplicationKey" cell
                            // with int.Parse, so a missing or non-numeric value throws.
                            iUseAppKey   = int.Parse(selectedRow.Cells["UseApplication.UseApplicationKey"].Value.ToString());
                            iWORKOrderKey = workOrder.WorkOrderNumber;

                            workApp.UseApplication.UseApplicationKey = iUseAppKey;
                            workApp.WorkOrder.WorkOrderNumber        = iWORKOrderKey;

                            // Load serves as an existence check for the use application and work
                            // order pair. NoDataFound means the pair is not yet linked, so it is
                            // added; pairs that are already linked are skipped, which keeps
                            // duplicate links out.
                            result += workApp.Load();
                            if ( result.IsNoDataFound )
                            {
                                isChange = true;

                                workApp.BeginTransaction( "Add" );

                                // Used to add a new record
                                result += workApp.Add();
                            }
                        }

                        // isChange is true only when at least one Add was attempted. Commit or
                        // rollback then depends on the result accumulated over all selected rows.
                        if( isChange )
                        {
                            if ( result.IsSuccess )
                            {
                                workApp.CommitTransaction( "Add" );
                            }
                            else
                            {
                                workApp.RollBackTransaction( "Add" );
                            }
                        }
                    }
    
                    // The work applications and grid states are refreshed even when no row was
                    // selected, before the full reload.
                    workOrder.WorkApplications.Load();
                    UpdateGridStates();

                    result += ReloadWorkOrder(false);
                }

            return result;
        }

        /// <summary>
        /// Method used to delete the selected use application
        /// </summary>
        public Result OnDeleteUseApplication()
        {
            Result result = Result.Success;

            // The grid is found by partial control name, and only the first deleted key is handled
            // on each call.
            GridState grid = (GridState)GetControlValueContaining("gridApplications");
            if( grid != null && grid.DeletedKeys.Count > 0 )
            {
                int appKey = Converter.CastToInt( grid.DeletedKeys[0] );

                IWorkOrder workOrd = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
                IWorkApplication workApp = (IWorkApplication)NewComponent( "Welririx.WorkManagement.WorkApplication" );
                workApp.UseApplication.UseApplicationKey = appKey;
                workApp.WorkOrder.WorkOrderNumber = workOrd.WorkOrderNumber;

                // Loading first confirms that the link belongs to this work order. If it does not,
                // nothing is deleted.
                result += workApp.Load();

                if( result.IsSuccess && !result.IsNoDataFound )
                {
                    // Assignment replaces the load result with the delete result, which then
                    // decides the reload.
                    result = workApp.Delete();
                    // The work order is reloaded after a delete only when the classic summary
                    // layout is off.
                    if( result.IsSuccess && !m_SummaryPreferences.m_UseClassicLayout )
                    {
                        result += ReloadWorkOrder(false);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Method used to create new use applications
        /// </summary>
        public Result CreateUseApplication()
        {
            Result result = Result.Success;

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
            if ( workOrder != null )
            {
                // Passes true and the work order number to the use applet.
                // RefreshUseApplicationGrid runs when it closes, so a newly created use
                // application shows up.
                result = CallChildApplet( "Welririx.CDR.Use.UseApplet",
                                          new EventDelegate(RefreshUseApplicationGrid), 
                                          new object[] { true, workOrder.WorkOrderNumber } );
            }

            return result;
        }

        /// <summary>
        /// refresh Use Application grid after creating a new use app.
        /// </summary>
        public Result RefreshUseApplicationGrid(params object[] vals)
        {
            Result result = Result.Success;

            // Ignores whatever the closing applet returns and just redraws the work order.
            result += ReloadWorkOrder(false);

            return result;
        }

        /// <summary>
        /// Adds a roadway history tab to the tpnWorkOrderInfo pane, but only when the work order's
        /// asset type equals 100. Selecting that tab calls Swap_RoadwayHistory and applies the
        /// OnSelectRoadwayHistoryTab rule. If the pane or the work order is missing, nothing is
        /// added and Success is returned.
        /// </summary>
        public Result AddRoadwayHistoryTab()
        {
            Result result = Result.Success;

            string tabPageTitle = String.Empty;
            TabPane tabMain = (TabPane)FindControl( GetDecoratedName("tpnWorkOrderInfo") );

            if( tabMain != null )
            {
                IWorkOrder wo = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
                if( wo != null && wo.AssetType.AssetType == 100 )
                {
                    // m_RoadwayHistoryTabId is used both as the constructor id and as TabId, so
                    // the tab can later be found by that one id.
                    TabPage newTab = new TabPage( m_RoadwayHistoryTabId );
                    newTab.Icon = "WorkOrder/15x13_History.gif";
                    newTab.Method = "Swap_RoadwayHistory";
                    newTab.Moniker = base.GetType().ToString();

                    // If the localized title fails to load, the failure is added to the result,
                    // but the tab is still added with whatever title came back.
                    result += LoadLocalString(ref tabPageTitle, "RoadwayHistory_TabPaneTitle");
                    newTab.Title = tabPageTitle;
                    newTab.AppletId = VContext.InstanceId;
                    newTab.TabId = m_RoadwayHistoryTabId;
                    newTab.OnSelectRule = "OnSelectRoadwayHistoryTab";
                    tabMain.Pages.Add(newTab);
                }
            }

            return result;
        }

        public Result Swap_RoadwayHistory(params object[] keys)
        {
            Result result = Result.Success;

            // keys[0] must be the string tab id; FillTab loads the history control into that tab
            // before the grid is filled.
            result = FillTab( VContext.SourceID, (string) keys[0], PagePath + "/WorkOrderRoadwayHistory.ascx" );

            // Defaults are a foot multiplier of 1 and using the preference string itself as the
            // unit label.
            double dFtMultiplier = 1;
            string sUOM = String.Empty;
            bool useConfigFT = true;
            
            // The user's roadway unit preference has two forms: "DM:<marker key>" names a distance
            // marker, and any other non-empty string is read as a foot multiplier.
            object obj = CurrentUser.Preferences.Get( new string[] { "Welririx8", "Roadway", "RWUnitOfMeasure" } );
            if( obj != null ) 
            {
                sUOM = obj.ToString();
                // Outcomes: a numeric preference sets the multiplier and finds its unit name in
                // the config. An empty or "DM:" preference is kept as it is, with a multiplier of
                // 1. A missing preference searches the config for the unit whose multiplier is 1.
                if( (sUOM.Length > 0) && !sUOM.Contains( "DM:") )
                {
                    dFtMultiplier = Converter.CastToDouble(sUOM);
                    useConfigFT = false;
                }
            }
            else
                useConfigFT = false;
            
            if( !useConfigFT )
            {
                XmlDocument xmlDocAssetMgmt = null;
                // The unit list comes from AssetManagement.config under the server path. If that
                // file fails to load, sUOM keeps its current value.
                result += XmlUtils.LoadXMLDomFromFile( String.Concat(ServerApplication.Path, "/AssetManagement.config"), ref xmlDocAssetMgmt);

                if( result.IsSuccess )
                {
                    // Each UOM node overwrites sUOM with its unit name, and the loop stops at the
                    // first unit whose FootMultiplier is within 0.000001 of dFtMultiplier. If no
                    // unit matches, the last node's unit name is kept.
                    XmlNodeList nodes = xmlDocAssetMgmt.SelectNodes("//ROADWAY/UNITSOFMEASURE/UOM");
                    foreach( XmlNode node in nodes )
                    {
                        string uomName = node.Attributes["name"].Value;
                        LinearUnit uom = ServerApplication.UnitsOfMeasureConfig.GetLinearUnit( uomName );
                        sUOM = uom.UnitName;
                        // The tolerance absorbs rounding in doubles parsed from text. For example,
                        // a preference of "1" matches a unit whose configured multiplier is
                        // 1.0000000001.
                        double d = uom.FootMultiplier - dFtMultiplier;
                        if( -0.000001 < d && d < 0.000001 )
                            break;
                    }
                }
            }
            else
            {
                // Reached only when the preference exists and is empty or a "DM:" marker string,
                // which GetConvertedRoadwayDistance then interprets.
                sUOM = obj.ToString();
            }
            
            IWorkOrder wo = (IWorkOrder)CompList.GetByID( bo_WorkOrder );
            ArrayList alHistory;

            // alHistory always starts with the work order's own row. Each row is [effective,
            // expire, id, description, percent], and the indexes below depend on that order.
            result += RoadwayHistoryGrid( wo, sUOM, dFtMultiplier, out alHistory );

            // The column names match the grid's column ids. gcKey is a running row number starting
            // at 1, and separator rows take one too.
            DataTable tbl = new DataTable();
            tbl.Columns.Add( "gcEffective" , typeof( DateTime ) );
            tbl.Columns.Add( "gcExpire"    , typeof( DateTime ) );
            tbl.Columns.Add( "gcAssetID"   , typeof( string ) );
            tbl.Columns.Add( "gcDescription", typeof( string ) );
            tbl.Columns.Add( "gcPercent"   , typeof( double ) );
            tbl.Columns.Add( "gcKey"      , typeof( int ) );
            int iKey = 1;
            
            int i = 0;
            // Make sure there's something there to display
            if (alHistory.Count != 0)
            {
                // The rows are grouped by effective date. i counts the entries already placed, and
                // k matches i, so the outer loop ends once every entry is placed. Each pass
                // re-emits earlier entries that have no expire date, which are still active, and
                // then places the next run of entries from position i that share one effective
                // date.
                int k = 0;
                while (k < alHistory.Count)
                {
                    // l is the position among ArrayList entries only, because non-list items are
                    // skipped before it is incremented.
                    int l = 0;
                    DateTime tmpEffective = Welririx.Core.Business.NullDefault.DateTimeDefault;
                    foreach (Object obj2 in alHistory)
                    {
                        if (!(obj2 is ArrayList))
                            continue;
                        ArrayList history = (ArrayList)obj2;
                        bool addFlag = false;
                        DateTime zeroDate;
                        zeroDate = (System.DateTime)history[0];
                        DateTime eTime;
                        eTime = (System.DateTime)history[1];
                        // Entries before position i belong to earlier groups. Only those that have
                        // not expired are carried into this group again.
                        if (l < i)
                        {
                            if (eTime == Welririx.Core.Business.NullDefault.DateTimeDefault)
                                addFlag = true;
                        }
                        else
                        {   
                            // The first unplaced entry sets this group's date, and later unplaced
                            // entries join the group only if their effective date equals it.
                            if (tmpEffective == Welririx.Core.Business.NullDefault.DateTimeDefault)
                            {
                                tmpEffective = zeroDate;
                                addFlag = true;
                                i++;
                                k++;
                            }
                            else if (tmpEffective == zeroDate)
                            {
                                addFlag = true;
                                i++;
                                k++;
                            }
                        }
                        if (addFlag)
                        {
                            tbl.Rows.Add( new Object[] { history[0], history[1], history[2], history[3], history[4], iKey } );
                            iKey++;
                        }
                        l++;
                    }

                    // Search for holes in the history, these are expired assets
                    if (i < alHistory.Count)
                    {
                        tbl.Rows.Add( new object[] { Welririx.Core.Business.NullDefault.DateTimeDefault, Welririx.Core.Business.NullDefault.DateTimeDefault, "" , "" , 0.0 , iKey } );
                        iKey++;
                    }
                }
                // Data is added only if the "gdRoadwayHistory" grid is found. A missing grid
                // leaves the tab empty without an error.
                Grid gridRoadwayHistory  = (Grid)FindControl("gdRoadwayHistory");
                if (gridRoadwayHistory != null)
                {
                    result += gridRoadwayHistory.AddData( tbl );
                }
            }
            return result;
        }

        /// <summary>
        /// Converts a distance in feet into the unit chosen for display. By default both outputs
        /// are the inputs, so a failed step still yields a usable value.
        /// </summary>
        private Result GetConvertedRoadwayDistance( double feetDistance, double feetMultiplier, string sUOM, int assetKey, out double convertedDistance, out string convertedUOM )
        {
            Result result = Result.Success;

            convertedUOM = sUOM;
            convertedDistance = feetDistance;

            // "DM:<key>" means a position is measured from a distance marker. The key is taken
            // from the fourth character onward, so "DM:42" gives marker 42.
            if( sUOM.Contains("DM:"))
            {
                // Convert to local marker
                int iMarkerKey = Converter.CastToInt(sUOM.Substring(3));
                int iMarkerType;

                // On success, convertedDistance is the offset from the marker, and the label
                // becomes the marker type code with the marker name in parentheses.
                result += Welririx.UI.Web.LinearAssetUtils.GetDistanceMarkerPointFromFeet( assetKey, iMarkerKey, feetDistance, CurrentUser, out iMarkerType, out convertedDistance );

                if( result.IsSuccess )
                {
                    IDistanceMarker marker = NewComponent<IDistanceMarker>();
                    marker.DistanceMarkerKey = iMarkerKey;
                    result += marker.LoadByKey();

                    if( result.IsSuccess)
                    {
                        convertedUOM = marker.DistMarkTypeKey.Code + "(" + marker.Name + ")";
                    }
                }
                else
                {
                    // If the marker conversion fails, the value falls back to raw feet labelled
                    // "Feet", and the result is reset to Success so one bad marker does not fail
                    // the whole grid.
                    convertedDistance = feetDistance;
                    convertedUOM = "Feet";
                    result = Result.Success;
                }
            }
            else
            {
                // Convert to UOM selection
                convertedDistance = Math.Round( feetDistance / feetMultiplier, 6 );
            }
            return result;
        }

        /// <summary>
        /// Loads this work order's roadway history rows that have an operation date from now on, in
        /// ascending date order. Each row other than a "Reverse" row is turned into a display row,
        /// and the work order's own row is put first.
        /// </summary>
        private Result RoadwayHistoryGrid( IWorkOrder oWO , string sUOM , double dFtMultiplier , out System.Collections.ArrayList alHistory )
        {
            string tableName;
            string columnName;            
            Result result = Result.Success;
            // The list is returned even when the query fails, and it always ends up holding at
            // least the work order row.
            alHistory = new ArrayList(1);

            // Keeps the date of the first included history row, which becomes the expire date of
            // the work order row. It stays at the null default if no rows qualify.
            DateTime zeroDate = Welririx.Core.Business.NullDefault.DateTimeDefault;

            Welririx.Core.Data.DBOperativeCollection seekConditions = new DBOperativeCollection();
            Welririx.Core.Data.DBOperativeCollection orderConditions = new DBOperativeCollection();
            Welririx.Core.Data.DBOperativeCollection getCondition = new DBOperativeCollection();

            tableName = "AssetManagement.Roadway";
            columnName = "RoadwayHistory.WorkOrder";
            seekConditions.Add( new IDOperativeByCommonID( tableName, columnName, ComparisonOperator.Equal, oWO.WorkOrderNumber ) );

            columnName = "RoadwayHistory.OperationDate";
            seekConditions.Add( new IDOperativeByCommonID( tableName, columnName, ComparisonOperator.GreaterThanOrEqual, ServerApplication.GetDateNow() ) );

            columnName = "RoadwayHistory";
            getCondition.Add( new IDOperativeByCommonID( tableName, columnName ) );

            columnName = "RoadwayHistory.OperationDate";
            orderConditions.Add( new IDOperativeByCommonID( tableName, columnName , OrderByDirection.Ascending ) );

            IRoadwayHistoryCollection roadHistColl = (IRoadwayHistoryCollection)NewComponent( "Welririx.AssetManagement.Roadway.RoadwayHistoryCollection" );
            result += roadHistColl.Load( getCondition, seekConditions, orderConditions );

            // Prepare the RoadwayIDs
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                IRoadway asset = (IRoadway)NewComponent( "Welririx.AssetManagement.Roadway.Roadway" );
                
                string operationDesc;
                string operationDescHold="";
                double offsetFrom = 0;
                double offsetTo = 0;
                string convertedFrom;
                string convertedTo;
                foreach (IRoadwayHistory item in roadHistColl)
                {
                    // Reverse operations are left out of the display entirely.
                    if (item.OperationType != "Reverse")
                    {
                        // The order here ([0] date, [1] expire, [2] roadway ID, [3] description,
                        // [4] percent) is the order Swap_RoadwayHistory reads by index.
                        ArrayList transHist = new ArrayList();
                        transHist.Add(item.OperationDate);
                        transHist.Add(item.ExpireDate);
                        transHist.Add(item.Roadway.ID);

                        // Both ends of the segment are converted with the same unit, and each end
                        // gets its own label, since marker labels can differ.
                        result += GetConvertedRoadwayDistance( item.RoadwayFrom, dFtMultiplier, sUOM, oWO.Asset.AssetKey, out offsetFrom, out convertedFrom );
                        result += GetConvertedRoadwayDistance( item.RoadwayTo, dFtMultiplier, sUOM, oWO.Asset.AssetKey, out offsetTo, out convertedTo );

                        // Add, Remove and Split share the "LengthAdjustedDesc" text filled from
                        // the offsets, labels and roadway ID. Merge names both roadways. Any other
                        // type reuses the previous item's description, which is empty for the
                        // first item.
                        switch (item.OperationType)
                        {
                            case "Add":
                                result += LoadLocalString( ref operationDescHold, "LengthAdjustedDesc", new string[] {offsetFrom.ToString(), offsetTo.ToString(), convertedFrom, convertedTo, item.RoadwayID} );
                                operationDesc = operationDescHold;
                                break;
                            case "Remove":
                                result += LoadLocalString( ref operationDescHold, "LengthAdjustedDesc", new string[] {offsetFrom.ToString(), offsetTo.ToString(), convertedFrom, convertedTo, item.RoadwayID} );
                                operationDesc = operationDescHold;
                                break;
                            case "Split":
                                result += LoadLocalString( ref operationDescHold, "LengthAdjustedDesc", new string[] {offsetFrom.ToString(), offsetTo.ToString(), convertedFrom, convertedTo, item.RoadwayID} );
                                operationDesc = operationDescHold;
                                break;
                            case "Merge":
                                result += LoadLocalString( ref operationDescHold, "RoadwayMerge", new string[] {item.RoadwayID, item.RoadwayIDMerge} );
                                operationDesc = operationDescHold;
                                break;
                            default:
                                operationDesc = operationDescHold;
                                break;
                        }
                        transHist.Add( operationDesc );
                        transHist.Add( item.Percentage );
                        alHistory.Add(transHist);
                        // Only the first qualifying row sets zeroDate, and because of the
                        // ascending sort it holds the earliest date.
                        if( zeroDate == Welririx.Core.Business.NullDefault.DateTimeDefault )
                            zeroDate = item.OperationDate;
                    }
                }
            }
    
            // Put the workorder activity at the beginning
            ArrayList wotranshist = new ArrayList();
            // The work order row runs from the initiation time to the first history date, shows
            // the asset ID with no description, and is fixed at 100 percent.
            wotranshist.Add( oWO.InitiatedDateTime );
            wotranshist.Add( zeroDate );
            wotranshist.Add( oWO.Asset.ID );
            wotranshist.Add("");
            wotranshist.Add( 100.0 );
            alHistory.Insert(0, wotranshist);

            return result;
        }        
        #endregion

        public Result OnPopupGroupProject()
        {
            Result result = Result.Success;

            bool allowSelect = true;
            // The current text of the group project box is passed as the preselected key, and
            // BackFromGroupProjectPopup receives the pick.
            int groupProjectKey = Welririx.Core.Converter.CastToInt( GetControlValueContaining("ebGroupProject") );
            result = CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", new EventDelegate(BackFromGroupProjectPopup), new object[] { allowSelect, true, groupProjectKey, false });

            return result;
        }

        public Result BackFromGroupProjectPopup(params object[] info)
        {
            Result result = Result.Success;

            // The box changes only for a GridState that has a selected key. A cancel or an empty
            // selection leaves it unchanged.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState state = info[0] as GridState;
                if (state.SelectedKey != null)
                {
                    string val = state.SelectedKey.ToString();
                    SetControlValueContaining("ebGroupProject", val);
                }
            }

            return result;
        }

        public Result OnGroupProjectInfoViewer()
        {
            Result result = Result.Success;

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            int groupProjectKey = workOrder.GroupProject.GroupProjectKey;
            // A key above 1 counts as a set group project; otherwise no viewer opens.
            if (groupProjectKey > 1)
            {
                result = OpenApplet("Welririx.WorkManagement.GroupProjectViewerApplet", new object[] { groupProjectKey });
            }

            return result;
        }

        /// <summary>
        /// New method used to complete all tasks
        /// </summary>
        public Result OnCompleteAllTasks()
        {
            Result result = Result.Success;
            ArrayList estiKeys = new ArrayList();

            //get all tasks
			IEstimatedTaskCollection estCol = (IEstimatedTaskCollection)CompList.GetByID( bo_EstTaskColl );
			// Gathers the distinct estimated task keys from the loaded task collection. The
			// Contains check drops duplicates, at a cost that grows with the square of the list
			// size.
			foreach (IEstimatedTask task in estCol)
            {
                int iEstiTaskKey = task.EstimatedTaskKey;

                if( estiKeys.Contains( iEstiTaskKey ) == false )
                {
                    estiKeys.Add( iEstiTaskKey );
                }
            }

            // When there are no tasks, no popup opens and Success is returned.
            if( estiKeys.Count > 0 )
            {
			    result = CallChildApplet("Welririx.WorkManagement.CompleteTaskInfoApplet", new EventDelegate(CompleteTasksClosed), estiKeys);
            }

            return result;
        }

        /// <summary>
        /// New method used to complete selected tasks
        /// </summary>
        public Result OnCompleteSelectedTasks()
        {
            Result result = Result.Success;

            ArrayList estiKeys = new ArrayList();

			GridState grid = GetControlValueContaining( "EstTasksGrid" ) as GridState;
			if (grid != null)
			{
                if( grid.SelectedRows.Count > 0 )
                {
                    foreach (GridState.GridRow selectedRow in grid.SelectedRows)
                    {
                        // The first cell must hold a boxed int key, or unboxing throws. A key
                        // selected twice is passed only once.
                        int iEstiTaskKey = (int)selectedRow.Cells[0].Value;

                        if( estiKeys.Contains( iEstiTaskKey ) == false )
                        {
                            estiKeys.Add( iEstiTaskKey );
                        }
                    }

                    result = CallChildApplet( "Welririx.WorkManagement.CompleteTaskInfoApplet", 
                                              new EventDelegate(CompleteTasksClosed), 
                                              estiKeys );
                }
                else
                {
                    // An empty selection shows a message. A missing grid does nothing at all.
                    OpenMessageBox("Select task(s) to complete.");
                }
			}

            return result;
        }

        public Result CompleteTasksClosed( params Object[] obj )
        {
            Result result = Result.Success;

            // Redraws the work order after the completion popup closes, whatever it returns.
            result += ReloadWorkOrder(false);

            return result;
        }

        public Result OnServiceRequestInfoViewer()
        {
            Result result = Result.Success;

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            int workOrderNum = workOrder.ServiceRequest.ServiceRequestNumber;
            // A service request number above 1 counts as a linked request.
            if (workOrderNum > 1)
            {
                result = OpenApplet("Welririx.CRM.SRInfoViewerChildApplet", new object[] { workOrderNum });
            }

            return result;
        }

        public Result OnResourcePlanInfoviewer()
        {
            Result result = Result.Success;

            IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            int planKey = workOrder.PlanKey.PlanKey;
            // Opens the plan viewer as a separate applet, whereas OpenPlan opens it as a child.
            if (planKey > 1)
            {
                result = OpenApplet("Welririx.WorkManagement.ResourcePlanViewerApplet", new object[] { planKey });
            }

            return result;
        }

        public Result ReloadApprovals()
        {
            Result result = Result.Success;

            // reload approval logs
            IWorkOrder workOrd = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (workOrd != null)
            {
                // Reloads only the approval logs, without redrawing the grid states or the work
                // order.
                result = workOrd.WOApprovalLogs.Load();
            }

            return result;
        }

        public Result OnReloadApprovals(params object[] Keys)
        {
            Result result = Result.Success;

            // reload approval logs
            IWorkOrder workOrd = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (workOrd != null)
            {
                result = workOrd.WOApprovalLogs.Load();
                // Grid states are updated right after the reload, even when the reload failed.
                UpdateGridStates();

                if (result.IsSuccess)
                {
                    // The whole work order is refreshed only when approval applies, meaning the
                    // milestone's approval type has a non-blank name or the activity's approval
                    // type key is above 1.
                    if (workOrd.Milestone.ApprovalType.Name.Trim().Length > 0 ||
                        workOrd.Activity.ApprovalType.WOApprovalTypeKey > 1)
                    {
                        result = RefreshWorkOrder();
                    }
                }
            }

            return result;
        }

        public Result OnUpdateApprovalLog(int AppLogKey)
        {
            Result result = Result.Success;
            // OnReloadApprovals runs when the update popup closes, so the log grid shows the
            // change.
            result = CallChildApplet("Welririx.WorkManagement.UpdateApprovalLogApplet", new EventDelegate(OnReloadApprovals), AppLogKey);
            return result;
        }

        public Result DummyMethod(params object[] val)
        {
            // Does nothing and reports Success, which suits a callback that needs no action.
            return Result.Success;
        }


        #region Summary Preferences

        /// <summary>
        /// Method called when the summary tab is opened (used to save the tab Preference)
        /// </summary>
        public Result Swap_Summary(params Object[] parameters)
        {
            Result result = Result.Success;

            // determine the id of the tab selected
            if (parameters != null && parameters.Length > 0)
            {
                // Remembers the selected summary tab's id. A call with no arguments keeps the
                // previous id.
                m_SummaryTabId = parameters[0].ToString();        
            }

            return result;
        }

        #endregion        
    }
}
