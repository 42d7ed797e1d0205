/*
 * Shows a to-do-list grid of work orders for the current user's employee ID and lets the user
 * check a selected order in. InitializeToDoListGrid saves the employee ID to state as
 * "AssignedID", runs the search, defines eight columns and loads the first result table.
 * UpdateToDoListGrid and CheckInWorkOrders run the search again using that saved ID, so they
 * depend on initialization having run first. CleanUpStateSettings removes the ID.
 * SearchCheckToDoRequests builds the selected fields, a nested filter and a multi-table schema,
 * then reads everything as one flat table.
 */
using System;
using System.Collections.Specialized;
using Welririx.Core;
using Welririx.Core.Applet;
using Welririx.Core.Data;
using Welririx.Core.Business;
using Welririx.Core.Data.Paging;
using Welririx.Core.Security;
using Welririx.Core.AccessControl;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Property;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for MyWelririxClosedWorkOrdersApplet.
	/// </summary>
    public class MyWelririxClosedWorkOrdersApplet : VisualApplet, IToDoList
	{

		#region Protected Members
		#endregion

		#region Control Control Events

		#endregion
		
		#region Protected Variables
		/// <summary>
		/// Component ID under which CheckInWorkOrders registers the work order it updates.
		/// </summary>
		private const string m_WorkOrderCompID = "WorkOrder";
		#endregion		

		#region Control Variables
		#endregion
		
		#region Public Member Functions
		/// <summary>
		/// Cleans up state properties that are no longer needed.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
            // Removes the employee ID that InitializeToDoListGrid saved and the search reads.
            ClearStateValue("AssignedID");
		}
		#endregion
		
		#region Public Methods
		/// <summary>
		/// Overriden. Creates initial view without a Key.
		/// </summary>
		/// <returns>Result</returns>
		public override Result InitView()
		{
			Result oResult = Result.Success;
			return oResult;
		}
		
        /// <summary>
        /// Only oGridState is used; the grid ID, user and parameters are ignored, and the employee
        /// filter comes from the "AssignedID" state value.
        /// </summary>
        public Result UpdateToDoListGrid(string sGridId, Welririx.UI.Web.Controls.GridState oGridState, IAccessUser oUser, System.Collections.Specialized.StringDictionary oParameters)
        {
            Result oResult = Result.Success;

            DataSetPager oDS = null;
            oResult = SearchCheckToDoRequests(out oDS);

            // When the search fails or returns no pager, the grid data is left untouched and the
            // search result is returned.
            if (oResult.IsSuccess && oDS != null)
            {
                oResult = oGridState.AddData(oDS.Tables[0], false);
            }
            return oResult;
        }

		public Result InitializeToDoListGrid(Grid grid, IAccessUser user, StringDictionary parameters)
		{
			Result oResult = Result.Success;
			string sAssignedID = user.Employee.EmployeeID;
            // The ID must be saved before the search, because SearchCheckToDoRequests reads it
            // from state rather than taking it as an argument.
            this.SaveStateValue("AssignedID", sAssignedID); 
            DataSetPager oPagedDataSet = null;            
            oResult = SearchCheckToDoRequests(out oPagedDataSet);
            
			// When the search fails, no columns are defined and the failure is returned.
			if (oResult.IsSuccess)
			{
				// Rows are keyed by work order number, and the zoom on that column opens
				// WorkOrderViewerApplet. The column is numeric with 0 decimal places, so a value
				// such as 1042 shows as 1042.
				grid.UseBindForId = true;
                GridColumn columnWorkOrder = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.WorkOrderNumber", "Work Order #", "WorkOrder.WorkOrderNumber");
                columnWorkOrder.DataType = DataType.Numeric;
                columnWorkOrder.ZoomColumn = "WorkOrder.WorkOrderNumber";
                columnWorkOrder.DecimalPlaces = 0;
                columnWorkOrder.Moniker = "Welririx.WorkManagement.WorkOrder";
                columnWorkOrder.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
                grid.KeyColumn = "WorkOrder.WorkOrderNumber";

                GridColumn columnActivity = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.Activity.ActivityCode", "Activity", "WorkOrder.Activity.ActivityCode");
                GridColumn columnPriority = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.Priority.Code", "Priority", "WorkOrder.Priority.Code");
                GridColumn columnMilestone = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.Milestone.Code", "Milestone", "WorkOrder.Milestone.Code");
                GridColumn columnCompletedDate = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.CompletedDateTime", "Completed Date", "WorkOrder.CompletedDateTime");
                columnCompletedDate.Format = EditBox.TextFormats.ShortDate;
                columnCompletedDate.DataType = DataType.DateTime;
                GridColumn columnAssetType = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.AssetType.Description", "Asset Type", "WorkOrder.AssetType.Description");
                GridColumn columnAsset = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.Asset.ID", "Asset", "WorkOrder.Asset.ID");
                GridColumn columnAddress = new Welririx.UI.Web.Controls.GridColumn("WorkOrder.Address", "Address", "WorkOrder.Address");
                // The address cell is rendered by AddressColumnsApplet in its "Compact" mode
                // instead of by a plain field value.
                columnAddress.SourceMoniker = "Welririx.Property.AddressColumnsApplet";
                columnAddress.SourceMode = "Compact";
                columnAddress.Moniker = "Welririx.WorkManagement.WorkOrder";

                Grid oGrd = grid;
                if (oGrd != null && columnWorkOrder != null && columnAddress != null && columnAssetType != null && columnPriority != null
                    && columnActivity != null && columnCompletedDate != null && columnMilestone != null && columnAsset != null)
                {
                    // Clearing first means that calling this method again replaces the columns
                    // instead of adding a second set.
                    oGrd.Columns.Clear();
                    oGrd.Columns.Add(columnWorkOrder);
                    oGrd.Columns.Add(columnActivity);
                    oGrd.Columns.Add(columnPriority);
                    oGrd.Columns.Add(columnMilestone);
                    oGrd.Columns.Add(columnCompletedDate);
                    oGrd.Columns.Add(columnAssetType);
                    oGrd.Columns.Add(columnAsset);
                    oGrd.Columns.Add(columnAddress);
                    // When the search succeeds but returns no pager, the grid keeps its columns
                    // and gets no rows.
                    if (oPagedDataSet != null)
                        oResult = oGrd.AddData(oPagedDataSet.Tables[0]);
                }
            }
			return oResult;
		}
                
        /// <summary>
        /// No extra action commands are added to the to-do list.
        /// </summary>
        public Result PopulateToDoListActionCommands(MenuCommandCollection commands)
        {
            return Result.Success;
        }

        public Result OnValidate()
        {
            return Result.Success;
        }

        /// <summary>
        /// Does nothing and returns success unless the grid state has at least one selected row.
        /// SelectedKey is cast to int, so a key that is not a boxed int throws.
        /// </summary>
        public Result CheckInWorkOrders(string sGridID)
        {
            Result oResult = Result.Success;
            GridState oGridState = GetControlValueContaining(sGridID) as GridState;

            if (oGridState != null && oGridState.SelectedRows != null && oGridState.SelectedRows.Count > 0)
            {
                // Remembers which grid was acted on under "WorkMgmtTODOListGridID".
                this.SaveStateValue("WorkMgmtTODOListGridID", sGridID);
                IWorkOrder oWorkOrder = NewComponent("Welririx.WorkManagement.WorkOrder", base.CurrentUser) as IWorkOrder;
                oWorkOrder.WorkOrderNumber = (int)oGridState.SelectedKey;
                AddComponent(oWorkOrder, m_WorkOrderCompID);

                // The grid is refreshed only when this call succeeds. The refresh result is
                // discarded, so the returned result reflects only the check-in.
                oResult = oWorkOrder.SetWorkOrderNotMobile();
                if( oResult.IsSuccess)
                    UpdateToDoListGrid(sGridID, oGridState,CurrentUser, null);
            }
            return oResult;
        }

        public Result ClosePopupNoAction()
        {
            Result oResult = Result.Success;
            // Closes the popup with false and sends no data back.
            oResult = CloseModalView(false);
            return oResult;
        }

        public Result ClosePopupWithAction(params object[] args)
        {
            // Closes the popup, passing "UpdateServiceRequest" together with the caller's
            // arguments.
            return base.CloseModalView("UpdateServiceRequest", args);
        }

        /// <summary>
        /// When the first argument is a GridState with a selected key, that key's text goes into
        /// the "ebLinkTo" control. Any other input changes nothing, and success is always returned.
        /// </summary>
        public Result CallBackDelegate(params object[] info)
        {
            Result oResult = Result.Success;
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                GridState oGridState = info[0] as GridState;
                if (oGridState.SelectedKey != null)
                {
                    string sSelectedKey = oGridState.SelectedKey.ToString();
                    SetControlValue("ebLinkTo", sSelectedKey);
                }
            }
            return oResult;
        }
		/// <summary>
		/// This method searches the work order for the given user
		/// </summary>
		/// <param name="ds">The paged result of the search</param>
		/// <returns>Result</returns>
		private Result SearchCheckToDoRequests(out DataSetPager ds)
		{
			Result oResult = Result.Success;
            ds = null;

            // A null or empty ID leaves out the assignee filter below, so work orders are not
            // limited to one employee.
            String sEmpID = this.GetStateValue("AssignedID") as String;
            string sCompID = Welririx.Core.Moniker.GetCompID("WorkOrder");
            string sPackage = Welririx.Core.Moniker.GetPackage(sCompID);

			//1.Now you retrieve the search parameters from Work Order Database table to search work orders. 
			DBOperativeCollection idWorkOrder = new DBOperativeCollection(); //work order table
			// Each field path is the component ID plus a path; the grid columns bind to the same
			// paths under "WorkOrder".
			idWorkOrder.Add(new IDOperativeByCommonID(sPackage,sCompID + ".WorkOrderNumber"));								
			idWorkOrder.Add(new IDOperativeByCommonID(sPackage,sCompID + ".Activity.ActivityCode"));
            idWorkOrder.Add(new IDOperativeByCommonID(sPackage, sCompID + ".Priority.Code"));			
			idWorkOrder.Add(new IDOperativeByCommonID(sPackage,sCompID + ".Asset.ID"));
            idWorkOrder.Add(new IDOperativeByCommonID(sPackage, sCompID + ".Milestone.Code"));
            idWorkOrder.Add(new IDOperativeByCommonID(sPackage, sCompID + ".CompletedDateTime"));
            idWorkOrder.Add(new IDOperativeByCommonID(sPackage, sCompID + ".AssetType.Description"));
            

			//since Address is a child component of WorkOrder, and we need information 
			//from Address table to display the searched results.
			IAddress address = NewComponent("Welririx.Property.Address") as IAddress;		
			// Appends the address fields to the same select list, under the work order's Address
			// path.
			address.GetSearchParams(sPackage,sCompID + ".Address",idWorkOrder,null,null,false,false);

			DBOperativeCollection idNestedWorkOrders = new DBOperativeCollection();  //nested DB operative
            DBOperativeCollection dboAnd = new DBOperativeCollection();
            // The IsCompleted = "Y" condition is wrapped in a nested collection joined with NotIn,
            // and that group is combined with the rest of the filter using And.
            dboAnd.Add(new IDOperativeByCommonID(sPackage, sCompID + ".IsCompleted", ComparisonOperator.IsEqualTo, "Y"));
            idNestedWorkOrders.Add(new IDOpNestCollection(dboAnd, Concatinator.NotIn, Concatinator.And));
			//for nested select settings
            if (sEmpID != null && sEmpID != "")
                idNestedWorkOrders.Add(new IDOperativeByCommonID(sPackage, sCompID + ".AssignedTo.EmployeeID", ComparisonOperator.IsEqualTo, sEmpID));

			DataSource ds0 = new DataSource();
            if (ds0 != null)
            {
                // The schema starts from the Priority table, and the Activity, AssignedTo,
                // AssetType, Milestone, Asset and Address tables are added to it. Each step runs
                // only if the previous one succeeded, so the first failure is returned and ds
                // stays null.
                SchemaLoader oLoader = ServerApplication.GetSchemaLoader(CurrentUser.GetProvider());
                CDBSchema oSchema = null;
                oResult = oLoader.GenerateSchemaByCommonID(sPackage, sCompID + ".Priority", out oSchema);
                if (oResult.IsSuccess)
                    oResult = oLoader.AddToSchemaByCommonID(sPackage, sCompID + ".Activity", ref oSchema);
                if (oResult.IsSuccess)
                    oResult = oLoader.AddToSchemaByCommonID(sPackage, sCompID + ".AssignedTo", ref oSchema);
                if (oResult.IsSuccess)
                    oResult = oLoader.AddToSchemaByCommonID(sPackage, sCompID + ".AssetType", ref oSchema);
                if (oResult.IsSuccess)
                    oResult = oLoader.AddToSchemaByCommonID(sPackage, sCompID + ".Milestone", ref oSchema);
                if (oResult.IsSuccess)
                    oResult = oLoader.AddToSchemaByCommonID(sPackage, sCompID + ".Asset", ref oSchema);
                if (oResult.IsSuccess)
                    oResult = address.AddTablesToSchema(oLoader, sPackage, sCompID + ".Address", ref oSchema);
                if (oResult.IsSuccess)
                    oResult = ds0.Init(oSchema, CurrentUser.GetProvider());
                if (oResult.IsSuccess)
                    oResult = ds0.Select_AsSingleTable(idWorkOrder, idNestedWorkOrders, null, out ds);
            }

			return oResult;
		}

		#endregion

	}
}
