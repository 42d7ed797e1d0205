/*
 * Provides the work order search applet on top of SearchApplet, adding its own search criteria,
 * bulk actions on grid selections, a schedule viewer and popup selection that links work orders to
 * a service request or incident. Each InitView overload records its mode in applet state
 * (CurrentPage, SV_MODAL, SV_ISPOPUP, SV_MULTISELECT, request or incident number), and InitialLoad
 * reads that state back to adjust the page that was opened. PerformSearch turns the six status
 * drop-downs, the request number and a linear asset range into where-operatives before searching.
 * Bulk delete, check-in, complete and project-viewer actions read the selected grid rows, load the
 * matching work orders into a collection stored in CompList under "WorkOrderCol", and pass control
 * through modal confirmation pages or child applets whose callbacks finish the work.
 * CleanUpStateSettings clears the state keys these steps share.
 */
namespace Welririx.WorkManagement
{
    using System;
    using System.Collections;
    using System.Data;
    using Welririx.AssetManagement;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.CRM;
    using Welririx.Incident;
    using Welririx.Resources;
    using Welririx.Search;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Controls.LinearAsset;
    using Welririx.UI.Web.Controls.TimeViewer;
    using WebEvents = Welririx.UI.Web.Events;

    /// <summary>
    /// Contains functionality of the Work Order Lookup Applet
    /// </summary>
    public class WorkOrderLookupApplet : SearchApplet
    {        
        /// <summary>
        /// Component ID string for a single work order, alongside the collection ID below.
        /// </summary>
        protected const string bo_WorkOrder = "WorkOrder";
        /// <summary>
        /// CompList ID of the shared work order collection. LoadScheduleViewer reads it through
        /// this constant while the other methods use the literal "WorkOrderCol", so the two must
        /// stay equal or the schedule viewer and the bulk actions would see different collections.
        /// </summary>
        protected const string bo_WorkOrderCol = "WorkOrderCol";
        /// <summary>
        /// State key for the asset type's applet moniker. Only InitView(Object) saves it, and
        /// InitialLoad primes AssetControl1 only when it is present.
        /// </summary>
        protected const string ASSETMON = "AssetMon";
        /// <summary>
        /// State key for the asset type code as text, saved with ASSETMON and copied into the asset
        /// control's type edit box by InitialLoad.
        /// </summary>
        protected const string ASSETTYPECODE = "AssetTypeCode";
        /// <summary>
        /// State key for the service request number saved by InitView(int, bool). When present,
        /// OnSelect links the chosen work orders to that request and PerformSearch adds a criterion
        /// on it.
        /// </summary>
        protected const string SV_CRM_SERVICE_REQUEST_NUM = "ServiceRequestNumber";
        /// <summary>
        /// State key for the Hashtable of pending selections keyed by work order number. A value is
        /// a bool for a settled row, or an int holding the other request or incident number that
        /// still needs the user's confirmation.
        /// </summary>
        protected const string SV_SELECTIONS = "Selections";
        /// <summary>
        /// State key for the work order number whose re-link confirmation box is open, read back
        /// when ConfirmSelections is called with the user's answer.
        /// </summary>
        protected const string SV_CONFIRM_SELECTION_WOKEY = "ConfirmSelectWOKey";
        /// <summary>
        /// State key for the incident key saved by InitView(int, string, bool); it takes the place
        /// of the service request number in OnSelect and ConfirmSelections.
        /// </summary>
        protected const string SV_INC_INCIDENT_NO = "IncidentNumber";

        #region Work Order Status Ribbon Report Controls
        /// <summary>
        /// Edit box holding the work order status name that WorkOrderStatusChanged looks up.
        /// </summary>
        private const string CTRL_EB_WOSTATUS = "ebWorkOrderStatus";
        /// <summary>
        /// The six ribbon drop-downs below are read by PerformSearch, where only the values "YES"
        /// and "NO" add a criterion, and are filled by LoadReportStatusDropDownBoxes from the
        /// uppercased name of a YesNoBoth value, so Both becomes "BOTH" and filters nothing.
        /// </summary>
        private const string CTRL_DDB_ASSIGNED = "ddbAssigned";
        private const string CTRL_DDB_INITIATED = "ddbInitiated";
        private const string CTRL_DDB_SCHEDULED = "ddbScheduled";
        private const string CTRL_DDB_DUE = "ddbDue";
        private const string CTRL_DDB_COMPLETED = "ddbCompleted";
        private const string CTRL_DDB_STARTED = "ddbStarted";
        /// <summary>
        /// Component moniker used to create the IWorkOrderStatus objects looked up by name or by
        /// key.
        /// </summary>
        private const string CMPNT_WORKMGT_WOSTATUS = "Welririx.WorkManagement.WorkOrderStatus";
        #endregion
    

