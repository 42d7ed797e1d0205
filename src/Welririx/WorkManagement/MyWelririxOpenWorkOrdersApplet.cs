/*
 * Shows the current employee's open work orders in a to-do grid and applies bulk actions to the
 * selected rows through modal popups. InitializeToDoListGrid builds the columns and fills them
 * from SearchCheckToDoRequests, and UpdateToDoListGrid refills an existing grid state from the
 * same search. The action methods save the grid ID in state, register a service request under the
 * "WorkOrder" component ID and open a popup. The popup handlers close it through
 * ClosePopupWithAction, which passes the action to UpdateServiceRequest. That method reads the
 * saved grid ID and component back, applies the action to every selected row and refreshes the
 * grid.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.CRM;
using Welririx.Modules;
using Welririx.Resources;
using Welririx.Property;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Metadata;
using Welririx.Core.Prefs;
using Welririx.Core.AccessControl;
using Welririx.UI.Web.Documents;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web;

namespace Welririx.WorkManagement
{
    public class MyWelririxOpenWorkOrdersApplet : VisualApplet, IToDoList
    {
        /// <summary>
        /// Serves two purposes: it prefixes every column and search path, and it is the ID under
        /// which the action methods register the service request that UpdateServiceRequest fetches
        /// from CompList.
        /// </summary>
        const string m_WorkOrderCompID = "WorkOrder";

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            // Clears the employee ID that InitializeToDoListGrid saves, along with the base state.
            ClearStateValue("AssignedID");
        }

        public override Result InitView()
        {
            Result res = Result.Success;

            return res;
        }

        /// <summary>
        /// Reruns the search and appends its first table to the grid state. sGridId, oUser and
        /// oParameters are not read, so UpdateServiceRequest can pass null. If the search fails or
        /// returns no pager, the grid state is left as it was and the search result is returned.
        /// </summary>
        public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
        {
            Result res = Result.Success;
            DataSetPager ds = null;

            res = SearchCheckToDoRequests(out ds);
            if (res.IsSuccess && ds != null)
            {
                res = oGridState.AddData(ds.Tables[0], false);
            }
            return res;
        }

        public Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters)
        {
            Result res = Result.Success;
            // This state value is not what filters the search; SearchCheckToDoRequests reads the
            // employee ID from CurrentUser itself.
            string employeeId = user.Employee.EmployeeID;
            SaveStateValue("AssignedID", employeeId);

            DataSetPager ds = null;

            res = SearchCheckToDoRequests(out ds);

            if (res.IsSuccess)
            {
                // The work order number is the key column, so SelectedKey yields that number,
                // which the action methods cast to int.
                grid.UseBindForId = true;
                // The column ID and data path match the select path in SearchCheckToDoRequests, so
                // the column binds to that query column; the other columns follow the same rule.
                GridColumn col1 = new GridColumn(m_WorkOrderCompID + ".WorkOrderNumber", "Work Order #", m_WorkOrderCompID + ".WorkOrderNumber");
                col1.DataType = DataType.Integer;
                col1.ZoomColumn = m_WorkOrderCompID + ".WorkOrderNumber";
                col1.DecimalPlaces = 0;
                col1.Moniker = "Welririx.WorkManagement.WorkOrder";
                col1.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
                grid.KeyColumn = m_WorkOrderCompID + ".WorkOrderNumber";
                
                GridColumn col2 = new GridColumn(m_WorkOrderCompID + ".Activity.ActivityCode", "Activity", m_WorkOrderCompID + ".Activity.ActivityCode");
                GridColumn col3 = new GridColumn(m_WorkOrderCompID + ".Priority.Code", "Priority", m_WorkOrderCompID + ".Priority.Code");
                GridColumn col4 = new GridColumn(m_WorkOrderCompID + ".ScheduledDateTime","Scheduled Date", m_WorkOrderCompID + ".ScheduledDateTime");
                col4.Format = EditBox.TextFormats.GenericDate;
                col4.DataType = DataType.DateTime;
                GridColumn col5 = new GridColumn(m_WorkOrderCompID + ".DueDateTime", "Due Date", m_WorkOrderCompID + ".DueDateTime");
                col5.Format = EditBox.TextFormats.GenericDate;
                col5.DataType = DataType.DateTime;
                GridColumn col6 = new GridColumn(m_WorkOrderCompID + ".Milestone.Code", "Milestone", m_WorkOrderCompID + ".Milestone.Code");
                GridColumn col7 = new GridColumn(m_WorkOrderCompID + ".AssetType.Description", "Asset Type", m_WorkOrderCompID + ".AssetType.Description");
                GridColumn col11 = new GridColumn(m_WorkOrderCompID + ".Asset.ID", "Asset", m_WorkOrderCompID + ".Asset.ID");
                // Address is shown in compact mode by the address columns applet; its data comes
                // from the columns that address.GetSearchParams adds to the search.
                GridColumn col8 = new GridColumn(m_WorkOrderCompID + ".Address", "Address", m_WorkOrderCompID + ".Address");
                col8.SourceMoniker = "Welririx.Property.AddressColumnsApplet";
                col8.SourceMode = "Compact";
                col8.Moniker = "Welririx.WorkManagement.WorkOrder";

                if (grid != null && col1 != null && col8 != null && col7 != null && col3 != null
                    && col2 != null && col4 != null && col5 != null && col6 != null && col11 != null)
                {
                    // The columns are cleared first so that a repeated initialization does not
                    // duplicate them. The Add order sets the display order, so Asset comes before
                    // Address despite the variable numbering.
                    grid.Columns.Clear();
                    grid.Columns.Add(col1);
                    grid.Columns.Add(col2);
                    grid.Columns.Add(col3);
                    grid.Columns.Add(col4);
                    grid.Columns.Add(col5);
                    grid.Columns.Add(col6);
                    grid.Columns.Add(col7);
                    grid.Columns.Add(col11);
                    grid.Columns.Add(col8);

                    // A successful search can still leave ds null; the grid then has columns but
                    // no rows.
                    if (ds != null)
                    {
                        res = grid.AddData(ds.Tables[0]);
                    }
                }
            }

            return res;
        }

        public Result PopulateToDoListActionCommands(MenuCommandCollection commands)
        {
            return Result.Success;
        }

        public Result OnValidate()
        {
            return Result.Success;
        }

        /// <summary>
        /// Runs only with at least one selected row; otherwise nothing opens and Success is
        /// returned. OnChangeResp in the popup later closes it with the "Resp" action.
        /// </summary>
        public Result OpenChangeRespWindow(string sGridID)
        {
            Result res = Result.Success;
            GridState grid = GetControlValueContaining(sGridID) as GridState;
            if (grid != null && grid.SelectedRows != null && grid.SelectedRows.Count > 0)
            {
                // The grid ID is saved because UpdateServiceRequest finds the grid through this
                // state value after the popup closes.
                SaveStateValue("CRMTODOListGridID", sGridID);
                IServiceRequest work = NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
                // The cast throws InvalidCastException if the selected key is not a boxed int.
                work.ServiceRequestNumber = (int)grid.SelectedKey;
                this.AddComponent(work, m_WorkOrderCompID);
                res = OpenModalWindow(PagePath + "/ChangeRespPopup.aspx", 350, 306, "Change Service Request Responsibility");
            }
            return res;        
        }

        /// <summary>
        /// Unlike the other openers, this one loads the record so that its current link can be
        /// passed to the popup in the query string.
        /// </summary>
        public Result OpenLinkWindow(string sGridID)
        {
            Result res = Result.Success;
            GridState grid = GetControlValueContaining(sGridID) as GridState;
            if (grid != null && grid.SelectedRows != null && grid.SelectedRows.Count > 0)
            {
                IServiceRequest work = NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
                work.ServiceRequestNumber = (int)grid.SelectedKey;
                work.LoadByKey();
                this.AddComponent(work, m_WorkOrderCompID);
                if (work != null)
                {
                    // A linked number of 1 or less yields an empty parameter. For example, 4521
                    // gives "link=4521" and 1 gives "link=". The value 1 is also what
                    // UnlinkServiceRequest sends as the link target.
                    int linkSR = work.LinkedServiceRequest.ServiceRequestNumber;
                    string linkServRequest = "";
                    if (linkSR > 1) linkServRequest = linkSR.ToString();

                    SaveStateValue("CRMTODOListGridID", sGridID);
                    SaveStateValue("CurrentPage", "LinkSRPopup.aspx");
                    res = OpenModalWindow(PagePath + "/LinkSRPopup.aspx?link=" + linkServRequest, 350, 306, "Link Service Requests");
                }
            }
            return res;
        }

        /// <summary>
        /// Skips the popup and calls UpdateServiceRequest directly with ("Link", 1). The grid ID is
        /// saved first because UpdateServiceRequest reads it from state.
        /// </summary>
        public Result UnlinkServiceRequest(string sGridID)
        {
            Result res = Result.Success;
            GridState grid = GetControlValueContaining(sGridID) as GridState;
            if (grid != null && grid.SelectedRows != null && grid.SelectedRows.Count > 0)
            {
                SaveStateValue("CRMTODOListGridID", sGridID);
                int linktoValue = 1;
                IServiceRequest work = NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
                work.ServiceRequestNumber = (int)grid.SelectedKey;
                this.AddComponent(work, m_WorkOrderCompID);
                res = UpdateServiceRequest("Link", linktoValue);
            }
            return res;    
        }

        public Result OpenSchdInspWindow(string sGridID)
        {
            Result res = Result.Success;
            GridState grid = GetControlValueContaining(sGridID) as GridState;
            if (grid != null && grid.SelectedRows != null && grid.SelectedRows.Count > 0)
            {
                SaveStateValue("CRMTODOListGridID", sGridID);
                IServiceRequest work = NewComponent("Welririx.CRM.ServiceRequest", CurrentUser) as IServiceRequest;
                work.ServiceRequestNumber = (int)grid.SelectedKey;
                this.AddComponent(work, m_WorkOrderCompID);
                res = OpenModalWindow(PagePath + "/SchedulePopup.aspx", 350, 306, "Schedule Inspection");
            }
            return res;        
        }

        /// <summary>
        /// objParams[0] names the action and the following entries are its arguments, in the order
        /// the popup handlers pass them. The grid comes from the saved grid ID and the component
        /// from the "WorkOrder" ID, so an opener must have run first.
        /// </summary>
        public Result UpdateServiceRequest(params object[] objParams)
        {
            Result res = Result.Success;

            string gridID = GetStateValue("CRMTODOListGridID") as string;
            GridState grid = GetControlValue(gridID) as GridState;

            IServiceRequest SrObj = (IServiceRequest)this.CompList.GetByID(m_WorkOrderCompID);
            if (SrObj != null)
            {
                ArrayList arrSrNumber = new ArrayList();
                foreach (GridState.GridRow row in grid.SelectedRows)
                {
                    // Takes the first cell of each selected row as a request number; in the grid
                    // built above, that is the work order number column.
                    int linkFromSR = Converter.CastToInt(row.Cells[0].Value);
                    arrSrNumber.Add(linkFromSR);
                }

                // An action name not listed falls to default: nothing is applied, res stays
                // Success and the grid is still refreshed.
                string action = objParams[0].ToString();
                string linkMessage = "";
                switch (action)
                {
                    default:
                        break;
                    case "Assign":
                        string inspector = objParams[1].ToString();
                        // DateTime.Parse uses the current culture, the same culture OnAssignTo
                        // used to format a blank date as the year-1 placeholder.
                        DateTime schedDate = DateTime.Parse(objParams[2].ToString());
                        res = SrObj.AssignInspector(arrSrNumber, inspector, schedDate);
                        break;
                    case "Resp":
                        string newResp = objParams[1].ToString();
                        res = SrObj.ChangeResponsibility(arrSrNumber, newResp);
                        break;
                    case "Priority":
                        string priorityCode = objParams[1].ToString();
                        res = SrObj.ChangePriority(arrSrNumber, priorityCode);
                        break;
                    case "Schd":
                        DateTime schedStartDate = DateTime.Parse(objParams[1].ToString());
                        res = SrObj.ChangeScheduleStartDateTime(arrSrNumber, schedStartDate);
                        break;
                    case "Link":
                        int linkToSR = Converter.CastToInt(objParams[1]);
                        // linkMessage is filled only by this call. A non-empty message sends
                        // control to the message box below even when the call succeeded.
                        res = SrObj.LinkServiceRequest(arrSrNumber, linkToSR, ref linkMessage);
                        break;
                }

                // Any failure, or any link message, takes the else branch; the message box result
                // is added to res and its text is linkMessage.
                if (res.IsSuccess && linkMessage == "")
                {
                    if (action == "Assign")
                    {
                        // After an assignment, the inspector is set from the InspectorID state
                        // value, not from the inspector argument.
                        SrObj.Inspector.EmployeeID = GetStateValue("InspectorID") as string;
                    }
                }
                else
                {
                    res += OpenMessageBox(linkMessage);
                }
            }

            // Only res is checked, so the refresh also runs when no component was registered.
            if (res.IsSuccess)
            {
                UpdateToDoListGrid(gridID, grid, CurrentUser, null);
            }
            return res;
        }

        public Result ClosePopupNoAction()
        {
            Result res = Result.Success;
            // Passing false closes the popup without any follow-up action.
            res = CloseModalView(false);
            return res;
        }

        /// <summary>
        /// Closes the popup with ("Assign", assignee, date) only if the page controls validate;
        /// otherwise it stays open and Success is returned.
        /// </summary>
        public Result OnAssignTo()
        {
            Result res = Result.Success;
            if (ValidatePageControls())
            {
                object assignTo = GetControlValue("ebAssignTo");
                object scheduleOn = GetControlValue("ebScheduleOn");
                // A blank date becomes the text of new DateTime(1,1,1), so UpdateServiceRequest
                // always receives a string it can parse.
                if (scheduleOn == null || scheduleOn.ToString() == "")
                {
                    DateTime t = new DateTime(1,1,1);
                    scheduleOn = t.ToString();
                }
                res = ClosePopupWithAction("Assign", assignTo, scheduleOn);
            }
            return res;
        }

        public Result OnChangeResp()
        {
            Result res = Result.Success;
            if (ValidatePageControls())
            {
                object respTo = GetControlValue("ebNewResp");
                res = ClosePopupWithAction("Resp", respTo);
            }
            return res;    
        }

        public Result OnLinkSR()
        {
            Result res = Result.Success;
            if (ValidatePageControls())
            {
                object linkTo = GetControlValue("ebLinkTo");
                res = ClosePopupWithAction("Link", linkTo);
            }
            return res;    
        }

        /// <summary>
        /// Unlike the other handlers, this one does not call ValidatePageControls before closing.
        /// </summary>
        public Result OnSchedule()
        {
            Result res = Result.Success;

            object scheduleOn = GetControlValue("ebScheduleOn");
            if (scheduleOn == null || scheduleOn.ToString() == "")
            {
                DateTime t = new DateTime(1, 1, 1);
                scheduleOn = t.ToString();
            }
            res = ClosePopupWithAction("Schd", scheduleOn);
            return res;    
        }

        public Result ClosePopupWithAction(params object[] args)
        {
            // Passes the method name UpdateServiceRequest together with the arguments, which are
            // already in the order that method reads them, for example {"Resp", newResp}.
            return CloseModalView("UpdateServiceRequest", args);
        }

        public Result OpenServiceRequestLookupLite()
        {
            Result res = Result.Success;

            // The lookup applet reports its selection back through CallBackDelegate.
            res = CallChildApplet("Welririx.CRM.SRLookupLiteApplet", new EventDelegate(CallBackDelegate));

            return res;
        }

        /// <summary>
        /// When the first item is a GridState with a selected key, its text is copied into the
        /// ebLinkTo box of the link popup. Any other input changes nothing and returns Success.
        /// </summary>
        public Result CallBackDelegate(params object[] info)
        {
            Result res = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState grid = info[0] as GridState;
                if (grid.SelectedKey != null)
                {
                    string serviceReqNum = grid.SelectedKey.ToString();
                    this.SetControlValue("ebLinkTo", serviceReqNum);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the select list and the where clause, assembles a schema from the related tables,
        /// and runs the query as a single table. ds stays null unless the final select succeeds.
        /// </summary>
        Result SearchCheckToDoRequests(out DataSetPager ds)
        {
            Result res = Result.Success;
            ds = null;

            string AssignedID = CurrentUser.Employee.EmployeeID.Trim();
            string module = "WorkManagement";
            string compID = m_WorkOrderCompID;
            // The value "Assigned", "Supervisor" or "Responsible" picks the assignee filter below.
            // Any other value, including null, adds no assignee filter, so every open, uncancelled
            // work order matches.
            string SRAssignedType = CurrentUser.Preferences.Get(EditMyWelririxOpenWorkOrdersApplet.OpenWorkOrderPreferenceView) as string;

            //Our Select

            DBOperativeCollection selList = new DBOperativeCollection();
            selList.Add(new IDOperativeByCommonID(module, compID + ".WorkOrderNumber"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".Activity.ActivityCode"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".Priority.Code"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".ScheduledDateTime"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".DueDateTime"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".Asset.ID"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".Milestone.Code"));
            selList.Add(new IDOperativeByCommonID(module, compID + ".AssetType.Description"));

            //Our Address columns
            IAddress address = (IAddress)NewComponent("Welririx.Property.Address");
            // Adds the address columns under the Address path to selList; AddTablesToSchema later
            // adds the tables they need.
            address.GetSearchParams(module, compID + ".Address", selList, null, null, false, false);

            DBOperativeCollection whereList = new DBOperativeCollection();
            DBOperativeCollection nestingList = new DBOperativeCollection();
            // The two IsCompleted tests are grouped with Or and joined to the rest with And, so
            // rows with "N" or no value match and a row with "Y" does not.
            nestingList.Add(new IDOperativeByCommonID(module, compID + ".IsCompleted",ComparisonOperator.Eq, "N"));
            nestingList.Add(new IDOperativeByCommonID(module, compID + ".IsCompleted",ComparisonOperator.IsNull, "null"));
            whereList.Add(new IDOpNestCollection(nestingList, Concatinator.Or, Concatinator.And));

            if(SRAssignedType == "Assigned") whereList.Add(new IDOperativeByCommonID(module, compID + ".AssignedTo.EmployeeID", ComparisonOperator.Eq, AssignedID));
            else if(SRAssignedType == "Supervisor") whereList.Add(new IDOperativeByCommonID(module, compID + ".AssignedTo.Supervisor.EmployeeID", ComparisonOperator.Eq, AssignedID));
            else if(SRAssignedType == "Responsible")
            {
                // Matches work orders whose responsibility code is among the employee's codes in
                // EMPRESP; on Oracle the subselect compares the upper-cased code. Single quotes in
                // the ID are doubled for the SQL literal, so O'B becomes O''B.
                string field = "RESP";
                if (CurrentUser.GetProvider().PlatformVendor == PlatformVendor.Oracle)
                {
                    field = "UPPER(RESP)";
                }
                string subselect =
                    "(select " + field + " from Resources.EMPRESP where EMPID = '" + AssignedID.Replace("'", "''") + "')";
                whereList.Add(new IDOperativeByCommonID(module, compID + ".Responsibility.Code"
                , ComparisonOperator.In, new IDOpFreeForm(subselect)));
            }
           
            // Cancelled work orders are left out whatever the preference.
            whereList.Add<IWorkOrder>(x => x.CancelWorkOrder == false);

            DataSource ds1 = new DataSource();
            if (ds1 != null)
            {
                SchemaLoader loader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());
                CDBSchema sch = null;

                // The schema starts from Priority and each related table is added only if every
                // earlier step succeeded. The first failure is returned and the select is skipped.
                res = loader.GenerateSchemaByCommonID(module, compID + ".Priority", ref sch);
                if (res.IsSuccess)
                {
                    res = loader.AddToSchemaByCommonID(module, compID + ".Activity", ref sch);
                }

                if (res.IsSuccess)
                {
                    res = loader.AddToSchemaByCommonID(module, compID + ".AssignedTo", ref sch);
                }

                if (res.IsSuccess)
                {
                    res = loader.AddToSchemaByCommonID(module, compID + ".AssetType", ref sch);
                }

                if (res.IsSuccess)
                {
                    res = loader.AddToSchemaByCommonID(module, compID + ".Milestone", ref sch);
                }
                if (res.IsSuccess)
                {
                    res = loader.AddToSchemaByCommonID(module, compID + ".Asset", ref sch);
                }
                if (res.IsSuccess)
                {
                    res = address.AddTablesToSchema(loader, module, compID + ".Address", ref sch);
                }
                // Responsibility tables are added only in the mode whose where clause refers to
                // them.
                if (res.IsSuccess && SRAssignedType == "Responsible")
                {
                    res = loader.AddToSchemaByCommonID(module, compID + ".Responsibility", ref sch);
                }

                if (res.IsSuccess)
                {
                    res = ds1.Init(sch, CurrentUser.GetProvider());
                }

                if (res.IsSuccess)
                {
                    // The resulting pager is returned to the caller through ds.
                    res = ds1.Select_AsSingleTable(selList, whereList, null, ref ds);
                }
            }

            return res;
        }
    }
}
