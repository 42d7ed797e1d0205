/*
 * Fills a to-do list grid with reviewed work-order approvals for the current user's employee,
 * loaded by LoadReviewedApprovalsDataTable. The state handling matches the pending list:
 * InitializeToDoListGrid saves the employee ID and an unassigned flag, and the other loaders read
 * them back. Two more commands act on the selected rows. DoneApproval marks each selected log as
 * acknowledged. ResubmitApproval adds a new pending log copied from each selected log and then
 * acknowledges the original. Both read the approval log key from the first cell of each row, then
 * refresh the grid through UpdateToDoListGrid.
 */
namespace Welririx.WorkManagement
{
    using System;
    using Welririx.Core;
    using Welririx.Core.AccessControl;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;

	public class WorkOrderReviewedApprovalsApplet : Welririx.UI.Web.VisualApplet, Welririx.UI.Web.Controls.IToDoList
	{
		/// <summary>
		/// Builds the grid first: stores the employee ID, rebuilds the columns and loads reviewed
		/// approvals with the unassigned flag false.
		/// </summary>
		public Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, System.Collections.Specialized.StringDictionary oParameters)
		{
			Result res = Result.Success;

			// Save to state
			this.SaveStateValue("_EmployeeID", this.CurrentUser.Employee.EmployeeID);

			// Setup the grid
			Grid myGrid = oGrid;
			// Clearing first keeps repeated initialization from duplicating columns.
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
				res += myApprovalLog.LoadReviewedApprovalsDataTable(this.CurrentUser.Employee.EmployeeID, false, out dp);
			}

			// Refreshes read this flag, so it must match the false value used in the load above.
			this.SaveStateValue("_DisplayingUnassigned", false);

			// Populate the to do list
			if (res.IsSuccess)
			{
				// Rows are added only when column setup and the load both succeeded.
				myGrid.AddData(dp);
			}