        /// <summary>
        /// Sets the default values to which the Work Order Lookup Applet will be associated.
        /// Any Business Objects that are being referenced in the applet will be added to the CompList.
        /// </summary>
        /// <returns></returns>
        protected override Result SetDefaultValues()
        {
            // The base defaults run first, and the collection and address are registered only if
            // they succeed.
            Result res = base.SetDefaultValues();
            if (res.IsSuccess == true)
            {
                // This collection is the "WorkOrderCol" entry that CompleteWorkOrders and
                // WOCompletionPopupClosed fetch and clear without a null check, so it has to be
                // registered here before those run.
                IWorkOrderCollection workOrderList = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
                this.CompList.Add(workOrderList, "WorkOrderCol");

                // Add Address to InitData so that WorkOrder created
                // from this applet and link to the SR gets the correct Address info.
                // Applet moniker is set to Welririx.Property.Address to correctly initialize the AddressApplet
                CompList.Add("Welririx.Property.Address", "Address");
            }
            // Returns the base result, or its failure unchanged when nothing was added.
            return res;
        }

        
        /// <summary>
        /// Shapes the page being shown. The schedule viewer page is built and returned early;
        /// otherwise the base load runs and the branch is chosen by the "CurrentPage" state value
        /// set before the page was opened.
        /// </summary>
        protected override Result InitialLoad()
        {
            // Stays Success on the schedule viewer path, since the viewer's own result is not
            // kept.
            Result res = Result.Success;
            try
            {
                // If this is the Schedule Viewer Page, load it, and exit.
                if ( this.Page.ViewPage == "WorkOrderProjectViewer.aspx" )
                {
                    // Runs before base.InitialLoad and returns without it, so none of the lookup
                    // page adjustments below apply to the viewer page.
                    this.LoadScheduleViewer(false);
                    return res;
                }
                else
                {
                    // Otherwise, continue with the rest of the logic.
                    res = base.InitialLoad();
                }

                // A failing base load skips every page-specific adjustment and is returned as is.
                if (res.IsSuccess)
                {
                    // Every InitView overload and the bulk actions save CurrentPage before a page
                    // opens; a missing value would make CompareTo throw, which the catch below
                    // turns into error 1076.
                    string currPage = (string)this.GetStateValue("CurrentPage");

                    if (currPage.CompareTo("BulkWODeleteConfirm.aspx") == 0)
                    {
                        // NumberOfWorkOrders is saved by DeleteWorkOrders just before this
                        // confirmation page opens.
                        int nNumOfWOs = (int)GetStateValue("NumberOfWorkOrders");
                        TextButton cntrl = (TextButton)base.FindControl("tbWODeleteConfirm");

                        // With a single selected order the page's own text stays; with 3 selected
                        // the button reads "  3 Work Orders Will be Deleted." and is underlined.
                        if (cntrl != null && nNumOfWOs > 1)
                        {
                            string sDeleteConfirmMsg = "  " + nNumOfWOs + " Work Orders Will be Deleted.";

                            cntrl.Text = sDeleteConfirmMsg;
                            cntrl.Font.Underline = true;
                        }
                    }
                    else if (currPage.CompareTo("WOCheckInConfirm.aspx") == 0)
                    {
                        // Saved by CheckInWorkOrders just before this confirmation page opens.
                        int nNumOfWOs = (int)GetStateValue("NumberOfWorkOrders");
                        TextButton cntrl = (TextButton)base.FindControl("tbWOCheckInConfirm");

                        // Same rule as the delete page: only a count above one replaces the page's
                        // text, for example "  4 Work Orders Will be Checked In.".
                        if (cntrl != null && nNumOfWOs > 1)
                        {
                            string sCheckInConfirmMsg = "  " + nNumOfWOs + " Work Orders Will be Checked In.";

                            cntrl.Text = sCheckInConfirmMsg;
                            cntrl.Font.Underline = true;
                        }
                    }
                    else if (currPage.CompareTo("WorkOrderLookup.ascx") == 0)
                    {
                        // Both values come from InitView(Object); for the other entry points they
                        // are null and the asset control is left as loaded.
                        string typecode = (string)GetStateValue(ASSETTYPECODE);
                        string strAssetMoniker = (string)GetStateValue(ASSETMON);

                        if (strAssetMoniker != null)
                        {
                            AssetControl cntrl = (AssetControl)FindControl("AssetControl1");

                            if (cntrl != null)
                            {
                                // The stored type code is text, so it is converted back to an int
                                // for the control's type value.
                                cntrl.AssetTypeValue = Converter.CastToInt(typecode);

                                // iterate through the controls on the AssetControl 
                                foreach (System.Web.UI.Control ctl in cntrl.Controls)
                                {
                                    // do something with each Control instance
                                    if (ctl.ClientID.IndexOf("typecodeEB") >= 0)
                                    {
                                        EditBox txtBox = (EditBox)ctl;

                                        txtBox.Text = typecode.ToString();
                                        break;
                                    }
                                }
                            }
                        }

                        // SV_ISPOPUP is saved only by the popup overloads of InitView; the null
                        // check comes first because unboxing a null would throw.
                        if (GetStateValue("SV_ISPOPUP") != null && (bool)GetStateValue("SV_ISPOPUP") == true)
                        {
                            // popup - remove camera and relationship view
                            NavigationBar navigationBar1 = (NavigationBar)this.GetByID("NavigationBar1");
                            // In popup mode every DisplayView button is hidden and a Select button
                            // wired to OnSelect is put first, so the user picks work orders
                            // instead of opening them.
                            if (navigationBar1 != null)
                            {
                                foreach (UI.Web.Controls.Button button1 in navigationBar1.Items)
                                {
                                    if (button1.PredefinedType == UI.Web.Controls.Button.PredefinedButtons.DisplayView)
                                    {
                                        button1.Visible = false;
                                    }
                                }
                                // add Select button back in
                                Button NewButton1 = new Button();
                                NewButton1.PredefinedType = Button.PredefinedButtons.Select;
                                NewButton1.ClickRuleId = "OnSelect";
                                navigationBar1.Items.AddButtonAt(0, NewButton1);

                                // SV_WORKORDER is saved by InitView(bool, bool, int); only a
                                // number greater than 1 is copied into the work order number
                                // search box, so 0 or 1 leave it empty.
                                object wonum = GetStateValue("SV_WORKORDER");
                                if (wonum != null && (int)wonum > 1)
                                {
                                    EditBox wontext = (EditBox)FindControl("SearchEdit_ebWONumber");
                                    if (wontext != null)
                                    {
                                        wontext.Text = Converter.CastToString(wonum);
                                    }
                                }
                            }
                        }

                        // Saved by the multi-select overloads; when it is absent the grid keeps
                        // its own setting.
                        object multiselect = GetStateValue("SV_MULTISELECT");
                        if (multiselect != null)
                        {
                            Grid grid = (Grid)FindControl("gdSearch");
                            if (grid != null)
                            {
                                if ((bool)multiselect)
                                {
                                    // With multi-select on, the user picks rows and presses
                                    // Select; no double-click rule is set.
                                    grid.MultiSelect = true;
                                }
                                else
                                {
                                    // In single-select mode a double-click on a row runs OnSelect
                                    // directly.
                                    grid.MultiSelect = false;
                                    grid.OnDoubleClickRuleId = "OnSelect";
                                }
                            }
                        }

                        // The modal adjustment is added to the result so its outcome is kept
                        // alongside the base load's.
                        res += WorkOrderLookup_CheckModal();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in the steps above, including a failed cast of a state value,
                // becomes error 1076 instead of propagating.
                res = new Result(this, 1076L, ResultSeverity.Error,
                    "There was an error while initializing this page", ex);
            }
            return res;
        }

        /// <summary>
        /// Fills the schedule viewer control from the "WorkOrderCol" collection. It swaps the
        /// viewer container in, sorts the collection by scheduled time, adds one row, one optional
        /// block and one menu command per work order, and then sets the visible window from the
        /// earliest start and latest finish found.
        /// </summary>
        private Result LoadScheduleViewer(bool bAddMenuCommands)
        {
            Result res = Result.Success;

            // Make the Container (UpdatePanel) for the ScheduleViewer visible.
            res = SwapView("SchedViewerContainer", this.PagePath + "/ScheduleViewer.ascx");            

            // Get only the Work Orders out of the collection. 

            IWorkOrderCollection oWOColl;
            // LookupWOProjectViewer registers the selected, loaded work orders under this ID
            // before opening the viewer page.
            oWOColl = (IWorkOrderCollection)CompList.GetByID(bo_WorkOrderCol);
            if (oWOColl == null)
            {
                // Nothing loads this fresh collection here; it only keeps the code below from
                // working on a null reference.
                oWOColl = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
            }
            
            // order by ScheduleDateTime
            res = oWOColl.SetOrderBy("ScheduleDateTime", OrderByDirection.Ascending);

            // The viewer control may be absent, in which case no rows are added and the result of
            // the ordering step is returned.
            WorkOrderScheduleViewer oWOProjectSchedule = FindControl("SchedViewer") as WorkOrderScheduleViewer;

            if (oWOProjectSchedule != null)
            {                
                // DateTime.MinValue marks "not set yet" for both bounds and for each order's start
                // and finish below.
                DateTime dmin = DateTime.MinValue;
                DateTime dmax = DateTime.MinValue;
                IWorkOrder oWO = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");
                bool IsFirstTime = true;

                foreach (IWorkOrder workorder in oWOColl)
                {
                    DateTime SchedDate = DateTime.MinValue;
                    // Rebuilding the value from its parts drops fractional seconds, so a start
                    // that is MinValue stays exactly MinValue and still compares equal to it
                    // below.
                    SchedDate = new DateTime(workorder.ScheduledDateTime.Year,  workorder.ScheduledDateTime.Month,
                        workorder.ScheduledDateTime.Day, workorder.ScheduledDateTime.Hour,
                        workorder.ScheduledDateTime.Minute, workorder.ScheduledDateTime.Second);

                    // The first order with a start date sets dmin to midnight of the day before
                    // that start; a start at 14:30 on day D gives dmin = D-1 at 00:00.
                    if (IsFirstTime == true && SchedDate != DateTime.MinValue)
                    {
                        dmin = new DateTime(SchedDate.Year, SchedDate.Month, SchedDate.Day, 0, 0, 0);
                        dmin = dmin.AddDays(-1);
                        IsFirstTime = false;
                    }
                    // Any later start on or before dmin's date moves dmin again: with dmin at D-1,
                    // an order starting on D-1 moves it to D-2, and one starting on D leaves it.
                    if (SchedDate.Date <= dmin.Date && SchedDate != DateTime.MinValue)
                    {
                        dmin = new DateTime(SchedDate.Year, SchedDate.Month, SchedDate.Day, 0, 0, 0);
                        dmin = dmin.AddDays(-1);
                    }

                    DateTime FinishDate = DateTime.MinValue;
                    FinishDate = new DateTime(workorder.ScheduledFinish.Year, workorder.ScheduledFinish.Month,
                        workorder.ScheduledFinish.Day, workorder.ScheduledFinish.Hour,
                        workorder.ScheduledFinish.Minute, workorder.ScheduledFinish.Second);

                    // An order with a start but no finish gets a zero-length block ending at its
                    // start.
                    if (SchedDate.Date != DateTime.MinValue && FinishDate.Date == DateTime.MinValue)
                    {
                        FinishDate = new DateTime(workorder.ScheduledDateTime.Year, workorder.ScheduledDateTime.Month,
                        workorder.ScheduledDateTime.Day, workorder.ScheduledDateTime.Hour,
                        workorder.ScheduledDateTime.Minute, workorder.ScheduledDateTime.Second);
                    }
                    // An order with a finish but no start gets its start from the finish. This
                    // happens after the dmin step, so such an order never lowers dmin.
                    if (SchedDate.Date == DateTime.MinValue && FinishDate.Date != DateTime.MinValue)
                    {
                        SchedDate = new DateTime(workorder.ScheduledFinish.Year, workorder.ScheduledFinish.Month,
                        workorder.ScheduledFinish.Day, workorder.ScheduledFinish.Hour,
                        workorder.ScheduledFinish.Minute, workorder.ScheduledFinish.Second);
                    }

                    // dmax becomes midnight after the latest finish; a finish at 09:00 on day F
                    // gives dmax = F+1 at 00:00.
                    if (FinishDate != DateTime.MinValue && dmax.Date <= FinishDate)
                    {
                        dmax = new DateTime(FinishDate.Year, FinishDate.Month, FinishDate.Day, 0, 0, 0);
                        dmax = dmax.AddDays(1);
                    }
        
                    // Starts as Assigned, becomes Unassigned for a blank employee ID, and Overdue
                    // wins over both when the order is not completed and its due date is before
                    // today.
                    WorkOrderProjectSchedule oWOPSchedType = WorkOrderProjectSchedule.Assigned;

                    if (workorder.AssignedTo.EmployeeID.Trim() == "") //Unassigned
                    {
                        oWOPSchedType = WorkOrderProjectSchedule.Unassigned;
                    }
                    // If not Completed, and is past Due
                    if (workorder.CompletedDateTime == DateTime.MinValue 
                        && workorder.DueDateTime != DateTime.MinValue 
                        && workorder.DueDateTime < DateTime.Today)
                    {
                        oWOPSchedType = WorkOrderProjectSchedule.Overdue;
                    }

                    // Section to Add a new WorkOrder, a ScheduleBlock for it, and corresponding Menu Commands.

                    oWOProjectSchedule.AddWorkOrder("WO_" + workorder.WorkOrderNumber.ToString(),
                        workorder.Activity.ToString() + " # " + workorder.WorkOrderNumber.ToString(),
                        FeatureRowType.WorkOrder, 0);
                    
                    // An order with neither date still gets a row and a menu command, but no block
                    // on the time line.
                    if (SchedDate != DateTime.MinValue && FinishDate != DateTime.MinValue)
                    {
                        oWOProjectSchedule.AddScheduleBlock("WO_" + workorder.WorkOrderNumber.ToString(),
                            workorder.WorkOrderNumber.ToString(), SchedDate, FinishDate,
                            oWOPSchedType.ToString() + " (" + workorder.AssignedTo.EmployeeID + ")", oWOPSchedType);
                    }

                    // Allow window to open when clicked on
                    oWOProjectSchedule.AddMenuCommandToWorkOrder("WO_" + workorder.WorkOrderNumber.ToString(), false,
                        "View/Edit Work Order #" + workorder.WorkOrderNumber.ToString(), "OnOpenScheduleBlock", 0, 1);
                }

                // When no order had a start date the window begins now; when none had a finish it
                // ends one day after now.
                if (dmin == DateTime.MinValue)
                {
                    dmin = DateTime.Now;
                }
                if (dmax == DateTime.MinValue)
                {
                    dmax = DateTime.Now.AddDays(1);
                }

                #region Add Support for Begin and End Times
                    // The times are taken as invariant "HH:mm" text and split back into hours and
                    // minutes for the window bounds; dates set from order data carry 00:00, while
                    // the defaults carry the current time of day.
                    string strBeginTime = dmin.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    string strEndTime = dmax.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                    // If both fall on the same day, push out the end time by 24 hours.
                    if( dmin.Date == dmax.Date )
                    {
                        dmax = dmax.AddDays(1);
                    }

                    string[] arrBeginTimeParts = strBeginTime.Split(':');
                    string[] arrEndTimeParts = strEndTime.Split(':');

                    // Sets a fixed horizontal scale and then applies the bounds computed above.
                    oWOProjectSchedule.DisplayPixelsPerDay = 64;
                    oWOProjectSchedule.BeginTime = new DateTime(dmin.Year, dmin.Month, dmin.Day, Converter.CastToInt(arrBeginTimeParts[0]), Converter.CastToInt(arrBeginTimeParts[1]), 0);
                    oWOProjectSchedule.EndTime = new DateTime(dmax.Year, dmax.Month, dmax.Day, Converter.CastToInt(arrEndTimeParts[0]), Converter.CastToInt(arrEndTimeParts[1]), 0);
                    oWOProjectSchedule.ScheduleBlockZoomRuleName = null;
                #endregion
            }
            return res;

        }

        /// <summary>
        /// Opens the work order viewer for a clicked schedule block.
        /// </summary>
        /// <param name="sResourceKey">Resource key in the form WO_{number}</param>
        /// <param name="sBlockKey">Work order number of the block</param>
        /// <returns></returns>
        public Result OnOpenScheduleBlock(string sResourceKey, string sBlockKey)
        {
            // The block key is the work order number passed as AddScheduleBlock's second argument;
            // a click from a row's menu command has no block key, so the number is taken from the
            // row key, "WO_123" giving "123".
            Result res = Result.Success;
            // Use the block key if one was passed in, otherwise take the number from the resource key.
            if (sBlockKey.Trim() != "")
            {
                res = res + base.CallChildApplet("Welririx.WorkManagement.WorkOrderViewerApplet",
                    new WebEvents.EventDelegate(this.BackFromSourceViewer), Converter.CastToInt(sBlockKey));
            }
            else
            {
                string[] arrResources = sResourceKey.Split('_');
                res = res + base.CallChildApplet("Welririx.WorkManagement.WorkOrderViewerApplet",
                    new WebEvents.EventDelegate(this.BackFromSourceViewer), Converter.CastToInt(arrResources[1]));
            }            
            return res;

        }

        /// <summary>
        /// Handles the callback from the SourceView Call.
        /// </summary>
        /// <returns></returns>
        public Result BackFromSourceViewer(params object[] keys)
        {
            // Nothing needs to be refreshed when the work order viewer returns.
            Result res = Result.Success;
            return res;
        }


        /// <summary>
        /// Finds the Control, and returns the decorated name.
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        private string GetControlName(string sName)
        {
            // Returns the full key of the first control value whose name ends with sName, or ""
            // when none does. The bulk actions pass "gdSearch" and read the grid state under the
            // returned name.
            string sret = "";
            // Find the name of the control
            IDictionaryEnumerator oDE = VContext.ControlValues.GetEnumerator();
            if (oDE != null)
            {
                // Matching the end of the key allows for prefixes added when applets are nested;
                // if several keys end with the same text, the first one the enumerator yields
                // wins.
                while (oDE.MoveNext())
                {
                    // If the control name ends with this string, store it to the variable and break. 
                    // Note: Was caused by nested applets such as in Expenses applet.
                    if (oDE.Key.ToString().EndsWith(sName))
                    {
                        sret = oDE.Key.ToString();
                        break;
                    }
                }
            }
            return sret;
        }



        /// <summary>
        /// Initializes This View with no Args.
        /// </summary>
        /// <returns></returns>
        public override Result InitView()
        {
            // Every InitView overload saves this page so InitialLoad takes the lookup branch.
            this.SaveStateValue("CurrentPage", "WorkOrderLookup.ascx");
            this.SaveStateValue("SV_MODAL", false);

            return base.InitView(false, PagePath + "/WorkOrderLookup.ascx");
        }


        /// <summary>
        /// Initializes This View with ObjectKey.
        /// </summary>
        /// <returns></returns>
        public override Result InitView(Object AssetType)
        {
            // Opens the lookup for one asset type and keeps what InitialLoad needs to preset the
            // asset control.
            Result res = Result.Success;

            this.SaveStateValue("SV_MODAL", false);

            // Create the Asset Type Control.
            IAssetType oAssetType = this.NewComponent<IAssetType>();
            // The asset type component turns the type number into the moniker of the applet that
            // edits that type.
            oAssetType.AssetType = Converter.CastToInt(AssetType);

            this.SaveStateValue(ASSETMON, oAssetType.AppletMoniker);
            // Stored as text; InitialLoad converts it back with CastToInt.
            this.SaveStateValue(ASSETTYPECODE, AssetType.ToString());

            this.SaveStateValue("CurrentPage", "WorkOrderLookup.ascx");
            // Pass in Work Order Lookup Page.
            res = base.InitView(false, PagePath + "/WorkOrderLookup.ascx");

            return res;
        }


        /// <summary>
        /// Initializes This View with ObjectKey.
        /// </summary>
        /// <returns></returns>
        public Result InitView(ComponentList CL)
        {
            // Opens the lookup already filled with the work orders in CL, built into a table whose
            // column captions are the binding paths the grid columns use.
            Result res = Result.Success;
            
            this.SaveStateValue("CurrentPage", "WorkOrderLookup.ascx");
            this.SaveStateValue("SV_MODAL", false);

            DataTable dtBulkWo = new DataTable();

            // Column order matters: the values in the row array below are placed by position, so a
            // column added or moved here must be matched there.
            dtBulkWo.Columns.Add("gcWorkOrderKey", System.Type.GetType("System.Int32"));
            dtBulkWo.Columns.Add("gcWorkOrderPhase", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcActivityCode", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcAsset", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcUnitID", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcAssignedTo", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcInitiatedOn", System.Type.GetType("System.DateTime"));
            dtBulkWo.Columns.Add("gcScheduledOn", System.Type.GetType("System.DateTime"));
            dtBulkWo.Columns.Add("gcStartedOn", System.Type.GetType("System.DateTime"));
            dtBulkWo.Columns.Add("gcDueOn", System.Type.GetType("System.DateTime"));
            dtBulkWo.Columns.Add("gcCompletedOn", System.Type.GetType("System.DateTime"));
            dtBulkWo.Columns.Add("gcMaintType", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcPriority", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcProblem", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcArea", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcSubArea", System.Type.GetType("System.String"));
            dtBulkWo.Columns.Add("gcMagic", System.Type.GetType("System.String"));

            // Captions bind each column to a work order property path; column 0's caption
            // "WorkOrder.WorkOrderNumber" is the path the bulk actions look for in selected rows.
            dtBulkWo.Columns[0].Caption = "WorkOrder.WorkOrderNumber";
            dtBulkWo.Columns[1].Caption = "WorkOrder.Milestone.Code";
            dtBulkWo.Columns[2].Caption = "WorkOrder.Activity.ActivityCode";
            dtBulkWo.Columns[3].Caption = "WorkOrder.AssetType.Description";
            dtBulkWo.Columns[4].Caption = "WorkOrder.Asset.ID";
            dtBulkWo.Columns[5].Caption = "WorkOrder.AssignedTo.EmployeeID";
            dtBulkWo.Columns[6].Caption = "WorkOrder.InitiatedDateTime";
            dtBulkWo.Columns[7].Caption = "WorkOrder.ScheduledDateTime";
            dtBulkWo.Columns[8].Caption = "WorkOrder.StartDateTime";
            dtBulkWo.Columns[9].Caption = "WorkOrder.DueDateTime";
            dtBulkWo.Columns[10].Caption = "WorkOrder.CompletedDateTime";
            dtBulkWo.Columns[11].Caption = "WorkOrder.MaintenanceType.Code";
            dtBulkWo.Columns[12].Caption = "WorkOrder.Priority.Code";
            dtBulkWo.Columns[13].Caption = "WorkOrder.Problem.Code";
            dtBulkWo.Columns[14].Caption = "WorkOrder.Asset.Area";
            dtBulkWo.Columns[15].Caption = "WorkOrder.Asset.SubArea";

            // Add Address column
            dtBulkWo.Columns[16].Caption = "WorkOrder.Address";

            
            // Each entry's value is cast to IWorkOrder; an entry holding anything else throws
            // InvalidCastException, which is not caught here.
            foreach (DictionaryEntry dEntry in CL)
            {
                IWorkOrder WO;
                WO = (IWorkOrder)dEntry.Value;
                
                // The primary key goes into the Int32 column 0, the asset type description into
                // gcAsset, the asset ID into gcUnitID and the address into gcMagic.
                dtBulkWo.Rows.Add(new object[]{WO.PrimaryKey,WO.Milestone.Code,WO.Activity.ActivityCode,
                                  WO.AssetType.Description,WO.Asset.ID,WO.AssignedTo.EmployeeID,
                                  WO.InitiatedDateTime,WO.ScheduledDateTime,WO.StartDateTime,WO.DueDateTime,
                                  WO.CompletedDateTime,WO.MaintenanceType.Code,WO.Priority.Code,WO.Problem.Code,
                                  WO.Asset.Area,WO.Asset.SubArea,WO.Address});
            }

            // Nothing above changes res, so the base view is always opened with the table.
            if (res.IsSuccess)
            {
                // Pass in Work Order Lookup Page.
                res = base.InitView(true, true, PagePath + "/WorkOrderLookup.ascx", dtBulkWo);
            }

            return res;
        }

        /// <summary>
        /// Initializes the View with specific modal, initialsearch and work order number settings.
        /// </summary>
        public Result InitView(bool modal, bool initialSearch, int workOrderNumber)
        {
            // Popup entry: marks the view as a popup and keeps the work order number that
            // InitialLoad copies into the search box when it is greater than 1.
            this.SaveStateValue("CurrentPage", "WorkOrderLookup.ascx");
            this.SaveStateValue("SV_MODAL", modal);
            this.SaveStateValue("SV_ISPOPUP", true);
            this.SaveStateValue("SV_WORKORDER", workOrderNumber);
            return base.InitView(modal, initialSearch, PagePath + "/WorkOrderLookup.ascx");
        }

        /// <summary>
        /// Initializes the View with specific modal, initialsearch, work order number and multiselect settings.
        /// </summary>
        public Result InitView(bool modal, bool initialSearch, int workOrderNumber, bool multiSelect)
        {
            // Saved before delegating, since the overload it calls does not touch SV_MULTISELECT.
            this.SaveStateValue("SV_MULTISELECT", multiSelect);
            return this.InitView(modal, initialSearch, workOrderNumber);
        }

        public Result InitView(int nServiceRequestNumber, bool multiSelect)
        {
            // Opens the lookup as a non-modal popup for linking work orders to the service request
            // nServiceRequestNumber; its presence in state changes both OnSelect and
            // PerformSearch.
            this.SaveStateValue("CurrentPage", "WorkOrderLookup.ascx");
            this.SaveStateValue("SV_MODAL", false);
            this.SaveStateValue("SV_ISPOPUP", true);
            this.SaveStateValue("SV_MULTISELECT", multiSelect);
            this.SaveStateValue(SV_CRM_SERVICE_REQUEST_NUM, nServiceRequestNumber);
            return base.InitView(false, false, PagePath + "/WorkOrderLookup.ascx");
        }

        public Result InitView(int nIncidentKey, string appType, bool multiSelect)
        {
            // Same setup as the service request entry, but the incident key is kept instead, so
            // OnSelect links selections to that incident.
            this.SaveStateValue("CurrentPage", "WorkOrderLookup.ascx");
            this.SaveStateValue("SV_MODAL", false);
            this.SaveStateValue("SV_ISPOPUP", true);
            this.SaveStateValue("SV_MULTISELECT", multiSelect);
            this.SaveStateValue(SV_INC_INCIDENT_NO, nIncidentKey);
            return base.InitView(false, false, PagePath + "/WorkOrderLookup.ascx");
        }

        /// <summary>
        /// Removes/Cleans-Up the State Values.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears each key this class saves through SaveStateValue, so a later InitView starts
            // from a clean state; a new state key added elsewhere in this class needs a matching
            // line here.
            base.CleanUpStateSettings();

            this.ClearStateValue("CurrentPage");
            this.ClearStateValue(ASSETMON);
            this.ClearStateValue(ASSETTYPECODE);
            this.ClearStateValue("NumberOfWorkOrders");            
        
            // popup supporting values
            this.ClearStateValue("PopupSession");
            this.ClearStateValue("SV_ISPOPUP");
            this.ClearStateValue("SV_MODAL");
            this.ClearStateValue("SV_WORKORDER");
            this.ClearStateValue("SV_MULTISELECT");
            this.ClearStateValue(SV_CRM_SERVICE_REQUEST_NUM);
            this.ClearStateValue(SV_SELECTIONS);
            this.ClearStateValue(SV_CONFIRM_SELECTION_WOKEY);
            this.ClearStateValue(SV_INC_INCIDENT_NO);
            this.ClearStateValue("WorkOrderKeys");
        }


        /// <summary>
        /// Functionality on Request Type Lookup button.
        /// </summary>
        public Result OpenReqTypeLookupWin()
        {
            Result res = Result.Success;
            return res;
        }

        /// <summary>
        /// Functionality on Activity Definition Lookup button.
        /// </summary>
        public Result ActivityDefnPopupSearch()
        {
            Result res = Result.Success;
            object[] oParams = new object[1];
            string strKey = null;

            // The value of the control that raised the event is passed to the popup as its only
            // parameter, and that control's ID is kept under "PopupSession".
            strKey = this.GetControlValue(VContext.SourceID).ToString();
            oParams[0] = strKey;

            this.SaveStateValue("PopupSession", VContext.SourceID);

            res = base.CallChildApplet(
                "Welririx.WorkManagement.ActivityDefnPopupApplet",
                new WebEvents.EventDelegate(this.ActvityDefnPopupClosed), oParams);
            
            return res;
        }

        /// <summary>
        /// Callback function for Activity Defn lookup.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result ActvityDefnPopupClosed(params object[] val)
        {
            // Writes the first value returned by the popup into the first control whose name ends
            // with "ebActivity"; an empty return leaves the form unchanged.
            Result res = Result.Success;
            if (val.Length > 0)
            {
                // A non-string first value throws InvalidCastException here.
                string AddKey = (string)val[0];

                IDictionaryEnumerator ENUM = this.VContext.ControlValues.GetEnumerator();
                while (ENUM.MoveNext())
                {
                    string strName = ENUM.Key.ToString();
                    if (strName.EndsWith("ebActivity"))
                    {
                        res = this.SetControlValue(strName, AddKey);
                        break;
                    }
                }
            }
            return res;
        }


        /// <summary>
        /// Opens the view that will allow work orders to be moved between work projects.
        /// </summary>
        public Result LookupWOProjectViewer()
        {
            // Loads every selected work order into a new collection, registers it as
            // "WorkOrderCol" and opens the project viewer page, whose InitialLoad calls
            // LoadScheduleViewer on that collection.
            Result res = Result.Success;
            int WOK = 0;
            string ColumnName = "";
            string strControlID = GetControlName("gdSearch");
            GridState cntrl = this.GetControlValue(strControlID) as GridState;

            IWorkOrderCollection oWOColl;

            IWorkOrder oWO = null;
            oWOColl = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");

            // The grid state is used without a null check, so "gdSearch" must be found by
            // GetControlName.
            if (cntrl.SelectedRows.Count > 0)
            {
                // Get all the selected work orders, and add to the collection for loading
                    foreach (GridState.GridRow row in cntrl.SelectedRows)
                    {
                        // Rows are read only when the grid has a primary column; otherwise the
                        // viewer opens with an empty collection.
                        if (cntrl.PrimaryColumn != null)
                        {
                            foreach (GridState.GridCell cell in row.Cells)
                            {
                                ColumnName = cell.Column.Bind;
                                if (ColumnName.CompareTo("WorkOrder.WorkOrderNumber") == 0)
                                {
                                    oWO = (IWorkOrder)oWOColl.NewChild();
                                    // int.Parse throws on a cell value that is not a whole number,
                                    // leaving the method by exception.
                                    WOK = int.Parse(cell.Value.ToString());
                                    oWO.WorkOrderNumber = WOK;

                                    // Only the last load's result is kept, and OpenWindow's result
                                    // replaces it below.
                                    res = oWO.LoadByKey();
                                }
                            }
                        }
                    }

                    // Registering the collection before the window opens is what lets the viewer
                    // page find it.
                    this.CompList.Add(oWOColl, "WorkOrderCol");
                    // This is the bulk view which should display multiple work orders that are selected from the result list.
                    res = this.OpenWindow(PagePath + "/WorkOrderProjectViewer.aspx", 800, 600);
                
                
            }
            else
            {
                // With no row selected, the localized "SelectWorkOrder" message is shown and
                // Success is returned.
                string strKey2 = "SelectWorkOrder";

                base.LoadLocalString(ref strKey2, strKey2);
                base.OpenMessageBox(strKey2, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Exclamation);
            }

            return res;
        }

        /// <summary>
        /// Opens the confirmation window for deleting the selected work orders.
        /// </summary>
        /// <returns></returns>
        public Result DeleteWorkOrders()
        {
            // Does not delete anything: it records the selection count and the confirmation page,
            // then opens the modal page whose OK button leads to DeleteBulkWorkOrders.
            Result result = Result.Success;
            string strControlID = GetControlName("gdSearch");
            GridState objGridState = this.GetControlValue(strControlID) as GridState;



            // With nothing selected no window opens and Success is returned.
            if (objGridState.SelectedRows.Count > 0)
            {
                int nNumWOs = objGridState.SelectedRows.Count;
                // InitialLoad of the confirmation page reads this count to build the button text.
                SaveStateValue("NumberOfWorkOrders", nNumWOs);
                SaveStateValue("CurrentPage", "BulkWODeleteConfirm.aspx");
                result = base.OpenModalWindow(PagePath + "/BulkWODeleteConfirm.aspx", 350, 156, "Delete Work Order Confirmation");
            }

            return result;
        }

        public Result OnDeleteConfirmCancel()
        {
            // Closes the confirmation page without running any follow-up.
            return this.CloseView(false);
        }

        public Result OnDeleteConfirmOK()
        {
            Result res;
            // Passes the method name DeleteBulkWorkOrders to CloseModalView; the check-in and
            // usage-reading pages below follow the same pattern.
            res = base.CloseModalView("DeleteBulkWorkOrders");
            return res;
        }
        public Result CheckInWorkOrders()
        {
            Result result = Result.Success;

            // Access right 12294 is required before the grid is even read; without it error 1104
            // is shown in an error box and returned.
            if (!base.CurrentUser.HasAccess(12294))
            {
                result = new Result(this, 1104L, ResultSeverity.Error, "User does not have permission to check In");
                base.OpenErrorBox(result);
                return (result);
            }

            string strControlID = GetControlName("gdSearch");
            GridState objGridState = this.GetControlValue(strControlID) as GridState;

            // Mirrors DeleteWorkOrders: saves the count and page for InitialLoad, then opens the
            // modal check-in confirmation.
            if (objGridState.SelectedRows.Count > 0)
            {
                int nNumWOs = objGridState.SelectedRows.Count;
                SaveStateValue("NumberOfWorkOrders", nNumWOs);
                SaveStateValue("CurrentPage", "WOCheckInConfirm.aspx");
                result = base.OpenModalWindow(PagePath + "/WOCheckInConfirm.aspx", 350, 156, "Work Order Check-In Confirmation");
            }

            return result;
        }

        public Result OnCheckInConfirmCancel()
        {
            return this.CloseView(false);
        }

        public Result OnCheckInConfirmOK()
        {
            // Passes the method name CheckInBulkWorkOrders to CloseModalView.
            return base.CloseModalView("CheckInBulkWorkOrders");
        }

        public Result CheckInBulkWorkOrders()
        {
            // Loads the selected work orders into a new "WorkOrderCol" collection, then for each
            // order requires it to be checked out and marks it not mobile, refreshing the search
            // when all succeed.
            Result result = Result.Success;
            int nWOKey = 0;
            string strColumnName = "";

            string strControlID = GetControlName("gdSearch");
            GridState objGridState = this.GetControlValue(strControlID) as GridState;
            IWorkOrder oWO = null;
            IWorkOrderCollection oWOColl;
            oWOColl = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
            // This replaces the registration from SetDefaultValues for the rest of the session's
            // calls that read "WorkOrderCol".
            CompList.Add(oWOColl, "WorkOrderCol");

            

            if (objGridState.SelectedRows.Count > 0)
            {
                // Get all the selected work orders, and add to the collection for loading
                foreach (GridState.GridRow row in objGridState.SelectedRows)
                {
                    if (objGridState.PrimaryColumn != null)
                    {
                        foreach (GridState.GridCell cel in row.Cells)
                        {
                            strColumnName = cel.Column.Bind;
                            if (strColumnName.CompareTo("WorkOrder.WorkOrderNumber") == 0)
                            {
                                oWO = (IWorkOrder)oWOColl.NewChild();
                                nWOKey = int.Parse(cel.Value.ToString());
                                oWO.WorkOrderNumber = nWOKey;                        
                                        
                                // Only the last load's result survives the row loop and gates the
                                // first iteration below.
                                result = oWO.LoadByKey();
                                
                            }

                            
                        }
                    }
                }
                try
                {
                    
                    // Once result fails, later orders skip both the reload and
                    // SetWorkOrderNotMobile, but each is still checked for IsMobile.
                    foreach (IWorkOrder item in oWOColl)
                    {
                        // Load the objects.
                        if (result.IsSuccess)
                            result = item.LoadByKey();

                        // Perform Checks
                        if (item.IsMobile == "N")
                        {                        
                            result = new Result(this, 1104L, ResultSeverity.Error, "Work Order is not Checked Out");
                            base.OpenErrorBox(result);
                            return (result);
                        }

                        if (result.IsSuccess)
                            result = item.SetWorkOrderNotMobile();

                    }

                    // Update the Grid - Confirm what's in there.
                    if (result.IsSuccess == true)
                        this.PerformSearch();

                }                        
                catch (System.Exception txt)
                {
                    // Any exception while looping or searching becomes error 1077.
                    result = new Result(this, 1077L, ResultSeverity.Error, "There was an error while Checking In Work Order",txt);
                }
            }


            return result;
            
        }


        public Result DeleteBulkWorkOrders()
        {
            // Deletes the selected work orders one at a time, each in its own "DeleteWO"
            // transaction, and stops at the first order that still has usage readings so the user
            // can choose what to do with them.
            Result res = Result.Success;
            int nWOKey = 0;
            string strColumnName = "";

            string strControlID = GetControlName("gdSearch");
            GridState objGridState = this.GetControlValue(strControlID) as GridState;
            IWorkOrder oWO = null;
            IWorkOrderCollection oWOColl;
            oWOColl = (IWorkOrderCollection)this.NewComponent("Welririx.WorkManagement.WorkOrderCollection");
            // The collection stays registered after this method, and DeleteUsageReadings or
            // DoNotDeleteUsageReadings iterate all of it once the usage page closes.
            CompList.Add(oWOColl, "WorkOrderCol");

            if (objGridState.SelectedRows.Count > 0)
            {
                // Get all the selected work orders, and add to the collection for loading
                foreach (GridState.GridRow row in objGridState.SelectedRows)
                {
                    if (objGridState.PrimaryColumn != null)
                    {
                        foreach (GridState.GridCell cel in row.Cells)
                        {
                            strColumnName = cel.Column.Bind;
                            if (strColumnName.CompareTo("WorkOrder.WorkOrderNumber") == 0)
                            {
                                oWO = (IWorkOrder)oWOColl.NewChild();
                                nWOKey = int.Parse(cel.Value.ToString());
                                oWO.WorkOrderNumber = nWOKey;
                                
                                res = oWO.LoadByKey();
                            }
                        }
                    }
                }

                try
                {
                    foreach (IWorkOrder item in oWOColl)
                    {
                        // The transaction name ties BeginTransaction to the matching Commit or
                        // Rollback below.
                        res = item.GetProvider().BeginTransaction("DeleteWO");
                        if (res.IsSuccess)
                            res = item.LoadByKey();
                        if (res.IsSuccess == true)
                        {
                            IUsageReadingCollection oURColl;
                            oURColl = (IUsageReadingCollection)this.NewComponent("Welririx.AssetManagement.UsageReadingCollection");
                            oURColl.WorkOrder = item.WorkOrderNumber;
                                
                            // Added rather than assigned, so a failure from the reload above is
                            // kept.
                            res += oURColl.Load();
                            if (res.IsSuccess == true)
                            {

                                // Readings exist: the usage confirmation page opens, this order's
                                // transaction is rolled back and the loop ends, so orders already
                                // deleted stay committed and later ones are not touched here.
                                if (oURColl.Count > 0)
                                {
                                    res = this.OpenModalWindow(PagePath + "/UsageDeleteConfirm.aspx", 620, 186, "Delete Usage Reading Confirmation");
                                    item.GetProvider().Rollback("DeleteWO");
                                    break;
                                }
                                else
                                {
                                    // No readings: the order is deleted and committed, or rolled
                                    // back when the delete fails, and the loop moves to the next
                                    // order.
                                    res = item.Delete();
                                    if (res.IsSuccess == true)
                                    {
                                        res += item.GetProvider().Commit("DeleteWO");
                                    }
                                    else
                                        item.GetProvider().Rollback("DeleteWO");

                                }
                            }
                        }
                    }

                    // The grid is refreshed only when the last result succeeded.
                    if (res.IsSuccess)
                        this.PerformSearch();
                }
                catch (System.Exception txt)
                {
                    res = new Result(this, 1077L, ResultSeverity.Error, "There was an error while reloading the Supported Assets grid", txt);
                }
            }

            return res;
        }

        public Result OnUsgDeleteYes()
        {
            Result res;
            // Passes the method name DeleteUsageReadings to CloseModalView.
            res = base.CloseModalView("DeleteUsageReadings");
            return res;
        }

        public Result DeleteUsageReadings()
        {
            // For each order in "WorkOrderCol", deletes its usage readings and then the order
            // inside a "DeleteURs" transaction, committing and refreshing the search after each
            // order; a null collection returns Success.
            Result result = Result.Success;

            IWorkOrderCollection oWOColl = (IWorkOrderCollection)CompList.GetByID("WorkOrderCol");
            if (oWOColl != null)
            {
                foreach (IWorkOrder myWO in oWOColl)
                {

                    // Assigned, not added, so each order starts from a fresh result and the value
                    // returned reflects only the last order processed.
                    result = myWO.GetProvider().BeginTransaction("DeleteURs");
                    if(result.IsSuccess)
                        result = myWO.LoadByKey();
                    if (result.IsSuccess == true)
                    {
                        IUsageReadingCollection oURColl;
                        oURColl = (IUsageReadingCollection)this.NewComponent("Welririx.AssetManagement.UsageReadingCollection");
                        oURColl.WorkOrder = myWO.WorkOrderNumber;
                        result += oURColl.Load();
                        if (result.IsSuccess == true)
                        {
                            if (oURColl.Count > 0)
                            {
                                foreach (IUsageReading myUsage in oURColl)
                                {
                                    // Readings are deleted one by one with results added, so any
                                    // failed reading stops the order delete below.
                                    result += myUsage.Delete();
                                }
                            }
                            if(result.IsSuccess == true)
                            result = myWO.Delete();
                        }
                    }
                    if (result.IsSuccess == true)
                    {
                        result += myWO.GetProvider().Commit("DeleteURs");
                        if (result.IsSuccess == true)
                            result += this.PerformSearch();
                    }
                    else
                    {
                        // A failed order is rolled back alone and the loop continues with the next
                        // one.
                        myWO.GetProvider().Rollback("DeleteURs");
                    }
                }
            }
            return result;
        }

        public Result OnUsgDeleteNo()
        {
            Result res;
            // Passes the method name DoNotDeleteUsageReadings to CloseModalView.
            res = base.CloseModalView("DoNotDeleteUsageReadings");
            return res;
        }

        public Result DoNotDeleteUsageReadings()
        {
            // Same loop as DeleteUsageReadings under an "UpdateURs" transaction, except that each
            // usage reading is kept and updated to work order number 1 before the order itself is
            // deleted.
            Result result = Result.Success;

            IWorkOrderCollection oWOColl = (IWorkOrderCollection)CompList.GetByID("WorkOrderCol");
            if (oWOColl != null)
            {
                foreach (IWorkOrder myWO in oWOColl)
                {

                    result = myWO.GetProvider().BeginTransaction("UpdateURs");
                    if (result.IsSuccess)
                        result = myWO.LoadByKey();
                    if (result.IsSuccess == true)
                    {
                        IUsageReadingCollection oURColl;
                        oURColl = (IUsageReadingCollection)this.NewComponent("Welririx.AssetManagement.UsageReadingCollection");
                        oURColl.WorkOrder = myWO.WorkOrderNumber;
                        result += oURColl.Load();
                        if (result.IsSuccess == true)
                        {
                            if (oURColl.Count > 0)
                            {
                                foreach (IUsageReading myUsage in oURColl)
                                {
                                    myUsage.WorkOrder.WorkOrderNumber = 1;
                                    result += myUsage.Update();
                                }
                            }
                            if (result.IsSuccess == true)
                            result = myWO.Delete();
                        }
                    }
                    if (result.IsSuccess == true)
                    {
                        result += myWO.GetProvider().Commit("UpdateURs");
                        if (result.IsSuccess == true)
                            result += this.PerformSearch();
                    }
                    else
                    {
                        myWO.GetProvider().Rollback("UpdateURs");
                    }
                }
            }
            return result;
        }

        public Result OnSelectRequestType(params object[] keys)
        {
            // A null or empty return leaves the form unchanged; otherwise the first value's text
            // goes into the first control whose name ends with "ebReqType".
            Result res = Result.Success;
            if (keys == null || keys.Length == 0)
                return res;

            string AddKey = keys[0].ToString();

            IDictionaryEnumerator ENUM = this.VContext.ControlValues.GetEnumerator();
            while (ENUM.MoveNext())
            {
                string strName = ENUM.Key.ToString();
                if (strName.EndsWith("ebReqType"))
                {
                    res = this.SetControlValue(strName, AddKey);
                    break;
                }
            }
            return res;
        }
	
        
        /// <summary>
        /// Complete Multiple Work Orders
        /// </summary>
        /// <returns></returns>
        public Result CompleteWorkOrders()
        {
            // Loads the selected work orders into the registered "WorkOrderCol" collection and
            // hands it to the completion popup; the popup's callback reports the count and
            // refreshes the list.
            Result result = Result.Success;
            string ColumnName = "";
            int WOK = 0;
            string strControlID = GetControlName("gdSearch");
            GridState objGridState = this.GetControlValue(strControlID) as GridState;

            if (objGridState.SelectedRows.Count > 0)
            {
                IWorkOrder oWO = null;
                IWorkOrderCollection oWO_Coll;
                // Relies on SetDefaultValues, or an earlier bulk action, having registered this
                // collection; it is cleared so only the current selection is passed on.
                oWO_Coll = (IWorkOrderCollection)CompList.GetByID("WorkOrderCol");
                oWO_Coll.Clear();

                int nNumWOs = objGridState.SelectedRows.Count;
                // The selection count is saved before the loop; incrementing nNumWOs afterwards
                // does not change the stored value.
                this.SaveStateValue("NumberOfWorkOrders", nNumWOs);

                // Get all the selected work orders, and add to the collection for loading
                foreach (GridState.GridRow row in objGridState.SelectedRows)
                {
                    if (objGridState.PrimaryColumn != null)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            ColumnName = cell.Column.Bind;
                            if (ColumnName.CompareTo("WorkOrder.WorkOrderNumber") == 0)
                            {
                                oWO = (IWorkOrder)oWO_Coll.NewChild();
                                WOK = int.Parse(cell.Value.ToString());
                                oWO.WorkOrderNumber = WOK;

                                result = oWO.LoadByKey();
                                // Both paths leave the cell loop after the first
                                // "WorkOrder.WorkOrderNumber" cell, so each row adds at most one
                                // order.
                                if (!result.IsSuccess || result.Code == Result.NoDataFound.Code)
                                {
                                    break;
                                }
                                nNumWOs++;
                                break;
                            }
                        }
                    }
                }

                // Call the Completion Popup
                this.SaveStateValue("CurrentPage", "WOCompletion.aspx");

                // CurrentPage is set before the popup opens; the collection object itself is
                // handed to the child applet.
                result = base.CallChildApplet("Welririx.WorkManagement.WOCompletionPopupApplet",
                    new WebEvents.EventDelegate(this.WOCompletionPopupClosed), oWO_Coll);
            }
            else
            {
                // With no row selected the localized "SelectWorkOrders" message is shown and
                // Success is returned.
                string strKey2 = "SelectWorkOrders";
                base.LoadLocalString(ref strKey2, strKey2);
                base.OpenMessageBox(strKey2, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Exclamation);
            }


            return result;
        }

