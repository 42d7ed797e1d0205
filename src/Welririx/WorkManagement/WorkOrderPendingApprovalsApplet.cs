/*
 * Fills a to-do list grid with pending work-order approvals for the current user's employee, using
 * WOApprovalLog data loaded through LoadPendingApprovalsDataTable. InitializeToDoListGrid must run
 * first: it builds the columns, loads the data and saves the employee ID and an unassigned flag in
 * state. UpdateToDoListGrid, ShowUnassigned and HideUnassigned read those state values to reload
 * the grid. ShowUnassigned and HideUnassigned also store the new flag, so later refreshes keep the
 * chosen view. The two menu commands added here carry those two method names.
 */
namespace Welririx.WorkManagement
{
    using System;
    using Welririx.Core;
    using Welririx.Core.AccessControl;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;


	public class WorkOrderPendingApprovalsApplet : Welririx.UI.Web.VisualApplet, Welririx.UI.Web.Controls.IToDoList
	{
		/// <summary>
		/// Builds the grid the first time: stores the employee ID, rebuilds the columns, loads with
		/// the unassigned flag false and records that flag in state.
		/// </summary>
		public Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, System.Collections.Specialized.StringDictionary oParameters)
		{
			Result res = Result.Success;

			// Save to state
			this.SaveStateValue("_EmployeeID", this.CurrentUser.Employee.EmployeeID);

			// Setup the grid
			Grid myGrid = oGrid;
			// Clearing first keeps repeated initialization from adding the same columns twice.
			myGrid.Columns.Clear();
			myGrid.UseBindForId = true;

			//setup columns
			res = this.SetupGridColumns(myGrid);

			//get work orders
			Welririx.Core.Data.Paging.DataTablePager dp = null;

			//Get BO
			IWOApprovalLog myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
			if (myApprovalLog != null)
			{
				// Passing false matches the flag value stored just after, so the first view and
				// later refreshes agree.
				res += myApprovalLog.LoadPendingApprovalsDataTable(this.CurrentUser.Employee.EmployeeID, false, out dp);
			}

			// Refreshes read this flag, so it must match what was just loaded.
			this.SaveStateValue("_DisplayingUnassigned", false);

			// Populate the to do list
			if (res.IsSuccess)
			{
				// Rows are added only when column setup and the load both left res successful.
				myGrid.AddData(dp);
			}

			return res;
		}

		/// <summary>
		/// The view is driven through the IToDoList methods, so InitView and OnValidate do nothing
		/// and return Success.
		/// </summary>
		public override Result InitView()
		{
			return Result.Success;
		}

		public Result OnValidate()
		{
			return Result.Success;
		}

