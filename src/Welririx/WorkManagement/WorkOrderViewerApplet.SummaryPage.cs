/*
 * Builds the work order viewer's summary tab as absolutely positioned tiles inside the "gaSummary"
 * group area. RefreshSummaryPage loads the summary control into the tab and then hands off to
 * BuildSummaryPage. BuildSummaryPage orders the left-column panels by the user's summary
 * preferences and keeps two running pixel offsets, one for the left column and one for the right
 * column. Each builder takes the parent area and an offset by reference, adds a tile only when it
 * has content, and moves the offset down by that tile's height. Every call's Result is folded into
 * a single Result with +=.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using Welririx.AddressApplet;
using Welririx.CRM;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Server;
using Welririx.Core.Utility;
using Welririx.Financial;
using Welririx.Planning;
using Welririx.CommonClasses;
using Welririx.MessageBoard;
using Welririx.Resources;
using Welririx.Search;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Controls.Charts;
using Label = Welririx.UI.Web.Controls.Label;
using Button = Welririx.UI.Web.Controls.Button;
using Welririx.UI.Web.Server;
using Welririx.Core.Security;

namespace Welririx.WorkManagement
{
	public partial class WorkOrderViewerApplet : InfoViewerApplet
	{
		#region public members

		/// <summary>
		/// Fills the summary tab, records it as the current tab and then builds its tiles,
		/// returning the combined Result of both steps.
		/// </summary>
		public Result RefreshSummaryPage()
		{
			Result result = Result.Success;

			string compName = GetDecoratedName("tpnWorkOrderInfo"); //WorkOrderViewer Specific

			// A null or empty decorated name falls back to the context's source ID, so FillTab
			// always receives a component name.
			if (compName == null || compName.Length == 0)
			{
				compName = VContext.SourceID;
			}
			result += FillTab(compName, m_SummaryTabId, PagePath +  "/WorkOrderViewerSummary.ascx");
			m_CurrentTabId = m_SummaryTabId;
			// The tiles are built only after FillTab and after the current tab id is set. If
			// FindControl then finds no "gaSummary", nothing is built and the Result from FillTab
			// is returned unchanged.
			result += BuildSummaryPage();

			return result;
		}

		#endregion public members

		#region Private Members
		
		/// <summary>
		/// Reads the panel's display flag and position from the summary preferences and maps
		/// position to panel name. Hidden panels and positions below 1 are left out. Hashtable.Add
		/// throws if two displayed panels share a position.
		/// </summary>
		private void AddHashRecordForSummaryPanel(WorkOrderSummaryPreferences.Panels ePanel, ref Hashtable htSortOrder, string sPanel)
		{
			bool bDisplayPanel = false;
			int iPosition = 0;
			m_SummaryPreferences.GetPanelProperties(ePanel, ref bDisplayPanel, ref iPosition);

			if (bDisplayPanel && iPosition > 0)
			{
				htSortOrder.Add(iPosition, sPanel);
			}
		}

		/// <summary>
		/// Quick-link counterpart of AddHashRecordForSummaryPanel. It stores the quick link name
		/// under its preferred position only when the link is shown and its position is at least 1.
		/// </summary>
		private void AddHashRecordForQuickLinkPanel(WorkOrderSummaryPreferences.QuickLinks eQL, ref Hashtable htSortOrder, string sQuickLink)
		{
			bool bDisplayQL = false;
			int iPosition = 0;
			m_SummaryPreferences.GetQuickLinkProperties(eQL, ref bDisplayQL, ref iPosition);

			if (bDisplayQL && iPosition > 0)
			{
				htSortOrder.Add(iPosition, sQuickLink);
			}
		}
		#region Build Groupbox w Tiles

		/// <summary>
		/// Lays out the summary: the preference-ordered panels and then the tasks graph in the left
		/// column, with the costs graph and quick links in the right column.
		/// </summary>
		private Result BuildSummaryPage()
		{
			Result result = Result.Success;
			GroupArea gaParent = (GroupArea)FindControl("gaSummary");
			if (gaParent != null)
			{
				// Keys are the 1-based display positions from the preferences, and values are the
				// panel names matched by the switch below.
				Hashtable htSortOrder = new Hashtable(); 
				AddHashRecordForSummaryPanel(WorkOrderSummaryPreferences.Panels.WorkOrderStatus, ref htSortOrder, "WorkOrderStatus");
				AddHashRecordForSummaryPanel(WorkOrderSummaryPreferences.Panels.SafetyMessages, ref htSortOrder, "SafetyMessages");
				AddHashRecordForSummaryPanel(WorkOrderSummaryPreferences.Panels.ScheduledEmployees, ref htSortOrder, "ScheduledEmployees");
				AddHashRecordForSummaryPanel(WorkOrderSummaryPreferences.Panels.WorkOrderInfo, ref htSortOrder, "WorkOrderInfo");

				// position tracks the left column (x = 0) and position2 the right column (x =
				// 465px). Each starts at the top of the area.
				int position = 0;
				int position2 = 0;
				// Counts the panels that report a client refresh. The status panel always counts;
				// the other panels count only when their out flag is set.
				int iNumCPAClientMethods = 0;
				
				bool refreshCPA;
				string panelName;
				// Only positions 1 to 4 are visited, and a missing key is skipped. If the
				// preferences give positions 1, 3 and 7, for example, the panels at 1 and 3 are
				// built and the one at 7 never appears.
				for (int index = 1;index < 5; index ++)
				{
					if (htSortOrder.ContainsKey(index))
					{
						refreshCPA = false;
						panelName = htSortOrder[index].ToString();
						switch (panelName)
						{
							case "SafetyMessages":
								result += BuildSafetyMessagesInfo(ref gaParent, ref position, out refreshCPA);
								if (refreshCPA)
								{
									iNumCPAClientMethods += 1;
								}
								break;
							case "ScheduledEmployees":
								result += BuildSummaryScheduledEmployees(ref gaParent, ref position, out refreshCPA);
								if (refreshCPA)
								{
									iNumCPAClientMethods += 1;
								}
								break;
							case "WorkOrderStatus":
								result += BuildWorkOrderStatus(ref gaParent, ref position);
								iNumCPAClientMethods += 1;
								break;
							case "WorkOrderInfo":
								result += BuildWorkOrderInfo(ref gaParent, ref position, out refreshCPA);
								if (refreshCPA)
								{
									iNumCPAClientMethods += 1;
								}
								break;
							default:
								break;
							
						}
					}
				}

				// The costs graph and quick links stack on the right-column offset. The tasks
				// graph goes on the left, below the preference-ordered panels.
				result += BuildCostsGraph(ref gaParent, ref position2);
				result += BuildTasksGraph(ref gaParent, ref position, true);
				result += BuildSummaryQuickLinks(ref gaParent, ref position2);

				if (position2 > position)
					position = position2;
			}
			return result;
		}
		
		/// <summary>
		/// Adds a bulleted tile of messages to the left column. An empty list adds nothing and
		/// leaves position unchanged.
		/// </summary>
		private Result BuildSummaryGroupBox(ref GroupArea gaParent, string Title, ref int position, ArrayList messages)
		{
			Result result = Result.Success;

			if (messages.Count > 0)
			{
				ipsTilePanelItem gaArea = new ipsTilePanelItem();
				// Title is a resource key. It is shown localized and also forms the tile ID,
				// "Title_ID", which each label ID then repeats.
				gaArea.Title = this.LoadLocalString(Title);
				gaArea.Style.Add("POSITION", "absolute");
				gaArea.Style.Add("LEFT", "0px");
				gaArea.Style.Add("TOP", position.ToString() + "px");
                gaArea.ID = Title + "_ID";
				gaArea.Width = 450;
				gaArea.FollowsRightEdge = false;
                gaArea.IconUrl = "alerts";
				// The tile reserves 28px per message plus 57px for the header and padding. With 3
				// messages the offset grows by 3 * 28 + 57 = 141.
				position += messages.Count * 28 + 57;
				int labelTop = 10;
				int index = 0;
				string bulletImage = "BulletImage.gif";
				
				foreach (object messageObj in messages)
				{
					TextTemplate Message = new TextTemplate();
					Label lblMessage = new Label();
					lblMessage.Text = messageObj.ToString();
					// Label IDs use the message index and the tile ID, so they stay unique within
					// the tile, for example "lbl0_Title_ID", "lbl1_Title_ID".
					lblMessage.ID = "lbl" + index.ToString() + "_" + gaArea.ID;
					lblMessage.AllowInternalLineBreak = false;
					Message.Labels.Add(lblMessage);
					// The template puts the bullet image before the label's text, which fills the
					// {0} placeholder.
					Message.Template = "{" + "img:" + bulletImage + "}" + "{0}";
					Message.Width = 440;
					Message.Style.Add("LEFT", "10px");
					Message.AllowInternalLineBreak = false;
					Message.Style.Add("TOP", labelTop + "px");
					index ++;
					labelTop += 20;
					gaArea.Controls.Add(Message);
				}

				// The tile is wrapped in its own absolutely positioned GroupArea of the same width
				// before it goes into the parent.
				GroupArea PositionArea = new GroupArea();
				PositionArea.Style.Add("POSITION", "absolute");
				PositionArea.Style.Add("LEFT", "0px");
				PositionArea.Width = gaArea.Width; 
				PositionArea.FollowsRightEdge = false;
				PositionArea.Controls.Add(gaArea);
				gaParent.Controls.Add(PositionArea);
			}

			return result;
		}


		/// <summary>
		/// Builds the right-column pie chart of actual costs by type. Its title shows the total
		/// actual cost formatted as currency.
		/// </summary>
		private Result BuildCostsGraph(ref GroupArea gaParent, ref int top)
		{
			Result result = Result.Success;
			
			// Get the cost fields created
			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			
			// to make it easier to get the actual costs into memeber variables do all the calls first and then
			// continue on the calculations
			double[] cArray = new double[8];
			// The eight cost calls fill cArray in a fixed order, and the label keys in al below
			// follow that same order. Index i in both arrays refers to the same cost type.
			result += workOrder.GetActualContractorCosts(out cArray[0]);
			result += workOrder.GetActualExtraItemCosts(out cArray[1]);
			result += workOrder.GetActualFleetEquipmentCosts(out cArray[2]);
			result += workOrder.GetActualLaborCosts(out cArray[3]);
			result += workOrder.GetActualMaterialCosts(out cArray[4]);
			result += workOrder.GetActualPlantEquipmentCosts(out cArray[5]);
			result += workOrder.GetActualToolCosts(out cArray[6]);
			result += workOrder.GetActualVehicleCosts(out cArray[7]);

			ChartControl chartCosts = new ChartControl();

			ArrayList al = new ArrayList();
			al.Add("ContractorCost");
			al.Add("ExtraItemCost");
			al.Add("FEQCost");
			al.Add(m_LABOR);
			al.Add("MaterialCost");
			al.Add("PEQCost");
			al.Add(m_TOOL);
			al.Add("VEHCost");


			PieChart pc = new PieChart();
			int iActualCostCount = 0;
			string s;
			double totalCost = 0;
			bool negative = false;
			// Zero costs are skipped. Once a negative cost is found, no further slices are added,
			// but every nonzero cost still counts toward the total. For costs 100, -20 and 50, the
			// first adds a slice and the second sets negative, and the total is 130.
			for (int i = 0; i < 8 ; i++)
			{
				// Add a pie chart item for each cost type
				if (cArray[i] != 0)
				{
					if (!negative)
					{
						if (cArray[i] < 0)
						{
							negative = true;
						}
						else
						{
							s = this.LoadLocalString((string)al[i]);

							pc.Items.Add(new PieChart.PieChartItem(s, cArray[i]));
							iActualCostCount += 1;
						}
					}
					
					totalCost += (Converter.CastToDouble(cArray[i]));
				}
			}
                    
			ipsTilePanelItem cga = new ipsTilePanelItem();

			// With any negative cost the chart is left out, since a pie cannot show negative
			// slices. The tile still carries the total in its title.
			if (!negative)
			{
				chartCosts.Chart = pc;
				chartCosts.Style.Add("LEFT", "5px");
				chartCosts.Style.Add("POSITION", "absolute");
				chartCosts.Height = 180;
				chartCosts.Width = 250;
				cga.Controls.Add(chartCosts);
				pc.ChartClientId = chartCosts.ClientID;
			}
			cga.Style.Add("TOP", top.ToString() + "px");
			cga.Style.Add("LEFT", "465px");
			cga.Style.Add("POSITION", "absolute");
			cga.Height = 245;
			cga.Width = 340;
			cga.IconUrl = "chart";
			cga.FollowsRightEdge = true;
			cga.Title = this.LoadLocalString("CostsGraph") + " " + totalCost.ToString("C", ServerApplication.Strings.Culture);

			Button bDetails = new Button();
			bDetails.ID = "CostsGraphButton";
			bDetails.ClickRuleId = "OpenCostSummary";
			bDetails.ButtonText = "Details";
			string strUsageEnabled;
			// The "Usage" workflow default decides whether the Details button appears. Its value
			// "CreateUsageDisplayOnly" hides the button.
			result += this.GetWorkFlowDefaultString("Usage", out strUsageEnabled);

			// Right 35692 gates the whole tile. Without it the tile is never added and top does
			// not move.
			if (HasRight(35692))
			{
				if (strUsageEnabled != "CreateUsageDisplayOnly")
				{
					cga.HeaderButtonStrings = "CostsGraphButton";
					cga.Controls.Add(bDetails);
				}

				// A zero total adds no tile. Otherwise the offset moves 252px, which is the 245px
				// tile plus a 7px gap.
				if (totalCost != 0)
				{
					gaParent.Controls.Add(cga);
					top += 252;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds a pie chart of completed against incomplete planned tasks for an open work order.
		/// LeftSide selects the left column (450px wide) or the right column (465px from the left,
		/// 340px wide).
		/// </summary>
		private Result BuildTasksGraph(ref GroupArea gaParent, ref int top, bool LeftSide)
		{
			Result result = Result.Success;
			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

			double iTaskComplex = 0;
			double iTaskInitiate = 0;
			double iTaskHoursComplete = 0;
			double iTaskHoursIncomplete = 0;
			bool bNoHours = true;
			// The chart is built only when the work order has no completion date, meaning
			// CompletedDateTime still equals the null default.
			if (workOrder.CompletedDateTime == NullDefault.DateTimeDefault)
			{
				foreach (IEstimatedTask task in workOrder.EstimatedTasks)
				{
					double iHours = 0;
					foreach (IEstimatedLabor iLabor in task.EstimatedLabors)
					{
						// A task's hours are the sum of hours times quantity over its estimated
						// labors. For example, labors of 2h x 3 and 1.5h x 2 give 9 hours.
						iHours += iLabor.EstimatedHours * iLabor.QuantityRequired;
					}

					if (iHours > 0)
					{
						bNoHours = false;
					}

					// A task counts as complete when its CompletedDate is set. Its hours and count
					// then go to the completed side, and otherwise to the incomplete side.
					if (task.CompletedDate != NullDefault.DateTimeDefault)
					{
						iTaskHoursComplete += iHours;
						++iTaskComplex;
					}
					else
					{
						iTaskHoursIncomplete += iHours;
						++iTaskInitiate;
					}
				}


				// This condition holds whenever at least one estimated task exists, because each
				// task raises one of the two counters.
				if (iTaskComplex != 0 || iTaskHoursComplete != 0 || iTaskInitiate != 0 || iTaskHoursIncomplete != 0)
				{
					ChartControl chartTasks = new ChartControl();

					PieChart pieTasks = new PieChart("");
					// If no task has any labor hours, the slices are task counts. Otherwise they
					// are hours. Two completed tasks with 0h and one open task with 4h give an
					// hours chart of 0 against 4.
					if (bNoHours)
					{
						pieTasks.Items.Add(new PieChart.PieChartItem(
							this.LoadLocalString("CompletedTasks"), iTaskComplex));
						pieTasks.Items.Add(new PieChart.PieChartItem(
							this.LoadLocalString("IncompleteTasks"), iTaskInitiate));
					}
					else
					{
						pieTasks.Items.Add(new PieChart.PieChartItem(
							this.LoadLocalString("HoursCompleted"), iTaskHoursComplete));
						pieTasks.Items.Add(new PieChart.PieChartItem(
							this.LoadLocalString("HoursIncomplete"), iTaskHoursIncomplete));
					}

					chartTasks.Chart = pieTasks;
					chartTasks.Style.Add("LEFT", "5px");
					chartTasks.Style.Add("POSITION", "absolute");
					chartTasks.Height = 180;
					chartTasks.Width = 250;

					ipsTilePanelItem tasksPanel = new ipsTilePanelItem();
					tasksPanel.ID = "cgaTasksGraph";
					tasksPanel.Controls.Add(chartTasks);
					pieTasks.ChartClientId = chartTasks.ClientID;

					tasksPanel.Style.Add("TOP", top.ToString() + "px");
					tasksPanel.IconUrl = "chart";
					if (LeftSide)
					{
						tasksPanel.Style.Add("LEFT", "0px");
						tasksPanel.FollowsRightEdge = false;
						tasksPanel.Width = 450;
					}
					else
					{
						tasksPanel.Style.Add("LEFT", "465px");
						tasksPanel.FollowsRightEdge = true;
						tasksPanel.Width = 340;
					}
					tasksPanel.Style.Add("POSITION", "absolute");
					tasksPanel.Height = 245;
					Button bDetails = new Button();
					bDetails.ID = "TasksGraphButton";
					bDetails.ClickRuleId = "OpenPlannedTasks";
					bDetails.ButtonText = "Details";
					tasksPanel.HeaderButtonStrings = "TasksGraphButton";
					tasksPanel.Controls.Add(bDetails);
					// The offset moves 252px only when the tile is actually added.
					top += 252;
					tasksPanel.Title = this.LoadLocalString("TasksGraph");

					GroupArea PositionArea = new GroupArea();
					if (LeftSide)
					{
						PositionArea.Style.Add("LEFT", "0px");
						PositionArea.FollowsRightEdge = false;
						PositionArea.Width = 450; 
					}
					else
					{
						PositionArea.Style.Add("LEFT", "465px");
						PositionArea.FollowsRightEdge = true;
						PositionArea.Width = 340; 
					}

					PositionArea.Style.Add("POSITION", "absolute");
					PositionArea.Controls.Add(tasksPanel);
					gaParent.Controls.Add(PositionArea);
				}
			}
			return result;
		}


		/// <summary>
		/// Builds the left-column info tile of work order details. Each detail line goes through
		/// BuildWOInfoLink, which places it at labelTop. BoxAdded reports whether the tile was
		/// added.
		/// </summary>
		private Result BuildWorkOrderInfo(ref GroupArea gaParent, ref int top, out bool BoxAdded)
		{
			Result result = Result.Success;

			ColorGroupArea gaArea = new ipsTilePanelItem();
			string s = "";
			gaArea.Title = this.LoadLocalString("WorkOrderInfo");
			gaArea.Style.Add("POSITION", "absolute");
			gaArea.Style.Add("LEFT", "0px");
			gaArea.Style.Add("TOP", top.ToString() + "px");
            // The tile ID comes from the localized title, so it changes with the display language.
            gaArea.ID = gaArea.Title + "_ID";
			gaArea.Width = 450;
            gaArea.IconUrl = "notes";
			gaArea.FollowsRightEdge = false;
			int labelTop = 10;
			
			string enableUsage;
			// These workflow defaults control the cost line, the linked work orders line and the
			// budget line further down.
			result += GetWorkFlowDefaultString("Usage", out enableUsage);
			string enableLinkedAct;
			result += GetWorkFlowDefaultString(bo_Activities, out enableLinkedAct);
			string enableBudgetN;
			result += GetWorkFlowDefaultString("BudgetNumber", out enableBudgetN);

			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID(bo_WorkOrder);
			// Priority and authorization share one line when both codes are non-blank. Otherwise
			// whichever code is non-blank gets its own line, and with neither code no line is
			// added.
			if (workOrder.Priority.Code.Trim().Length > 0 && workOrder.AuthorizationSource.Code.Trim().Length > 0)
			{
				s = LoadLocalString("PriorityAuthorization", workOrder.Priority.Code, workOrder.AuthorizationSource.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			else if (workOrder.Priority.Code.Trim().Length > 0)
			{
				s = LoadLocalString("Priority", workOrder.Priority.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			else if (workOrder.AuthorizationSource.Code.Trim().Length > 0)
			{
				s = LoadLocalString("Authorization", workOrder.AuthorizationSource.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			// Maintenance type and problem follow the same pattern: one combined line, one single
			// line, or none.
			if (workOrder.MaintenanceType.Code.Trim().Length > 0 && workOrder.Problem.Code.Trim().Length > 0)
			{
				s = LoadLocalString("MaintenanceProblem", workOrder.MaintenanceType.Code, workOrder.Problem.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			else if (workOrder.MaintenanceType.Code.Trim().Length > 0)
			{
				s = LoadLocalString("Maintenance", workOrder.MaintenanceType.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			else if (workOrder.Problem.Code.Trim().Length > 0)
			{
				s = LoadLocalString("Problem", workOrder.Problem.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}

			// Cost
			double totalCost;
			result += workOrder.GetTotalEstimatedCost(out totalCost);
			// The estimated cost line needs a nonzero total, a Usage default other than
			// "CreateUsageNotPresent", and right 35692.
			if (totalCost != 0 && enableUsage != "CreateUsageNotPresent" && HasRight(35692))
			{
				string sCost = totalCost.ToString("C", ServerApplication.Strings.Culture);
				s = LoadLocalString("TotalEstimatedCost");
				string sTarget = "OpenCostSummary";
				// Only "CreateUsageAvailable" keeps the cost summary target. Any other allowed
				// value shows the cost as plain text appended to the label.
				if (enableUsage != "CreateUsageAvailable")
				{
					sTarget = "";
				}
				
				// With the target kept, a user who can add resource usages gets the link together
				// with the add-usages popup. Otherwise the user gets the link alone.
				if (CanAddResourceUsage() && sTarget.Length > 0)
				{
					string sPopTitle = LoadLocalString("AddResourceUsages");
                    result += BuildWOInfoLink(ref gaArea, ref labelTop, s, sCost, sTarget, sPopTitle, "AddResourceUsages");
                    
				}
				else if (sTarget.Length == 0)
				{
					s = s + " " + sCost;
					result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
				}
				else
				{
					result += BuildWOInfoLink(ref gaArea, ref labelTop, s, sCost, sTarget);
				}

			}

			// Group Project
			if (workOrder.GroupProject.GroupProjectKey > 1)
			{
				s = LoadLocalString("GroupProjectLink");
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s, workOrder.GroupProject.GroupProjectKey.ToString(), "OnGroupProjectInfoViewer");
			}

			// Service Request
			if (workOrder.ServiceRequest.ServiceRequestNumber > 1)
			{
				s = LoadLocalString("ServiceRequestLink");
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s, workOrder.ServiceRequest.ServiceRequestNumber.ToString(), "OnServiceRequestInfoViewer");
			}

			// Planned Work
			if (workOrder.PlanKey.PlanKey > 1)
			{
				s = LoadLocalString("PlanLink");
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s, workOrder.PlanKey.Code.ToString(), "OnResourcePlanInfoviewer");
			}

			// Budget Project
			if (workOrder.Budget.BudgetNumberKey > 1 && enableBudgetN != "CreateBudgetNotPresent" && workOrder.Project.Code.Trim().Length > 0)
			{
				s = LoadLocalString("BudgetProject", workOrder.Project.Code, workOrder.Budget.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			else if (workOrder.Budget.BudgetNumberKey > 1 && enableBudgetN != "CreateBudgetNotPresent")
			{
				s = LoadLocalString("Budget", workOrder.Budget.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}
			else if (workOrder.Project.Code.Trim().Length > 0)
			{
				s = LoadLocalString("Project", workOrder.Project.Code);
				result += BuildWOInfoLink(ref gaArea, ref labelTop, s);
			}

			if (workOrder.WorkOrderLink.WorkOrderNumber > 1)
			{
				if (enableLinkedAct != "CreateLinkedActivitiesNotPresent")
				{
					string sLinkCount = "";
					DBOperativeCollection dbOperativeC = new DBOperativeCollection();
					// The query matches other work orders with the same link number and excludes
					// this work order by its own number.
					IWorkOrderCollection linkedWorkOrders = (IWorkOrderCollection)NewComponent("Welririx.WorkManagement.WorkOrderCollection");
					// This loads the other work orders that share this order's link value, and the
					// line shows their total count.
					dbOperativeC.Add(new IDOperativeByCommonID("WorkManagement",
						"WorkOrder.WorkOrderLink", ComparisonOperator.Equal,
						workOrder.WorkOrderLink.WorkOrderNumber));
					dbOperativeC.Add(new IDOperativeByCommonID("WorkManagement",
						"WorkOrder.WorkOrderNumber", ComparisonOperator.NotEqual,
						workOrder.WorkOrderNumber));
					result += linkedWorkOrders.Load(dbOperativeC);
					if (linkedWorkOrders.Count > 0)
					{
						s = LoadLocalString("LinkTo");
						// The line shows the total count from GetTotalCount, and its link target
						// is "AddLinkedWorkOrders".
						sLinkCount = LoadLocalString("LinkedWorkOrder",linkedWorkOrders.GetTotalCount().ToString());
						result += BuildWOInfoLink(ref gaArea, ref labelTop, s, sLinkCount, "AddLinkedWorkOrders");
					}
				}
			}

			BoxAdded = false;
			if (gaArea.Controls.Count > 0)
			{
				// The height is recomputed as 57 + 28 per line, and the offset moves that amount
				// plus a 5px gap. For 3 lines that is 141, so top grows by 146.
				labelTop = 57 + gaArea.Controls.Count * 28;
				top += (labelTop + 5);

				GroupArea PositionArea = new GroupArea();
				PositionArea.Style.Add("POSITION", "absolute");
				PositionArea.Style.Add("LEFT", "0px");
				PositionArea.Width = gaArea.Width; 
				PositionArea.FollowsRightEdge = false;
				PositionArea.Controls.Add(gaArea);
				gaParent.Controls.Add(PositionArea);
				BoxAdded = true;
			}

			return result;
		}

		#endregion Build Groupbox w Tiles

		/// <summary>
		/// Returns whether the work order's activity allows its asset type and unit type. A work
		/// order with no asset type code is always valid. A null collection or a failed load gives
		/// false.
		/// </summary>
		private bool ValidateAssetUnitType()
		{
			Result result = Result.Success;
			bool bUnitTypeValid = false;
			IWorkOrder workOrder = (IWorkOrder)CompList.GetByID("WorkOrder");

			if (workOrder.AssetType.ComponentTypeCode.Length > 0)
			{
				IActivityAssetTypeCollection activityAssetTypeC = (IActivityAssetTypeCollection)NewComponent("Welririx.WorkManagement.ActivityAssetTypeCollection");
				if (activityAssetTypeC != null)
				{
					activityAssetTypeC.Activity = workOrder.Activity.ActivityDefinitionKey;
					result += activityAssetTypeC.Load();
					if (result.IsSuccess)
					{
						if (activityAssetTypeC.Count > 0)
						{
							foreach (IActivityAssetType activityAssetType in activityAssetTypeC)
							{
								// Only entries for the work order's asset type are checked, and
								// only until one validates. A matching unit type or a blank
								// (general) unit type validates the entry. A mismatching entry
								// sets false, but a later matching entry can still set true.
								if (!bUnitTypeValid && activityAssetType.AssetType.ComponentTypeCode == workOrder.AssetType.ComponentTypeCode) //If Not Already Valid check unittype
								{
									if (activityAssetType.UnitType == workOrder.Asset.UnitType) //Matching Unit Type
									{
										bUnitTypeValid = true;
									}
									else if (activityAssetType.UnitType == "") //General Unit Type
									{
										bUnitTypeValid = true;
									}
									else
									{
										bUnitTypeValid = false;
									}
								}
							}
						}
						else //no asset types defined, therefore activity is valid for any asset type
						{
							// When the activity lists no asset types at all, any asset type is
							// accepted.
							bUnitTypeValid = true;
						}
					}
				}
			}
			else
			{
				bUnitTypeValid = true; 
			}

			return bUnitTypeValid;
		}
		#endregion Private Members
	}

}