			return res;
		}

		/// <summary>
		/// The grid is driven through the IToDoList methods, so InitView and OnValidate only return
		/// Success.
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
			// saved in state, so InitializeToDoListGrid must have run first; sGridId, oUser and
			// oParameters are not read.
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
				// The stored flag keeps whichever view Show or Hide Unassigned last chose.
				res += myApprovalLog.LoadReviewedApprovalsDataTable(EmployeeID, UnassignedFlag, out dp);
			}

			// Populate the to do list 
			if (res.IsSuccess)
			{
				oGridState.AddData(dp);
			}
			return res;
		}


		/// <summary>
		/// Each command's second argument matches a method name on this class: ShowUnassigned,
		/// HideUnassigned, DoneApproval and ResubmitApproval.
		/// </summary>
		public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
		{
			Result res = Result.Success;

			oCommands.Add(new MenuCommand("Show Unassigned", "ShowUnassigned"));
			oCommands.Add(new MenuCommand("Hide Unassigned", "HideUnassigned"));
			oCommands.Add(new MenuCommand("Done", "DoneApproval"));
			oCommands.Add(new MenuCommand("Resubmit", "ResubmitApproval"));
			
			return res;
		}


		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue("_EmployeeID");
		}


		/// <summary>
		/// Adds nine columns: the eight of the pending list plus Status, with the hidden log key
		/// first. Each caption starts as fallback text and is passed by ref to LoadLocalString, so
		/// a localized string can replace it.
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
			// The key column is not localized and is always hidden; DoneApproval and
			// ResubmitApproval read its value from cell 0.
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
			col.ZoomColumn = "gcWorkOrderNum";
			col.DecimalPlaces = 0;
			// Names WorkOrderViewerApplet as the zoom target for the work order number column.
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
			col.DataType = DataType.Currency;
			// Shown as money with two decimals.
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

			// Status
			colCaption = "Status";
			res += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref colCaption, oWorkOrder, "TODOColumn_Status");
			// Only this column is missing from the pending list, since reviewed logs carry a
			// status.
			col = new GridColumn("gcStatus", colCaption, "WOApprovalLog.Status");
			col.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			col.DataType = DataType.Text;
			col.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(col);

			// Rows are keyed by the hidden approval log key and sorted by work order number.
			myGrid.KeyColumn = "gcApprovalLogKey";
			myGrid.SortColumn = "gcWorkOrderNum";

			return res;
		}

		/// <summary>
		/// Stores true before loading, so later refreshes keep unassigned approvals visible. If no
		/// grid matches sGridID, nothing changes and Success is returned.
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
				string EmployeeID = this.GetStateValue("_EmployeeID").ToString();

				//get work orders
				Welririx.Core.Data.Paging.DataTablePager dp = null;

				//Get BO
				IWOApprovalLog myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
				if (myApprovalLog != null)
				{
					// Loads with true; the grid is repopulated only if res is still successful.
					res += myApprovalLog.LoadReviewedApprovalsDataTable(EmployeeID, true, out dp);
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


		/// <summary>
		/// Mirrors ShowUnassigned, storing false and reloading without unassigned approvals.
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
					res += myApprovalLog.LoadReviewedApprovalsDataTable(EmployeeID, false, out dp);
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


		/// <summary>
		/// Marks each selected reviewed log as acknowledged and saves it, then reloads the grid.
		/// With no rows selected, only the refresh runs.
		/// </summary>
		public Result DoneApproval(string sGridID)
		{
			Result res = Result.Success;

			// Retrieve the grid
            GridState objGrid = GetControlValueContaining(sGridID) as GridState;

			//check grid state
			if (objGrid != null)
			{
				//Get selected key(s)
				int sKey = 0;
			    IWOApprovalLog myApprovalLog = null;

				foreach(Welririx.UI.Web.Controls.GridState.GridRow row in objGrid.SelectedRows)
				{
					// Cell 0 holds the approval log key, because the key column is the first one
					// SetupGridColumns adds.
					sKey = Welririx.Core.Converter.CastToInt(row.Cells[0].Value);
					//Get BO:

					myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
					// A fresh component is made for each row. Keys that convert to 0 or less are
					// skipped.
					if (myApprovalLog != null && sKey > 0)
					{
						myApprovalLog.WOApprovalLogKey = sKey;
						res = myApprovalLog.LoadByKey();

						//Set flag to true
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							// Only logs that loaded and returned data are changed.
							myApprovalLog.Acknowledged = true;
							res = myApprovalLog.UpdateWOApprovalLog();
						}
					}
				}
				// Refresh approval log
				if (res.IsSuccess)
				{
					// Passes null user and parameters, which UpdateToDoListGrid does not read.
					res += this.UpdateToDoListGrid(sGridID, objGrid, null, null);
				}
			}

			// return result
			return res;
		}

		/// <summary>
		/// For each selected log that loads, adds a new pending log and then acknowledges the
		/// original. The grid is refreshed afterward so acknowledged rows can drop out of the list.
		/// </summary>
		public Result ResubmitApproval(string sGridID)
		{
			Result res = Result.Success;

			// Retrieve the grid
            GridState objGrid = GetControlValueContaining(sGridID) as GridState;

			//check grid state
			if (objGrid != null)
			{
				//Get selected key(s)
				int sKey = 0;
			    IWOApprovalLog myApprovalLog = null;

				foreach(Welririx.UI.Web.Controls.GridState.GridRow row in objGrid.SelectedRows)
				{
					sKey = Welririx.Core.Converter.CastToInt(row.Cells[0].Value);
					//Get BO:

					myApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
					if (myApprovalLog != null && sKey > 0)
					{
						myApprovalLog.WOApprovalLogKey = sKey;
						// The loaded log is the source for the copied fields below.
						res = myApprovalLog.LoadByKey();

						//Set flag to true
						if (res.IsSuccess && !res.IsNoDataFound)
						{
							//Create new WO Approval
							IWOApprovalLog myNewApprovalLog = (IWOApprovalLog)this.NewComponent("Welririx.WorkManagement.WOApprovalLog");
							if (myNewApprovalLog != null)
							{
								// Only the type and level keys are copied onto the new log's own
								// objects.
								myNewApprovalLog.ApprovalType.WOApprovalTypeKey = myApprovalLog.ApprovalType.WOApprovalTypeKey;
								myNewApprovalLog.ApprovalLevel.WOApprovalLevelKey = myApprovalLog.ApprovalLevel.WOApprovalLevelKey;
								myNewApprovalLog.Acknowledged = false;
								myNewApprovalLog.Comments = myApprovalLog.Comments;
								// The new log starts Pending and unacknowledged, stamped with the
								// server's current time.
								myNewApprovalLog.Status = WOApprovalStatus.Pending;
								myNewApprovalLog.SubmittedDateTime = Welririx.Core.ServerApplication.GetDateNow();
								// The new log is tied to the same work order by its number.
								myNewApprovalLog.WorkOrder.WorkOrderNumber = myApprovalLog.WorkOrder.WorkOrderNumber;
								res += myNewApprovalLog.AddWOApprovalLog();
							}

							// The original reviewed log is acknowledged only if adding the new log
							// succeeded; otherwise it stays in the reviewed list.
							if (res.IsSuccess)
							{
								myApprovalLog.Acknowledged = true;
								res += myApprovalLog.UpdateWOApprovalLog();
							}
						}
					}
				}
				// Refresh approval log
				if (res.IsSuccess)
				{
					// Refreshes with null user and parameters, which UpdateToDoListGrid ignores.
					res += this.UpdateToDoListGrid(sGridID, objGrid, null, null);
				}
			}

			// return result
			return res;
		}

	}
}