        /// <summary>
        /// Callback from the completion popup; reports the number of completed work orders and refreshes the search.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result WOCompletionPopupClosed(params object[] val)
        {
            Result result = Result.Success;


            // Acts only when the popup returns an int count first; any other return leaves the
            // list and collection untouched.
            if (val.Length > 0 && val[0] is int)
            {
                int BulkCompletedCount = (int)val[0];

                string strMsgID1 = "NumWorkOrderUpdated";
                // The count is passed into the localized "NumWorkOrderUpdated" text before the
                // message box is shown.
                result += base.LoadLocalString(ref strMsgID1, strMsgID1, BulkCompletedCount.ToString());
                result += base.OpenMessageBox(strMsgID1, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Exclamation);

                IWorkOrderCollection oWO_Coll = (IWorkOrderCollection)base.CompList.GetByID("WorkOrderCol");
                // Emptied so a later bulk action starts from no orders.
                oWO_Coll.Clear();

                PerformSearch();


            }



            return result;
        }

        /// <summary>
        /// this function checks if the current activity definition 
        /// uses workflow "Asset" and required asset relationship.
        /// If true, bAssetRequired is set.
        /// </summary>
        /// <param name="oMS"></param>
        /// <returns></returns>
        public Result ActivityCheckConstraint(IMilestone oMS, out bool bAssetRequired)
        {
            // Reports whether the milestone's "Asset" workflow item requires an asset to complete:
            // the workflow row is loaded by milestone key and item, and bAssetRequired is true
            // only when it loads, has data and its CreateOption is
            // "CreateAssetRequiredforCompletion".
            Result result = Result.Success;
            bAssetRequired = false;

            IActivityWorkFlow oAWF;
            oAWF = (IActivityWorkFlow)this.NewComponent("Welririx.WorkManagement.ActivityWorkFlow");
            oAWF.Milestone = oMS.MilestoneKey;
            oAWF.WorkFlowItem = "Asset";

            result += oAWF.LoadByKey();

            if (result.IsSuccess && !result.IsNoDataFound && oAWF.CreateOption == "CreateAssetRequiredforCompletion")
            {
                bAssetRequired = true;
            }

            return result;
        }
        
        
        /// <summary>
        /// Performs the Search functionality.
        /// </summary>
        /// <returns></returns>
        public override Result PerformSearch()
        {
            // Builds where-operatives from the ribbon drop-downs, the service request in state and
            // the linear asset range, and searches with them, or runs the base search when none
            // apply.
            Result res = Result.Success;
            DBOperativeCollection oDBOpCollection = new DBOperativeCollection();
            
            // For each drop-down only "YES" or "NO" adds a criterion; "BOTH" or any other value
            // leaves that field unfiltered.
            string strAssigned = ((object)this.GetControlValue(this.GetDecoratedName(CTRL_DDB_ASSIGNED))).ToString();
            if (strAssigned != null)
            {
                if (strAssigned.Equals("YES"))
                {
                    // Assigned YES matches IsAssigned = 'Y'; NO matches anything other than 'Y'.
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsAssigned", Welririx.Core.Data.ComparisonOperator.Equal, "Y"));
                }
                if (strAssigned.Equals("NO"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsAssigned", Welririx.Core.Data.ComparisonOperator.NotEqual, "Y"));
                }
            }

            // Reset before each read; the next line replaces it straight away.
            strAssigned = NullDefault.StringDefault;
            strAssigned = ((Object)this.GetControlValue(this.GetDecoratedName(CTRL_DDB_INITIATED))).ToString();
            if (strAssigned != null)
            {
                if (strAssigned.Equals("YES"))
                {
                    // Initiated YES matches orders initiated today or later; NO matches those
                    // initiated before today.
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.InitiatedDateTime", Welririx.Core.Data.ComparisonOperator.GreaterOrEqual, DateTime.Today));
                }
                if (strAssigned.Equals("NO"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.InitiatedDateTime", Welririx.Core.Data.ComparisonOperator.Less, DateTime.Today));
                }
            }

            strAssigned = NullDefault.StringDefault;
            strAssigned = ((object)this.GetControlValue(this.GetDecoratedName(CTRL_DDB_SCHEDULED))).ToString();
            if (strAssigned != null)
            {
                if (strAssigned.Equals("YES"))
                {
                    // Scheduled, started and completed work the same way as assigned, against
                    // their own 'Y' flags.
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsScheduled", Welririx.Core.Data.ComparisonOperator.Equal, "Y"));
                }
                if (strAssigned.Equals("NO"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsScheduled", Welririx.Core.Data.ComparisonOperator.NotEqual, "Y"));
                }
            }

            strAssigned = NullDefault.StringDefault;
            strAssigned = ((object)this.GetControlValue(this.GetDecoratedName(CTRL_DDB_STARTED))).ToString();
            if (strAssigned != null)
            {
                if (strAssigned.Equals("YES"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsWorkStarted", Welririx.Core.Data.ComparisonOperator.Equal, "Y"));
                }
                if (strAssigned.Equals("NO"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsWorkStarted", Welririx.Core.Data.ComparisonOperator.NotEqual, "Y"));
                }
            }

            strAssigned = NullDefault.StringDefault;
            strAssigned = ((object)this.GetControlValue(this.GetDecoratedName(CTRL_DDB_DUE))).ToString();
            if (strAssigned != null)
            {
                if (strAssigned.Equals("YES"))
                {
                    // Due YES matches a due date before today and NO a due date today or later;
                    // LoadReportStatusDropDownBoxes fills this drop-down from the status's Overdue
                    // value.
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.DueDateTime", Welririx.Core.Data.ComparisonOperator.Less, DateTime.Today));
                }
                if (strAssigned.Equals("NO"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.DueDateTime", Welririx.Core.Data.ComparisonOperator.GreaterOrEqual, DateTime.Today));
                }
            }

            strAssigned = NullDefault.StringDefault;
            strAssigned = ((object)this.GetControlValue(this.GetDecoratedName(CTRL_DDB_COMPLETED))).ToString();
            if (strAssigned != null)
            {
                if (strAssigned.Equals("YES"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsCompleted", Welririx.Core.Data.ComparisonOperator.Equal, "Y"));
                }
                if (strAssigned.Equals("NO"))
                {
                    oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                        "WorkOrder.IsCompleted", Welririx.Core.Data.ComparisonOperator.NotEqual, "Y"));
                }
            }

            #region Implement Service Request search functionality
            // When a service request number is in state, work orders whose service request number
            // equals it are excluded from the results.
            object srNum = GetStateValue(SV_CRM_SERVICE_REQUEST_NUM);
            if (srNum != null)
            {
                oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                    "WorkOrder.ServiceRequest.ServiceRequestNumber", Welririx.Core.Data.ComparisonOperator.NotEqual, srNum));
            }
            #endregion

            #region Linear From/To Search

            int lineartype = 0;
            // The range is read only when the asset type drop-down parses to 100; any other type,
            // or a value that is not a number, skips this block.
            if (int.TryParse(GetControlValueContaining<string>("AssetControl1_ddl"), out lineartype) && lineartype == 100)
            {
                VisualApplet linearAsset;
                IAsset asset = NewComponent<IAsset>();
                // An asset of that type supplies the applet moniker used to find the linear asset
                // child applet on this page.
                asset.AssetType.AssetType = lineartype;
                VisualDelegate child = FindChild(asset.AssetType.AppletMoniker);
                if (child != null)
                {
                    res += VisualApplet.GetAppletInstance(out linearAsset,
                        new VisualContext(null, Page, null, child.AppletID, child.Moniker, VContext.Data));
                    if (res.IsSuccess)
                    {
                        string fromfeetyypename = "FromValueInFeet";
                        // The child is told which state key to use, and the value is read back
                        // under that same key; a zero value adds no criterion, and the key is
                        // cleared once read.
                        res += linearAsset.Execute("GetFromFeet", fromfeetyypename);
                        if (res.IsSuccess && GetStateValue(fromfeetyypename) != null)
                        {
                            double fromFeetValue = Converter.CastToDouble(GetStateValue(fromfeetyypename));
                            if (fromFeetValue != 0)
                                oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                                    "WorkOrder.LinearFromFeet", ComparisonOperator.GreaterOrEqual, fromFeetValue));
                            ClearStateValue(fromfeetyypename);
                        }

                        fromfeetyypename = "ToValueInFeet";
                        // The same key variable is reused for the "to" value, which bounds
                        // LinearToFeet from above.
                        res += linearAsset.Execute("GetToFeet", fromfeetyypename);
                        if (res.IsSuccess && GetStateValue(fromfeetyypename) != null)
                        {
                            double toFeetValue = Converter.CastToDouble(GetStateValue(fromfeetyypename));
                            if (toFeetValue != 0)
                                oDBOpCollection.Add(new IDOperativeByCommonID("WorkManagement",
                                    "WorkOrder.LinearToFeet", ComparisonOperator.LessOrEqual, toFeetValue));
                            ClearStateValue(fromfeetyypename);
                        }
                    }
                }
            }

            #endregion
            
            try
            {
                if (Page != null)
                    Page.AddCommand(new CmdSetCurrentTab("_ctl0_gdSearchTabPane", "List"));

                // Any collected criterion sends the search through PerformSearchAddingWhereOps;
                // with none the plain base search runs.
                if (oDBOpCollection.Count > 0)
                {
                    res = PerformSearchAddingWhereOps(oDBOpCollection);
                }
                else
                {
                    // An exception from either search is swallowed, and res keeps the value it had
                    // before the search started.
                    res = base.PerformSearch();
                }
            }
            catch (System.Exception)
            {
            }

            return res;
        }

		public override Result ClearForm() 
		{
            return base.ClearForm();
		}

        /// <summary>
        /// Handles the Quit Seach Method on Applet
        /// </summary>
        /// <returns></returns>
        public override Result QuitSearch()
        {
            Result result = Result.Success;

            result = base.QuitSearch();

            return result;
        }

        /// <summary>
        /// opens the supporting applet for choosing a Service Request.
        /// </summary>
        /// <returns></returns>
        public Result OnRequestPopup()
        {
            // Opens the service request lookup, passing this view's modal flag and the request
            // number currently in the form so the lookup can start from it.
            Result res = Result.Success;

            bool bIsModal = false;
            object oIsModal = GetStateValue("SV_MODAL");
            // A missing or non-bool SV_MODAL counts as not modal.
            if ( oIsModal != null && oIsModal is bool )
            {
                bIsModal = (bool)oIsModal;
            }

            int nCurrentRequestNumber = Converter.CastToInt(GetControlValueContaining("ebRequestNumber"));
            res = base.CallChildApplet("Welririx.CRM.SRLookupApplet",
                new WebEvents.EventDelegate(this.BackFromRequestPopup), bIsModal, false, nCurrentRequestNumber);
            return res;
        }

        public Result BackFromRequestPopup(params object[] info)
        {
            Result res = Result.Success;
            // Only a GridState with a selected key changes the form; that key's text becomes the
            // request number.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState state = info[0] as GridState;

                if (state.SelectedKey != null)
                {
                    string requestNumber = state.SelectedKey.ToString();
                    SetControlValueContaining("ebRequestNumber", requestNumber);
                }
            }
            return res;
        }

