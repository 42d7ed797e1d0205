/*
 * Drives the work order viewer and its popup pages. SetDefaultValues registers empty business
 * components in CompList under the string IDs declared below, and later code fetches them back
 * with GetByID. InitView loads the chosen work order, opens the viewer window and stores
 * WorkOrderKey and WorkOrderLink in state, which LoadWorkOrder reads on later requests.
 * InitialLoad chooses what to prepare from the page being shown, and the Save, Retrieve and
 * CleanUp state methods keep the fields in step across requests. UpdateWorkOrder runs workflow
 * rules and then saves the work order in one transaction, and the schedule return handlers route
 * the user's YES or NO answer into it.
 */
using System;
using System.Collections;	// for ICollection
using System.Data;			// for DataTable
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Web;			// for Session
using System.Web.UI.WebControls;
using Welririx.AssetManagement;
using Welririx.UI.Web;					// for MessageLabel
using Welririx.UI.Web.Events;				// for EventDelegate
using Welririx.UI.Web.Controls;			// for InfoButton,SectionButton
using Welririx.Security;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.ConfigurationNew.Derived.ResourceUsage;
using Welririx.Core.DBAL;
using static Welririx.Core.ServerApplication;
using Welririx.Core.Localization;
using Welririx.Core.TransactionEngine;
using Welririx.ResourcesManager.Scheduling;
using Welririx.Synergen;
using Welririx.Utility;
using Welririx.WorkManagement.WorkOrderCloseHandler;
using System.Collections.Generic;
using Welririx.WorkManagement.WorkOrderUpdateHandlers;
using Welririx.UI.Web.Controls.Group;
using Welririx.Core.Expression;
using Welririx.AddressManagement;
using Welririx.Utility.Data;
using Welririx.UI.Web.Controls.Association;
using Welririx.Inspection;
using Welririx.LocationManagement;
using Welririx.Parameters;
using Welririx.WorkAllocation;
using Welririx.UI.Web.Controls.Category;
using Welririx.Components.Generic;
using Button = Welririx.UI.Web.Controls.Button;
using Label = Welririx.UI.Web.Controls.Label;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{
		#region Class definitions

		// Access	
		protected const int CreateIssTranAccessID = 6971;

		// Business Object Id's
		protected const string bo_WorkOrder = "WorkOrder";
		/// <summary>
		/// Each bo_ constant is a key under which SetDefaultValues registers a component and under
		/// which later code fetches it with CompList.GetByID. A key used for lookup must match its
		/// registration exactly.
		/// </summary>
		protected const string bo_EstTaskColl = "EstimatedTaskCollection";
		protected const string bo_WorkOrderCol = "WorkOrderCollection";
		protected const string bo_Activity = "ActivityDefinition";
		protected const string bo_Activities = "LinkedActivities";
		protected const string bo_ActivitiesCol = "LinkedActivitiesCollection";
		protected const string bo_Milestone = "Milestone";
		
		// Page URL
		private const string m_csDefaultPage = "/WorkOrderViewer.aspx";
		/// <summary>
		/// Combines the base page path with the viewer page name. InitView passes this URL to
		/// OpenWindow.
		/// </summary>
		protected override string PageUrl
		{
			get { return base.PagePath + m_csDefaultPage; }
		}

		// Resource Type
		private const string m_TOOL = "ToolCost";
		private const string m_LABOR = "LaborCost";

		// Business Object Id's
		protected const string bo_LogEntry = "WorkOrderLog";
		/// <summary>
		/// Keys for the log and workflow components registered in SetDefaultValues. UpdateWorkOrder
		/// passes the workflow collection to the rule engine under bo_WorkFlowCol.
		/// </summary>
		protected const string bo_LogEntryCol = "WorkOrderLogCollection";
		protected const string bo_WorkFlow = "ActivityWorkFlow";
		protected const string bo_WorkFlowCol = "ActivityWorkFlowCol";
		/// <summary>
		/// These keys are public, so code outside this class can also refer to them.
		/// </summary>
		public const string bo_StatusCheck = "StatusCheck";
		public const string bo_StatusCheckCol = "StatusCheckCollection";
		public const string bo_MSDetailType = "ActivityDetailType";
		public const string bo_MSDetailTypeCol = "ActivityDetailTypeCollection";
		public const string bo_WOFailure = "WorkOrderFailure";
		public const string bo_WOFailureCol = "WorkOrderFailureCollection";
		protected const string bo_ActConstraint = "ActivityConstraint";
		protected const string bo_HistSpot   = "HistoricalSpotInspection";
		protected const string bo_HistSpotColl   = "HistoricalSpotInspectionCollection";

		// Asset Warranty applet
		private const string m_AssetWarranty = "AssetWarranties";

		// Schedules applet
		private const string m_EmpSchedule = "EmployeeSchedules";
		/// <summary>
		/// Keys for the four schedule collections that SetDefaultValues registers alongside the
		/// employee schedules.
		/// </summary>
		private const string m_FeqSchedule = "FleetEqSchedules";
		private const string m_PeqSchedule = "PlantEqSchedules";
		private const string m_VehSchedule = "VehicleSchedules";

		// Quick link popup details
		private const int m_QuickLinkWindowHeight = 600;
		private const int m_QuickLinkWindowWidth = 700;
		private const int m_QuickLinkWindowWidthUsage = 775;	
		private const string m_QuickLinkWindowTitle = "Quick Link Popup";

		// Tab Panel Id's (Classic Details sub tabs)
		private const string m_AddressAndLocationTabId = "tpAddress";
		/// <summary>
		/// IDs of the tab panes in the classic details layout. The current pane ID is kept in state
		/// as "CurrentTabPane".
		/// </summary>
		private const string m_CommentsTabId = "tpComments";
		private const string m_EstimatedCostsTabId = "tpEstimatedCosts";
		private const string m_FailuresTabId = "tpFailures";
		private const string m_LinkedWorkOrdersTabId = "tpLinkWO";
		private const string m_LogTabId = "tpLog";
		private const string m_ResourceUsageTabId = "tpCosts";
		private const string m_SchedulesTabId = "tpSchedule";
		private const string m_StatusChecksTabId = "tpStatus";
		private const string m_PlannedTasksTabId = "tpEstTasks";
		private const string m_InformationTabId = "tpgInformation";
		private const string m_AttachmentsTabId = "tpgAttachments";
		private const string m_ApplicationsTabId = "tpgUsePermit";
		private const string m_ApprovalsTabId = "tpgApprovals";
		private const string m_SafetyMessagesTabId = "tpSafetyMessages";
		private const string m_GroupCostsTabId = "tpgGroupUsage";
		private const string m_RoadwayHistoryTabId = "tpRoadwayHistory";
		private const string m_PerformanceIndicatorsTabId = "tpPerfInds";
		private const string m_WarrantyTabId = "tpWarranty";
		private const string m_SummaryTabIdDefault = "tpSummary";
		private const string m_SpotInspectionsTabId = "tpSpotInspections";
		private const string m_UsageReadingsTabId = "tpUsageReadings";
		
		// For AIE/IE generic initialisation
		private const string _createStandardWorkOrderMoniker = "Welririx.WorkManagement.CreateStandardWorkOrderApplet";
		/// <summary>
		/// Moniker passed to CallChildApplet in UpdateWorkOrder when a save marks the work order as
		/// completed.
		/// </summary>
		private const string _updateLinkedWOPopupMoniker = "Welririx.WorkManagement.UpdateLinkedWOPopupApplet";

		#endregion
		
		#region propeties
		/// <summary>
		/// Stored in page state, not in a field, so the value survives between requests.
		/// SetDefaultValues sets it to false, InfoEditButtonClicked sets it to true, and
		/// CleanUpStateSettings removes it.
		/// </summary>
		private Boolean EditMode
		{
			set { SaveStateValue("EditMode",value); }
			get { return GetStateValue<Boolean>("EditMode"); }
		}

		/// <summary>
		/// Always returns the same fixed configuration file name.
		/// </summary>
		protected string MenuConfigFile
		{
			get
			{
				return "Costing.config";
			}
		}
		#endregion
		#region State Variables

		/// <summary>
		/// Restored in RetrieveStateSettings and written back in SaveStateSettings under
		/// "TabLoaded".
		/// </summary>
		protected ArrayList m_TabLoaded;
		private bool IsRefreshed = false;
		
		/// <summary>
		/// Built from the current user's preferences in SetDefaultValues and carried between
		/// requests under "WorkOrderSummaryPrefs". InitialLoad reads m_UseClassicLayout from it.
		/// </summary>
		private Welririx.WorkManagement.WorkOrderSummaryPreferences m_SummaryPreferences;

		#endregion

		#region Initialisation

		/// <summary>
		/// Does its work only if the base defaults succeed. Each component is created empty and
		/// registered once under its key, so every later GetByID lookup depends on this method
		/// having run.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			if(result.IsSuccess)
			{
				//create and fill asset warranty collection;
				IWorkOrder cTempWorkOrder = (Welririx.WorkManagement.IWorkOrder) NewComponent ("Welririx.WorkManagement.WorkOrder");		
				
				// The work order is only configured here. InitView and LoadWorkOrder later set its
				// number and call LoadByKey explicitly.
				cTempWorkOrder.AutoLoad = false;
				cTempWorkOrder.ProcessCollectionsRecursively = true;
				// The single work order and the work order collection are registered under
				// separate keys.
				CompList.Add(cTempWorkOrder, bo_WorkOrder);
				IWorkOrderCollection cWorkOrders = (IWorkOrderCollection) NewComponent("Welririx.WorkManagement.WorkOrderCollection");
				CompList.Add(cWorkOrders, bo_WorkOrderCol);
				
				//create log entry and collection
				IWorkOrderLog cTempLog = (IWorkOrderLog) NewComponent ("Welririx.WorkManagement.WorkOrderLog");		
				CompList.Add(cTempLog, bo_LogEntry);
				IWorkOrderLogCollection cLogCol = (IWorkOrderLogCollection) NewComponent("Welririx.WorkManagement.WorkOrderLogCollection");
				CompList.Add(cLogCol, bo_LogEntryCol);
				
				//create WorkFlow collection
				IActivityWorkFlow cWorkFlow = (IActivityWorkFlow) NewComponent ("Welririx.WorkManagement.ActivityWorkFlow"); 
				CompList.Add(cWorkFlow,bo_WorkFlow);
				IActivityWorkFlowCollection cWorkFlowCol = (IActivityWorkFlowCollection) NewComponent("Welririx.WorkManagement.ActivityWorkFlowCollection");
				CompList.Add(cWorkFlowCol, bo_WorkFlowCol);

				//create MilestoneDetailType collection
				IActivityDetailType cMSDetailType = (IActivityDetailType) NewComponent ("Welririx.WorkManagement.ActivityDetailType"); 
				CompList.Add(cMSDetailType,bo_MSDetailType);
				IActivityDetailTypeCollection cMSDetailTypeCol = (IActivityDetailTypeCollection) NewComponent("Welririx.WorkManagement.ActivityDetailTypeCollection");
				CompList.Add(cMSDetailTypeCol, bo_MSDetailTypeCol);

				//create WorkOrderFailure collection
				IWorkOrderFailure cWOFailure = (IWorkOrderFailure) NewComponent ("Welririx.WorkManagement.WorkOrderFailure"); 
				CompList.Add(cWOFailure,bo_WOFailure);
				IWorkOrderFailureCollection cWOFailureCol = (IWorkOrderFailureCollection) NewComponent("Welririx.WorkManagement.WorkOrderFailureCollection");
				CompList.Add(cWOFailureCol, bo_WOFailureCol);

				//create asset warranty collection
				IAssetWarrantyCollection cTempAssetCollection = (IAssetWarrantyCollection) NewComponent ("Welririx.AssetManagement.AssetWarrantyCollection");		
				CompList.Add(cTempAssetCollection, m_AssetWarranty);
		
				//create emp schedule collection
				IEmployeeScheduleCollection cTempEmpScheduleCollection = (IEmployeeScheduleCollection) NewComponent ("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");		
				CompList.Add(cTempEmpScheduleCollection, m_EmpSchedule);

		
				//create feq schedule collection
				IFleetEquipmentScheduleCollection cTempFEqScheduleCollection = (IFleetEquipmentScheduleCollection) NewComponent ("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection");		
				CompList.Add(cTempFEqScheduleCollection, m_FeqSchedule);


				//create peq schedule collection
				IPlantEquipmentScheduleCollection cTempPEqScheduleCollection = (IPlantEquipmentScheduleCollection) NewComponent ("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection");		
				CompList.Add(cTempPEqScheduleCollection, m_PeqSchedule);

				//create veh schedule collection
				IVehicleScheduleCollection cTempVehScheduleCollection = (IVehicleScheduleCollection) NewComponent ("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection");		
				CompList.Add(cTempVehScheduleCollection, m_VehSchedule);

				//create EstTaskCollection
				IEstimatedTaskCollection cTempEstTaskCollection = (IEstimatedTaskCollection) NewComponent ("Welririx.WorkManagement.EstimatedTaskCollection");		
				CompList.Add(cTempEstTaskCollection, bo_EstTaskColl);

				//Create Activity Constraint
				IActivityConstraint cActConstraint = (IActivityConstraint) NewComponent ("Welririx.WorkManagement.ActivityConstraint");		
				CompList.Add(cActConstraint, bo_ActConstraint);

				// Taken from CurrentUser.Preferences once, when the viewer is set up. On later
				// requests RetrieveStateSettings restores it from state.
				m_SummaryPreferences =
					new WorkOrderSummaryPreferences(CurrentUser.Preferences);

				//CPR00019687
				IHistoricalSpotInspectionDetailCollection cSpotDetailCollection = (IHistoricalSpotInspectionDetailCollection) NewComponent ("Welririx.WorkManagement.HistoricalSpotInspectionDetailCollection");		
				// The spot inspection detail collection and a single detail are registered as a
				// pair, like the other component and collection pairs.
				CompList.Add(cSpotDetailCollection, bo_HistSpotColl);

				IHistoricalSpotInspectionDetail cSpotDetail = (IHistoricalSpotInspectionDetail) NewComponent ("Welririx.WorkManagement.HistoricalSpotInspectionDetail");		
				CompList.Add(cSpotDetail, bo_HistSpot);
				//End CPR00019687

				//We saved costing method as StateVariable because when user changes SO selection, we need to get SO-specific settings.
				ResourceUsageConfig cConfig = (ResourceUsageConfig)ConfigContext.GetConfig("ResourceUsage");
				// If there is no ResourceUsage configuration, or it has no work order section,
				// "CostingMethod" is never written to state.
				if (cConfig != null)
				{
					SectionConfigElement cWO = cConfig.Config.GetSectionWorkOrder(); 
					if (cWO != null)
					{
						string losCostingMethod = cWO.CostingMethod.Type;
						// A null or empty costing type is stored as "No Checks". Any other value
						// is stored unchanged.
						if ((losCostingMethod == null) || (losCostingMethod == ""))
						{
							losCostingMethod = "No Checks"; //default value
						}
						this.SaveStateValue("CostingMethod", losCostingMethod);
					}
				}

				// A newly set up viewer starts with EditMode false and keeps the default page
				// validation mode until the user clicks an edit button.
				EditMode = false;
				PageValidationMode = PageValidationMode.Default;
			}
			return result;
		}		

		/// <summary>
		/// Shows a session expired message and closes the view. LoadWorkOrder calls it when the
		/// work order component is missing from CompList.
		/// </summary>
		protected Result HandleSessionExpiration()
		{
			Result result = Result.Success;

			string sErrorMessage = "Session Expired";
			// The English text is passed by ref as the starting value, and LoadLocalString may
			// replace it with the localized "SessionExpired" string. The next line assigns a new
			// result, so only OpenMessageBox's outcome decides whether the view closes.
			result = LoadLocalString(ref sErrorMessage,"SessionExpired",new string[]{});
			result = OpenMessageBox(sErrorMessage);
			if (result.IsSuccess)
				result = CloseView();
			return result;
		}

		/// <summary>
		/// A null ID means a page-level load, and the page name then picks the branch. The ID
		/// "uccViewer" reloads the work order. Any other ID does nothing and returns Success.
		/// </summary>
		protected override Result InitialLoad(string ID)
		{
			Result result = Result.Success;

			if (ID == null)
			{
				// The SOP page is matched by a substring of the page name, while the other pages
				// need an exact name. The HTMLSOP control shows the milestone comments when there
				// are any, and otherwise shows the activity's standard operating procedures.
				if(VContext.Page.ViewPage.ToString().IndexOf("SOPWithOutSave_InfoViewer") >= 0)
				{
					HTMLComments sop = (HTMLComments) FindControl("HTMLSOP");
					if (sop != null)
					{
						IWorkOrder cWOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
						if (cWOrder != null)
						{
							if(cWOrder.Milestone.Comments.Length > 0)
								((TextBox) sop).Text = cWOrder.Milestone.Comments;
							else
								((TextBox) sop).Text = cWOrder.Activity.StandardOperatingProcedures;					
						}
					}
				}			
				// Load the data, once the viewer has been opened
				// only reload data if its been refreshed from
				// the client.
				else if (Page.ViewPage == "WorkOrderViewer.aspx")
				{
					// When the classic layout is not in use, this removes the first navigation
					// button whose ID contains "btAction". For buttons [btSave, btActionMenu,
					// btClose], the loop stops with ctr at 1 and removes index 1. If no ID
					// matches, ctr ends equal to Count and nothing is removed.
					if (!m_SummaryPreferences.m_UseClassicLayout)
					{
						NavigationBar nb = (NavigationBar)FindControl("nbWorkOrder");
						if (nb != null)
						{
							// SCR 46663 ***
							int ctr = 0;
							foreach (Button b in nb.Items)
							{
								if (b.ID.Contains("btAction"))
									break;
								ctr++;
							}
							if (ctr < nb.Items.Count)
								nb.Items.RemoveButtonAt(ctr);
						}
					}
					// The work order is reloaded before the base InitialLoad runs. Both results
					// are added into result with +=, so a failure in either step is kept.
					result += ReloadWorkOrder(true);
					result += base.InitialLoad (ID);
				}
				// Initialize Workflow prompt	
				else if (Page.ViewPage == "UpdateWorkOrderViewerPrompt.aspx")
				{
					// The update prompt page only positions its optional controls. It does not
					// reload the work order.
					result += InitializeWorkOrderUpdatePrompt();
				}
				else if (Page.ViewPage == "WorkOrderQuickLink.aspx")
				{
					result += LoadQuickLinkWindow();
				}
			}
			else if (ID == "uccViewer")
			{
				result += ReloadTheWorkOrder();
			}

			return result;
		}

        /// <summary>
        /// Treats the key as a work order number and loads that work order. If the record exists,
        /// it loads the workflow configuration, opens the viewer window and saves the keys used by
        /// later requests. If the record no longer exists, it shows a message box instead.
        /// </summary>
        override public Result InitView(object key)
        {
	        InitInfoViewer (key, bo_WorkOrder);

            IWorkOrder cWOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            cWOrder.WorkOrderNumber = Converter.CastToInt(key);
	        Result result = cWOrder.LoadByKey();
	        if(result.IsSuccess && !result.IsNoDataFound)
	        {
		        //retrieve workflow configurastion settings for this WO
                result += LoadWorkFlowConfig ();
		        result = OpenWindow (PageUrl, m_StandardWindowWidth, m_StandardWindowHeight);
		        // LoadWorkOrder reads WorkOrderKey back from state and casts it to int, so it
		        // relies on this line having run first.
		        SaveStateValue("WorkOrderKey",cWOrder.WorkOrderNumber);
		        SaveStateValue("WorkOrderLink", cWOrder.WorkOrderLink.WorkOrderNumber);
	        }
	        else if (result.IsSuccess && result.IsNoDataFound)
	        {
		        // In this branch the returned result is still successful but carries the no-data
		        // flag, and no window is opened.
		        OpenMessageBox(string.Format("Work Order {0} no longer exists.",cWOrder.WorkOrderNumber.ToString()));	
	        }
	        return result;
        }

		/// <summary>
		/// Restores the fields that SaveStateSettings wrote, using the same keys, and then lets the
		/// base class restore its own state.
		/// </summary>
		protected override Result RetrieveStateSettings()
		{

			m_TabLoaded = (ArrayList)GetStateValue("TabLoaded");
			m_QuickLink = (string)GetStateValue("QuickLink");

			m_SummaryPreferences = (Welririx.WorkManagement.WorkOrderSummaryPreferences)GetStateValue("WorkOrderSummaryPrefs");

			m_SummaryTabId = (string)GetStateValue("SummaryTabId");

			m_CurrentTabId = (string)GetStateValue("CurrentTabPane");

			return base.RetrieveStateSettings();
		}

		/// <summary>
		/// Writes the fields back under the keys RetrieveStateSettings reads. If a key is renamed
		/// here, it must be renamed there as well.
		/// </summary>
		protected override void SaveStateSettings()
		{
			base.SaveStateSettings();

			SaveStateValue("TabLoaded", m_TabLoaded);
			SaveStateValue("QuickLink", m_QuickLink);

			SaveStateValue("WorkOrderSummaryPrefs",m_SummaryPreferences);

			SaveStateValue("SummaryTabId", m_SummaryTabId);

			SaveStateValue("CurrentTabPane", m_CurrentTabId);
		}

		/// <summary>
		/// Removes the state written by this class, including keys set in other methods such as
		/// WorkOrderKey, CostingMethod and EditMode. Any new state key should also be cleared here,
		/// or it will stay in state after the viewer closes.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
	
			base.CleanUpStateSettings();

			ClearStateValue("WorkOrderKey");
			ClearStateValue("WorkOrderLink");	
			ClearStateValue("AssetIsRequiredToComplete");
			ClearStateValue("PopupSession");
		
			ClearStateValue("_ScheduleStart");
			ClearStateValue("_ScheduleFinish");

			ClearStateValue("_WorkFlowConfig");
			ClearStateValue("ApplicationGrid");
			ClearStateValue("TabLoaded");
			ClearStateValue("QuickLink");

			ClearStateValue("WorkOrderSummaryPrefs");
			ClearStateValue("CostingMethod");
			ClearStateValue("SummaryTabId");
			ClearStateValue("CurrentTabPane");
			ClearStateValue("EditMode");
		}

		#endregion

		#region Private Methods

        /// <summary>
        /// Reloads the registered work order from the number saved in state. Clear runs first so
        /// that no values from the previous load remain. If the component is missing, the session
        /// is treated as expired.
        /// </summary>
        private Result LoadWorkOrder()
        {

            Result result = Result.Success;

            IWorkOrder cWOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            if (cWOrder == null)
            {
                result = HandleSessionExpiration();
            }
            else
            {
                result = cWOrder.Clear();
                if (result.IsSuccess)
                {
                    cWOrder.WorkOrderNumber = ((int)GetStateValue("WorkOrderKey"));

                    result = cWOrder.LoadByKey();
                    // WorkOrderLink is saved again after each load attempt, so state follows the
                    // latest linked work order number.
                    SaveStateValue("WorkOrderLink", cWOrder.WorkOrderLink.WorkOrderNumber);
                }
            }
            return result;
        }

		/// <summary>
		/// Used to get the name (which is appended with "Key$") of a Radio control being used
		/// for manual update refresh.
		/// </summary>
		/// <param name="sName"></param>
		/// <returns></returns>
		private string GetControlName(string sName)
		/// 05-Feb-2008		CPR000033677 
		/// Changed method to use System.Collections.DictionaryEntry to allow us to
		/// check both the key name and the control value.
		/// Defect when multiple rows are returned in the LinkedWorkOrders but the scrollbar is not displayed
		/// i.e. the control value is the same for multiple grid rows so the direct access of m_ControlValues
		/// in UpdateWorkOrderViewerPrompt.aspx.cs was resulting in a failure to find the correct control.
		/// Hence the client click event was not assigning blnUpdateWorkOrder's value correctly and we could
		/// end up creating records incorrectly on the WorkOrder table when running the revert back from the
		/// LinkedWorkOrders XSection tile.
		{
			// Scans the posted control values for the first key that ends with sName and returns
			// that full key. It returns an empty string when no key matches. For example, a key
			// "grid:row3:rbUpdateKey$" searched with "rbUpdateKey$" returns the whole key. When
			// several keys match, the one returned depends on the enumerator's order.
			string sNameId = "";
						
			System.Collections.IDictionaryEnumerator enumKeys =  VContext.ControlValues.GetEnumerator();
            if (enumKeys != null)
            {
			    while (enumKeys.MoveNext())
			    {
				    if(enumKeys.Key.ToString().EndsWith(sName))
				    {
					    sNameId = enumKeys.Key.ToString();
					    break;
				    }
			    }
            }
			
			return sNameId;
		}
		
		/// <summary>
		/// Shows the optional prompt controls and stacks them vertically, starting at 15px. Each
		/// pair that is shown moves the next one down by 60px, or by 80px for the approved planned
		/// quantity pair. For example, with all four shown and approvals approved, the tops are 15,
		/// 75, 135 and 215px.
		/// </summary>
		private Result InitializeWorkOrderUpdatePrompt()
		{
			Result result = Result.Success;

			bool blnScheduledEmps,blnScheduledAssignments,blnScheduledPlannedQuantity,blnAddressChanged;
			///02-Jun-2008  24-Oct-2007 CN EP103 integration - Added AddressChanged in the WorkFlow;SCt00106484

			int ctldisplay = 15;

			// Fills the four out flags that decide which control pairs are shown.
			result += GetUpdateConditions(out blnScheduledEmps, out blnScheduledAssignments,out blnScheduledPlannedQuantity,out blnAddressChanged);
			//CN EP103 integration 24-Oct-2007
			// 24-Mar-2008	CPR00021177
			// We only display these control if the current Activity Definition rule says we should.
			// Also, they should only be displayed if there are a number of records that the user can choose from.
			DropDownBox ddbEmps = (DropDownBox)FindControl("ddbScheduledEmployees");
			Label lblEmps = (Label)FindControl("lblScheduledEmployees");
			// Only the dropdown is checked for null. The matching label is used without a check,
			// so the page must contain it whenever the dropdown exists.
			if(ddbEmps != null)
			{
				if(blnScheduledEmps == true)
				{
					ddbEmps.IsVisible = true;
					ddbEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
					lblEmps.IsVisible = true;
					lblEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
					ctldisplay = ctldisplay + 60;
				}
			}
			
			ddbEmps = (DropDownBox)FindControl("ddbScheduledAssignments");
			lblEmps = (Label)FindControl("lblScheduledAssignments");
			if(ddbEmps != null)
			{
				if(blnScheduledAssignments == true)
				{
					ddbEmps.IsVisible = true;
					ddbEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
					lblEmps.IsVisible = true;
					lblEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
					ctldisplay = ctldisplay + 60;
				}
			}
			
			//24-Oct-2007 CN EP103 integration SCT00119308 
			ddbEmps = (DropDownBox)FindControl("ddbPlannedQuantity");
			Label lblPlD = (Label)FindControl("lblPlannedQuantity");
			Label lblAcD = (Label)FindControl("lblPlannedQuantityApprovals");
			if(ddbEmps != null)
			{
				// Requires both planned quantity labels to be present. The approvals check decides
				// which label is shown with the dropdown.
				if(blnScheduledPlannedQuantity == true && lblPlD != null && lblAcD != null)
				{
					//change fot SCR SCr00086330
					bool isApproved = false;
					// Assigning here replaces the result added so far, so an earlier failure from
					// GetUpdateConditions is not carried past this point.
					result = CheckForApprovedApprovals(out isApproved);
					if(isApproved)
					{
						ddbEmps.IsVisible = true;
						ddbEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
						lblAcD.IsVisible = true;
						lblAcD.Style.Add("TOP",ctldisplay.ToString()+"px");
						ctldisplay = ctldisplay + 80;
					}
					else
					{
						ddbEmps.IsVisible = true;
						ddbEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
						lblPlD.IsVisible = true;
						lblPlD.Style.Add("TOP",ctldisplay.ToString()+"px");	
						ctldisplay = ctldisplay + 60;					
					}
				}
			}
			//24-Oct-2007 End SCT00119308
			///02-Jun-2008	CPR00022403
			///Added IF condition to move the relative position if the SCT is ON
			///CN EP103 integration 24-Oct-2007

			ddbEmps = (DropDownBox)FindControl("ddbAddressChange");
			lblEmps = (Label)FindControl("lblAddressChange");
			
			//CPR##00001885
			//this workflow is broken as the new user settings workflow is got
			//from the actdefnrule property and not user settings.
			// hence fixing it. check FixReadOnlyMode as well.
			if (ddbEmps != null)
			{
				// The address change pair is placed last, so ctldisplay is not advanced after it.
				if(blnAddressChanged == true)
				{
					ddbEmps.IsVisible = true;
					ddbEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
					lblEmps.IsVisible = true;
					lblEmps.Style.Add("TOP",ctldisplay.ToString()+"px");
				}
			}

			return result;
		}

		#endregion
		
		#region Rule Methods

		/// <summary>
		/// Returns Success and performs no action.
		/// </summary>
		public Result CreateWOActivityRule()
		{
			Result result = Result.Success;
			return result;
		}

		/// <summary>
		/// Hands cancel handling to the base class's default cancel rule.
		/// </summary>
		public Result CancelRule()
		{
			return DefaultCancelRule();
		}

		/// <summary>
		/// Hands close handling to the base class's default close rule.
		/// </summary>
		public Result CloseRule()
		{
			return DefaultCloseRule();
		}
        
		#endregion

        #region Public Methods

		/// <summary>
		/// EditMode is set before the base handles the click, so code running during that handling
		/// already sees edit mode.
		/// </summary>
		public override Result InfoEditButtonClicked(string editID)
		{
			EditMode = true;
			return base.InfoEditButtonClicked(editID);
		}

        /// <summary>
        /// Saves the in-memory work order. It runs workflow rules first, then opens an "UpdateWO"
        /// transaction, rebuilds estimates when blnUpdateEst is true, validates and updates, and
        /// finally commits or rolls back. After a successful commit it runs follow-up steps and
        /// reloads the viewer.
        /// </summary>
        public Result UpdateWorkOrder(bool blnUpdateEst)
        {
			Result result = Result.Success;

	        double dblEstCost = 0;
	        IWorkOrder cWOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
            ///20-Aug-2008   SCT00101041 - RejectWorkOrderFromWLU return control from _PostCompleteUpdate().
	        bool blnCallCompletedWO = false;
            // A second copy of the stored record is loaded to compare completion dates.
            // blnCallCompletedWO becomes true only when the stored record has the default, empty
            // completion date and the edited one has a real date, meaning this save completes the
            // work order.
            IWorkOrder cOldWOrder = (IWorkOrder)NewComponent("WorkOrder");
            cOldWOrder.WorkOrderNumber = cWOrder.WorkOrderNumber;
            result += cOldWOrder.Load();
	        if(cOldWOrder.CompletedDateTime == NullDefault.DateTimeDefault
		        && cWOrder.CompletedDateTime != NullDefault.DateTimeDefault)
		        blnCallCompletedWO = true;
	        // The milestone key is captured before saving. Status checks are reloaded after the
	        // commit only if the milestone is unchanged.
	        int intMS = cWOrder.Milestone.MilestoneKey;
	        if(result.IsSuccess && result.IsSuccess)
	        {
                //cpr9873 Start
                WorkFlowRuleEngine cRuleEngine = new WorkFlowRuleEngine(AppContext);
                // If the rule engine returns any mode other than WorkOrder, the method returns at
                // once, before a transaction is opened, so nothing is saved.
                if (ValidationMode.WorkOrder != cRuleEngine.PerformWorkFlowByStateChange((IActivityWorkFlowCollection)CompList.GetByID(bo_WorkFlowCol), (IWorkOrder)CompList.GetByID(bo_WorkOrder), PageValidationMode))
                {
                    return result;
                }
                //cpr9873 End

		        result = cWOrder.GetProvider().BeginTransaction("UpdateWO");
		        if(result.IsSuccess && result.IsSuccess)
		        {
                    // WO116691
                    // Updating Estimated Tasks and Costs
                    // Set blnUpdateEst to true if not called by UpdateEstimates_Click event (Update Workflow)
                    if (blnUpdateEst)
                    {
                        ITaskDefinitionCollection cTaskDefinitions = (ITaskDefinitionCollection)NewComponent("TaskDefinitionCollection");
                        // For each estimated task, the matching task definition under the work
                        // order's activity is collected, and the task's existing estimated
                        // resources are deleted so that AddEstCosts can rebuild them.
                        foreach (IEstimatedTask cEstTask in cWOrder.EstimatedTasks)
                        {
                            ITaskDefinition cTaskDef = (ITaskDefinition)NewComponent("TaskDefinition");
                            cTaskDef.TaskCode = cEstTask.TaskCode;
                            cTaskDef.ParentActivity.ActivityDefinitionKey = cWOrder.Activity.ActivityDefinitionKey;
                            cTaskDef.Load();
                            if (result.IsSuccess && cTaskDef.IsLoaded)
                            {
                                cTaskDefinitions.Add(cTaskDef);
                            }

                            result += cEstTask.DeleteEstimatedResources();
                        }

                        if (result.IsSuccess)
                        {
                            // AddEstCosts returns the new total in dblEstCost. The registered
                            // estimated task collection is then reloaded for this work order, and
                            // the total is copied onto EstimatedCost.
                            result = cTaskDefinitions.AddEstCosts(out dblEstCost, cWOrder);

                            if (result.IsSuccess)
                            {                                
                                IEstimatedTaskCollection cEstTasks =
                                    (IEstimatedTaskCollection)CompList.GetByID(bo_EstTaskColl);
                                cEstTasks.WorkOrder = cWOrder.WorkOrderNumber;
                                result = cEstTasks.Load();
                                if (result.IsSuccess)
                                {
                                    // Set the state variables to make sure they're up-to-date
                                    cWOrder.EstimatedTasks.Load();
                                    cWOrder.EstimatedCost = Convert.ToDecimal(dblEstCost);
                                }
                            }
                        }

                        result += cWOrder.UpdateEstimatedCost(false);
                    }

                    // Runs whenever the transaction opened, whether or not blnUpdateEst was set.
                    result += cWOrder.ValidateAndUpdate();
		        }
		        // A failure at any earlier point, including a failed BeginTransaction, leads to
		        // the rollback branch instead of a commit.
		        if(result.IsSuccess)
		        {
                    result += cWOrder.GetProvider().Commit("UpdateWO");

			        // Add a record updated message
			        if(result.IsSuccess)
				        result += AddCommand(new Welririx.UI.Web.Controls.CmdUpdateRecordSuccess());

                    // Perform DataAdmin rules
                    //---------------------------------------------------------
                    if (result.IsSuccess)
                    {
                        // Runs only after the commit and the success message, so it works on data
                        // that is already saved.
                        result += ValidateServiceRequestWorkOrder();
                    }
                    //---------------------------------------------------------
                    
                    // refresh status check collection if still active			
                    if(cWOrder.Milestone.MilestoneKey == intMS)
				        ReloadStatusCheckCollection();
	
			        if(result.IsSuccess)
			        {
				        //if mile is rejected or completed. and this WO has links then show 
				        //the child WOs that they are rejected.
				        if(blnCallCompletedWO)
                            result += CallChildApplet(_updateLinkedWOPopupMoniker, null, cWOrder.WorkOrderNumber);
			        }

			        // Reloads the viewer after every successful commit, even if one of the
			        // follow-up steps failed.
			        result += ReloadWorkOrder(false);
		        }
		        else
		        {
                    // open messagebox if exception occurs
                    if (result.Code == 80080)
				        OpenMessageBox (result.Description);

			        result += cWOrder.GetProvider().Rollback("UpdateWO");
		        }
	        }
	        return result;

        }

		/// <summary>
		/// Handles the answer from the employee schedule prompt, which is read from the first
		/// parameter and compared without regard to case. "NO" only saves the work order. "YES"
		/// updates the employee schedule and saves only if that update succeeds. A null or any
		/// other value does neither, but the schedule grids are still reloaded.
		/// </summary>
		public Result ReturnFromEmpScheduleUpate(params object[] p_parameters)
		{
			Result result = Result.Success;

			string sAction = string.Empty;
			// Reads p_parameters[0] without checking the length, so callers must pass at least one
			// argument.
			if(p_parameters[0]!=null)
				sAction = Converter.CastToString(p_parameters[0]);

			IWorkOrder cWOrder = (IWorkOrder) CompList.GetByID(bo_WorkOrder);

			switch (sAction.ToUpper())
			{
				case "NO":
					result = UpdateWorkOrder(true);
					break;
				case "YES":
					result = UpdateEmpSchedule();
					if(result.IsSuccess)
						result = UpdateWorkOrder(true);
					break;
			}

			result += LoadSchedulesGrids();
			UpdateGridStates();
      
			return result;
		}

		/// <summary>
		/// Loads a new estimated task collection for the current work order and returns true as
		/// soon as a task code equals UnitID, using ordinal, case-sensitive string equality. An
		/// empty or failed load returns false.
		/// </summary>
		private bool DoesUnitIDExist(string UnitID)
		{
			IEstimatedTaskCollection cEstTaskCol = (IEstimatedTaskCollection)NewComponent ("Welririx.WorkManagement.EstimatedTaskCollection");

            IWorkOrder cWOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			if (cEstTaskCol != null)
			{
				Result result = Result.Success;

				cEstTaskCol.WorkOrder = cWOrder.WorkOrderNumber;
				result = cEstTaskCol.Load ();
				
				if (result.IsSuccess && cEstTaskCol.Count > 0)
				{
					foreach(IEstimatedTask cEstTask in cEstTaskCol)
					{
						if(cEstTask.TaskCode == UnitID)
						{
							return true;
						}
					}
				}
				return false; //ICollection.cEstTaskCol not loaded
			}
			return false; 
		}

		/// <summary>
		/// Returns false straight away unless ActCode matches the current work order's activity
		/// code. Otherwise it looks up UnitID as a task code under that activity and returns true
		/// only if the load succeeds and the task is marked as loaded.
		/// </summary>
		private bool DoesTaskDefnUnitIDExist(string UnitID, string ActCode)
		{
			IWorkOrder cWOrder = (IWorkOrder) CompList.GetByID(bo_WorkOrder);
			ITaskDefinition cTask = (ITaskDefinition)NewComponent("Welririx.WorkManagement.TaskDefinition");
			Result result = Result.Success;
			cTask.TaskCode = UnitID;
			if(ActCode != cWOrder.Activity.ActivityCode)
			{
				return false;
			}
			cTask.ParentActivity = cWOrder.Activity;
			result = cTask.Load();
			if(result.IsSuccess && cTask.IsLoaded)
				return true;
			return false;
		}

		/// <summary>
		/// Returns true when the employee has at least one schedule entry on the current work
		/// order. An empty result or a failed load returns false.
		/// </summary>
		private bool CheckAssignedToSchedule(string sEmpId)
		{
			Result result = Result.Success;

			IWorkOrder cWOrder = (IWorkOrder) CompList.GetByID(bo_WorkOrder);
			IEmployeeScheduleCollection cEmpColl = (IEmployeeScheduleCollection)
				NewComponent ("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");

			cEmpColl.Employee = sEmpId;
			cEmpColl.WorkOrder = cWOrder.WorkOrderNumber;
			result = cEmpColl.Load();

			if(result.IsSuccess && cEmpColl.Count > 0)
				return true;
			return false;
		}

		/// <summary>
		/// Follows the same YES and NO routing as ReturnFromEmpScheduleUpate, but "YES" updates the
		/// resource schedules instead of the employee schedule. It also requires at least one
		/// parameter.
		/// </summary>
		public Result ReturnFromScheduleUpate(params object[] p_parameters)
		{
			Result result = Result.Success;

			string sAction = string.Empty;
			if(p_parameters[0]!=null)
				sAction = Converter.CastToString(p_parameters[0]);

			IWorkOrder cWOrder = (IWorkOrder) CompList.GetByID(bo_WorkOrder);

			switch (sAction.ToUpper())
			{
				case "NO":
					result = UpdateWorkOrder(true);
					break;
				case "YES":
					result = UpdateResourcesSchedule();
					if(result.IsSuccess)
						result = UpdateWorkOrder(true);
					break;
			}

			// Grids and their states are refreshed for any answer, so the screen shows the
			// schedules whether or not an update ran.
			result += LoadSchedulesGrids();
			UpdateGridStates();

			return result;
		}

        #endregion

	}
}
