/*
 * Handles saving an edited work order in the viewer applet, and reloading it or moving between
 * work orders. The edited work order is cached in CompList under bo_WorkOrder, and most methods
 * here read it from there. UpdateRule validates the edit, then GetUpdateConditions compares it
 * with a freshly loaded copy. If any schedule, quantity or asset change is found, an update prompt
 * opens; otherwise UpdateWorkOrder runs directly. When the prompt closes,
 * ReturnFromUpdateWorkOrder acts on its answers and closes the modal view with a callback to
 * ReturnFromUpdateWOPrompt, which saves and refreshes the address child applet. Previous/Next
 * navigation stores the new key in the "WorkOrderKey" state value before loading, and
 * ReloadWorkOrder relies on the IsRefreshed flag and m_CurrentTabId to rebuild the view.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using static Welririx.UI.Web.Controls.GridState;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;
using Welririx.Common;
using Welririx.Property;
using Welririx.AssetManagement;
using Welririx.SafetyManagement.ActivityForms;
using Welririx.Form;
using Welririx.WorkManagement;
using Welririx.CommunicationsManager;
using HPN = Welririx.Property.Network;
using Welririx.DynamicUI.Web;
using Welririx.DynamicUI.Controls;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Work Order Viewer Applet that displays information about the selected work order.
	/// Necessary child applets are launched from here including WO Summary, WO Detail,
	/// Perf Indicators, Warranty, etc.
	/// </summary>
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{
        /// <summary>
        /// Expects at least one parameter, read as the answer text and upper-cased. On "NO", the
        /// stored planned quantity is copied back onto the edited work order before saving with
        /// false; on "YES", the save runs with true. Any other answer, including a null first
        /// parameter (which becomes an empty string), saves nothing and returns Success.
        /// </summary>
        public Result ReturnFromQtyUpdate(params object[] p_parameters)
        {
            Result result = Result.Success;

            string result1 = string.Empty;

            if (p_parameters[0] != null)
            {
                result1 = (Converter.CastToString(p_parameters[0]));
            }

            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            switch (result1.ToUpper())
            {
                case ("NO"):
                    // A separate component is loaded by number so that it holds the stored values
                    // rather than the edited ones held in CompList.
                    IWorkOrder woOrigData = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
                    woOrigData.WorkOrderNumber = wo.WorkOrderNumber;
                    result = woOrigData.Load();
                    if (!result.IsSuccess)
                        return result;

                    // if the planned quanity is changed, then keep the original planned quantity value
                    wo.PlannedQuantity = woOrigData.PlannedQuantity;
                    // The same flag is passed as bUpdEst from the prompt's planned quantity answer
                    // in ReturnFromUpdateWOPrompt.
                    result = UpdateWorkOrder(false);
                    break;
                case ("YES"):					
                    result = UpdateWorkOrder(true);
                    break;

            }
            return result;
        }

		/// <summary>
		/// All four flags start false and stay false if the cached work order is null. The flags
		/// are compared against a copy loaded from the store by work order number.
		/// </summary>
		private Result GetUpdateConditions(out bool blnEmpScheduled, out bool blnChangedScheduled, out bool blnPlannedQtyChanged, out bool bAssetChanged)
		{
			Result result = Result.Success;
			blnEmpScheduled = false;
			blnChangedScheduled = false;
			blnPlannedQtyChanged = false;
			bAssetChanged = false;
			ArrayList dummyAL = new ArrayList();

			// Need to check following conditions:
			// 1. WorkOrder scheduling dates
			// 2. Time spent on WorkOrder
			// called from "Update".
			IWorkOrder currWO = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			if (result.IsSuccess && result.Severity == ResultSeverity.Success && currWO != null)
			{
				//Get original work order
				IWorkOrder origWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
				origWO.WorkOrderNumber = currWO.WorkOrderNumber;
				origWO.LoadByKey();

				if (result.IsSuccess)
				{
					// Entered when the start moved later, the finish moved earlier, or the
					// assigned employee changed; only the original employee ID is trimmed before
					// comparing.
					if ((origWO.ScheduledDateTime < currWO.ScheduledDateTime) ||
						(origWO.ScheduledFinish > currWO.ScheduledFinish) ||
						origWO.AssignedTo.EmployeeID.Trim() != currWO.AssignedTo.EmployeeID)
					{
						// Schedule checks need both current dates set; an unset date equals
						// NullDefault.DateTimeDefault.
						if ((currWO.ScheduledDateTime != NullDefault.DateTimeDefault && currWO.ScheduledFinish != NullDefault.DateTimeDefault))
						{
							// An employee change takes precedence. Only the original employee's
							// schedule is checked, and the date-range check in the else branch is
							// skipped.
							if (origWO.AssignedTo.EmployeeID.Trim() != currWO.AssignedTo.EmployeeID)
							{
								//Check if the original employee has a schedule
								if (origWO.AssignedTo.EmployeeID.Trim() != string.Empty)
								{
									blnEmpScheduled = CheckAssignedToSchedule(origWO.AssignedTo.EmployeeID);
								}
							}
							else
							{
								// The window is the later of the two starts and the earlier of the
								// two finishes, ignoring unset original dates. Example: original
								// 09:00–17:00, current 08:00–12:00 gives dtStart 09:00 (original
								// is later) and dtEnd 12:00 (the original 17:00 is not earlier).
								DateTime dtStart = currWO.ScheduledDateTime;
								DateTime dtEnd = currWO.ScheduledFinish;

								if ((origWO.ScheduledDateTime != NullDefault.DateTimeDefault)
									&& (origWO.ScheduledDateTime > currWO.ScheduledDateTime))
								{
									dtStart = origWO.ScheduledDateTime;
								}

								if ((origWO.ScheduledFinish != NullDefault.DateTimeDefault)
									&& (origWO.ScheduledFinish < currWO.ScheduledFinish))
								{
									dtEnd = origWO.ScheduledFinish;
								}

								blnChangedScheduled = CheckSchedule(dtStart, dtEnd);
							}
						}
					}

					// The quantity and asset comparisons run whether or not the date block above
					// was entered.
					if (origWO.PlannedQuantity != currWO.PlannedQuantity)
					{
						blnPlannedQtyChanged = true;
					}

					if (origWO.Asset.AssetKey != currWO.Asset.AssetKey)
					{
						bAssetChanged = true;
					}
				}

			}
			return result;
		}

        /// <summary>
        /// Public entry point that discards the success flag reported by the private overload.
        /// </summary>
        public Result UpdateRule()
        {
            bool dummy;
            return UpdateRule(out dummy);
        }

		/// <summary>
		/// Update rule for work order
		/// </summary>
		/// <returns></returns>
		private Result UpdateRule(out bool UpdateSuccess)
		{
			// UpdateSuccess becomes true only when the work order is saved directly here. Opening
			// the prompt leaves it false, because the save then happens later in
			// ReturnFromUpdateWOPrompt.
			Result result = Result.Success;
			bool EmpScheduled = false;
			bool ChangedScheduled = false;
			bool canUpdate = true;
			UpdateSuccess = false;

			if (ValidatePageControls())
			{
				ArrayList compArr = new ArrayList();

				// Processing continues only if child applet validation returns a success with
				// Success severity, and the work order exists with a number above 1.
				IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

				//Load Component, if error occurs Fill all tabs		
				result = ValidateChildApplets();

				// only update the work order if it already exists
				if (result.IsSuccess && result.Severity == ResultSeverity.Success && wo != null && wo.WorkOrderNumber > 1)
				{
					//Get original work order
					IWorkOrder origWO = (IWorkOrder)NewComponent("Welririx.WorkManagement.WorkOrder");
					origWO.WorkOrderNumber = wo.WorkOrderNumber;
					origWO.LoadByKey();

					//Validate if Asset is required for completion.
					object requiredflag = GetStateValue("AssetIsRequiredToComplete");
					// The "AssetIsRequiredToComplete" state value is honoured only when it is a
					// bool. It is ignored unless the work order has a completed date.
					bool requiredflagValue = false;

					if (requiredflag != null && requiredflag is bool)
						requiredflagValue = (bool)requiredflag;

					if (wo.CompletedDateTime == NullDefault.DateTimeDefault)
						requiredflagValue = false;

					// An AssetKey of 1 or less is treated as no asset; elsewhere here, an asset
					// counts as present only when the key is above 1.
					if (requiredflagValue && wo.Asset.AssetKey <= 1)
					{
						string S_AssetRequired = "AssetRequired";
						result = result + this.LoadLocalString(ref S_AssetRequired, S_AssetRequired);
						result = result + this.OpenMessageBox(S_AssetRequired, CmdShowMessageBox.MessageBoxType.OK);
						canUpdate = false;
					}

					//Validate the Work Order Constraints
					if (canUpdate)
					{
						// Work order constraints are checked only when the asset requirement
						// passed.
						canUpdate = CheckConstraintsOnWOUpdate();
					}

					// Validate the Asset Unit Type
					if (wo.Asset.AssetKey > 1 && !this.ValidateAssetUnitType())
					{
						// The unit type check runs even if canUpdate is already false, so the user
						// can see this message after the asset message.
						string S_UnitTypeNotSupported = "Unit Type Not Supported";
						result = this.LoadLocalString(ref S_UnitTypeNotSupported, "UnitTypeNotSupported");
						this.OpenMessageBox(S_UnitTypeNotSupported);
						canUpdate = false;
					}

					//Ask user to elect for reschedule, resources, task and materials
					if (canUpdate)
					{
						bool planQtyChanged = false;
						bool assetChanged = false;

						// The change flags decide whether the user is asked how to apply the
						// update; the prompt's answers are read back in ReturnFromUpdateWorkOrder.
						result += this.GetUpdateConditions(out EmpScheduled, out ChangedScheduled,
															out planQtyChanged, out assetChanged);
						if (EmpScheduled || ChangedScheduled || planQtyChanged || assetChanged)
						{
							string S_Update = "WOUpdate";
							result += this.LoadLocalString(ref S_Update, "WOUpdate");
							// The prompt's height comes from m_QuickLinkWindowHeight and its width
							// is 536.
							result += this.OpenModalWindow(PagePath + "/UpdateWorkOrderViewerPrompt.aspx",
								m_QuickLinkWindowHeight, 536, S_Update);

						}
						else
						{
							// With no flagged changes, the work order is saved directly without
							// the prompt.
							result += this.UpdateWorkOrder(false);
							if (result.IsSuccess)
							{
								UpdateSuccess = true;
							}
						}
					}
				}
			}

			// Edit mode is cleared on any successful result, including when the prompt was only
			// opened or canUpdate was false.
			if (result.IsSuccess)
			{
                EditMode = false;
			}
			return result;
		}

		/// <summary>
		/// Reads four dropdowns from the update prompt. Each one acts only when its value is
		/// exactly "YES".
		/// </summary>
		public Result ReturnFromUpdateWorkOrder()
		{
			Result result = Result.Success;
			bool bUpdEst = false;

			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			//Update Employee Schedules
			string val = GetControlValueContaining("ddbScheduledEmployees").ToString();
			
			if (val == "YES")
			{
				result = UpdateEmpSchedule();
			}

			//Update Resources
			val = GetControlValueContaining("ddbScheduledAssignments").ToString();
			
			if (val == "YES")
			{
				result = UpdateResourcesSchedule();
			}
			
			val = GetControlValueContaining("ddbPlannedQuantity").ToString();

			if (val == "YES")
			{
				bUpdEst = true;
			}
			
			val = GetControlValueContaining("ddbAddressChange").ToString();

			if (val == "YES")
			{
				// For an address change, the asset's address is loaded and its key is copied to
				// the work order's address, which is then reloaded to hold the asset's address
				// data.
				result = result + wo.Asset.Address.LoadByKey();
				wo.Address.AddressKey = wo.Asset.Address.AddressKey;
				result = result + wo.Address.LoadByKey();
			}

			// The callback name and bUpdEst are passed to CloseModalView, and bUpdEst arrives as
			// the argument of ReturnFromUpdateWOPrompt.
			result = result + this.CloseModalView("ReturnFromUpdateWOPrompt", new object[] { bUpdEst });
			return result;
		}

		public Result ReturnFromUpdateWOPrompt(bool bUpdEst)
		{
			// The address child applet is refreshed only after a successful save, so it shows any
			// address copied from the asset.
			Result result = Result.Success;
			result = UpdateWorkOrder(bUpdEst);
			if (result.IsSuccess)
				result += UpdateChildAddressApplet();

			return result;
		}

		/// <summary>
		/// Reload Address Child Applet if Address is changed
		/// </summary>
		/// <returns></returns>
		private Result UpdateChildAddressApplet()
		{
			// Calls LoadPrimaryKey with the work order's address key on every child delegate whose
			// moniker matches. The result of the last call is returned, or Success if none
			// matches.
			Result result = Result.Success;
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			//Load applet info and Set Correct Key
			foreach (VisualDelegate item in ChildDelegates)
			{
				if (item.Moniker == "Welririx.Property.AddressFullApplet")
				 {
					 result = CallChildApplet(item, "LoadPrimaryKey", wo.Address.AddressKey); 
				 }
			}
		
			return result;
		}

		//Checks if the assigned employee has an overlapping schedule
		//that affects start of EH of current WO
		private bool CheckSchedule(DateTime dtStart, DateTime dtEnd)
		{
			// Checks employee, fleet, plant and equipment, and vehicle schedules in that order,
			// and returns true at the first conflict found.
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			
			//Need to check all four types of schedules
			//Employees
			if (wo.CheckEmpSchedule(dtStart, dtEnd))
			{
				return true;
			}

			//Fleet
			if (wo.CheckFleetSchedule(dtStart, dtEnd))
			{
				return true;
			}

			//Plant and Equpment
			if (wo.CheckPlantEquipSchedule(dtStart, dtEnd))
			{
				return true;
			}

			//Vehicles
			if (wo.CheckVehicleSchedule(dtStart, dtEnd))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check for any overlap of schedules for employees
		/// </summary>
		/// <param name="OrigWO">Original Work Order Data</param>
		/// <returns>true if a schedule conflict exists; otherwise false</returns>
		public bool CheckEmpSchedule(object OrigWO)
		{
			// The employee schedule collection is loaded for the original work order number,
			// ordered by start, and cached in CompList under m_EmpSchedule on the first call.
			// Later calls reuse the cached collection without reloading it.
			bool result = false;
			Result ohTheHorror = Result.Success;
			IWorkOrder origWO = (IWorkOrder)OrigWO;
			IWorkOrder currWO = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			IEmployeeScheduleCollection empSkedList = (IEmployeeScheduleCollection)CompList.GetByID(m_EmpSchedule);
			
			if (empSkedList == null)
			{
				empSkedList = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
				empSkedList.WorkOrder = origWO.WorkOrderNumber;
				empSkedList.SetOrderBy("ScheduledStartDateTime", OrderByDirection.Asc);
				empSkedList.Load();
				//cache the collection
				CompList.Add(empSkedList, m_EmpSchedule);
			}

			if (ohTheHorror.IsSuccess && empSkedList != null)
			{
				foreach (IEmployeeSchedule empSked in empSkedList)
				{
					// A conflict is any schedule that starts before the current start or ends
					// after the current finish. The first match returns true.
					if ((empSked.ScheduledStartDateTime < currWO.ScheduledDateTime) //current WO starts during another WO
						|| (empSked.ScheduledCompletionDateTime > currWO.ScheduledFinish)) //current WO ends during another WO
					{
						return true; //A schedule was found
					}
				}
			}
			return result;
		}

		#region LeftPane Component Retreival rules

		#region Swaptabpane Rules

		public Result SwapWOTabPaneRule(params object[] keys)
		{
			// Returns NoDataFound when no tab ID matches or when the ID is exactly "Activities".
			Result result = Result.NoDataFound;

			string sFileName = "";
			string tabId = (string) keys[0];
			
			// Tab IDs are matched by substring in this order, and the first match wins.
			if (tabId.Contains(m_InformationTabId)) 
				sFileName = "/WorkOrderViewerInfo.ascx";
			else if (tabId.Contains("tpgActivities")) 
				sFileName = "/WOActivityGrid.ascx";
			else if (tabId.Contains("tpgAddress"))
				sFileName = "/AddressInfo.ascx";
			else if (tabId.Contains("tpgLog"))
				sFileName = "/LogGrid.ascx";
			else if (tabId.Contains("tpgComments"))
				sFileName = "/WorkOrderComments.ascx";
			else if (tabId.Contains("tpgStatusChecks"))
			{
				sFileName = "/WorkOrderSCGrid.ascx";
				// Status checks and approvals reload their data before the tab is filled.
				ReloadStatusCheckCollection();
			}
			else if (tabId.Contains(m_ApplicationsTabId)) 
			{
				sFileName = "/UseApplication.ascx";
			}
            else if (tabId.Contains(m_ApprovalsTabId))
            {
                sFileName = "/WorkOrderViewerApprovals.ascx";
                ReloadApprovals();
            }

			// Only the exact ID "Activities" is excluded; an ID containing "tpgActivities" is
			// still filled.
			if (sFileName.Length > 0 && sFileName != null && tabId != "Activities")
			{
				result = FillTab(this.VContext.SourceID, tabId, PagePath + sFileName);
			}
			return result;
		}


		#endregion Swaptabpane Rules

		#endregion LeftPane Component Retreival rules

		#region Grid row manipulation routines
		/// <summary>
		/// Returns the string value of the first cell whose column has an ID and whose Bind equals
		/// sBind, or an empty string if none matches.
		/// </summary>
		private string GetGridCellString(string sBind, GridRow theRow)
		{
			string sResult = "";

			foreach (GridCell theCell in theRow.Cells)
			{
				if (theCell.Column.ID != null && (theCell.Column.Bind.CompareTo(sBind) == 0))
				{
					sResult = theCell.Value.ToString();
					break;
				}
			}
			return sResult;
		}

		/// <summary>
		/// Same match as GetGridCellString, but returns the raw cell value, or null when no column
		/// matches.
		/// </summary>
		private object GetGridCellValue(string sBind, GridRow theRow)
		{
			foreach (GridCell theCell in theRow.Cells)
			{
				if (theCell.Column.ID != null && (theCell.Column.Bind.CompareTo(sBind) == 0))
				{
					return theCell.Value;
				}
			}
			return null;
		}
		#endregion Grid row manipulation routines

		#region Infoviewer Interface Method

		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result result = Result.Success;
			// A null or empty key means there is no previous work order. The message is shown, and
			// in edit mode the edit button action is repeated.
			if (val == null || val.ToString() == "")
			{
				string S_NoPrevWorkOrder = "No Previous Work Order";

				LoadLocalString(ref S_NoPrevWorkOrder, "NoPrevWorkOrder");
				OpenMessageBox(S_NoPrevWorkOrder);

				if (EditMode)
				{
					return base.InfoEditButtonClicked("btEditProcess");
				}
				return result;
			}
			// Int32.Parse throws for a non-numeric key. Keys of 1 or less return Success without
			// loading anything.
			int woKey = Int32.Parse(val.ToString());

			if (woKey > 1)
			{
				// The key is stored first, because ReloadWorkOrder reads "WorkOrderKey" from state
				// for the group box title.
				this.SaveStateValue("WorkOrderKey", woKey);
				this.CancelChildApplets(RemoveAssetControlAndBudgetNumberChildDelegates);

				result = LoadWorkOrder();
				result += UpdateChildAddressApplet();

				// Passing true clears m_CurrentTabId, so the newly loaded work order does not
				// reselect the previous tab.
				if (result.IsSuccess)
					result = ReloadWorkOrder(true);

				// If edit mode then re-enter edit mode
				if (EditMode)
				{
					// Edit mode is cleared, and the edit button is disabled and then re-enabled so
					// the user can enter edit mode again on the new work order.
					EditMode = false;
					result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", true));
					result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", false));
				}
				return result;
			}
			else
				return result;
		}

		/// <summary>
		/// Works the same way as InfoPreviousButtonClicked, using the "NoNextWorkOrder" message.
		/// </summary>
		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result result = Result.Success;

			if (val == null || val.ToString() == "")
			{
				string S_NoNextWorkOrder = "No Next Work Order";

				LoadLocalString(ref S_NoNextWorkOrder, "NoNextWorkOrder");
				OpenMessageBox(S_NoNextWorkOrder);

				if (EditMode)
				{
					return base.InfoEditButtonClicked("btEditProcess");
				}

				return result;
			}

			int woKey = Int32.Parse(val.ToString());
			
			if (woKey > 1)
			{
                this.SaveStateValue("WorkOrderKey", woKey);
                this.CancelChildApplets(RemoveAssetControlAndBudgetNumberChildDelegates);

				result = LoadWorkOrder();
				result += UpdateChildAddressApplet();

				if (result.IsSuccess)
					result = ReloadWorkOrder(true);

				// If edit mode then re-enter edit mode
				if (EditMode)
				{
					EditMode = false;
					result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", true));
					result = Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", false));
				}

				return result;
			}
			else
				return result;
		
		}

		/// <summary>
		/// Used as the predicate for CancelChildApplets. It returns true for any applet ID
		/// containing the asset control or budget number names.
		/// </summary>
		private bool RemoveAssetControlAndBudgetNumberChildDelegates(VisualDelegate acVisualDelegate)
		{
			if (acVisualDelegate.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
			{
				return true;
			}
			if (acVisualDelegate.AppletID.Contains("Welririx.Resources.BudgetNumber"))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Copies the milestone code entered on the work order onto the cached milestone component
		/// and loads that milestone by ID. The loaded milestone is attached to the work order
		/// unless the load failed with no data found.
		/// </summary>
		public Result OnMilestoneCodeChange()
		{
			Result result = Result.Success;

			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			if (wo != null)
			{
				IMilestone milestone = (IMilestone)CompList.GetByID(bo_Milestone);

				if (milestone != null)
				{
					milestone.Code = wo.Milestone.Code;
					
					result = milestone.LoadByID();

					if (result.IsSuccess || !result.IsNoDataFound)
					{
						wo.Milestone = milestone;
					}
				}
			}

			return result;
		}


		/// <summary>
		/// keys[0] is the tab ID that receives the estimated task grid.
		/// </summary>
		public Result Swap_EstimatedTasks(params object[] keys)
		{
			Result result = Result.Success;
			result = this.FillTab(this.VContext.SourceID,
				(string)keys[0],PagePath + "/EstimatedTaskGrid.ascx");
			return result;
		}

		public Result Swap_Attachments(params object[] keys)
		{
			Result result = Result.Success;
			// With exactly two keys and "UCC" first, keys[1] names the view to swap; otherwise
			// keys[0] is the tab to fill.
			if (keys.Length == 2 && keys[0].ToString() == "UCC")
            {
                result = result + this.SwapView(keys[1].ToString(), PagePath + "/WorkOrderViewerAttachments.ascx");
            }
            else
            {
                result = result + this.FillTab(this.VContext.SourceID,
                (string)keys[0], PagePath + "/WorkOrderViewerAttachments.ascx");
            }

            // Without right 9794, the attachments control is disabled after it is loaded.
            if (!HasRight(9794))
            {
                string idToFilterBy = GetDecoratedName("AttachmentsCtl1");
                Welririx.UI.Web.Controls.AttachmentsCtl attachmentsCtl = (Welririx.UI.Web.Controls.AttachmentsCtl)FindControl(idToFilterBy);

                attachmentsCtl.Enabled = false;
            }

            return result;
		}

		/// <summary>
		/// Passes false so the currently selected tab is read back and kept.
		/// </summary>
		public Result RefreshWorkOrder()
		{
			return ReloadWorkOrder(false);
		}

        /// <summary>
        /// Reloads all the tabs from an initial RefreshView() call
        /// </summary>
        /// <returns></returns>
        protected Result ReloadWorkOrder(bool clearCurrentTab)
        {
            Result result = Result.Success;
            // IsRefreshed alternates between calls. The first call sets it and reloads; the next
            // call finds it set, resets it and returns Success without reloading, so the call
            // after that reloads again.
            if (this.IsRefreshed)
            {
                this.IsRefreshed = false;
                return Result.Success;
            }
            this.IsRefreshed = true;
            IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

            if (clearCurrentTab)
            {
                m_CurrentTabId = "";
            }
            else
            {
                // The selected tab is read from the tab pane control so that ReloadTheWorkOrder
                // can select it again.
                string tabPaneId = GetDecoratedName("tpnWorkOrderInfo");

                if (tabPaneId != null)
                {
                    m_CurrentTabId = GetControlValue<string>(tabPaneId);
                }
            }

            bool woExists = false;

            // The work order is reloaded from the store, and the child applets are cancelled, only
            // when CanReloadWorkOrder reports that it exists.
            result += CanReloadWorkOrder(wo, out woExists);
            if (woExists)
            {
                result += wo.LoadByKey();
                result += CancelChildApplets(RemoveAssetControlAndBudgetNumberChildDelegates);
            }

            // The work order must be in CompList here, since it is dereferenced without a null
            // check.
            SaveStateValue("WorkOrderLink", wo.WorkOrderLink.WorkOrderNumber);

            // Access control is applied only outside edit mode.
            if (result.IsSuccess && !EditMode)
            {
                result = ManageTheFormsAccessControl(wo);
            }

            if (result.IsSuccess && HasViewAccess(wo))
            {
                CmdSwapView theView;

                result += SwapView("uccViewer", PagePath + "/WorkOrderViewerPage.ascx", out theView);
                if (result.IsSuccess)
                {
                    theView.DisposePreviousContent = true;
                    
                    GroupBox woGroupBox = (GroupBox)FindControl("gbWOInfo");
                    if (woGroupBox != null)
                    {
                        string strWONum = "";
                        // The title uses "WorkOrderKey" from state; in the non-classic layout, the
                        // milestone code header is appended when a code is set.
                        result += this.LoadLocalString(ref strWONum, "WorkOrderNumber", 
                            GetStateValue("WorkOrderKey").ToString());

                        if (wo.Milestone.Code.Trim().Length > 0 && !m_SummaryPreferences.m_UseClassicLayout)
                        {
                            string strMilestoneCode = "";
                            result += this.LoadLocalString(ref strMilestoneCode, "MilestoneCodeHeader",
                                wo.Milestone.Code);
                            woGroupBox.GroupBoxTitle = strWONum + strMilestoneCode;
                        }
                        else
                        {
                            woGroupBox.GroupBoxTitle = strWONum;
                        }
                    }
                    // The information button is disabled when there are neither milestone comments
                    // nor standard operating procedures.
                    if (wo.Milestone.Comments.Length == 0 && wo.Activity.StandardOperatingProcedures.Length == 0)
                    {
                        result += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", true));
                    }
                }
            }

            return result;
        }

		/// <summary>
		/// Without view access, the no-access view is shown and the edit, action and map buttons
		/// are disabled. With access, the action and map buttons are enabled and the asset type
		/// update permission is checked.
		/// </summary>
		private Result ManageTheFormsAccessControl(IWorkOrder workOrder)
		{
			Result result = Result.Success;

			if (!HasViewAccess(workOrder))
			{
				result += SwapView("uccViewer", PagePath + "/WorkOrderViewerNoAccess.ascx");
                result += Page.AddCommand(new CmdSetInternalButtonDisabled("btEditProcess", true));
                result += Page.AddCommand(new CmdSetInternalButtonDisabled("btAction", true));
                result += Page.AddCommand(new CmdSetInternalButtonDisabled("btMap", true));

				GroupBox woGroupBox = (GroupBox)FindControl("gbWOInfo");
				if (woGroupBox != null)
				{
					string strWONum = LoadLocalString("WorkOrderNumber", GetStateValue("WorkOrderKey").ToString()); 
					woGroupBox.GroupBoxTitle = strWONum;
				}
			}
			else
			{
                result += Page.AddCommand(new CmdSetInternalButtonDisabled("btAction", false));
                result += Page.AddCommand(new CmdSetInternalButtonDisabled("btMap", false));
				result += CheckUpdatePermissionForAssetType(workOrder);
			}

			return result;
		}

		private bool HasViewAccess(IWorkOrder workOrder)
		{
			// Requires right 8433, and either an AssetKey of 1 or an asset type that grants view
			// access to work orders.
			return this.CurrentUser.HasAccess(8433) &&
				(workOrder.Asset.AssetKey == 1 ||
				 workOrder.Asset.AssetType.HasWorkOrderAccess(AssetTypeAccessType.View));
		}

		private Result ReloadTheWorkOrder()
        {
			Result result = Result.Success;

			// The common tabs are added even when the user has no view access.
			result += AddCommonTabs();

			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);

			if (wo != null && HasViewAccess(wo))
			{
                result += CheckForValidAsset();

				result += SetAssetTypesToControl();
				
				if (result.IsSuccess)
					result += CheckWorkFlowItems();

				if (result.IsSuccess)
				{
					// The performance indicators tab needs an asset and an asset type other than
					// Street.
					if (wo.Asset.AssetKey > 1 && wo.AssetType.AssetType != AssetTypeType.Street)
					{
						result += AddPerfIndsTab();
					}

					if (result.IsSuccess)
					{
						result += AddWarrantyTab();
					}

					if (result.IsSuccess)
					{
						result += AddSafetyMessageTab();
						result += AddGroupUsageTab();
                        result += AddRoadwayHistoryTab();
					}
					// The spot inspections and usage readings tabs are added regardless of earlier
					// failures in this block.
					if (wo.Activity.AllowSpotInspections)
					{
						result += AddSpotInspectionsTab();
					}

                    result += AddUsageReadingsTab();
				}

				if (result.IsSuccess)
				{
					result += this.CheckDetailPages();
				}

				// The saved tab is reselected only if it is not empty and not a default summary
				// tab. In the classic layout, or when the information tab comes first, it must
				// also not be the information tab. Finally, it must already be loaded and match a
				// page title.
				if (m_CurrentTabId.Length > 0 && (!m_SummaryTabIdDefault.Contains(m_CurrentTabId)))
				{
					if (!m_SummaryPreferences.m_UseClassicLayout || (!m_InformationTabId.Contains(m_CurrentTabId)))
					{
						if (!m_SummaryPreferences.m_InformationTabFirst || (!m_InformationTabId.Contains(m_CurrentTabId)))
						{
							string tabPaneId = GetDecoratedName("tpnWorkOrderInfo");

							if (tabPaneId.Length > 0 && IsTabIdLoaded(m_CurrentTabId))
							{
								TabPane tabPane = (TabPane)FindControl("tpnWorkOrderInfo");

								if (tabPane != null)
								{
									foreach (TabPage page in tabPane.Pages)
									{
										if (page.Title == m_CurrentTabId)
										{
											tabPane.Current = page;
											break;
										}
									}
								}
							}
						}
					}
				}

				bool EnableInformation = (wo.Milestone.Comments.Length != 0) || (wo.Activity.StandardOperatingProcedures.Length != 0);
				result += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnInformation", !EnableInformation));
				
				result += CheckChangeActivityAccess();
				// In the non-classic layout without the information tab first, the information
				// view is swapped in unless the current tab is the information tab. An empty
				// m_CurrentTabId counts as a match, because string.Contains("") returns true, so
				// no swap happens.
				if (!m_SummaryPreferences.m_UseClassicLayout)
				{
					if (!m_SummaryPreferences.m_InformationTabFirst)
					{
						if (!m_InformationTabId.Contains(m_CurrentTabId))
							result += Swap_Information();
					}
				}
			}

			return result;
		}

		private Result CheckWorkFlowItems()
		{
			Result result = Result.Success;

			// Nothing is checked when no "_WorkFlowConfig" state value exists.
			WorkFlowConfig config = (WorkFlowConfig) GetStateValue("_WorkFlowConfig");
			if (config != null)
			{
				IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
				if (wo == null)
				{
					return result;
				}

				int milestoneKey = wo.Milestone.MilestoneKey;
				int activityKey = wo.Activity.ActivityDefinitionKey;
                
                // The asset and production unit items are checked without a tab pane; the
                // remaining items are checked only when the tab pane is found.
                this.CheckWorkFlowItem(null, "Asset", milestoneKey, activityKey, config);
                this.CheckWorkFlowItem(null, "ProductionUnits", milestoneKey, activityKey, config);

                // Call the method to check for work flow items.
                TabPane tabPane = (TabPane)FindControl(GetDecoratedName("tpnWorkOrderInfo"));
                if(tabPane != null)
                {
                    this.CheckWorkFlowItem(tabPane, "Address", milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "Usage", milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "Comments", milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "Log", milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "Status", milestoneKey, activityKey, config);
                    // Failure information is checked only when an asset is set; otherwise the
                    // Failures entry in m_TabLoaded is marked as loaded.
                    if (wo.Asset.AssetKey > 1)
                    {
                        this.CheckWorkFlowItem(tabPane, "FailureInformation", milestoneKey, activityKey, config);
                    }
                    else
                    {
                        // If there is no asset set, we don't need to allow failure info.
                        this.m_TabLoaded[(int)Tabs.Failures] = true;
                    }
                    this.CheckWorkFlowItem(tabPane, bo_Activities, milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "Scheduling", milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "EstimatedTasks", milestoneKey, activityKey, config);
                    this.CheckWorkFlowItem(tabPane, "EstimatedCosts", milestoneKey, activityKey, config);                    
                }                
			}
			return result;
		}


		#endregion Infoviewer Interface Method
	}
}