        /// <summary>
        /// Popup Linear Sub Area Search Applet.
        /// </summary>
        /// <returns></returns>
        public Result OnPopupSubAreaSelected()
        {
            // Opens a lookup for the sub-area field. Without a usable asset type, or for type 100,
            // the lookup runs on the address area code; for any other type it runs on the type's
            // own component, for example a ComponentMoniker of "A.B.C" gives the key
            // "C.SubArea.Code".
            Result res = Result.Success;

            // Get Value in Asset Type
            string strKey1;
            // The drop-down value is the asset type number as text, or the NULLApplet placeholder
            // when no type is chosen.
            strKey1 = (string)(object)(this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl")));

            // Default Values for Sub Area Lookup
            string strKey2 = "Address.Area.Code";
            string strAppletMoniker = "Welririx.Property.Address";

            // check if an AssetType has been selected
            if (strKey1 != "" && strKey1 != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                // Create Component depending on Type.
                IAssetType oAssetType = NewComponent<IAssetType>();
                // A value that is neither empty, the placeholder nor a number throws
                // FormatException here.
                oAssetType.AssetType = System.Convert.ToInt32(strKey1);
                res = oAssetType.LoadByKey();

                // When the type fails to load or is not found, no popup opens and no message is
                // shown.
                if ( res.IsSuccess && !res.IsNoDataFound )
                {
                    // Non-linear
                    if (oAssetType.AssetType != 100)
                    {
                        strKey2 = oAssetType.ComponentMoniker.Substring(oAssetType.ComponentMoniker.LastIndexOf(".") + 1) + ".SubArea.Code";
                        strAppletMoniker = oAssetType.ComponentMoniker;
                    }

                    // call the system popup lookup
                    res += base.SystemPopupSearch(strAppletMoniker, strKey2);
                }
            }
            else
            {
                // No asset type chosen: the "SelectAsset" message is attached to ebSubArea as a
                // validation message rather than a box.
                res += DisplayMessage("SelectAsset", "ebSubArea");
            }
            return res;
        }

        /// <summary>
        /// Popup for Linear Area Field.
        /// </summary>
        /// <returns></returns>
        public Result OnPopupAreaSelected()
        {
            // Same flow as OnPopupSubAreaSelected, building "<last moniker part>.Area.Code" and
            // flagging ebArea when no asset type is chosen.
            Result res = Result.Success;

            string strKey1;
            strKey1 = (string)(object)(this.GetControlValue(this.GetDecoratedName("AssetControl1_ddl")));
            
            string strKey2 = "Address.Area.Code";
            string strAppletMoniker = "Welririx.Property.Address";

            // check if an AssetType has been selected
            if (strKey1 != "" && strKey1 != "Welririx.AssetManagement.AssetControl_NULLApplet")
            {
                // Create Component depending on Type.
                IAssetType oAssetType = NewComponent<IAssetType>();
                oAssetType.AssetType = System.Convert.ToInt32(strKey1);
                res = oAssetType.LoadByKey();

                if ( res.IsSuccess && !res.IsNoDataFound )
                {
                    // Non-linear
                    if (oAssetType.AssetType != 100)
                    {
                        strKey2 = oAssetType.ComponentMoniker.Substring(oAssetType.ComponentMoniker.LastIndexOf(".") + 1) + ".Area.Code";
                        strAppletMoniker = oAssetType.ComponentMoniker;
                    }

                    // call the system popup lookup
                    res += base.SystemPopupSearch(strAppletMoniker, strKey2);
                }
            }
            else
            {
                res += this.DisplayMessage("SelectAsset", "ebArea");
            }
            return res;
        }

        /// <summary>
        /// Displays a message or sets validation results.
        /// </summary>
        /// <param name="p_strMsgID">Error Message to Display</param>
        /// <param name="p_strControlID">Control/Biz Rule Name to Track/Use.</param>
        /// <returns></returns>
        private Result DisplayMessage( string p_strMsgID, string p_strControlID )
        {
            // Loads the message text by ID; an empty control ID shows it in a message box, any
            // other ID attaches it as a validation message to that decorated control.
            Result result = Result.Success;
            string strMsgText = NullDefault.StringDefault;

            result += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref strMsgText, this, p_strMsgID);
            if (result.IsSuccess == true)
            {
                if (p_strControlID.Equals(NullDefault.StringDefault))
                {
                    result += base.OpenMessageBox(strMsgText, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.Exclamation);
                }
                else
                {
                    result += base.Page.AddCommand(new Welririx.UI.Web.Controls.CmdSetValidationMsg(this.GetDecoratedName(p_strControlID), strMsgText));
                }
            }
            return result;
        }

