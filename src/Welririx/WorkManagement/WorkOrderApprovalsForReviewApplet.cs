/*
 * Provides a to-do list of work order approvals awaiting review, with Approve and Reject actions.
 * InitializeToDoListGrid builds the columns and loads rows for the approval levels in the current
 * user's preferences, and UpdateToDoListGrid reloads rows into an existing grid state. Approve and
 * Reject collect the selected approval log keys, prime the shared "WOApprovalLog" component that
 * SetDefaultValues put in CompList, keep the grid state and keys in applet state, and open the
 * update page. SaveApproval then applies the shared values to each selected log, and
 * UpdateApprovalsGrid reruns the query once the window closes.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.AccessControl;
using static Welririx.Core.ServerApplication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.WorkManagement
{
	public class WorkOrderApprovalsForReviewApplet : VisualApplet, IToDoList
	{
		#region Constants

		/// <summary>
		/// State keys for the selected approval log keys and the grid state; Approve or Reject
		/// write them, and SaveApproval and UpdateApprovalsGrid read them.
		/// </summary>
		private const string mc_sAppKeys = "_AppKeys";
		private const string mc_strMyGridID = "_MyGrid";
		private const string mc_aspUpdateApprovalForReviewPath = "/ApprovalType/UpdateApprovalForReview.aspx";
		/// <summary>
		/// Its value matches the UpdateApprovalsGrid method name and is passed to CloseModalView
		/// when the update window closes.
		/// </summary>
		private const string mc_strUpdateApprovalsGrind = "UpdateApprovalsGrid";

		private const string mc_WorkOrderNum = "WorkOrderNum";
		private const string mc_ActivityCode = "Activity";
		private const string mc_Milestone = "Milestone";
		private const string mc_ApprovalType = "ApprovalType";
		private const string mc_ApprovalLevel = "ApprovalLevel";
		private const string mc_Amount = "Amount";
		private const string mc_SubmittedDateTime = "Submitted";

		#endregion

		#region Public Methods

		#region Applet Framework Methods

		/// <summary>
		/// Adds one WOApprovalLog component to CompList. Approve, Reject and SaveApproval all fetch
		/// it by the "WOApprovalLog" id, so it must exist before they run.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result loResult = base.SetDefaultValues();
			IWOApprovalLog loWOApprovalLog = (IWOApprovalLog) NewComponent("Welririx.WorkManagement.WOApprovalLog");
			if(loWOApprovalLog != null)		CompList.Add(loWOApprovalLog, "WOApprovalLog");

			return loResult;
		}

		#endregion
		#region IToDoList Implementation

		/// <summary>
		/// Replaces any existing columns, then loads rows. The approval levels come from
		/// CurrentUser preferences, not from oUser or oParameters. When SelectedLevels is an empty
		/// string no query runs, and the grid gets no data.
		/// </summary>
		public Result InitializeToDoListGrid(Grid oGrid, IAccessUser oUser, StringDictionary oParameters)
		{
			Result loResult = Result.Success;

			Grid oMyGrid = oGrid;
			oMyGrid.Columns.Clear();
			oMyGrid.UseBindForId = true;

			loResult = SetupGridColumns(oMyGrid);

			DataTablePager oDataTablePager = null;
			IWOApprovalLog loApprovalLog =  NewComponent("Welririx.WorkManagement.WOApprovalLog") as IWOApprovalLog;

			if(loApprovalLog != null)
			{
				WorkOrderApprovalPreferences oWorkOrderApprovalPreferences = new WorkOrderApprovalPreferences(CurrentUser.Preferences);
				string strSelectedApprovalLevels = oWorkOrderApprovalPreferences.SelectedLevels;

				if (strSelectedApprovalLevels != "")
				{
					loResult += loApprovalLog.LoadApprovalsForReviewDataTable(strSelectedApprovalLevels, out oDataTablePager);
				}
			}

			// Data is added only when every step so far succeeded, including the column setup and
			// its localized headers.
			if (loResult.IsSuccess && oDataTablePager != null)
				oMyGrid.AddData(oDataTablePager);

			return loResult;
		}

		public override Result InitView()
		{
			return Result.Success;
		}

		public Result OnValidate()
		{
			return Result.Success;
		}

		/// <summary>
		/// Same load as InitializeToDoListGrid, but the rows go into the given grid state. sGridId,
		/// oUser and oParameters are not read, which lets UpdateApprovalsGrid pass empty and null
		/// values.
		/// </summary>
		public Result UpdateToDoListGrid(string sGridId, GridState oGridState, IAccessUser oUser, StringDictionary oParameters)
		{
			Result loResult = Result.Success;

			DataTablePager oDataTablePager = null;
			IWOApprovalLog loApprovalLog =  NewComponent("Welririx.WorkManagement.WOApprovalLog") as IWOApprovalLog;

			if(loApprovalLog != null)
			{
				WorkOrderApprovalPreferences oWorkOrderApprovalPreferences = new WorkOrderApprovalPreferences(CurrentUser.Preferences);
				string strSelectedApprovalLevels = oWorkOrderApprovalPreferences.SelectedLevels;

				if (strSelectedApprovalLevels != "")
				{
					loResult += loApprovalLog.LoadApprovalsForReviewDataTable(strSelectedApprovalLevels, out oDataTablePager);
				}
			}

			if (loResult.IsSuccess && oDataTablePager != null)
				oGridState.AddData(oDataTablePager);

			return loResult;
		}

		/// <summary>
		/// Each command's second argument matches a menu handler method below, ApproveApproval or
		/// RejectApproval.
		/// </summary>
		public Result PopulateToDoListActionCommands(MenuCommandCollection oCommands)
		{
			Result loResult = Result.Success;

			oCommands.Add(new MenuCommand("Approve", "ApproveApproval"));

			oCommands.Add(new MenuCommand("Reject", "RejectApproval"));

			return loResult;
		}

		#endregion

		#endregion

		#region Protected Methods

		/// <summary>
		/// Drops the stored keys and grid state when the applet's state is cleaned up.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();

			ClearStateValue(mc_sAppKeys);
			ClearStateValue(mc_strMyGridID);
		}
		#endregion

		#region Private Methods

		private Result SetupGridColumns(Grid myGrid)
		{
			Result loResult = Result.Success;
			const string mc_ApprovalLogKey = "ApprovalLogKey";

			IWorkOrder loWorkOrder = (IWorkOrder) NewComponent("Welririx.WorkManagement.WorkOrder");

			GridColumn gcApprovalLogKey;
			gcApprovalLogKey = new GridColumn("gcApprovalLogKey", mc_ApprovalLogKey, "WOApprovalLog.WOApprovalLogKey", DataType.Int);
			gcApprovalLogKey.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			gcApprovalLogKey.HideAlways = true;
			myGrid.Columns.Add(gcApprovalLogKey);

			string strWorkOrderNum = mc_WorkOrderNum;
			loResult += Strings.LoadLocalString(ref strWorkOrderNum, loWorkOrder, "TODOColumn_WorkOrderNum");
			GridColumn gcWONum;
			gcWONum = new GridColumn("gcWorkOrderNum", strWorkOrderNum, "WOApprovalLog.WorkOrder.WorkOrderNumber", DataType.String);
			gcWONum.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			gcWONum.ZoomColumn = "gcWorkOrderNum";
			gcWONum.DecimalPlaces = 0;
			gcWONum.DataType = DataType.String;
			gcWONum.Zoom = "Welririx.WorkManagement.WorkOrderViewerApplet";
			gcWONum.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcWONum);

			string strActivityCode = mc_ActivityCode;
			loResult += Strings.LoadLocalString(ref strActivityCode, loWorkOrder, "TODOColumn_Activity");
			GridColumn gcActivityCode;
			gcActivityCode = new GridColumn("gcActivity",strActivityCode , "WOApprovalLog.WorkOrder.Activity.ActivityCode", DataType.String);
			gcActivityCode.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			gcActivityCode.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcActivityCode);

			string strMilestone = mc_Milestone;
			loResult += Strings.LoadLocalString(ref strMilestone, loWorkOrder, "TODOColumn_Milestone");
			GridColumn gcMilestone;
			gcMilestone = new GridColumn("gcMilestone", strMilestone, "WOApprovalLog.WorkOrder.Milestone.Code", DataType.String);
			gcMilestone.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			gcMilestone.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcMilestone);

			string strApprovalType = mc_ApprovalType;
			loResult += Strings.LoadLocalString(ref strApprovalType, loWorkOrder, "TODOColumn_ApprovalType");
			GridColumn gcApprovalType;
			gcApprovalType = new GridColumn("gcApprovalType", strApprovalType, "WOApprovalLog.ApprovalType.Name", DataType.String);
			gcApprovalType.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			gcApprovalType.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcApprovalType);

			string strApprovalLevel = mc_ApprovalLevel;
			loResult += Strings.LoadLocalString(ref strApprovalLevel, loWorkOrder, "TODOColumn_ApprovalLevel");
			GridColumn gcApprovalLevel;
			gcApprovalLevel = new GridColumn("gcApprovalLevel", strApprovalLevel, "WOApprovalLog.ApprovalLevel.Name", DataType.String);
			gcApprovalLevel.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			gcApprovalLevel.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcApprovalLevel);

			string strAmount = mc_Amount;
			loResult += Strings.LoadLocalString(ref strAmount, loWorkOrder, "TODOColumn_Amount");
			GridColumn gcAmount;
			// Created as a string column, then switched to decimal with currency format and two
			// decimal places.
			gcAmount = new GridColumn("gcAmount", strAmount, "WOApprovalLog.WorkOrder.EstimatedCost", DataType.String);
			gcAmount.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			gcAmount.DataType = DataType.Decimal;
			gcAmount.Format = Welririx.UI.Web.Controls.EditBox.TextFormats.Currency;
			gcAmount.DecimalPlaces = 2;
			gcAmount.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcAmount);

			string strSubmittedDateTime = mc_SubmittedDateTime;
			loResult += Strings.LoadLocalString(ref strSubmittedDateTime, loWorkOrder, "TODOColumn_Submitted");
			GridColumn gcSubmittedDateTime;
			gcSubmittedDateTime = new GridColumn("gcSubmitted", strSubmittedDateTime, "WOApprovalLog.SubmittedDateTime", DataType.String);
			gcSubmittedDateTime.Width = System.Web.UI.WebControls.Unit.Pixel(100);
			// As with the amount, this replaces the type given to the constructor, here with
			// DateTime.
			gcSubmittedDateTime.DataType = DataType.DateTime;
			gcSubmittedDateTime.Moniker = "Welririx.WorkManagement.WOApprovalLog";
			myGrid.Columns.Add(gcSubmittedDateTime);

			myGrid.KeyColumn = "gcApprovalLogKey";
			myGrid.SortColumn = "gcWorkOrderNum";

			return loResult;
		}

		#region Menu Command Methods
		/// <summary>
		/// Does nothing when the grid state is missing or no rows are selected. Otherwise it clears
		/// the shared log and marks it Approved, with the server's current date and the current
		/// employee as reviewer. It then stores the grid state and keys and opens the 450 by 436
		/// update page.
		/// </summary>
		public Result ApproveApproval(string sGridID)
		{
			Result loResult = Result.Success;
			GridState loSelectedGridState = GetControlValueContaining(sGridID) as GridState;

			if (loSelectedGridState != null)
			{
				ArrayList lAppKeys = new ArrayList();
				foreach (GridState.GridRow oGridRow in loSelectedGridState.SelectedRows)
				{
					lAppKeys.Add(Converter.CastToInt(oGridRow.Cells[0].Value));
				}
				if (lAppKeys.Count == 0)
				{
					return loResult;
				}
				else
				{
					IWOApprovalLog oWOApprovalLog = (IWOApprovalLog) CompList.GetByID("WOApprovalLog");
					if (oWOApprovalLog != null)
					{
						oWOApprovalLog.Clear();
						oWOApprovalLog.Status = WOApprovalStatus.Approved;
						oWOApprovalLog.ReviewDate = ServerApplication.GetDateNow();
						oWOApprovalLog.ReviewedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
					}
					// Both values are kept for SaveApproval and UpdateApprovalsGrid, which read
					// them back from state rather than from the grid.
					SaveStateValue(mc_strMyGridID, loSelectedGridState);
					SaveStateValue(mc_sAppKeys, lAppKeys);

					loResult = OpenModalWindow(PagePath + mc_aspUpdateApprovalForReviewPath, 450, 436, "Update Approval Log");
				}
			}	                

			return loResult;
		}

		/// <summary>
		/// Mirrors ApproveApproval, except that the shared log is marked Rejected.
		/// </summary>
		public Result RejectApproval(string sGridID)
		{
			Result loResult = Result.Success;
			GridState loSelectedGridState = GetControlValueContaining(sGridID) as GridState;

			if (loSelectedGridState != null)
			{
				ArrayList lAppKeys = new ArrayList();
				foreach (GridState.GridRow oGridRow in loSelectedGridState.SelectedRows)
				{
					lAppKeys.Add(Converter.CastToInt(oGridRow.Cells[0].Value));
				}
				if (lAppKeys.Count == 0)
				{
					return loResult;
				}
				else
				{
					IWOApprovalLog oWOApprovalLog = (IWOApprovalLog) CompList.GetByID("WOApprovalLog");
					if (oWOApprovalLog != null)
					{
						oWOApprovalLog.Clear();
						oWOApprovalLog.Status = WOApprovalStatus.Rejected;
						oWOApprovalLog.ReviewDate = ServerApplication.GetDateNow();
						oWOApprovalLog.ReviewedBy.EmployeeID = CurrentUser.Employee.EmployeeID;
					}
					SaveStateValue(mc_strMyGridID, loSelectedGridState);
					SaveStateValue(mc_sAppKeys, lAppKeys);

					loResult = OpenModalWindow(PagePath + mc_aspUpdateApprovalForReviewPath, 450, 436, "Update Approval Log");
				}
			}	                

			return loResult;
		}

		/// <summary>
		/// Each selected key is loaded into a fresh WOApprovalLog, and keys with no data are
		/// skipped. If the user has permission for the log's approval level, the log takes the
		/// status, reviewer, review date and comments from the shared log and is updated. Otherwise
		/// its "type - level" name is collected once. The first failed update stops the loop.
		/// </summary>
		public Result SaveApproval()
		{
			Result loResult = Result.Success;
			int liNumberSaved = 0;
			ArrayList alNoPermission = new ArrayList();
			
			ArrayList lAppKeys = (ArrayList)GetStateValue(mc_sAppKeys);
			GridState loSelectedGridState = (GridState)GetStateValue(mc_strMyGridID);

			IWOApprovalLog loApprovalLogRootValue = (IWOApprovalLog) CompList.GetByID("WOApprovalLog");
			if (loApprovalLogRootValue != null && lAppKeys != null && lAppKeys.Count > 0)
			{
				foreach (int iAppKey in lAppKeys)
				{
					IWOApprovalLog oWOApprovalLog = (IWOApprovalLog) NewComponent("Welririx.WorkManagement.WOApprovalLog");
					if (oWOApprovalLog != null)
					{
						oWOApprovalLog.WOApprovalLogKey = iAppKey;
						loResult = oWOApprovalLog.LoadByKey();
						if (loResult.IsSuccess && !loResult.IsNoDataFound)
						{							
							if (oWOApprovalLog.ApprovalLevel.CheckApprovalLevelPermission())
							{
								oWOApprovalLog.Status = loApprovalLogRootValue.Status;
								oWOApprovalLog.ReviewedBy = loApprovalLogRootValue.ReviewedBy;
								oWOApprovalLog.ReviewDate = loApprovalLogRootValue.ReviewDate;
								oWOApprovalLog.Comments = loApprovalLogRootValue.Comments;
								loResult += oWOApprovalLog.UpdateWOApprovalLog();
								if(!loResult.IsSuccess)
									break;
								liNumberSaved++;
							}
							else // No Permission
							{
								string strApprovalTypeAndLevel = oWOApprovalLog.ApprovalType.Name + " - " + oWOApprovalLog.ApprovalLevel.Name;
								// Contains keeps each type and level pair once; e.g. three denied
								// logs of the same type and level give one line in the message.
								if(!alNoPermission.Contains(strApprovalTypeAndLevel))
									alNoPermission.Add(strApprovalTypeAndLevel);
							}
						}
					}
				}
			}

			// The message appears only when some log was denied, and it reports how many logs were
			// saved alongside the denied pairs.
			if(alNoPermission.Count>0)
				DisplayMessage(alNoPermission, liNumberSaved);

			// On success the modal closes with the grid refresh name; on failure it stays open and
			// the failing result is returned.
			if (loResult.IsSuccess)
				return CloseModalView(mc_strUpdateApprovalsGrind);

			else 
				return loResult;
		}

		public Result CloseApproval()
		{
			return CloseModalView(mc_strUpdateApprovalsGrind);
		}

		/// <summary>
		/// Passes an empty grid id and a null user and parameters, which UpdateToDoListGrid does
		/// not read, then calls UpdateGridStates.
		/// </summary>
		public Result UpdateApprovalsGrid()
		{
			//This function re-runs the grid query so the updated approval is removed from the grid
			GridState mGridState = (GridState)GetStateValue(mc_strMyGridID);
			Result loResult =  UpdateToDoListGrid("", mGridState, null, null);
			UpdateGridStates();
			return loResult;
		}		
		#endregion

		/// <summary>
		/// The message holds the localized UpdatedCount text with the count filled into its format,
		/// a blank line, the localized NonPermissionApprovalLevel heading, then one denied pair per
		/// line; e.g. 2 saved and one denied pair give four lines.
		/// </summary>
		private void DisplayMessage(ArrayList alNoPermission, int intUpdatedCount)
		{
			System.Text.StringBuilder sbMessage = new System.Text.StringBuilder();
			string sMessage = "UpdatedCount";
			LoadLocalString(ref sMessage, sMessage);
			sMessage = String.Format(sMessage, intUpdatedCount.ToString());

			sbMessage.AppendLine(sMessage);
			sbMessage.AppendLine();
			sMessage = "NonPermissionApprovalLevel";
			LoadLocalString(ref sMessage, sMessage);
			sbMessage.AppendLine(sMessage);

			foreach (object strLog in alNoPermission)
			{
				sbMessage.AppendLine(Converter.CastToString(strLog));
			}

			OpenMessageBox(sbMessage.ToString());
		}

		#endregion
	}
}
