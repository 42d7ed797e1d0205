#region Using
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Calendar;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.UI.Web
{
	/// <summary>
	/// The applet of the start page: it holds the dashboard items of the session (their applets are
	/// its children) and passes the rules their grids and commands fire on to them.
	/// </summary>
	public class StartPageApplet : VisualApplet
	{
		/// <summary>The start page.</summary>
		protected override string PageUrl
		{
			get { return "~/Default.aspx"; }
		}

		/// <summary>Shows the start page.</summary>
		public override Result InitView()
		{
			return SetViewPage(PageUrl);
		}

		/// <summary>
		/// The applet of the dashboard item of the moniker (created, with SetDefaultValues and
		/// InitView, the first time); null when the build has no such applet.
		/// </summary>
		public VisualApplet GetDashboardItem(string moniker)
		{
			if (AppletStore.FindAppletType(moniker) == null)
			{
				return null;
			}
			string anchor = StartPage.AnchorOf(moniker);
			VisualDelegate link = ChildDelegates.Find(d => d.UniqueName == anchor);
			VisualApplet item = link == null ? null : GetApplet(link);
			if (item == null)
			{
				item = AppletStore.Create(Session, moniker);
				item.VContext.Page = Page;
				item.SetAnchor(anchor);
				ChildDelegates.Add(new ContainedVisualDelegate(item.AppletID, new VisualMoniker(moniker), null, anchor));
				Result result = item.RunSetDefaultValues();
				if (result.IsSuccess)
				{
					result += item.InvokeInitView(new object[0]);
				}
				if (!result.IsSuccess)
				{
					OpenMessageBox(StartPage.DefaultTitleOf(moniker) + ": " + result.Description);
				}
			}
			if (item != null)
			{
				item.VContext.Page = Page;
			}
			return item;
		}

		/// <summary>
		/// Runs the rule: the start page's own, else that of the dashboard item whose box holds the
		/// control that fired it (a rule fired without values gets the item's grid id).
		/// </summary>
		public override Result Execute(string ruleName, params object[] args)
		{
			System.Reflection.MethodInfo method;
			object[] callArgs;
			if (FindMethod(GetType(), ruleName, args ?? new object[0], out method, out callArgs))
			{
				return base.Execute(ruleName, args);
			}
			string source = VContext == null ? null : VContext.SourceID;
			foreach (string moniker in StartPage.DashboardItems)
			{
				string anchor = StartPage.AnchorOf(moniker);
				if (source == null || (source != anchor && !source.StartsWith(anchor + "_", StringComparison.Ordinal)))
				{
					continue;
				}
				VisualApplet item = GetDashboardItem(moniker);
				if (item == null)
				{
					break;
				}
				item.VContext.SourceID = source;
				object[] itemArgs = args == null || args.Length == 0 ? new object[] { StartPage.GridIdOf(moniker) } : args;
				return item.Execute(ruleName, itemArgs);
			}
			return base.Execute(ruleName, args);
		}
	}

	/// <summary>
	/// Default.aspx, the start page: a link for each screen a user opens directly
	/// whose applet is in the build (opened by moniker through Launch.aspx), and the dashboard: a box
	/// for each dashboard item in the build, titled as the user set it, with the item's to-do list
	/// (IToDoList: its grid and action commands) or calendar (ICalendarPopulator: this month in a CalendarView)
	/// and a link to its preferences when it has an editor.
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
			new string[] { "Group projects", "Welririx.WorkManagement.GroupProjectLookupApplet", "Welririx.WorkManagement.GroupProjectCreatorApplet" },
			new string[] { "Resource plans", "Welririx.WorkManagement.ResourcePlanLookupApplet", "Welririx.WorkManagement.ResourcePlanCreateApplet" },
			new string[] { "Group plans", "Welririx.WorkManagement.GroupPlanLookupApplet", "Welririx.WorkManagement.GroupPlanCreateApplet" },
			new string[] { "Cost viewers", "Welririx.WorkManagement.WorkOrderCostViewerApplet", "Welririx.WorkManagement.RoadwayCostViewerApplet", "Welririx.WorkManagement.InspectionCostViewerApplet", "Welririx.WorkManagement.ServiceRequestCostViewerApplet" },
			new string[] { "Approval types", "Welririx.WorkManagement.ApprovalTypeLookupApplet", "Welririx.WorkManagement.CreateApprovalTypeApplet" },
			new string[] { "Spot inspection types", "Welririx.WorkManagement.SpotInspectionTypeSetupApplet" },
			new string[] { "Global settings", "Welririx.WorkManagement.GlobalSettingsApplet" }
		};

		/// <summary>
		/// The dashboard items of the start page: the to-do lists (IToDoList), among them the work
		/// order approvals, and the calendars (ICalendarPopulator).
		/// </summary>
		public static readonly string[] DashboardItems = new string[]
		{
			"Welririx.WorkManagement.MyWelririxOpenWorkOrdersApplet",
			"Welririx.WorkManagement.MyWelririxOpenWOSupervisorApplet",
			"Welririx.WorkManagement.MyWelririxClosedWorkOrdersApplet",
			"Welririx.WorkManagement.WorkOrderToDoListApplet",
			"Welririx.WorkManagement.WorkOrderPendingApprovalsApplet",
			"Welririx.WorkManagement.WorkOrderApprovalsForReviewApplet",
			"Welririx.WorkManagement.WorkOrderReviewedApprovalsApplet",
			"Welririx.WorkManagement.WorkOrderCalendarApplet",
			"Welririx.WorkManagement.WOAssignedCalendarApplet",
			"Welririx.WorkManagement.GroupProjectCalendarApplet"
		};

		/// <summary>
		/// The actions that a to-do list's client offers on its selected rows (text, then the rule,
		/// which takes the grid id): a command for each that the item has.
		/// </summary>
		public static readonly string[][] ToDoListActions = new string[][]
		{
			new string[] { "Change responsibility", "OpenChangeRespWindow" },
			new string[] { "Link service request", "OpenLinkWindow" },
			new string[] { "Unlink service request", "UnlinkServiceRequest" },
			new string[] { "Schedule", "OpenSchdInspWindow" }
		};
		#endregion

		#region Fields
		private const string SessionKey = "Welririx.StartPageApplet";

		/// <summary>The list of screens.</summary>
		protected Literal litScreens;

		/// <summary>The dashboard area.</summary>
		protected PlaceHolder phDashboard;

		private readonly Dictionary<string, Welririx.UI.Web.Controls.Grid> m_Grids = new Dictionary<string, Welririx.UI.Web.Controls.Grid>();
		#endregion

		#region Names
		/// <summary>The class name of a moniker.</summary>
		public static string NameOf(string moniker)
		{
			return moniker.Substring(moniker.LastIndexOf('.') + 1);
		}

		/// <summary>The anchor id (the box) of a dashboard item.</summary>
		public static string AnchorOf(string moniker)
		{
			return "dash_" + NameOf(moniker);
		}

		/// <summary>The id of the to-do grid of a dashboard item.</summary>
		public static string GridIdOf(string moniker)
		{
			return AnchorOf(moniker) + "_grid";
		}

		/// <summary>The moniker of the preference editor of a dashboard item ("Edit" + its class name, same namespace).</summary>
		public static string EditorOf(string moniker)
		{
			int dot = moniker.LastIndexOf('.');
			return moniker.Substring(0, dot + 1) + "Edit" + moniker.Substring(dot + 1);
		}

		/// <summary>The title a dashboard item has before the user sets one ("MyWelririxOpenWorkOrdersApplet" -> "My Welririx Open Work Orders").</summary>
		public static string DefaultTitleOf(string moniker)
		{
			string name = NameOf(moniker);
			if (name.EndsWith("Applet", StringComparison.Ordinal))
			{
				name = name.Substring(0, name.Length - "Applet".Length);
			}
			StringBuilder title = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && Char.IsUpper(name[i]) && (Char.IsLower(name[i - 1]) || (i + 1 < name.Length && Char.IsLower(name[i + 1]))))
				{
					title.Append(' ');
				}
				title.Append(name[i]);
			}
			return title.ToString();
		}
		#endregion

		#region Page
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

		/// <summary>Builds the screen list and the dashboard boxes (the same controls on every request).</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			litScreens.EnableViewState = false;
			litScreens.Text = ScreenList();
			StartPageApplet start = Applet as StartPageApplet;
			if (start == null)
			{
				return;
			}
			foreach (string moniker in DashboardItems)
			{
				VisualApplet item = start.GetDashboardItem(moniker);
				if (item is IToDoList || item is ICalendarPopulator)
				{
					phDashboard.Controls.Add(BuildBox(moniker, item));
				}
			}
			AppletStore.TakeNavigation(AppletSession);
		}

		/// <summary>
		/// Fills the to-do lists when the page is first shown (postbacks keep the grids' state); the
		/// calendars (CalendarView) fill themselves. An item that fails shows its error on the page;
		/// the others still show.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			StartPageApplet start = Applet as StartPageApplet;
			if (IsPostBack)
			{
				return;
			}
			foreach (KeyValuePair<string, Welririx.UI.Web.Controls.Grid> entry in m_Grids)
			{
				IToDoList list = start == null ? null : start.GetDashboardItem(entry.Key) as IToDoList;
				if (list == null)
				{
					continue;
				}
				Result result;
				try
				{
					result = list.InitializeToDoListGrid(entry.Value, Applet.CurrentUser, new StringDictionary());
				}
				catch (Exception ex)
				{
					result = Result.FromException(list, ex);
				}
				if (!result.IsSuccess)
				{
					AddMessage(DefaultTitleOf(entry.Key) + ": " + result.Description);
				}
			}
		}
		#endregion

		#region Building
		private static string ScreenList()
		{
			StringBuilder html = new StringBuilder("<ul id=\"screens\">");
			foreach (string[] screen in Screens)
			{
				html.Append("<li>").Append(HttpUtility.HtmlEncode(screen[0]));
				for (int i = 1; i < screen.Length; i++)
				{
					string name = NameOf(screen[i]);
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
			return html.ToString();
		}

		private Control BuildBox(string moniker, VisualApplet item)
		{
			MyWelririxItemUserConfig config = MyWelririxItemUserConfig.Load(Applet.CurrentUser == null ? null : Applet.CurrentUser.Preferences, moniker, DefaultTitleOf(moniker));
			GroupBox box = new GroupBox();
			box.ID = AnchorOf(moniker);
			box.Caption = config.Title;
			box.EnableViewState = false;
			if (!String.IsNullOrEmpty(config.BackColor))
			{
				box.Style[HtmlTextWriterStyle.BackgroundColor] = config.BackColor;
			}
			StringBuilder links = new StringBuilder("<div class=\"dash-links\">");
			if (AppletStore.FindAppletType(EditorOf(moniker)) != null)
			{
				links.Append("<a href=\"DashboardPreferences.aspx?moniker=").Append(HttpUtility.UrlEncode(moniker)).Append("\">Preferences</a> ");
			}
			links.Append("<a href=\"Default.aspx\">Refresh</a>");
			links.Append("</div>");
			box.Controls.Add(new LiteralControl(links.ToString()));
			IToDoList list = item as IToDoList;
			if (list == null)
			{
				// This month of the calendar for the signed-in user's employee.
				string employee = Applet.CurrentUser == null || Applet.CurrentUser.Employee == null ? null : Applet.CurrentUser.Employee.EmployeeID;
				CalendarView month = new CalendarView();
				month.ID = box.ID + "_month";
				month.EnableViewState = false;
				month.Populator = item as ICalendarPopulator;
				month.EmployeeIDs = String.IsNullOrEmpty(employee) ? new string[0] : new string[] { employee };
				month.Month = ServerApplication.GetDateToday();
				box.Controls.Add(month);
			}
			else
			{
				MenuCommandCollection commands = new MenuCommandCollection();
				Result result;
				try
				{
					result = list.PopulateToDoListActionCommands(commands);
				}
				catch (Exception ex)
				{
					result = Result.FromException(list, ex);
				}
				foreach (string[] action in ToDoListActions)
				{
					if (item.GetType().GetMethod(action[1], new Type[] { typeof(string) }) != null)
					{
						commands.Add(new MenuCommand(action[0], action[1]));
					}
				}
				int index = 0;
				foreach (MenuCommand command in commands)
				{
					command.ID = box.ID + "_cmd" + index.ToString();
					box.Controls.Add(command);
					box.Controls.Add(new LiteralControl(" "));
					index++;
				}
				if (!result.IsSuccess)
				{
					AddMessage(config.Title + ": " + result.Description);
				}
				Welririx.UI.Web.Controls.Grid grid = new Welririx.UI.Web.Controls.Grid();
				grid.ID = GridIdOf(moniker);
				grid.CanAdd = false;
				grid.CanDelete = false;
				grid.CanEdit = false;
				box.Controls.Add(grid);
				m_Grids[moniker] = grid;
			}
			return box;
		}
		#endregion
	}
}
