using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{
		/// <summary>
		/// Handles the address setting and the location setting separately, so one call can change
		/// both. It always returns Success, even when a control is missing.
		/// </summary>
		private Result SetWorkFlowItem_AddressAndLocation(string AddrString, string LocString)
		{
			Result result = Result.Success;
			// Any address string other than the three handled values leaves the address control
			// unchanged, and the location strings work the same way.
			if (AddrString == "CreateAddressRequired")
			{
				AddressControl addressControl = (AddressControl)base.FindControl("uccWorkOrderAddressControl");
				if ((object)addressControl != null)
				{
					addressControl.Required = true;
				}
			}
			else if (AddrString == "CreateAddressDisplayOnly")
			{
				AddressControl addressControl2 = (AddressControl)base.FindControl("uccWorkOrderAddressControl");
				if ((object)addressControl2 != null)
				{
					// Clearing DisabledCanEdit before switching to DISPLAY keeps the display-only
					// address from being unlocked for editing.
					addressControl2.DisabledCanEdit = false;
					addressControl2.Type = AddressControlBase.ControlType.DISPLAY;
				}
			}
			else if (AddrString == "CreateAddressNotPresent")
			{
				AddressControl addressControl3 = (AddressControl)base.FindControl("uccWorkOrderAddressControl");
				if ((object)addressControl3 != null)
				{
					addressControl3.Visible = false;
				}
			}
			// This chain is not an else of the address chain, so both settings are applied.
			if (LocString == "CreateLocationRequired")
			{
				EditBox editBox = (EditBox)base.FindControl("ebLocationInfo");
				if ((object)editBox != null)
				{
					editBox.Required = true;
				}
			}
			else if (LocString == "CreateLocationDisplayOnly")
			{
				EditBox editBox2 = (EditBox)base.FindControl("ebLocationInfo");
				if ((object)editBox2 != null)
				{
					editBox2.Enabled = false;
					editBox2.DisabledCanEdit = false;
				}
			}
			else if (LocString == "CreateLocationNotPresent")
			{
				// NotPresent for location acts on the enclosing gbLocation group box, not on
				// ebLocationInfo.
				GroupBox groupBox = (GroupBox)base.FindControl("gbLocation");
				if ((object)groupBox != null)
				{
					// The group box is removed from its parent's Controls rather than hidden, so a
					// later FindControl("gbLocation") on this page returns nothing.
					groupBox.Parent.Controls.Remove(groupBox);
				}
			}
			return result;
		}

		/// <summary>
		/// Both ebCompletedBy and ebCompletedDateTime are looked up before the switch, and the
		/// chosen mode is applied to each box that was found. A missing box is skipped without an
		/// error.
		/// </summary>
		public Result CheckWorkFlowItem_CloseInformation(string DefaultString)
		{
			Result result = Result.Success;
			EditBox editBox = (EditBox)base.FindControl("ebCompletedBy");
			EditBox editBox2 = (EditBox)base.FindControl("ebCompletedDateTime");
			// A DefaultString matching no case, including null, falls out of the switch and leaves
			// both boxes as they are.
			switch (DefaultString)
			{
			case "CreateCloseInfoRequired":
				if ((object)editBox != null)
				{
					editBox.Required = true;
				}
				if ((object)editBox2 != null)
				{
					editBox2.Required = true;
				}
				break;
			case "CreateCloseInfoDisplayOnly":
				if ((object)editBox != null)
				{
					editBox.DisabledCanEdit = false;
				}
				if ((object)editBox2 != null)
				{
					editBox2.DisabledCanEdit = false;
				}
				break;
			case "CreateCloseInfoNotPresent":
				if ((object)editBox != null)
				{
					editBox.Visible = false;
				}
				if ((object)editBox2 != null)
				{
					editBox2.Visible = false;
				}
				break;
			}
			return result;
		}

		/// <summary>
		/// Sets the ebAssignedTo box to required, display-only or hidden. For display-only and
		/// not-present, the schedule button is disabled or hidden along with it.
		/// </summary>
		public Result CheckWorkFlowItem_AssignmentInformation(string DefaultString)
		{
			Result result = Result.Success;
			
			switch ((DefaultString))
			{
				case "CreateAssignmentInfoRequired":
					EditBox oEB3 = (EditBox)FindControl("ebAssignedTo");
					oEB3.Required = true;

					break;
				case "CreateAssignmentInfoDisplayOnly":
					EditBox oEB = (EditBox)FindControl("ebAssignedTo");
					oEB.DisabledCanEdit = false;
					
					// The schedule button is optional on the page, so it is null-checked before
					// use.
					Button btnSchedule = (Button)FindControl("btnSchedule");
					if (btnSchedule != null)
					{
						btnSchedule.Enabled = false;
					}

					break;
				case "CreateAssignmentInfoNotPresent":
					EditBox oEB1 = (EditBox)FindControl("ebAssignedTo");
					oEB1.Visible = false;
					
					Button btnSchedule1 = (Button)FindControl("btnSchedule");
					if (btnSchedule1 != null)
					{
						btnSchedule1.Visible = false;
					}
					
					break;
			}

			return result;
		}

		public Result CheckWorkFlowItem_MajorFailure(string DefaultString)
		{
			Result result = Result.Success;
			return result;
		}

		/// <summary>
		/// Decides whether the Failures tab page is added. A page is created only in the classic
		/// layout or when HasInformation("Failures") is true.
		/// </summary>
		public Result CheckWorkFlowItem_FailureInformation(TabPane tp, string DefaultString)
		{
			Result result = Result.Success;
			// For NotPresent, the Failures slot in m_TabLoaded is set and the method returns
			// before any page is built. No Failures tab appears, whatever the layout.
			if (DefaultString == "CreateFailureInfoNotPresent")
			{
				m_TabLoaded[(int)Tabs.Failures] = true;
				return result;
			}
			if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("Failures"))
			{
				m_TabLoaded[(int)Tabs.Failures] = true;
				// The page id and TabId both come from m_FailuresTabId. Method names the swap
				// handler, and OnSelectRule names the rule run when the tab is selected.
				TabPage tabPage = new TabPage(m_FailuresTabId);
				tabPage.TabId = m_FailuresTabId;
				string text = "Failures";
				// LoadLocalString gets the key and the default text from the same variable, so an
				// untranslated title stays "Failures".
				base.LoadLocalString(ref text, text);
				tabPage.Title = text;
				tabPage.Icon = "WorkOrder/15x13_Failures.gif";
				tabPage.Method = "Swap_Failures";
				tabPage.OnSelectRule = "OnSelectFailuresTab";
				tp.Pages.Add(tabPage);
			}
			// DisplayOnly sets the slot as well, even when the layout check above added no page.
			if (DefaultString == "CreateFailureInfoDisplayOnly")
			{
				m_TabLoaded[(int)Tabs.Failures] = true;
			}
			return result;
		}

		/// <summary>
		/// Same steps as the Failures tab, for linked work orders, with its own page id, icon, swap
		/// method and select rule.
		/// </summary>
		public Result CheckWorkFlowItem_LinkedActivities(TabPane tp, string DefaultString)
		{
			Result result = Result.Success;
			if (DefaultString == "CreateLinkedActivitiesNotPresent")
			{
				m_TabLoaded[(int)Tabs.LinkedWorkOrders] = true;
				return result;
			}
			if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("LinkedWorkOrders"))
			{
				m_TabLoaded[(int)Tabs.LinkedWorkOrders] = true;
				TabPage tabPage = new TabPage(m_LinkedWorkOrdersTabId);
				tabPage.TabId = m_LinkedWorkOrdersTabId;
				string text = "LinkedWorkOrders";
				base.LoadLocalString(ref text, text);
				tabPage.Title = text;
				tabPage.Icon = "WorkOrder/15x13_LinkedWorkOrders.gif";
				tabPage.Method = "Swap_LinkedWorkOrders";
				tabPage.OnSelectRule = "OnSelectLinkedWorkOrdersTab";
				tp.Pages.Add(tabPage);
			}
			if (DefaultString == "CreateLinkedActivitiesDisplayOnly")
			{
				m_TabLoaded[(int)Tabs.LinkedWorkOrders] = true;
			}
			return result;
		}

		/// <summary>
		/// Same steps as the Failures tab, for comments. Here the m_TabLoaded slot is set after the
		/// page is added to the pane, not before.
		/// </summary>
		public Result CheckWorkFlowItem_Comments(TabPane tp, string DefaultString)
		{
			Result result = Result.Success;
			if (DefaultString == "CreateCommentsNotPresent")
			{
				m_TabLoaded[(int)Tabs.Comments] = true;
				return result;
			}
			if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("Comments"))
			{
				TabPage tabPage = new TabPage(m_CommentsTabId);
				tabPage.TabId = m_CommentsTabId;
				string text = "Comments";
				base.LoadLocalString(ref text, text);
				tabPage.Title = text;
				tabPage.Icon = "WorkOrder/15x13_Comments.gif";
				tabPage.Method = "Swap_Comments";
				tabPage.OnSelectRule = "OnSelectCommentsTab";
				tp.Pages.Add(tabPage);
				m_TabLoaded[(int)Tabs.Comments] = true;
			}
			if (DefaultString == "CreateCommentsDisplayOnly")
			{
				m_TabLoaded[(int)Tabs.Comments] = true;
			}
			return result;
		}

		/// <summary>
		/// Same steps as the Failures tab, for planned tasks. The setting strings use "Tasks" while
		/// the slot, title key and handlers use "PlannedTasks".
		/// </summary>
		public Result CheckWorkFlowItem_Tasks(TabPane tp, string DefaultString)
		{
			Result result = Result.Success;
			if (DefaultString == "CreateTasksNotPresent")
			{
				m_TabLoaded[(int)Tabs.PlannedTasks] = true;
				return result;
			}
			if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("PlannedTasks"))
			{
				m_TabLoaded[(int)Tabs.PlannedTasks] = true;
				TabPage tabPage = new TabPage(m_PlannedTasksTabId);
				tabPage.TabId = m_PlannedTasksTabId;
				string text = "PlannedTasks";
				base.LoadLocalString(ref text, text);
				tabPage.Title = text;
				tabPage.Icon = "WorkOrder/15x13_Tasks.gif";
				tabPage.Method = "Swap_PlannedTasks";
				tabPage.OnSelectRule = "OnSelectPlannedTasksTab";
				tp.Pages.Add(tabPage);
			}
			if (DefaultString == "CreateTasksDisplayOnly")
			{
				m_TabLoaded[(int)Tabs.PlannedTasks] = true;
			}
			return result;
		}

		/// <summary>
		/// The three checks are independent ifs on one string, so at most one of them applies.
		/// NotPresent hides both the uccSourceBudgetNum container and its lblBudgetNum label.
		/// </summary>
		public Result CheckWorkFlowItem_BudgetNumber(string DefaultString)
		{
			Result result = Result.Success;
			UserControlContainer userControlContainer = (UserControlContainer)base.FindControl("uccSourceBudgetNum");
			Label label = (Label)base.FindControl("lblBudgetNum");
			if (DefaultString == "CreateBudgetNotPresent")
			{
				if ((object)userControlContainer != null)
				{
					userControlContainer.Visible = false;
				}
				if ((object)label != null)
				{
					label.Visible = false;
				}
			}
			// Required and DisplayOnly act only on the container. The label stays as it is.
			if (DefaultString == "CreateBudgetRequired" && (object)userControlContainer != null)
			{
				userControlContainer.Required = true;
			}
			if (DefaultString == "CreateBudgetDisplayOnly" && (object)userControlContainer != null)
			{
				userControlContainer.Enabled = false;
				userControlContainer.DisabledCanEdit = false;
			}
			return result;
		}

		/// <summary>
		/// Adds the cost summary tab. Its OnSelectRule is LoadCosts, so the cost figures are filled
		/// in when this tab is selected.
		/// </summary>
		public Result CheckWorkFlowItem_EstimatedCosts(TabPane tp, string DefaultString)
		{
			Result result = Result.Success;
			if (DefaultString == "CreateEstimatedCostsNotPresent")
			{
				m_TabLoaded[(int)Tabs.EstimatedCosts] = true;
				return result;
			}
			if (m_SummaryPreferences.m_UseClassicLayout || HasInformation("EstimatedCosts"))
			{
				// Besides the layout or information check, the page is added only when HasRight
				// passes for this right number. The slot in m_TabLoaded is set only in that case,
				// unless DisplayOnly is given.
				if (base.HasRight(35692))
				{
					m_TabLoaded[(int)Tabs.EstimatedCosts] = true;
					TabPage tabPage = new TabPage(m_EstimatedCostsTabId);
					tabPage.TabId = m_EstimatedCostsTabId;
					// The tab title uses the "CostSummary" string key, not the "EstimatedCosts"
					// name used for the tab slot and information check.
					string text = "CostSummary";
					base.LoadLocalString(ref text, text);
					tabPage.Title = text;
					tabPage.Icon = "WorkOrder/15x13_EstimatedCosts.gif";
					tabPage.Method = "Swap_EstimatedCosts";
					tabPage.OnSelectRule = "LoadCosts";
					tp.Pages.Add(tabPage);
				}
			}
			if (DefaultString == "CreateEstimatedCostsDisplayOnly")
			{
				m_TabLoaded[(int)Tabs.EstimatedCosts] = true;
			}
			return result;
		}

		/// <summary>
		/// Fills in the cost summary in four passes: raw estimated and actual costs per category,
		/// estimate-minus-actual per category, overall totals, and actual costs summed over linked
		/// work orders. It then may make the cost tab current and shows standard work units.
		/// </summary>
		public Result LoadCosts()
		{
			double EstCost = 0.0;
			double EstCost2 = 0.0;
			double EstCost3 = 0.0;
			double EstCost4 = 0.0;
			double EstCost5 = 0.0;
			double EstCost6 = 0.0;
			double EstCost7 = 0.0;
			double EstCost8 = 0.0;
			double ActCost = 0.0;
			double ActCost2 = 0.0;
			double ActCost3 = 0.0;
			double ActCost4 = 0.0;
			double ActCost5 = 0.0;
			double ActCost6 = 0.0;
			double ActCost7 = 0.0;
			double ActCost8 = 0.0;
			Result result = Result.Success;

			#region Load Raw Costs

			// Each helper writes its own edit box and returns its cost through out, which feeds
			// the differences and totals below. Each helper also sets the out value when its load
			// fails.
			result = LoadEstimatedLaborCosts(out EstCost);
			result = LoadEstimatedMaterialCosts(out EstCost2);
			result = LoadEstimatedToolCosts(out EstCost3);
			result = LoadEstimatedVehicleCosts(out EstCost4);
			result = LoadEstimatedExtraItemCosts(out EstCost5);
			result = LoadEstimatedFleetEquipmentCosts(out EstCost6);
			result = LoadEstimatedPlantEquipmentCosts(out EstCost7);
			result = LoadEstimatedContractorCosts(out EstCost8);

			// Unlike the estimates, plant equipment goes into ActCost6 and fleet equipment into
			// ActCost7. The difference lines below are crossed to match.
			result = LoadActualLaborCosts(out ActCost);
			result = LoadActualMaterialCosts(out ActCost2);
			result = LoadActualToolCosts(out ActCost3);
			result = LoadActualVehicleCosts(out ActCost4);
			result = LoadActualExtraItemCosts(out ActCost5);
			result = LoadActualPlantEquipmentCosts(out ActCost6);
			result = LoadActualFleetEquipmentCosts(out ActCost7);
			result = LoadActualContractorCosts(out ActCost8);

			#endregion Load Raw Costs

			#region Set Cost Differences

			// Example: estimated labor 500 and actual labor 420 give 80 in ebDiffLabor. An overrun
			// shows as a negative number.
			double num = EstCost - ActCost;
			base.SetControlValueContaining("ebDiffLabor", num.ToString());

			double num2 = EstCost2 - ActCost2;
			base.SetControlValueContaining("ebDiffMaterial", num2.ToString());

			double num3 = EstCost3 - ActCost3;
			base.SetControlValueContaining("ebDiffTools", num3.ToString());

			double num4 = EstCost4 - ActCost4;
			base.SetControlValueContaining("ebDiffVehicle", num4.ToString());

			double num5 = EstCost5 - ActCost5;
			base.SetControlValueContaining("ebDiffExtraItem", num5.ToString());

			// EstCost6 is the fleet estimate and ActCost7 the fleet actual, so this stays fleet
			// minus fleet. Swapping either index would mix in plant figures.
			double num7 = EstCost6 - ActCost7;
			base.SetControlValueContaining("ebDiffFleetEquipment", num7.ToString());

			double num6 = EstCost7 - ActCost6;
			base.SetControlValueContaining("ebDiffPlantEquipment", num6.ToString());

			double num8 = EstCost8 - ActCost8;
			base.SetControlValueContaining("ebDiffContractor", num8.ToString());

			#endregion Set Cost Differences

			#region Setting Totals

			// The estimated total is written with a plain ToString, while the actual and
			// difference totals below use currency format in the application culture.
			double num9 = EstCost + EstCost2 + EstCost3 + EstCost4 + EstCost5 + EstCost6 + EstCost7 + EstCost8;
			base.SetControlValueContaining("ebEstTotal", num9.ToString());

			double num10 = ActCost + ActCost2 + ActCost3 + ActCost4 + ActCost5 + ActCost7 + ActCost6 + ActCost8;
			base.SetControlValueContaining("ebActTotal", num10.ToString("C", ServerApplication.Strings.Culture));

			// Example: an estimated total of 1200 and an actual total of 1350 give -150, formatted
			// as currency in ServerApplication.Strings.Culture.
			double num11 = num9 - num10;
			base.SetControlValueContaining("ebDiffTotal", num11.ToString("C", ServerApplication.Strings.Culture));

			#endregion Setting Totals

			#region Linked Work Order
			// The work order here is fetched by bo_WorkOrder, and its WorkOrderLink supplies the
			// group number whose members are summed.
			IWorkOrder oWO = (IWorkOrder)base.CompList.GetByID(bo_WorkOrder);
			IWorkOrderCollection oWOC = (IWorkOrderCollection)base.NewComponent("Welririx.WorkManagement.WorkOrderCollection");

			// The collection is loaded only when the link number is greater than 1. Otherwise it
			// stays unloaded when the group sums run below.
			if (oWO.WorkOrderLink.WorkOrderNumber > 1)
			{
				oWOC.WorkOrderLink = oWO.WorkOrderLink.WorkOrderNumber;
				result += oWOC.Load();
			}
			// dTotal is passed by ref through all eight calls. Each adds its category's group sum,
			// so after the last call it holds the group total.
			double dTotal = 0;
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupContractor", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupFleetEquipment", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupPlantEquipment", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupExtraItem", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupLabor", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupMaterial", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupTools", ref dTotal);
			result += SetLinkedWorkOrderGroupCosts(oWOC, "ebGroupVehicle", ref dTotal);
			// ebGroupTotal is written directly when it is an EditBox on this applet. Otherwise the
			// value goes through SetControlValueContaining by name.
			EditBox ebControl = (EditBox)FindControl("ebGroupTotal");
			if (ebControl != null)
				ebControl.Text = dTotal.ToString();
			else
				result += SetControlValueContaining("ebGroupTotal", dTotal);
			#endregion Linked Work Order

			// On the WorkOrderViewer page, the cost tab becomes the current tab.
			if (base.Page.ViewPage.Contains("WorkOrderViewer"))
			{
				m_CurrentTabId = m_EstimatedCostsTabId;
			}
			// Standard work units are shown only when the activity's value is positive. The values
			// are written even if one of the three controls was not found.
			if (oWO.Activity.StandardWorkUnits > 0)
			{
				EditBox ebControl1 = (EditBox)FindControl("ebSWU");
				EditBox ebControl2 = (EditBox)FindControl("ebBaseUnit");
				Label lblControl = (Label)FindControl("lblSWU");
				// The three controls are made visible together, only when all three exist, so a
				// label never shows without its boxes.
				if (ebControl1 != null && ebControl2 != null && lblControl != null)
				{
					ebControl1.Visible = true;
					ebControl2.Visible = true;
					lblControl.Visible = true;
				}
				base.SetControlValueContaining("ebSWU", oWO.Activity.StandardWorkUnits.ToString());
				base.SetControlValueContaining("ebBaseUnit", oWO.Activity.AverageDailyProductionUnit.Code);
			}
			return result;
		}

		/// <summary>
		/// Sums one actual-cost category over every work order in oWOC, writes the sum to the
		/// control named ebName, and adds it to runningTotal. The control name also picks which
		/// cost getter is called.
		/// </summary>
		public Result SetLinkedWorkOrderGroupCosts(IWorkOrderCollection oWOC, string ebName, ref double runningTotal)
		{
			Result result = Result.Success;
			double dTotalActual = 0;
			double dActual = 0;
			foreach (IWorkOrder oWO in oWOC)
			{
				// An ebName outside these cases leaves dActual at 0, so the box shows 0 and
				// runningTotal does not change.
				switch (ebName)
				{
					case "ebGroupContractor":
						result += oWO.GetActualContractorCosts(out dActual);
						break;
					case "ebGroupFleetEquipment":
						result += oWO.GetActualFleetEquipmentCosts(out dActual);
						break;
					case "ebGroupPlantEquipment":
						result += oWO.GetActualPlantEquipmentCosts(out dActual);
						break;
					case "ebGroupExtraItem":
						result += oWO.GetActualExtraItemCosts(out dActual);
						break;
					case "ebGroupLabor":
						result += oWO.GetActualLaborCosts(out dActual);
						break;
					case "ebGroupMaterial":
						result += oWO.GetActualMaterialCosts(out dActual);
						break;
					case "ebGroupTools":
						result += oWO.GetActualToolCosts(out dActual);
						break;
					case "ebGroupVehicle":
						result += oWO.GetActualVehicleCosts(out dActual);
						break;
				}
				// Example: two linked work orders with labor costs 100 and 50 make dTotalActual
				// 150, which is shown in ebGroupLabor and added to runningTotal.
				dTotalActual = dTotalActual + dActual;
				
			}
			runningTotal = runningTotal + dTotalActual;
			// If no EditBox has this name, the value goes through SetControlValueContaining
			// instead, and its Result is added to the returned one.
			EditBox ebControl = (EditBox)FindControl(ebName);
			if (ebControl != null)
				ebControl.Text = dTotalActual.ToString();
			else
				result += SetControlValueContaining(ebName, dTotalActual);
			return result;
		}

		/// <summary>
		/// Each estimate and actual helper follows the same pattern: get the shared "WorkOrder"
		/// component, set its number from state, call one cost getter, then show the value. Only
		/// this getter and the target box differ between them.
		/// </summary>
		public Result LoadEstimatedLaborCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			// The unboxing cast needs the "WorkOrderKey" state value to hold an int, or it throws.
			// Setting the number on the shared component before the getter runs makes each helper
			// read the current work order.
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedLaborCosts(out dCost);
			// The out value is set before the success check, so the caller gets whatever the
			// getter returned even when it failed.
			EstCost = dCost;
			// The edit box is written only on success, so a failed load leaves the previous text
			// on screen.
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstLabor");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstLabor", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated material cost, shown in ebEstMaterial.
		/// </summary>
		public Result LoadEstimatedMaterialCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedMaterialCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstMaterial");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstMaterial", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated tool cost, shown in ebEstTools.
		/// </summary>
		public Result LoadEstimatedToolCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedToolCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstTools");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstTools", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated vehicle cost, shown in ebEstVehicle.
		/// </summary>
		public Result LoadEstimatedVehicleCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedVehicleCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstVehicle");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstVehicle", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated extra item cost, shown in ebEstExtraItem.
		/// </summary>
		public Result LoadEstimatedExtraItemCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedExtraItemCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstExtraItem");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstExtraItem", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated fleet equipment cost, shown in ebEstFleetEquipment and returned as EstCost6 in
		/// LoadCosts.
		/// </summary>
		public Result LoadEstimatedFleetEquipmentCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedFleetEquipmentCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstFleetEquipment");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstFleetEquipment", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated plant equipment cost, shown in ebEstPlantEquipment and returned as EstCost7 in
		/// LoadCosts.
		/// </summary>
		public Result LoadEstimatedPlantEquipmentCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedPlantEquipmentCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstPlantEquipment");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstPlantEquipment", dCost);
			}
			return result;
		}

		/// <summary>
		/// Estimated contractor cost, shown in ebEstContractor.
		/// </summary>
		public Result LoadEstimatedContractorCosts(out double EstCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetEstimatedContractorCosts(out dCost);
			EstCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebEstContractor");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebEstContractor", dCost);
			}
			return result;
		}

		/// <summary>
		/// Actual labor cost, shown in ebActLabor. LoadCosts subtracts it from the labor estimate.
		/// </summary>
		public Result LoadActualLaborCosts(out double ActCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetActualLaborCosts(out dCost);
			ActCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebActLabor");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebActLabor", dCost);
			}
			return result;
		}

		/// <summary>
		/// Actual material cost, shown in ebActMaterial.
		/// </summary>
		public Result LoadActualMaterialCosts(out double ActCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetActualMaterialCosts(out dCost);
			ActCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebActMaterial");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebActMaterial", dCost);
			}
			return result;
		}

		/// <summary>
		/// Actual tool cost, shown in ebActTools.
		/// </summary>
		public Result LoadActualToolCosts(out double ActCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetActualToolCosts(out dCost);
			ActCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebActTools");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebActTools", dCost);
			}
			return result;
		}

		/// <summary>
		/// Actual vehicle cost, shown in ebActVehicle. It pairs with EstCost4 in the vehicle
		/// difference.
		/// </summary>
		public Result LoadActualVehicleCosts(out double ActCost)
		{
			Result result = Result.Success;
			IWorkOrder oWorkOrder = (IWorkOrder)base.CompList.GetByID("WorkOrder");
			oWorkOrder.WorkOrderNumber = (int)GetStateValue("WorkOrderKey");
			double dCost;
			result = oWorkOrder.GetActualVehicleCosts(out dCost);
			ActCost = dCost;
			if (result.IsSuccess)
			{
				EditBox ebControl = (EditBox)FindControl("ebActVehicle");
				if (ebControl != null)
					ebControl.Text = dCost.ToString();
				else
					result += SetControlValueContaining("ebActVehicle", dCost);
			}
			return result;
		}
	}
}