        #region Milestone / Activity Definition
        /// <summary>
        /// Handles the Popup for a Milestone.
        /// </summary>
        /// <returns></returns>
        public Result OnMilestonePopup()
        {
            Result res = Result.Success;
            // Used when ebActivity is empty; otherwise the key of the activity definition found by
            // that code is passed, whatever its load returned.
            int nActivityDefnKey = 1; // Default

            // Fetch the Calling Control. 
            string strControlValue = base.GetControlValContaining<string>("ebActivity");

            // Attempt to Fetch the ActivityDefnKey
            if (!string.IsNullOrEmpty(strControlValue.Trim()))
            {
                IActivityDefinition actDefn = this.NewComponent<IActivityDefinition>();
                actDefn.ActivityCode = strControlValue;
                // This result is replaced by the popup call below, so a failed lookup still opens
                // the popup.
                res = actDefn.LoadByID();
                nActivityDefnKey = actDefn.ActivityDefinitionKey;
            }

            res = base.CallChildApplet("Welririx.WorkManagement.MilestonePopupApplet",
                    new WebEvents.EventDelegate(this.ReturnFromMilestonPopup), nActivityDefnKey);

            return res;
        }

        /// <summary>
        /// Handles the Callback from the Milestone Popup Applet.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result ReturnFromMilestonPopup(params object[] info)
        {
            Result res = Result.Success;

            // The popup returns the milestone key as a string; any other type is ignored.
            if (info != null && info.Length > 0 && info[0] is string)
            {
                IMilestone mSrc = this.NewComponent<IMilestone>();

                mSrc.MilestoneKey = Converter.CastToInt(info[0]);
                res = mSrc.LoadByKey();

                // Only a found milestone sets ebMilestone, and it is set to the milestone's code.
                if(res.IsSuccess && !res.IsNoDataFound)
                {
                    base.SetControlValueContaining("ebMilestone", mSrc.Code);
                }
            }
            return res;
        }
        #endregion

