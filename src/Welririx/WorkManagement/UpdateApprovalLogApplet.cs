/*
 * Edits one work order approval log entry in a modal child window. SetDefaultValues empties
 * CompList and registers a new log component, which InitView loads by key before opening the
 * window. InitialLoad disables the save button when the approval level's permission check fails,
 * and OnSaveApprovalLog checks that permission again. Saving checks that the reviewer and the
 * review date are given together, updates the log, revalidates the work order when an approval
 * type applies, and closes on success.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for UpdateApprovalLog.
	/// </summary>
	public class UpdateApprovalLogApplet : ChildVisualApplet
	{
		#region Applet Values...
		/// <summary>
		/// CompList id under which the approval log component is stored and looked up.
		/// </summary>
		private const string bo_APPROVALLOG="WOApprovalLog";
		#endregion

		#region protected overloads...
		protected override string PageUrl
		{
			get { return PagePath + "/UpdateApprovalLog.aspx"; }
		}

		protected override Result SetDefaultValues()
		{
			Result result=Result.Success;
			result=base.SetDefaultValues();
			if(result.IsSuccess)
			{
				// The list is cleared, so the approval log is its only component.
				result=CompList.Clear();
				if(result.IsSuccess)
				{
					IWOApprovalLog woApprovalLog=(IWOApprovalLog)NewComponent("Welririx.WorkManagement.WOApprovalLog");
					CompList.Add(woApprovalLog,bo_APPROVALLOG);
				}
			}
			return result;
		}
		#endregion
		#region public methods...
		/// <summary>
		/// The log loads by the given key; the window opens after the load, and its result is added
		/// to the load result. The title comes from the local string keyed "Title".
		/// </summary>
		public Result InitView(int AppLogKey)
		{
			Result result=Result.Success;
			IWOApprovalLog woApprovalLog=(IWOApprovalLog)CompList.GetByID(bo_APPROVALLOG);
			if(woApprovalLog!=null)
			{
				woApprovalLog.WOApprovalLogKey=AppLogKey;	
				result=woApprovalLog.LoadByKey();
				string strTitle="Title";
				LoadLocalString(ref strTitle,strTitle);
				result+=OpenModalWindow(PageUrl,450, 436, strTitle);
			}
			return result;
		}
		protected override Result InitialLoad()
		{
			Result result=Result.Success;
			IWOApprovalLog woApprovalLog=(IWOApprovalLog)CompList.GetByID(bo_APPROVALLOG);
			// Only disables the save button; OnSaveApprovalLog checks the same permission again
			// before saving.
			if(woApprovalLog!=null && ! woApprovalLog.ApprovalLevel.CheckApprovalLevelPermission())
			{
				Page.AddCommand(new CmdSetInternalButtonDisabled("btnSaveApproval",true));
			}
			
			result=base.InitialLoad();
			return result;
		}

		public Result OnSaveApprovalLog()
		{
			Result result=Result.Success;
			if(ValidatePageControls())
			{
				IWOApprovalLog woApprovalLog=(IWOApprovalLog)CompList.GetByID(bo_APPROVALLOG);
				if(woApprovalLog!=null && woApprovalLog.ApprovalLevel.CheckApprovalLevelPermission())
				{
					// A review date counts as set when it is greater than
					// NullDefault.DateTimeDefault. A date without a reviewer flags ebReviewedBy,
					// and a reviewer without a date flags ebReviewDate.
					if(woApprovalLog.ReviewDate>NullDefault.DateTimeDefault && woApprovalLog.ReviewedBy.EmployeeID=="")
					{
						string msg="ReviewByRequired";
						LoadLocalString(ref msg,msg);
						SetValidationMessage("ebReviewedBy",msg);
					}
					else if(woApprovalLog.ReviewDate==NullDefault.DateTimeDefault && woApprovalLog.ReviewedBy.EmployeeID!="")
					{
						string msg="ReviewDateRequired";
						LoadLocalString(ref msg,msg);
						SetValidationMessage("ebReviewDate",msg);
					}
					else 
					{
						result+=woApprovalLog.UpdateWOApprovalLog();
						if(result.IsSuccess)
						{
							// The work order is revalidated only when the milestone approval type
							// has a non-blank name or the activity approval type key is above 1.
							if(woApprovalLog.WorkOrder.Milestone.ApprovalType.Name.Trim().Length>0 
                                || woApprovalLog.WorkOrder.Activity.ApprovalType.WOApprovalTypeKey>1)
							{
								result+=woApprovalLog.WorkOrder.ValidateAndUpdate();
							}
						}
						if(result.IsSuccess)
						{
							result+=CloseModalView(true);
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Closes the window and passes true, the same value as after a save.
		/// </summary>
		public Result OnClose()
		{
			Result result=Result.Success;
			result=CloseModalView(true);
			return result;
		}
		#endregion

	}
}
