#region Using
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
#endregion

namespace Welririx.UI.Web
{
	/// <summary>
	/// The applet of the start page: it holds the dashboard items (contained applets) of the session.
	/// </summary>
	public class StartPageApplet : VisualApplet
	{
		/// <summary>The start page.</summary>
		protected override string PageUrl
		{
			get { return "~/Default.aspx"; }
		}

		/// <summary>Adds each dashboard item whose applet is in the build at its anchor ("dash_" + class name).</summary>
		public Result AddDashboardItems(IEnumerable<string> monikers)
		{
			Result result = Result.Success;
			foreach (string moniker in monikers)
			{
				if (AppletStore.FindAppletType(moniker) == null || FindChild(moniker) != null)
				{
					continue;
				}
				Result item = AddChildAppletEx(null, moniker, StartPage.AnchorOf(moniker), null);
				if (!item.IsSuccess)
				{
					OpenMessageBox(moniker + ": " + item.Description);
				}
			}
			return result;
		}

		/// <summary>Shows the start page.</summary>
		public override Result InitView()
		{
			return SetViewPage(PageUrl);
		}
	}

	/// <summary>
	/// Default.aspx, the start page: a link for each screen a user opens directly (shared/JOBS.md)
	/// whose applet is in the build (opened by moniker through Launch.aspx), and the dashboard items.
	/// </summary>
	public class StartPage : Welririx.UI.Web.Controls.Page
	{
		#region Screens
		/// <summary>The screens of the start page: job title, then the monikers of the applets it starts with.</summary>
		public static readonly string[][] Screens = new string[][]
		{
			new string[] { "Activity definitions", "Welririx.WorkManagement.ActivityDefinitionApplet" },
			new string[] { "Create a work order", "Welririx.WorkManagement.CreateWorkOrderApplet" },
			new string[] { "Find work orders", "Welririx.WorkManagement.WorkOrderLookupApplet" },
			new string[] { "Bulk work order completion", "Welririx.WorkManagement.BulkWorkOrderCompletionApplet" },
			new string[] { "Standard work orders", "Welririx.WorkManagement.StandardWorkOrderLookupApplet", "Welririx.WorkManagement.CreateStandardWorkOrderApplet" },
			new string[] { "Group projects", "Welririx.WorkManagement.GroupProjectLookupApplet", "Welririx.WorkManagement.GroupProjectApplet" },
			new string[] { "Resource plans", "Welririx.WorkManagement.ResourcePlanLookupApplet", "Welririx.WorkManagement.ResourcePlanCreateApplet" },
			new string[] { "Group plans", "Welririx.WorkManagement.GroupPlanLookupApplet", "Welririx.WorkManagement.GroupPlanCreateApplet" },
			new string[] { "Cost viewers", "Welririx.WorkManagement.WorkOrderCostViewerApplet", "Welririx.WorkManagement.RoadwayCostViewerApplet", "Welririx.WorkManagement.InspectionCostViewerApplet", "Welririx.WorkManagement.ServiceRequestCostViewerApplet" },
			new string[] { "Approval types", "Welririx.WorkManagement.ApprovalTypeLookupApplet", "Welririx.WorkManagement.CreateApprovalTypeApplet" },
			new string[] { "Work order approvals", "Welririx.WorkManagement.WorkOrderPendingApprovalsApplet", "Welririx.WorkManagement.WorkOrderApprovalsForReviewApplet", "Welririx.WorkManagement.WorkOrderReviewedApprovalsApplet" },
			new string[] { "Spot inspection types", "Welririx.WorkManagement.SpotInspectionTypeSetupApplet" },
			new string[] { "Global settings", "Welririx.WorkManagement.GlobalSettingsApplet" }
		};

		/// <summary>The dashboard items (contained applets) of the start page.</summary>
		public static readonly string[] DashboardItems = new string[]
		{
			"Welririx.WorkManagement.MyWelririxOpenWorkOrdersApplet",
			"Welririx.WorkManagement.MyWelririxOpenWOSupervisorApplet",
			"Welririx.WorkManagement.MyWelririxClosedWorkOrdersApplet",
			"Welririx.WorkManagement.WorkOrderToDoListApplet",
			"Welririx.WorkManagement.WorkOrderCalendarApplet",
			"Welririx.WorkManagement.WOAssignedCalendarApplet",
			"Welririx.WorkManagement.GroupProjectCalendarApplet"
		};
		#endregion

		private const string SessionKey = "Welririx.StartPageApplet";

		/// <summary>The list of screens.</summary>
		protected Literal litScreens;

		/// <summary>The dashboard area.</summary>
		protected PlaceHolder phDashboard;

		/// <summary>The anchor id of a dashboard item.</summary>
		public static string AnchorOf(string moniker)
		{
			return "dash_" + moniker.Substring(moniker.LastIndexOf('.') + 1);
		}

		/// <summary>The session's start page applet (created on the first visit).</summary>
		protected override string RequestedAppletID
		{
			get
			{
				string id = Session[SessionKey] as string;
				if (AppletStore.Get(AppletSession, id) == null)
				{
					VisualApplet applet = AppletStore.Create(AppletSession, typeof(StartPageApplet).FullName);
					id = applet.AppletID;
					Session[SessionKey] = id;
				}
				return id;
			}
		}

		/// <summary>Builds the screen list and the dashboard anchors, and adds the dashboard items.</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			StringBuilder html = new StringBuilder("<ul id=\"screens\">");
			foreach (string[] screen in Screens)
			{
				html.Append("<li>").Append(HttpUtility.HtmlEncode(screen[0]));
				for (int i = 1; i < screen.Length; i++)
				{
					string name = screen[i].Substring(screen[i].LastIndexOf('.') + 1);
					if (AppletStore.FindAppletType(screen[i]) != null)
					{
						html.Append(" <a href=\"Launch.aspx?moniker=").Append(HttpUtility.UrlEncode(screen[i])).Append("\">").Append(HttpUtility.HtmlEncode(name)).Append("</a>");
					}
					else
					{
						html.Append(" <span class=\"unavailable\">").Append(HttpUtility.HtmlEncode(name)).Append("</span>");
					}
				}
				html.Append("</li>");
			}
			html.Append("</ul>");
			litScreens.Text = html.ToString();
			foreach (string moniker in DashboardItems)
			{
				PlaceHolder anchor = new PlaceHolder();
				anchor.ID = AnchorOf(moniker);
				phDashboard.Controls.Add(anchor);
			}
			StartPageApplet start = Applet as StartPageApplet;
			if (start != null)
			{
				Result result = start.AddDashboardItems(DashboardItems);
				if (!result.IsSuccess)
				{
					AddMessage(result.Description);
				}
				AppletStore.TakeNavigation(AppletSession);
			}
		}
	}
}