        #region Work Order Status Functionality
        /// <summary>
        /// Checks if a given string is null or empty
        /// </summary>
        /// <param name="toCheck">the string to check for null or empty</param>
        /// <returns>true if the string is null or empty, false otherwise</returns>
        private bool IsStringEmpty(string toCheck)
        {
            // True for null, empty or whitespace-only text.
            if (string.IsNullOrEmpty(toCheck))
            {
                return true;
            }
            return string.IsNullOrEmpty(toCheck.Trim());
        }

        /// <summary>
        /// Handles a change of the work order status edit box, using its current value.
        /// </summary>
        /// <returns></returns>
        public Result WorkOrderStatusChanged()
        {
            // Uses the current text of the status edit box.
            return WorkOrderStatusChanged(Convert.ToString(base.GetControlValueContaining(CTRL_EB_WOSTATUS)));
        }
        

        /// <summary>
        /// Handles the <see cref="IWorkOrderStatusBase.Name"/> 
        /// <see cref="OnChange" /> event.
        /// </summary>
        /// <remarks>
        /// This method checks the entered name against the valid values 
        /// in the database.  If an exact match is found, then the report 
        /// components are updated to give an indication of which ones
        /// are included in this status.  If the name is not valid, or if 
        /// the name is empty, the report components are reset.
        /// </remarks>
        public Result WorkOrderStatusChanged(string StatusName)
        {
            Result result = Result.Success;

            IWorkOrderStatus woStatus = (IWorkOrderStatus)this.NewComponent(CMPNT_WORKMGT_WOSTATUS);
            if (woStatus != null)
            {
                // Starting every attribute at Both means an empty name leaves all six drop-downs
                // at "BOTH".
                this.ResetSearchWorkOrderStatuses(ref woStatus, YesNoBoth.Both);
                if (!this.IsStringEmpty(StatusName))
                {
                    woStatus.Name = StatusName;
                    result = woStatus.LoadByID();
                    if (!result.IsSuccess || result.IsNoDataFound)
                    {
                        // A failed or not-found lookup is reset again, since the load may have
                        // left partial values; the drop-downs then all show "BOTH".
                        this.ResetSearchWorkOrderStatuses(ref woStatus, YesNoBoth.Both);
                    }
                }

                // The load result, including a not-found result, is combined with the control
                // updates and returned.
                result += this.SetControlValueContaining(
                    this.LoadReportStatusDropDownBoxes(woStatus));
            }
            return result;
        }

