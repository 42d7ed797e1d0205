using System;
using System.Collections;
using System.Data;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.ResourcesManager.Scheduling;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Summary description for WorkOrderViewerApplet.
	/// </summary>
	/// <appletdesc>
	/// This is the applet that allows work order information to be viewed.
	/// The work order summary tab relies on page builder to create the contents.
	/// The information tab displays it's various attributes.
	/// Attachments tab lets the user attach attachments.
	/// Applications tab lets the user create applications if allowed.
	/// Logs are for logging comments.
	/// Failures requires the type of failure be present when closing a work order.
	/// Constraints tells you what restrictions that need to be lifted before
	/// closing the work order.
	/// 
	/// Much of the security for this applet is handled by the Util and Edit.
	/// The view security is much simpler. The view of the tabs are also handled by
	/// two applets. This applet controls the tabs that will be shown and what
	/// tabs need to be added and removed. ApView controls the tabstrip and deals with
	/// the Method name when a tab is selected so the tabs can know what they need to
	/// do on the configuration they are given.
	/// 
	/// As per version 3.1.2 and 3.2.0 :
	/// 
	///	Moved all the tab definations from the Applet to enable the possibility of
	///	dynamic tabs by implementing Rhino Config
	/// 
	/// As Per version 3.2.2:
	/// 
	/// Summary grid is now not added on the page initialization,
	/// but only when the Tab is initialized.
	/// </appletdesc>
	public partial class WorkOrderViewerApplet : global::Welririx.UI.Web.InfoViewerApplet
	{
		#region User Methods
		/// <summary>
		/// Gets the default string for a work flow item.
		/// </summary>
		/// <param name="WorkFlowItem">The work flow item to get </param>
		/// <param name="DefaultString">A string representing the property for that object</param>
		/// <returns>An result object indicating success or error</returns>
		public Result GetWorkFlowDefaultString(string WorkFlowItem, out string DefaultString)
		{
			Result result = Result.Success;
			DefaultString = null;
			WorkFlowConfig workFlow = (WorkFlowConfig)GetStateValue("_WorkFlowConfig");
			// Returns Success with DefaultString left null when the work order component is not
			// found, so callers must handle a null default.
			IWorkOrder bo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			// If this component is missing, result stays Success and nothing else in this method
			// runs.
			if (bo != null)
			{
				int milestone = bo.Milestone.MilestoneKey;
				int activity = bo.Activity.ActivityDefinitionKey;
				// A milestone key above 1 takes the default from the milestone's workflow record;
				// otherwise it falls back to the activity constraint for the activity definition.
				if (milestone > 1)
				{
					IActivityWorkFlow activityWorkFlow = (IActivityWorkFlow)CompList.GetByID(bo_WorkFlow);
					activityWorkFlow.Milestone = milestone;
					activityWorkFlow.WorkFlowItem = WorkFlowItem;
					result = activityWorkFlow.LoadByKey();
					// A successful load that finds no row still counts as success, so the no-data
					// flag must be checked before reading CreateOption.
					if (result.IsSuccess && result.IsNoDataFound == false)
					{
						DefaultString = activityWorkFlow.CreateOption.ToString();
					} else
					{
						// When no milestone-specific record exists, the default comes from the
						// workflow configuration instead.
						DefaultString = GetDefaultString(workFlow, activityWorkFlow, true);
					}
				} else
				{
					IActivityConstraint ctrn = (IActivityConstraint)CompList.GetByID(bo_ActConstraint);
					ctrn.Activity.ActivityDefinitionKey = activity;
					ctrn.WorkFlowItem = WorkFlowItem;
					result = ctrn.LoadByID();
					if (result.IsSuccess && result.IsNoDataFound == false)
					{
						DefaultString = ctrn.CreateOption.ToString();
					} else
					{
						DefaultString = GetDefaultString(workFlow, ctrn, true);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Determines if information is associated with a log or other information items.
		/// This is mainly used to determine if the tabs should be shown.s
		/// </summary>
		/// <param name="tabName">The name of the object</param>
		/// <returns>True is information are associated with a tab.</returns>
		public bool HasInformation(string tabName)
		{
			// Each case sets ret directly, or leaves a query in cm for the shared count step
			// below; a tab name that matches no case returns false.
			bool ret = false;
			IWorkOrder wo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			string cm = "";
			DataSet dst;
			Result result = Result.Success;
			bool execsql = true;
			switch (tabName)
			{
				case "Location":
					{
						// A location counts as present if either the text or the X coordinate is
						// set; the Y coordinate is not checked.
						if (wo.Location.Length > 0 || wo.XCoordinate != 0)
						{
							ret = true;
						}
						execsql = false;
					}
					break;
				case "Address":
					{
						// Address keys of 1 or less are treated as no address.
						if (wo.Address.AddressKey > 1)
						{
							ret = true;
						}
						execsql = false;
					}
					break;
				case "Attachments":
					cm = "SELECT Count( ATTCHMTKEY ) ";
					cm = String.Concat(cm, "FROM WorkManagement.AttChmtHist ");
					// The work order number is concatenated straight into the SQL text, so it must
					// stay numeric.
					cm = String.Concat(cm, "WHERE HistKey = ", wo.WorkOrderNumber);
					break;
				case "Applications":
					cm = "SELECT Count( APUseKey ) ";
					cm = String.Concat(cm, "FROM WorkManagement.WorkApp ");
					cm = String.Concat(cm, "WHERE HistKey = ", wo.WorkOrderNumber);
					break;
				case "Approvals":
					cm = "SELECT Count( WOApprovalLogKey ) ";
					cm = String.Concat(cm, "FROM WorkManagement.WOApprovalLog ");
					cm = String.Concat(cm, "WHERE HistKey = ", wo.WorkOrderNumber);
					break;
				case "ResourceUsage":
					Double cst;
					cst = 0;
					// These add collection counts, not cost amounts; any row in any cost
					// collection shows the tab.
					cst = cst + wo.ContractorCosts.GetTotalCount();
					cst = cst + wo.ExtraItemCosts.GetTotalCount();
					cst = cst + wo.FleetEquipmentCosts.GetTotalCount();
					cst = cst + wo.LaborCosts.GetTotalCount();
					cst = cst + wo.MaterialCosts.GetTotalCount();
					cst = cst + wo.PlantEquipmentCosts.GetTotalCount();
					cst = cst + wo.ToolCosts.GetTotalCount();
					cst = cst + wo.VehicleCosts.GetTotalCount();
					if (cst > 0)
					{
						ret = true;
					}
					execsql = false;
					break;
				case "Log":
					cm = "SELECT Count( HistLogKey ) ";
					cm = String.Concat(cm, "FROM WorkManagement.HistLog ");
					cm = String.Concat(cm, "WHERE HistKey = ", wo.WorkOrderNumber);
					break;
				case "Failures":
					cm = "SELECT Count( HstFailKey ) ";
					cm = String.Concat(cm, "FROM WorkManagement.HistFail ");
					cm = String.Concat(cm, "WHERE HistKey = ", wo.WorkOrderNumber);
					break;
				case "StatusChecks":
					// Only the milestone whose order matches the current milestone's order is
					// checked for status-check entries.
					foreach (IMilestone mile in wo.Activity.Milestones)
					{
						if (mile.MilestoneOrder == wo.Milestone.MilestoneOrder)
						{
							if (mile.StatusCheckMilestone.Count > 0)
							{
								ret = true;
							}
						}
					}
					execsql = false;
					break;
				case "LinkedWorkOrders":
					execsql = false;
					// Work order numbers of 1 or less are treated as no linked work order.
					if (wo.WorkOrderLink.WorkOrderNumber > 1)
					{
						ret = true;
					}
					break;
				case "PlannedTasks":
					cm = "SELECT Count( EstKey ) ";
					cm = String.Concat(cm, "FROM WorkManagement.EstTask ");
					cm = String.Concat(cm, "WHERE HistKey = ", wo.WorkOrderNumber);
					break;
				case "Comments":
					if (wo.Comments.Length > 0)
					{
						ret = true;
					}
					execsql = false;
					break;
				case "Schedules":
					cm = "SELECT Count( SchedKey ) ";
					cm = String.Concat(cm, "FROM ResourcesManager_Scheduling.EMPSCHEDULE ");
					cm = String.Concat(cm, "WHERE HISTKEY = ", wo.WorkOrderNumber);
					// UNION removes duplicate rows, so two tables with equal counts give one row;
					// the loop below only needs any nonzero count, so this does not change the
					// outcome.
					cm = String.Concat(cm, " UNION SELECT Count( SchedKey ) ");
					cm = String.Concat(cm, "FROM ResourcesManager_Scheduling.PEQSCHEDULE ");
					cm = String.Concat(cm, "WHERE HISTKEY = ", wo.WorkOrderNumber);
					cm = String.Concat(cm, " UNION SELECT Count( SchedKey ) ");
					cm = String.Concat(cm, "FROM ResourcesManager_Scheduling.FEQSCHEDULE ");
					cm = String.Concat(cm, "WHERE HISTKEY = ", wo.WorkOrderNumber);
					cm = String.Concat(cm, " UNION SELECT Count( SchedKey ) ");
					cm = String.Concat(cm, "FROM ResourcesManager_Scheduling.VEHSCHEDULE ");
					cm = String.Concat(cm, "WHERE HISTKEY = ", wo.WorkOrderNumber);
					break;
				case "EstimatedCosts":
					// Estimated costs are summed first; actual costs are summed only when every
					// estimate totals zero.
					Double ctActual = 0, ctCosts = 0;
					// Each getter's result is added to result, but result is never returned from
					// this method, so a failure here only shows as a zero cost.
					result += wo.GetEstimatedContractorCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedExtraItemCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedFleetEquipmentCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedLaborCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedMaterialCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedPlantEquipmentCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedToolCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					result += wo.GetEstimatedVehicleCosts(out ctCosts);
					ctActual = ctActual + ctCosts;
					if (ctActual == 0)
					{
						result += wo.GetActualContractorCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualExtraItemCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualFleetEquipmentCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualLaborCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualMaterialCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualPlantEquipmentCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualToolCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						result += wo.GetActualVehicleCosts(out ctCosts);
						ctActual = ctActual + ctCosts;
						// With no costs at all, a linked work order still shows the tab.
						if (wo.WorkOrderLink.WorkOrderNumber > 1)
						{
							ret = true;
						}
					}
					if (ctActual != 0)
					{
						ret = true;
					}
					execsql = false;
					break;
				case "LinkedWOUsage":
					if (wo.WorkOrderLink.WorkOrderNumber > 1)
					{
						ret = true;
					}
					execsql = false;
					break;
			}
			// Query cases leave execsql true; cases that decided from in-memory data turn it off
			// so no SQL runs.
			if (execsql && cm.Length > 1)
			{
				result += Core.DataServices.ExecSQL(this.CurrentUser.GetProvider(), cm, null, out dst);
				if (result.IsSuccess && result.IsNoDataFound == false && dst != null && dst.Tables.Count > 0)
				{
					// The Schedules query can return one row per table, so any row with a positive
					// count is enough.
					foreach (DataRow dr in dst.Tables[0].Rows)
					{
						// Only the first column of each row is read, which is the count.
						int cust = Converter.CastToInt(dr.ItemArray[0]);
						if (cust > 0)
						{
							ret = true;
							break;
						}
					}
				}
			}
			return ret;
		}

		#endregion

		#region Common Group

		/// <summary>
		/// Add the common tabs to the screen.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddCommonTabs()
		{
			Result result = Result.Success;
			// Note some of these tabs are only added if they have information.
			m_TabLoaded = new ArrayList();
			for (int ix = 0; ix < 30; ix++)
			{
				m_TabLoaded.Add(false);
			}
			TabPane tpWorkOrderInfo = (TabPane)FindControl("tpnWorkOrderInfo");
			string Text = "";

			if (tpWorkOrderInfo != null)
			{
				// The summary tab goes before the information tab unless the classic layout is
				// used or the information tab is set to come first.
				if (!m_SummaryPreferences.m_UseClassicLayout && !m_SummaryPreferences.m_InformationTabFirst)
				{
					TabPage tb = new TabPage();
					tb.TabId = m_SummaryTabIdDefault;
					tb.ID = m_SummaryTabIdDefault;
					tb.Icon = "WorkOrder/15x13_Approvals.gif";
					tb.Method = "Swap_Summary";
					tb.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
					tb.OnSelectRule = "RefreshSummaryPage";
					result += LoadLocalString(ref Text, "Summary");
					tb.Title = Text;
					tb.AppletId = VContext.InstanceId;
					tpWorkOrderInfo.Pages.Add(tb);
					m_TabLoaded[(int)Tabs.Summary] = true;
				}

				TabPage tbInformation = new TabPage();
				tbInformation.TabId = m_InformationTabId;
				tbInformation.ID = m_InformationTabId;
				tbInformation.Icon = "WorkOrder/15x13_Information.gif";
				tbInformation.Method = "Swap_Information";
				tbInformation.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
				tbInformation.OnSelectRule = "OnSelectInformationTab";
				result += LoadLocalString(ref Text, "Information");
				tbInformation.Title = Text;
				tbInformation.AppletId = VContext.InstanceId;
				tpWorkOrderInfo.Pages.Add(tbInformation);
				m_TabLoaded[(int)Tabs.Information] = true;

				// Same summary tab as above, added after the information tab when the information
				// tab is set to come first.
				if (!m_SummaryPreferences.m_UseClassicLayout && m_SummaryPreferences.m_InformationTabFirst)
				{
					TabPage tb = new TabPage();
					// This branch uses a literal ID, while the branch above uses
					// m_SummaryTabIdDefault.
					tb.TabId = "tpgSummary";
					tb.ID = "tpgSummary";
					tb.Icon = "WorkOrder/15x13_Approvals.gif";
					tb.Method = "Swap_Summary";
					tb.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
					tb.OnSelectRule = "RefreshSummaryPage";
					result += LoadLocalString(ref Text, "Summary");
					tb.Title = Text;
					tb.AppletId = VContext.InstanceId;
					tpWorkOrderInfo.Pages.Add(tb);
					m_TabLoaded[(int)Tabs.Summary] = true;
				}

				bool hasEDMS = false;
				Welririx.Core.Attachments.IAttachmentsCatalogCollection cats = (Welririx.Core.Attachments.IAttachmentsCatalogCollection)NewComponent("Welririx.Core.Attachments.AttachmentsCatalogCollection");
				if (cats.GetEDMSProviderNames().Count > 0)
				{
					hasEDMS = true;
				}

				// The attachments tab always shows in the classic layout or when an EDMS provider
				// is set up, so users can attach to an empty work order; otherwise it shows only
				// if attachments exist.
				if (m_SummaryPreferences.m_UseClassicLayout || hasEDMS || HasInformation("Attachments") == true)
				{
					TabPage tbAttachments = new TabPage();
					tbAttachments.TabId = m_AttachmentsTabId;
					tbAttachments.ID = m_AttachmentsTabId;
					tbAttachments.Icon = "WorkOrder/15x13_Attachments.gif";
					tbAttachments.Method = "Swap_Attachments";
					tbAttachments.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
					tbAttachments.OnSelectRule = "OnSelectAttachmentsTab";
					result += LoadLocalString(ref Text, "Attachments");
					tbAttachments.Title = Text;
					tbAttachments.AppletId = VContext.InstanceId;
					tpWorkOrderInfo.Pages.Add(tbAttachments);
					m_TabLoaded[(int)Tabs.GroupInformation] = true;
				}

				// In the modern layout, the applications and approvals tabs appear only when rows
				// exist for this work order.
				if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("Applications") == true)
				{
					TabPage tbUsePermits = new TabPage();
					tbUsePermits.TabId = m_ApplicationsTabId;
					tbUsePermits.ID = m_ApplicationsTabId;
					tbUsePermits.Icon = "WorkOrder/15x13_UsePermits.gif";
					tbUsePermits.Method = "SwapWOTabPaneRule";
					tbUsePermits.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
					tbUsePermits.OnSelectRule = "OnSelectApplicationsTab";
					result += LoadLocalString(ref Text, "Applications");
					tbUsePermits.Title = Text;
					tbUsePermits.AppletId = VContext.InstanceId;
					tpWorkOrderInfo.Pages.Add(tbUsePermits);
					m_TabLoaded[(int)Tabs.GroupPermits] = true;
				}

				if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("Approvals") == true)
				{
					TabPage tbApprovals = new TabPage();
					tbApprovals.TabId = m_ApprovalsTabId;
					tbApprovals.ID = m_ApprovalsTabId;
					tbApprovals.Icon = "WorkOrder/15x13_Approvals.gif";
					tbApprovals.Method = "SwapWOTabPaneRule";
					tbApprovals.Moniker = "Welririx.WorkManagement.WorkOrderViewerApplet";
					tbApprovals.OnSelectRule = "OnSelectApprovalsTab";
					result += LoadLocalString(ref Text, "Approvals");
					tbApprovals.Title = Text;
					tbApprovals.AppletId = VContext.InstanceId;
					tpWorkOrderInfo.Pages.Add(tbApprovals);
					m_TabLoaded[(int)Tabs.GroupApprovals] = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Loads the quick link window.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result LoadQuickLinkWindow()
		{
			Result result = Result.Success;
			// m_QuickLink is set by the Add* methods that open the popup; the popup page then
			// calls this to fill its content area. Unknown values load nothing.
			switch (m_QuickLink)
			{
				case "Failures":
					result += Swap_Failures("UCC", "uccQuickLink");
					break;
				case "Attachments":
					result += Swap_Attachments("UCC", "uccQuickLink");
					break;
				case "Comments":
					result += Swap_Comments("UCC", "uccQuickLink");
					break;
				case "Log":
					result += Swap_Log("UCC", "uccQuickLink");
					break;
				case "Location":
					result += Swap_Location("UCC", "uccQuickLink");
					break;
				case "LinkedWorkOrders":
					result += Swap_LinkedWorkOrders("UCC", "uccQuickLink");
					break;
				case "Schedules":
					result += Swap_Schedules("UCC", "uccQuickLink");
					break;
				case "CostSummary":
					result += Swap_EstimatedCosts("UCC", "uccQuickLink");
					break;
				case "Assign":
					result += Swap_AssignPopup("UCC", "uccQuickLink");
					break;
				case "PlannedTask":
					result += Swap_PlannedTasks("UCC", "uccQuickLink");
					break;
				case "UsageReading":
					result += SwapTab_Usage("UCC", "uccQuickLink");
					break;
			}
			return result;
		}

		/// <summary>
		/// Closes the window for a quick link and returns the result.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result OnCloseQuickLinkWindow()
		{
			Result result = Result.Success;
			// The view is marked clean before closing so the close does not prompt about unsaved
			// changes.
			IsClean = true;
			result += CloseModalView("ReturnFromQuickLinks", m_QuickLink);
			return result;
		}

		/// <summary>
		/// Validates and saves the information from a quicklink and closes the screen.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result SaveFromQuickLink() 
		{
			Result result = Result.Success;
			result = ValidateChildApplets();
			// The work order is saved only when child validation succeeded with Information
			// severity, meaning no warnings; a warning leaves the popup open without saving.
			if (result.IsSuccess && result.Severity == ResultSeverity.Information)
			{
				IWorkOrder bo = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
				result += bo.ValidateAndUpdate();
				if (result.IsSuccess)
				{
					// The popup closes only after the update succeeds, so a failed save keeps the
					// user's edits on screen.
					result += OnCloseQuickLinkWindow();
				}
			}
			return result;
		}
		#endregion

		#region Application Group
		/// <summary>
		/// Adds the application tab.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddApplicationTab()
		{
			Result result = Result.Success;
			// Runs only once per page instance; later calls do nothing after slot 0 is set.
			if ((bool) m_TabLoaded[(int)Tabs.GroupPermits] == false)
			{
					string pane;
					string text="";
					pane = "tpnWorkOrderInfo";
					result += LoadLocalString(ref text, "Applications");
					String icon="WorkOrder/15x13_UsePermits.gif";
					String app=Context.InstanceId;
					String mon="Welririx.WorkManagement.WorkOrderViewerApplet";
					String method="Swap_Applications";
					// The tab is added through a client command at index 0, not straight into the
					// pane's page collection.
					Page.AddCommand(new CmdAddTab(pane, text, icon, 0, app, mon, method));

				m_TabLoaded[(int)Tabs.GroupPermits] = true;
			}
			return result;
		}

		/// <summary>
		/// Initially Selecting the tab or Simply Displaying on the tab if the Swap has already happened.
		/// </summary>
		/// <param name="keys">Specific overrides for this method</param>
		/// <returns>A result object indicating success or error</returns>
		public Result Swap_Information(params object[] keys)
		{
			Result result = Result.Success;
			string tabPage = GetDecoratedName("tpnWorkOrderInfo");
			// A key passed in is the tab page ID to fill; with no keys, the information tab ID is
			// used. The source ID is used only when the decorated pane name is empty.
			if (keys != null && keys.Length > 0)
			{
				if (String.IsNullOrEmpty(tabPage))
				{
					tabPage = VContext.SourceID;
				}

				result += FillTab(tabPage, (string)keys[0], PagePath + @"/WorkOrderViewerInfo.ascx");
			}
			else
			{
				result += FillTab(tabPage, m_InformationTabId, PagePath + @"/WorkOrderViewerInfo.ascx");
			}

			// Asset Types call the Usage tab "Asset UYpes". Here we determine
			// if we need to change it to be "Usage".
			result += SetAssetTypeUsageVisibility();

			WorkFlowConfig workFlow = (WorkFlowConfig)GetStateValue("_WorkFlowConfig");
			if (workFlow != null)
			{
				IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
				if (workOrder != null)
				{
					TabPane tpgInformation = new TabPane();
					int milestone = workOrder.Milestone.MilestoneKey;
					int activity = workOrder.Activity.ActivityDefinitionKey;

					Button btnSchedule = (Button)FindControl("btnSchedule");
					if (btnSchedule != null)
					{
						IEmployeeScheduleCollection empSchedColl = (IEmployeeScheduleCollection)NewComponent("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection");
						empSchedColl.WorkOrder = workOrder.WorkOrderNumber;
						empSchedColl.Employee = workOrder.AssignedTo.EmployeeID;

						// This assigns rather than adds, so any earlier failure stored in result
						// is replaced by the schedule load result.
						result = empSchedColl.Load();

						if (empSchedColl.Count > 0)
						{
							btnSchedule.UpImageUrl = "WorkOrder/14x14_Schedule.png";
						}
						else
						{
							btnSchedule.UpImageUrl = "WorkOrder/14x14_Schedule.png";
						}
					}
					// These checks run against a new, empty TabPane, not against the pane on the
					// page.
					CheckWorkFlowItem(tpgInformation, "MajorFailure", milestone, activity, workFlow);
					CheckWorkFlowItem(tpgInformation, "CloseInformation", milestone, activity, workFlow);
					CheckWorkFlowItem(tpgInformation, "AssignmentInformation", milestone, activity, workFlow);
					CheckWorkFlowItem(tpgInformation, "BudgetNumber", milestone, activity, workFlow);
				}
			}
			return result;
		}

		/// <summary>
		/// Initially Selecting the tab or Simply Displaying on the tab if the Swap has already happened.
		/// </summary>
		/// <param name="keys">Specific overrides for this method</param>
		/// <returns>A result object indicating success or error</returns>
		public Result Swap_Applications(params object[] keys)
		{
			Result result = Result.Success;
			// keys[0] must be the tab page ID; this method assumes at least one key is given.
			result = FillTab(VContext.SourceID, (string)keys[0], PagePath + @"/UseApplication.ascx");
			return result;
		}

		#endregion

		#region Attachment Group
		/// <summary>
		/// Adds the attachments for the context sensitive right-click option
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddAttachments()
		{
			Result result = Result.Success;
			// The popup is opened before m_QuickLink is set; both happen in the same request, and
			// LoadQuickLinkWindow reads the value later.
			result += OpenModalWindow(PagePath + @"/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidth, m_QuickLinkWindowHeight, m_QuickLinkWindowTitle);
			m_QuickLink = "Attachments";
			return result;
		}

		/// <summary>
		/// Adds the attachments tab.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddAttachmentsTab()
		{
			Result result = Result.Success;
			if ((bool)m_TabLoaded[(int)Tabs.GroupInformation] == false)
			{
					string pane;
					string text="";
					pane = "tpnWorkOrderInfo";
					result += LoadLocalString(ref text, "Attachments");
					String icon="WorkOrder/15x13_Attachments.gif";
					String app=Context.InstanceId;
					String mon="Welririx.WorkManagement.WorkOrderViewerApplet";
					String method="Swap_Attachments";
					Page.AddCommand(new CmdAddTab(pane, text, icon, 0, app, mon, method));

				m_TabLoaded[(int)Tabs.GroupInformation] = true;
			}
			return result;
		}

		#endregion

		#region Comment Group

		/// <summary>
		/// Adds the comments for the context sensitive right-click option.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddComments()
		{
			Result result = Result.Success;
			result += OpenModalWindow(PagePath + @"/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidth, m_QuickLinkWindowHeight, m_QuickLinkWindowTitle);
			m_QuickLink = "Comments";
			return result;
		}

		/// <summary>
		/// Adds the comments tab.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddCommentsTab()
		{
			Result result = Result.Success;
			if ((bool)m_TabLoaded[(int)Tabs.Comments] == false)
			{
					string pane;
					string text="";
					pane = "tpnWorkOrderInfo";
					result += LoadLocalString(ref text, "Comments");
					String icon="WorkOrder/15x13_Comments.gif";
					String app=Context.InstanceId;
					String mon="Welririx.WorkManagement.WorkOrderViewerApplet";
					String method="Swap_Comments";
					Page.AddCommand(new CmdAddTab(pane, text, icon, 0, app, mon, method));

				m_TabLoaded[(int)Tabs.Comments] = true;
			}
			return result;
		}

		/// <summary>
		/// Swap_s the comments.
		/// </summary>
		/// <param name="keys">Specific overrides for this method</param>
		/// <returns>A result object indicating success or error</returns>
		public Result Swap_Comments(params object[] keys)
		{
			Result result = Result.Success;
			// A key pair of ("UCC", control ID) means popup mode: the view loads into that control
			// and gets a Save button that calls SaveFromQuickLink. Anything else is treated as tab
			// mode, with keys[0] as the tab ID.
			if (keys.Length == 2 && keys[0].ToString() == "UCC")
			{
				result += SwapView(keys[1].ToString(), PagePath + @"/WorkOrderComments.ascx");
				NavigationBar nbQuickLink = (NavigationBar)FindControl("nbQuickLink");
				Button btnOK = new Button();
				btnOK.PredefinedType = Button.PredefinedButtons.Save;
				// This button ID is shared by every quick-link view that adds a Save button.
				btnOK.ID = "Button3";
				btnOK.ClickRuleId = "SaveFromQuickLink";
				nbQuickLink.Items.AddAtBeginning(btnOK);
			}
			else
			{
				result += FillTab(VContext.SourceID, (string)keys[0], PagePath + @"/WorkOrderComments.ascx");
			}
			HTMLComments htmlComments = (HTMLComments)FindControl("HTMLWOComments");
			if (htmlComments != null)
			{
				string value;
				result += GetWorkFlowDefaultString(@"Comments", out value);
				// A display-only workflow default stops editing the comments while they are
				// disabled.
				if (value == "CreateCommentsDisplayOnly")
				{
					htmlComments.DisabledCanEdit = false;
				}
				// In popup mode the comments are always enabled, so this overrides the disabled
				// state set for tab mode.
				if (keys[0].ToString() == "UCC")
				{
					htmlComments.Enabled = true;
				}
			}
			return result;
		}

		#endregion

		#region Location Tab
		/// <summary>
		/// Adds the location for the context sensitive right-click option.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddLocation()
		{
			Result result = Result.Success;
			result += OpenModalWindow(PagePath + @"/WorkOrderQuickLink.aspx", m_QuickLinkWindowWidth, m_QuickLinkWindowHeight, m_QuickLinkWindowTitle);
			m_QuickLink = "Location";
			return result;
		}

		/// <summary>
		/// Adds the location tab.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddLocationTab()
		{
			Result result = Result.Success;
			if ((bool)m_TabLoaded[(int)Tabs.AddressAndLocation] == false)
			{
					string pane;
					string text="";
					pane = "tpnWorkOrderInfo";
					result += LoadLocalString(ref text, "Location");
					String icon="WorkOrder/15x13_Address.gif";
					String app=Context.InstanceId;
					String mon="Welririx.WorkManagement.WorkOrderViewerApplet";
					String method="Swap_Location";
					Page.AddCommand(new CmdAddTab(pane, text, icon, 0, app, mon, method));

				m_TabLoaded[(int)Tabs.AddressAndLocation] = true;
			}
			return result;
		}

		/// <summary>
		/// Swap_s the location.
		/// </summary>
		/// <param name="keys">Specific overrides for this method</param>
		/// <returns>A result object indicating success or error</returns>
		public Result Swap_Location(params object[] keys)
		{
			Result result = Result.Success;
			string addressDefault;
			// Both workflow defaults are read before the view loads, so they can be applied in
			// either mode below.
			result += GetWorkFlowDefaultString(@"Address", out addressDefault);
			string locationInformationDefault;
			result += GetWorkFlowDefaultString(@"LocationInformation", out locationInformationDefault);
			if (keys.Length == 2 && keys[0].ToString() == "UCC")
			{
				result += SwapView(keys[1].ToString(), PagePath + @"/AddressInfo.ascx");
				NavigationBar nbQuickLink = (NavigationBar)FindControl("nbQuickLink");
				Button btnOK = new Button();
				btnOK.PredefinedType = Button.PredefinedButtons.Save;
				btnOK.ID = "Button3";
				btnOK.ClickRuleId = "SaveFromQuickLink";
				nbQuickLink.Items.AddAtBeginning(btnOK);
				// This control is assumed to exist once AddressInfo.ascx is swapped in; there is
				// no null check.
				AddressControlBase address = (AddressControlBase)FindControl("uccWorkOrderAddressControl");
				// In the popup the address control is enabled and the disabled-edit mode is turned
				// off; create mode is used unless the workflow makes the address display-only.
				address.DisabledCanEdit = false;
				address.Enabled = true;
				if (addressDefault != "CreateAddressDisplayOnly")
				{
					address.Type = AddressControlBase.ControlType.Create;
				}
				EditBox ebLocationInfo = (EditBox)FindControl("ebLocationInfo");
				if (ebLocationInfo != null)
				{
					ebLocationInfo.Enabled = true;
				}
			}
			else
			{
				result += FillTab(VContext.SourceID, (string)keys[0], PagePath + @"/AddressInfo.ascx");
			}
			// The workflow defaults are applied after the view is in place, in both popup and tab
			// mode.
			result += SetWorkFlowItem_AddressAndLocation(addressDefault, locationInformationDefault);
			return result;
		}
		#endregion

		#region Logging Group
		/// <summary>
		/// Add a log entry.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddLogEntry()
		{
			Result result = Result.Success;
			result += CreateLogEntry();
			return result;
		}

		/// <summary>
		/// Add the tab for the logs to the page.
		/// </summary>
		/// <returns>A result object indicating success or error</returns>
		public Result AddLogTab()
		{
			Result result = Result.Success;
			if ((bool)m_TabLoaded[(int)Tabs.Log] == false)
			{
					string pane;
					string text="";
					pane = "tpnWorkOrderInfo";
					result += LoadLocalString(ref text, "Log");
					String icon="WorkOrder/15x13_Log.gif";
					String app=Context.InstanceId;
					String mon="Welririx.WorkManagement.WorkOrderViewerApplet";
					String method="Swap_Log";
					Page.AddCommand(new CmdAddTab(pane, text, icon, 0, app, mon, method));

				m_TabLoaded[(int)Tabs.Log] = true;
			}
			return result;
		}

		/// <summary>
		/// Manage and display a log tab.
		/// </summary>
		/// <param name="keys">Specific overrides for this method</param>
		/// <returns>A result object indicating success or error</returns>
		public Result Swap_Log(params object[] keys)
		{
			Result result = Result.Success;
			if (keys.Length == 2 && keys[0].ToString() == "UCC")
			{
				result += SwapView(keys[1].ToString(), PagePath + @"/LogGrid.ascx");
			}
			else
			{
				// This assigns rather than adds, so the tab-mode fill result replaces result; in
				// popup mode the SwapView result is added instead.
				result = FillTab(VContext.SourceID, (string)keys[0], PagePath + @"/LogGrid.ascx");
			}
			// The log entries are reloaded after the view loads, so the grid shows current entries
			// in both modes.
			result += ReloadLogEntryCollection();
			string workFlowDefault;
			result += GetWorkFlowDefaultString(@"Log", out workFlowDefault);
			Grid grid = (Grid)FindControl("gdLogGrid");
			if (grid != null)
			{
				// A display-only log default locks the grid against adding, deleting and editing.
				if (workFlowDefault == "CreateLogDisplayOnly")
				{
					grid.CanAdd = false;
					grid.CanDelete = false;
					grid.CanEdit = false;
				}
			}
			return result;
		}
		#endregion
	}
}