		/// <summary>
		///  Populates one global todolist area based upon targeted Guid
		/// </summary>
		public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, System.Collections.Specialized.StringDictionary oParameters)
		{
			// The refresh path reloads into the given GridState. It uses the employee and flag
			// from state, so it depends on InitializeToDoListGrid having saved them; sGridId,
			// oUser and oParameters are not read.
			Result res = Result.Success;

			// Get parameters from state
			bool UnassignedFlag = (bool)this.GetStateValue("_DisplayingUnassigned");
			// Taken from state, not CurrentUser, so the employee captured at initialization is
			// used.
			string EmployeeID = this.GetStateValue("_EmployeeID").ToString();

			//get work orders
			Welririx.Core.Data.Paging.DataTablePager dp = null;

			//Get BO
			IWOApprovalLog myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
			if (myApprovalLog != null)
			{
				// Passing the stored flag keeps whichever view Show or Hide Unassigned last chose.
				res += myApprovalLog.LoadPendingApprovalsDataTable(EmployeeID, UnassignedFlag, out dp);
			}

			// Populate the to do list 
			if (res.IsSuccess)
			{
				oGridState.AddData(dp);
			}
			return res;
		}


		/// <summary>
		/// The second argument of each command matches a method name on this class; the labels are
		/// fixed English text.
		/// </summary>
		public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
		{
			Result res = Result.Success;

			oCommands.Add(new MenuCommand("Show Unassigned", "ShowUnassigned"));
			oCommands.Add(new MenuCommand("Hide Unassigned", "HideUnassigned"));
			
			return res;
		}


		/// <summary>
		/// Removes both state values that the grid methods read.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue("_EmployeeID");
			this.ClearStateValue("_DisplayingUnassigned");
		}


		/// <summary>
		/// Adds eight columns in order, with the hidden log key first. Each caption starts as
		/// fallback text and is passed by ref to LoadLocalString with a resource name, so a
		/// localized string can replace it.
		/// </summary>
		private Result SetupGridColumns(Grid myGrid)
		{
			Result res = Result.Success;

			//need IWorkOrder to create new component
			IWorkOrder oWorkOrder = (IWorkOrder)this.NewComponent("Welririx.WorkManagement.WorkOrder");

		    //Set up grid columns
			string colCaption = string.Empty;

			//WOLog key column
			GridColumn col = null;
			// The key column is not localized and is always hidden; it is the grid's KeyColumn.
			colCaption = "ApprovalLogKey";
			col = new GridColumn("gcApprovalLogKey", colCaption, "WOApprovalLog.WOApprovalLogKey");
			col.DataType = DataType.String;
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			col.HideAlways = true;
			myGrid.Columns.Add(col);

			// WO Num
			colCaption = "WorkOrderNum";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_WorkOrderNum");
			col = new GridColumn("gcWorkOrderNum", colCaption, "WOApprovalLog.WorkOrder.WorkOrderNumber");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.DataType = DataType.String;
			// Names WorkOrderViewerApplet as the zoom target for the work order number column.
			col.ZoomColumn = "gcWorkOrderNum";
			col.DecimalPlaces = 0;
			col.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Activity
			colCaption = "Activity";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_Activity");
			col = new GridColumn("gcActivity", colCaption, "WOApprovalLog.WorkOrder.Activity.ActivityCode");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Milestone
			colCaption = "Milestone";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_Milestone");
			col = new GridColumn("gcMilestone", colCaption, "WOApprovalLog.WorkOrder.Milestone.Code");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Approval Type
			colCaption = "ApprovalType";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_ApprovalType");
			col = new GridColumn("gcApprovalType", colCaption, "WOApprovalLog.ApprovalType.Name");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Approval Level
			colCaption = "ApprovalLevel";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_ApprovalLevel");
			col = new GridColumn("gcApprovalLevel", colCaption, "WOApprovalLog.ApprovalLevel.Name");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Amount
			colCaption = "Amount";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_Amount");
			col = new GridColumn("gcAmount", colCaption, "WOApprovalLog.WorkOrder.EstimatedCost");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			// Shown as money with two decimals.
			col.DataType = DataType.Currency;
			col.Format = EditBox.TextFormats.Money;
			col.DecimalPlaces = 2;
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Submitted
			colCaption = "Submitted";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_Submitted");
			col = new GridColumn("gcSubmitted", colCaption, "WOApprovalLog.SubmittedDateTime");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.DataType = DataType.DateTime;
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Rows are keyed by the hidden approval log key and sorted by work order number.
			myGrid.KeyColumn = "gcApprovalLogKey";
			myGrid.SortColumn = "gcWorkOrderNum";

			// Holds the column setup results, combined with the Result + operator.
			return res;
		}

		/// <summary>
		/// Stores true before loading, so a later UpdateToDoListGrid keeps showing unassigned
		/// approvals. If no grid matches sGridID, nothing changes and Success is returned.
		/// </summary>
		public Result ShowUnassigned(string sGridID)
		{
			Result res = Result.Success;

			// Retrieve the grid
            GridState objGrid = GetControlValueContaining(sGridID) as GridState;

			//check grid state
			if (objGrid != null)
			{
				//Set the state variables
				this.SaveStateValue("_DisplayingUnassigned", true);
				// Needs the employee ID saved by InitializeToDoListGrid.
				string EmployeeID = this.GetStateValue("_EmployeeID").ToString();

				//get work orders
				Welririx.Core.Data.Paging.DataTablePager dp = null;

				//Get BO
				IWOApprovalLog myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
				if (myApprovalLog != null)
				{
					res += myApprovalLog.LoadPendingApprovalsDataTable(EmployeeID, true, out dp);
				}

				//Populate grid
				if (res.IsSuccess)
				{
					// The grid is repopulated only when the load succeeded.
					objGrid.AddData(dp);
				}
			}

			// return result
			return res;
		}


		/// <summary>
		/// Mirrors ShowUnassigned with the flag false: it stores false, then reloads without
		/// unassigned approvals.
		/// </summary>
		public Result HideUnassigned(string sGridID)
		{
			Result res = Result.Success;

            // Retrieve the grid
            GridState objGrid = GetControlValueContaining(sGridID) as GridState;

			//check grid state
			if (objGrid != null)
			{
				//Set the state variables
				this.SaveStateValue("_DisplayingUnassigned", false);
				string EmployeeID = this.GetStateValue("_EmployeeID").ToString();

				//get work orders
				Welririx.Core.Data.Paging.DataTablePager dp = null;

				//Get BO
				IWOApprovalLog myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
				if (myApprovalLog != null)
				{
					res += myApprovalLog.LoadPendingApprovalsDataTable(EmployeeID, false, out dp);
				}

				//Populate grid
				if (res.IsSuccess)
				{
					objGrid.AddData(dp);
				}
			}

			// return result
			return res;
		}
	}
}