        /// <summary>
        /// Accepts a dictionary of controls as a key, and corresponding new values to set.
        /// </summary>
        private Result SetControlValueContaining(System.Collections.Generic.Dictionary<string, object> controls)
        {
            // Sets each control named by a key to its value; the caller passes only the map built
            // for a non-null status, so the map is never null here.
            Result result = Result.Success;
            foreach( string ctrlName in controls.Keys )
            {
                result += base.SetControlValueContaining(ctrlName, controls[ctrlName]);
            }
            return result;
        }

        /// <summary>
        /// Loads the workorder status into the drop down boxes.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> LoadReportStatusDropDownBoxes(
            IWorkOrderStatus status)
        {
            // Maps each drop-down to the uppercased name of one status attribute; the due
            // drop-down takes Overdue and the completed drop-down takes Closed.
            System.Collections.Generic.Dictionary<string, object> result = null;
            if (status != null)
            {
                result = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { CTRL_DDB_ASSIGNED, status.Assigned.ToString().ToUpper() },
                    { CTRL_DDB_INITIATED, status.Initiated.ToString().ToUpper() },
                    { CTRL_DDB_SCHEDULED, status.Scheduled.ToString().ToUpper() },
                    { CTRL_DDB_DUE, status.Overdue.ToString().ToUpper() },
                    { CTRL_DDB_COMPLETED, status.Closed.ToString().ToUpper() },
                    { CTRL_DDB_STARTED, status.Started.ToString().ToUpper() }
                };
            }
            return result;
        }

        /// <summary>
        /// Resets all workorder status attributes to the 
        /// specified setTo value.
        /// </summary>
        private void ResetSearchWorkOrderStatuses(ref IWorkOrderStatus status, YesNoBoth setTo)
        {
            // Sets all six attributes to the same value; a null status is left as is.
            if (status != null)
            {
                status.Closed = setTo;
                status.Assigned = setTo;
                status.Initiated = setTo;
                status.Scheduled = setTo;
                status.Overdue = setTo;
                status.Started = setTo;
            }
        }

        /// <summary>
        /// Callback that creates a window into which the user select a possible value
        /// for the work order status, and returns the value.
        /// </summary>
        /// <returns></returns>
        public Result WorkOrderStatusPopup()
        {
            // Opens the status picker with ReturnFromStatusPopup as its callback; the result
            // returned is Success whatever the call did.
            Result result = Result.Success;
            this.CallChildApplet("Welririx.WorkManagement.WorkOrderStatusApplet",
                new WebEvents.EventDelegate(this.ReturnFromStatusPopup));
            return result;
        }

        /// <summary>
        /// Callback for the WorkOrderStatus Popup, resets both controls
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result ReturnFromStatusPopup(params object[] keys)
        {
            Result result = Result.Success;
            // The picker returns the chosen status key as an int; anything else changes nothing.
            if (keys != null && keys.Length > 0 && keys[0] is int)
            {
                IWorkOrderStatus status = (IWorkOrderStatus)this.NewComponent(CMPNT_WORKMGT_WOSTATUS);
                if (status != null)
                {
                    status.WorkOrderStatusKey = (int)keys[0];
                    // The load result is not checked, so the edit box takes whatever name the
                    // status holds afterwards.
                    status.LoadByKey();
                    base.SetControlValueContaining(CTRL_EB_WOSTATUS, status.Name);
                    // Runs the same lookup as typing the name, so the six drop-downs follow the
                    // picked status.
                    WorkOrderStatusChanged(status.Name);
                }
            }
            return result;
        }       
        #endregion

        #region WO Phase Functionality
        
        public Result DeleteWorkOrder()
        {
            // Collects the numbers of the selected work orders, chooses a confirmation text by
            // whether any has resource usage, keeps the numbers in state and asks Yes or No, with
            // OnDeleteWorkOrder handling the answer.
            Result result = Result.Success;

            System.Collections.Generic.List<int> WOKeys = new System.Collections.Generic.List<int>();
            bool HasUsage = false;
            string sConfirm = "";

            GridState grid = (GridState)this.GetControlValueContaining("gdSearch");
            if (grid != null && grid.SelectedRows.Count > 0)
            {
                foreach (GridState.GridRow row in grid.SelectedRows)
                {
                    // Each row supplies its "WorkOrder.WorkOrderNumber" cell, converted with
                    // CastToInt.
                    WOKeys.Add(Converter.CastToInt(row.Cells["WorkOrder.WorkOrderNumber"].Value));
                }

                result = this.CheckForResourceUsage(WOKeys, out HasUsage);

                if (HasUsage == true)
                {
                    // Work Order Usage
                    sConfirm = this.LoadLocalString("ConfirmDeleteWithUsage", WOKeys.Count.ToString());
                }
                else
                {
                    // Delete Work Orders Only
                    sConfirm = this.LoadLocalString("ConfirmDeleteNoUsage", WOKeys.Count.ToString());
                }
                
                // The list must be in state before the box opens, because OnDeleteWorkOrder reads
                // it back under "WorkOrderKeys".
                this.SaveStateValue("WorkOrderKeys", WOKeys);
                
                this.OpenMessageBox(sConfirm,
                    Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.YesNo,
                    new WebEvents.EventDelegate(this.OnDeleteWorkOrder),
                    new Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton[] { Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.No });
            }
            else
            {
                // With nothing selected, SearchApplet's "RecordNotSelected" text is shown.
                this.OpenMessageBox(this.LoadLocalString("RecordNotSelected", typeof(SearchApplet)));
            }
            return result;
        }

        public Result OnDeleteWorkOrder(params object[] parameters)
        {
            // Deletes all orders kept in "WorkOrderKeys" inside one user-level transaction, so
            // either every order is deleted or, on the first failure, all are rolled back.
            Result result = Result.Success;

            // Only an answer whose text is "YES" in any case proceeds; any other answer returns
            // Success without deleting.
            if ( parameters != null && parameters.Length > 0 &&
                 parameters[0].ToString().ToUpper().Equals("YES") )
            {
                result = this.CurrentUser.BeginTransaction("DeleteMultipleWorkOrders");
                if (result.IsSuccess)
                {
                    try
                    {
                        System.Collections.Generic.List<int> WOKeys = this.GetStateValue<System.Collections.Generic.List<int>>("WorkOrderKeys");
                        foreach (int WOKey in WOKeys)
                        {
                            result = this.DeleteSingleWorkOrder(WOKey);
                            // Stops at the first order whose result has failed, so later orders
                            // are not tried.
                            if (result.HasFailed)
                            {
                                break;
                            }
                        }

                        if (result.IsSuccess)
                        {
                            result += this.CurrentUser.CommitTransaction("DeleteMultipleWorkOrders");
                        }
                        else
                        {
                            result += this.CurrentUser.RollBackTransaction("DeleteMultipleWorkOrders");
                        }

                        // The grid is refreshed only after a successful commit.
                        if (result.IsSuccess)
                        {
                            result += this.PerformSearch();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // An exception rolls back the transaction and replaces the result with a
                        // generic error, code 0, carrying the exception.
                        result += this.CurrentUser.RollBackTransaction("DeleteMultipleWorkOrders");
                        result = new Result(0L, ResultSeverity.Error, "Unexpected error while attempting to delete the work orders", ex);
                    }
                }
            }
            return result;
        }

        private Result DeleteSingleWorkOrder(int WOKey)
        {
            // Deletes one order by number without loading it first. On failure, nine listed
            // constraint codes become a warning with the order's localized failure text plus the
            // original description, code 6012 becomes a warning with "ConstraintViolationText",
            // and any other failure is returned unchanged.
            Result result = Result.Success;
            IWorkOrder wo = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");
            wo.WorkOrderNumber = WOKey;

            result += wo.Delete();

            if (result.HasFailed)
            {
                // The localized failure text receives the order number so each failure names its
                // order.
                string failMsg = this.LoadLocalString("MultiDeleteError", wo.WorkOrderNumber.ToString());
                string helpMsg;

                /* constraint violation errors */
                if ( result.Code == 1593997L ||
                     result.Code == 1593995L ||
                     result.Code == 1593994L ||
                     result.Code == 1593996L ||
                     result.Code == 1593993L ||
                     result.Code == 1593989L ||
                     result.Code == 1593990L ||
                     result.Code == 1593992L ||
                     result.Code == 1593991L)
                {
                    result = new Result(0L, ResultSeverity.Warning, failMsg + result.Description);
                }
                /* locking error (stored procedure timeout */
                else if (result.Code == 6012L)
                {
                    helpMsg = this.LoadLocalString("ConstraintViolationText");
                    result = new Result(0L, ResultSeverity.Warning, failMsg + helpMsg);
                }
            }
            return result;
        }

        private Result CheckForResourceUsage(System.Collections.Generic.List<int> WOKeys, out bool HasUsage)
        {
            // Sets HasUsage when any listed order reports resource usage, stopping at the first
            // one found; for keys 5, 8, 9 with usage on 8, order 9 is never loaded.
            Result result = Result.Success;
            HasUsage = false;

            IWorkOrder wo;

            foreach (int WOKey in WOKeys)
            {
                wo = this.NewComponent<IWorkOrder>();
                wo.WorkOrderNumber = WOKey;
                // Load results are added up, and HasResourceUsage is asked even when this load
                // failed.
                result += wo.LoadByKey();

                if (wo.HasResourceUsage())
                {
                    HasUsage = true;
                    break;
                }
            }

            return result;
        }

        #endregion

        #region WO Group Projects
        /// <summary>
        /// Handles the Popup for Group Project.
        /// </summary>
        /// <returns></returns>
        public Result OnPopupGroupProject()
        {
            // Opens the group project lookup, passing this view's modal flag and the key currently
            // in ebGroupProject so the lookup can start from it.
            Result res = Result.Success;

            bool bIsModal = false;
            object oIsModal = this.GetStateValue("SV_MODAL");
            if (oIsModal != null && oIsModal is bool)
            {
                bIsModal = (bool)oIsModal;
            }

            int nCurrentKey = Converter.CastToInt(this.GetControlValueContaining("ebGroupProject"));

            res = base.CallChildApplet("Welririx.WorkManagement.GroupProjectLookupApplet", 
                new WebEvents.EventDelegate(this.BackFromGroupProjectPopup), 
                bIsModal, false, nCurrentKey, false);

            return res;
        }

        /// <summary>
        /// Callback for the Group Project Popup
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public Result BackFromGroupProjectPopup(params object[] info)
        {
            Result res = Result.Success;
            // Only a GridState with a selected key changes the form; that key's text goes into
            // ebGroupProject.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState state = info[0] as GridState;

                if (state.SelectedKey != null)
                {
                    string prjkey = state.SelectedKey.ToString();
                    this.SetControlValueContaining("ebGroupProject", prjkey);
                }
            }
            return res;
        }
        #endregion

        #region OnSelect
        /// <summary>
        /// Handles Select button click.
        /// </summary>
        /// <returns></returns>
        public Result OnSelect()
        {
            // Returns the selected rows to the caller. In service request or incident mode it
            // first links each selected work order to that request or incident, hands off to
            // ConfirmSelections when some orders are already linked elsewhere, and closes the view
            // only when nothing awaits confirmation.
            Result res = Result.Success;
            GridState state;
            state = this.GetControlValueContaining("gdSearch") as GridState;

            if (state != null && state.SelectedRows.Count > 0)
            {
                object oReqKey = this.GetStateValue(SV_CRM_SERVICE_REQUEST_NUM);
                
                // Present only when the view was opened through InitView(int, bool).
                if (oReqKey != null)
                {
                    
                    int nReqKey = (int)oReqKey;
                    System.Collections.Hashtable selections = this.GetStateValue(SV_SELECTIONS) as System.Collections.Hashtable;
                    // A table left in state by an earlier pass is reused; otherwise the grid's
                    // current selection is the starting point.
                    if (selections == null)
                    {
                        selections = state.GetSelectedList();
                    }

                    bool bNotified = false;
                    // The keys are copied because the loop removes entries and sets values, and a
                    // Hashtable cannot change while its own Keys are being enumerated.
                    System.Collections.ArrayList wokeys = new System.Collections.ArrayList(selections.Keys);
                    foreach (int WOKey in wokeys)
                    {
                        // Attempt to Load Most Current Work Order State
                        IWorkOrder wo = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");
                        wo.WorkOrderNumber = WOKey;
                        // Any failed load returns at once, leaving orders already linked in the
                        // loop updated.
                        res = wo.LoadByKey();

                        if (res.IsSuccess)
                        {
                            // An order that no longer exists is dropped from the selection.
                            if (res.IsNoDataFound)
                            {
                                selections.Remove(WOKey);
                                continue;
                            }
                            else if (wo.ServiceRequest.ServiceRequestNumber > 1)
                            {
                                if (wo.ServiceRequest.ServiceRequestNumber == nReqKey)
                                {
                                    //SERVICE REQUEST NOT CHANGING
                                    selections[WOKey] = false;
                                    continue;
                                }
                                else
                                {
                                    // Linked to a different request: its value becomes that
                                    // request number, which makes ConfirmSelections ask the user
                                    // before re-linking.
                                    bNotified = true;
                                    selections[WOKey] = wo.ServiceRequest.ServiceRequestNumber;
                                    continue;
                                }
                            }
                            else
                            {
                                //SERVICE REQUEST WOULD BE CHANGING, NOT NOTIFIED
                                selections[WOKey] = true;
                                // Unlinked order: it is pointed at the current request, and that
                                // request must load before the order is saved.
                                wo.ServiceRequest.ServiceRequestNumber = nReqKey;
                                res = wo.ServiceRequest.LoadByKey();
                                if (res.IsSuccess)
                                {
                                    if (res.IsNoDataFound)
                                    {
                                        // A request that cannot be found marks the order false and
                                        // saves nothing.
                                        selections[WOKey] = false;
                                        continue;
                                    }
                                    else
                                    {
                                        // Each order is saved in its own transaction; a failed
                                        // save rolls back and ends OnSelect with that result.
                                        res = wo.BeginTransaction();
                                        res += wo.Update();
                                        if (res.IsSuccess)
                                            res = wo.CommitTransaction();
                                        else
                                            res += wo.RollBackTransaction();

                                        if (res.IsSuccess)
                                            continue;
                                        else
                                            return res;
                                    }
                                }
                                else
                                {
                                    // A failed request load leaves the order marked true but not
                                    // saved.
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            return res;
                        }
                    }
                    // Ends here when any order needs confirmation; the incident block and the
                    // close below do not run in this call.
                    if (bNotified)
                    {
                        this.SaveStateValue(SV_SELECTIONS, selections);
                        res = this.ConfirmSelections();
                        return res;
                    }
                    else
                    {
                        // With no pending confirmations every value is a bool, so the cast in
                        // SelectRowByKey cannot fail.
                        state.SelectedRows.Clear();
                        foreach (int rkey in selections.Keys)
                        {
                            state.SelectRowByKey(rkey, (bool)selections[rkey]);
                        }
                    }
                }

                // The incident path repeats the service request logic against the order's incident
                // key.
                object oIncKey = this.GetStateValue(SV_INC_INCIDENT_NO);
                if (oIncKey != null)
                {

                    int nIncKey = (int)oIncKey;
                    System.Collections.Hashtable selections = this.GetStateValue(SV_SELECTIONS) as System.Collections.Hashtable;
                    if (selections == null)
                    {
                        selections = state.GetSelectedList();
                    }

                    bool bNotified = false;
                    System.Collections.ArrayList wokeys = new System.Collections.ArrayList(selections.Keys);
                    foreach (int WOKey in wokeys)
                    {
                        // Attempt to Load Most Current Work Order State
                        IWorkOrder wo = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");
                        wo.WorkOrderNumber = WOKey;
                        res = wo.LoadByKey();

                        if (res.IsSuccess)
                        {
                            if (res.IsNoDataFound)
                            {
                                selections.Remove(WOKey);
                                continue;
                            }
                            else if (wo.Incident.IncidentKey > 1)
                            {
                                if (wo.Incident.IncidentKey == nIncKey)
                                {
                                    //INCIDENT NOT CHANGING
                                    selections[WOKey] = false;
                                    continue;
                                }
                                else
                                {
                                    bNotified = true;
                                    selections[WOKey] = wo.Incident.IncidentKey;
                                    continue;
                                }
                            }
                            else
                            {
                                //INCIDENT WOULD BE CHANGING, NOT NOTIFIED
                                selections[WOKey] = true;
                                wo.Incident.IncidentKey = nIncKey;
                                res = wo.Incident.LoadByKey();
                                if (res.IsSuccess)
                                {
                                    if (res.IsNoDataFound)
                                    {
                                        selections[WOKey] = false;
                                        continue;
                                    }
                                    else
                                    {
                                        res = wo.BeginTransaction();
                                        res += wo.Update();
                                        if (res.IsSuccess)
                                            res = wo.CommitTransaction();
                                        else
                                            res += wo.RollBackTransaction();

                                        if (res.IsSuccess)
                                            continue;
                                        else
                                            return res;
                                    }
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            return res;
                        }
                    }
                    if (bNotified)
                    {
                        this.SaveStateValue(SV_SELECTIONS, selections);
                        res = this.ConfirmSelections();
                        return res;
                    }
                    else
                    {
                        state.SelectedRows.Clear();
                        foreach (int rkey in selections.Keys)
                        {
                            state.SelectRowByKey(rkey, (bool)selections[rkey]);
                        }
                    }
                }

                // Closes modal or non-modal according to SV_MODAL, passing the grid state back; if
                // SV_MODAL is missing, nothing closes.
                object oModal = this.GetStateValue("SV_MODAL");
                if (oModal != null)
                {
                    if((bool)oModal)
                        res = this.CloseModalView(state);
                    else
                        res = this.CloseView(state);
                }
            }
            else
            {
                // With nothing selected, SearchApplet's "RecordNotSelected" text is shown.
                this.OpenMessageBox(this.LoadLocalString("RecordNotSelected", typeof(SearchApplet)));
            }

            return res;
        }

        public Result ConfirmSelections(params object[] args)
        {
            // Asks about pending re-links one at a time. OnSelect calls it with no arguments; each
            // Yes/No box calls it again with the pressed button. With selections {5: true, 8: 12}
            // and request 20, it asks about order 8, then a Yes marks 8 true and links it to 20,
            // and the next call finds no pending ints, reselects 5 and 8 and closes the view.
            Result res = Result.Success;
            System.Collections.Hashtable selections = this.GetStateValue(SV_SELECTIONS) as System.Collections.Hashtable;
            int? nReqKey = this.GetStateValue(SV_CRM_SERVICE_REQUEST_NUM) as int?;
            // The incident flow has no request number in state; its incident is linked instead.
            int? nIncKey = this.GetStateValue(SV_INC_INCIDENT_NO) as int?;
            // Does nothing without a selection table and either a request number or an incident
            // key in state.
            if (selections != null && (nReqKey.HasValue || nIncKey.HasValue))
            {
                if (args != null && args.Length > 0)
                {
                    int? confirmKey = this.GetStateValue(SV_CONFIRM_SELECTION_WOKEY) as int?;
                    // The answer applies to the order whose box was last opened; only numbers
                    // above 1 are handled.
                    if (confirmKey.HasValue && confirmKey.Value > 1)
                    {
                        // The answer is matched against the name of the Yes button, so any other
                        // answer stores false.
                        selections[confirmKey.Value] = args[0].Equals(Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Yes.ToString());
                        this.SaveStateValue(SV_SELECTIONS, selections);
                        // Only a Yes reloads the order and moves its link.
                        if ((bool)selections[confirmKey.Value])
                        {
                            IWorkOrder wo = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");
                            wo.WorkOrderNumber = confirmKey.Value;
                            res = wo.LoadByKey();

                            if (res.IsSuccess)
                            {
                                if (res.IsNoDataFound)
                                {
                                    // An order deleted meanwhile is dropped from the table.
                                    selections.Remove(confirmKey.Value);
                                }
                                else
                                {
                                    // Consent re-links the order to the current request or incident,
                                    // following the same not-found and transaction rules as OnSelect.
                                    if (nReqKey.HasValue)
                                    {
                                        // When both a request number and an incident key are in
                                        // state, the request is used.
                                        wo.ServiceRequest.ServiceRequestNumber = nReqKey.Value;
                                        res = wo.ServiceRequest.LoadByKey();
                                    }
                                    else
                                    {
                                        wo.Incident.IncidentKey = nIncKey.Value;
                                        res = wo.Incident.LoadByKey();
                                    }
                                    if (res.IsSuccess)
                                    {
                                        if (res.IsNoDataFound)
                                        {
                                            selections[confirmKey.Value] = false;
                                        }
                                        else
                                        {
                                            // Saved in its own transaction; a failure rolls back
                                            // and returns before any further question is asked.
                                            res = wo.BeginTransaction();
                                            res += wo.Update();
                                            if (res.IsSuccess)
                                                res = wo.CommitTransaction();
                                            else
                                                res += wo.RollBackTransaction();

                                            if (!res.IsSuccess)
                                                return res;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The first order still holding an int is asked about next; its key is saved so
                // the answer can be applied on the next call.
                foreach (int key in selections.Keys)
                {
                    if (selections[key] is int)
                    {
                        this.SaveStateValue(SV_CONFIRM_SELECTION_WOKEY, key);
                        // The text receives the order number, its current link and the new link,
                        // for example "8", "12" and "20".
                        string sConfirmMsg = this.LoadLocalString("ReAssocWOtoSRConfirmation", key.ToString(), selections[key].ToString(), (nReqKey ?? nIncKey).Value.ToString());
                        res = this.OpenMessageBox(sConfirmMsg,
                            Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxType.YesNo,
                            new WebEvents.EventDelegate(this.ConfirmSelections),
                            new Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton[] { Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.No });
                        // Returns after opening one box; the rest of the method runs only once no
                        // int values remain.
                        return res;
                    }
                }

                GridState state = this.GetControlValueContaining("gdSearch") as GridState;
                if (state != null)
                {
                    // Rows are reselected from the table so declined and missing orders are not
                    // returned to the caller.
                    state.SelectedRows.Clear();
                    System.Collections.Hashtable clone = (System.Collections.Hashtable)selections.Clone();
                    foreach (int rkey in clone.Keys)
                    {
                        state.SelectRowByKey(rkey, (bool)selections[rkey]);
                    }
                }

                // Closes modal or non-modal according to SV_MODAL, passing the grid state back; if
                // SV_MODAL is missing, nothing closes.
                object oModal = this.GetStateValue("SV_MODAL");
                if (oModal != null)
                {
                    if ((bool)oModal)
                        res = this.CloseModalView(state);
                    else
                        res = this.CloseView(state);
                }
            }
            return res;
        }
        #endregion OnSelect

        #region CleanUp
        private Result WorkOrderLookup_CheckModal()
        {
            // In a modal view, clears the Zoom setting of the gcWorkOrderKey column on the search
            // grid; outside a modal view, or without that grid or column, nothing changes, and
            // Success is returned either way.
            Result res = Result.Success;

            bool bIsModal = false;
            object oIsModal = GetStateValue("SV_MODAL");
            // A missing or non-bool SV_MODAL counts as not modal.
            if (oIsModal != null && oIsModal is bool)
            {
                bIsModal = (bool)oIsModal;
            }

            if (bIsModal)
            {
                Grid myDrillDownGrid = (Grid)this.FindControl("gdSearch");
                if (myDrillDownGrid != null)
                {
                    GridColumn myDrillDownGridColumn = myDrillDownGrid.FindColById("gcWorkOrderKey");
                    if ( myDrillDownGridColumn != null )
                    {
                        myDrillDownGridColumn.Zoom = "";
                    }
                }
            }

            return res;
        }
        #endregion
    }
}
