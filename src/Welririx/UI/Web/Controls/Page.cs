#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
#endregion

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A page of an applet. It finds its applet from "appletid" in the URL, hands the applet the
	/// request (posted control values, the control that posted back), runs InitialLoad the first
	/// time a view shows, runs the rules the controls fire, applies the applet's queued commands
	/// before it renders, shows its messages, and goes where the rules ask (a child's page, the
	/// parent's page back).
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		#region Fields
		private VisualApplet m_Applet;
		private string m_HeaderTitle;
		private bool m_IsLive;
		private bool m_IsSaved;
		private readonly List<string> m_Messages = new List<string>();
		private readonly List<Command> m_LocalCommands = new List<Command>();
		private bool m_Redirected;
		private CmdShowMessageBox m_Question;
		private readonly HashSet<string> m_Restored = new HashSet<string>();
		private System.Web.UI.WebControls.PlaceHolder m_MessageHolder;
		private bool m_ShowsClosedView;
		#endregion

		#region Properties
		/// <summary>The applet of this request (null if none).</summary>
		public VisualApplet Applet
		{
			get { return m_Applet; }
		}

		/// <summary>The title shown at the top of the page.</summary>
		public string HeaderTitle
		{
			get { return m_HeaderTitle; }
			set { m_HeaderTitle = value; }
		}

		/// <summary>The file name of the applet's current view (e.g. "WorkOrderViewer.aspx").</summary>
		public string ViewPage
		{
			get
			{
				if (m_Applet != null && !String.IsNullOrEmpty(m_Applet.ViewPageName))
				{
					return m_Applet.ViewPageName;
				}
				return HttpContext.Current == null || Request == null ? "" : VirtualPathUtility.GetFileName(Request.Path);
			}
		}

		/// <summary>True while this page serves the current request.</summary>
		public bool IsLive
		{
			get { return m_IsLive; }
		}

		/// <summary>True when the page shows the view of a closed child while its parent finishes the request.</summary>
		public bool ShowsClosedView
		{
			get { return m_ShowsClosedView; }
		}

		/// <summary>True when the page's values are saved (CmdSetPageState).</summary>
		public bool IsSaved
		{
			get { return m_IsSaved; }
			set { m_IsSaved = value; }
		}

		/// <summary>The prefix of the ClientIDs of the view's controls ("" for an .aspx view).</summary>
		public virtual string ViewPrefix
		{
			get { return ""; }
		}

		/// <summary>The messages shown on the page in this request.</summary>
		public IList<string> Messages
		{
			get { return m_Messages; }
		}

		/// <summary>
		/// The id used when a control names no DataMember: the CompList id of the applet's primary
		/// component, or else the first one.
		/// </summary>
		public string DefaultDataMember
		{
			get { return m_Applet == null ? null : m_Applet.DefaultDataMember; }
		}
		#endregion

		#region Applet lookup
		/// <summary>The session as the applets see it.</summary>
		protected HttpSessionStateBase AppletSession
		{
			get
			{
				if (HttpContext.Current == null || HttpContext.Current.Session == null)
				{
					return m_Applet == null || m_Applet.VContext == null ? null : m_Applet.VContext.Session;
				}
				return new HttpSessionStateWrapper(HttpContext.Current.Session);
			}
		}

		/// <summary>
		/// The applet id of the request: "appletid" of the query string or of the posted form.
		/// </summary>
		protected virtual string RequestedAppletID
		{
			get { return Request.QueryString["appletid"] ?? Request.Form["appletid"]; }
		}

		/// <summary>Serves the applet in this page (the host and tests attach it directly).</summary>
		public void AttachApplet(VisualApplet applet)
		{
			m_Applet = applet;
			if (applet != null)
			{
				string source = null;
				if (HttpContext.Current != null && IsPostBack)
				{
					source = Request.Form["__EVENTTARGET"];
					if (String.IsNullOrEmpty(source))
					{
						foreach (string key in Request.Form.AllKeys)
						{
							if (key != null && key.EndsWith("$popup", StringComparison.Ordinal))
							{
								source = key.Substring(0, key.Length - "$popup".Length);
							}
						}
					}
					if (!String.IsNullOrEmpty(source))
					{
						source = source.Replace('$', '_');
					}
				}
				HttpSessionStateBase session = AppletSession;
				applet.Attach(new VisualContext(source, this, applet.VContext == null ? null : applet.VContext.ControlValues, applet.AppletID, applet.VContext == null ? null : applet.VContext.Moniker, session));
				applet.VContext.Session = session;
			}
		}

		/// <summary>
		/// Gives the rest of the request to the parent of the applet whose view this page shows and
		/// which has just closed: the controls here are not the parent's, so FindAppletControl finds
		/// none of them and the values the parent sets wait for its own page.
		/// </summary>
		public void AttachParentOfClosed(VisualApplet parent)
		{
			AttachApplet(parent);
			m_ShowsClosedView = true;
		}

		/// <summary>Makes the page live for this request (the request's page or a test's).</summary>
		public void BeginServing()
		{
			m_IsLive = true;
			if (m_Applet != null)
			{
				m_Applet.ResetValidation();
				Result result = m_Applet.BeginRequest();
				if (!result.IsSuccess)
				{
					AddMessage(result.Description);
				}
			}
		}
		#endregion

		#region Page lifecycle
		/// <summary>Finds the applet of the request and loads the views kept in its containers (the response says its charset, UTF-8).</summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (HttpContext.Current != null)
			{
				// the page is written in UTF-8: said so, so that the browser reads it so
				Response.Charset = "utf-8";
			}
			string id = RequestedAppletID;
			VisualApplet applet = AppletStore.Get(AppletSession, id);
			if (applet == null && !String.IsNullOrEmpty(id))
			{
				AddMessage("This screen is no longer open (the session ended). Open it again from the start page.");
			}
			AttachApplet(applet);
			BeginServing();
			foreach (VisualApplet child in ChildrenOnPage())
			{
				child.VContext.Page = this;
				child.VContext.Session = AppletSession;
				child.BeginRequest();
			}
			if (applet != null && !String.IsNullOrEmpty(applet.WindowTitle) && String.IsNullOrEmpty(m_HeaderTitle))
			{
				m_HeaderTitle = applet.WindowTitle;
			}
			if (Form != null)
			{
				m_MessageHolder = new System.Web.UI.WebControls.PlaceHolder();
				m_MessageHolder.ID = "wxMessages";
				m_MessageHolder.EnableViewState = false;
				Form.Controls.AddAt(0, m_MessageHolder);
			}
			if (Form != null && applet != null)
			{
				System.Web.UI.WebControls.HiddenField hidden = new System.Web.UI.WebControls.HiddenField();
				hidden.ID = "appletid";
				hidden.Value = applet.AppletID;
				Form.Controls.Add(hidden);
			}
		}

		/// <summary>Loads into their containers the views the applet keeps there (before postback data is read).</summary>
		protected override void OnInitComplete(EventArgs e)
		{
			base.OnInitComplete(e);
			RestoreContainerViews(false);
			RestoreAddedViews(false);
		}

		/// <summary>Places the views whose containers came back only with the view state (tab pages added by code).</summary>
		protected override void OnPreLoad(EventArgs e)
		{
			base.OnPreLoad(e);
			RestoreContainerViews(true);
			RestoreAddedViews(true);
		}

		/// <summary>Runs the page's Load, then InitialLoad the first time the view shows, and reads the control values.</summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string answer = HttpContext.Current == null ? null : Request.Form["__msgboxanswer"];
			if (m_Applet != null && IsPostBack && !String.IsNullOrEmpty(answer))
			{
				RefreshControlValues();
				m_Applet.NoteRuleRan();
				Result answered = m_Applet.AnswerQuestion(answer);
				if (!answered.IsSuccess)
				{
					AddMessage(answered.Description);
				}
				FollowNavigation();
			}
			if (m_Applet != null && !IsPostBack && !m_Applet.NeedsInitialLoad)
			{
				RestoreListItems();
				RestoreBindings();
				RestoreUnboundValues();
			}
			Hashtable pending = ApplyPendingValues(null);
			if (m_Applet != null)
			{
				RefreshControlValues();
				bool firstShow = m_Applet.NeedsInitialLoad;
				m_Applet.RunInitialLoad();
				if (firstShow)
				{
					m_Applet.PlaceSwappedViews();
				}
				m_Applet.FillPlacedViews(!IsPostBack && !firstShow);
				if (m_Applet.TakeViewsFilled() || firstShow)
				{
					OpenCurrentTabs();
				}
				// a view filled again from the components keeps what a child's callback set in it
				ApplyPendingValues(pending);
			}
			RefreshControlValues();
		}

		/// <summary>Applies the applet's commands and messages, then the page title.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			foreach (Control control in AllControls())
			{
				Grid grid = control as Grid;
				if (grid != null)
				{
					foreach (GridColumn column in grid.Columns)
					{
						if (!String.IsNullOrEmpty(column.Zoom) && String.IsNullOrEmpty(column.ZoomRule))
						{
							column.ZoomRule = VisualApplet.ZoomRuleName;
						}
					}
				}
			}
			if (m_Redirected)
			{
				// the page the browser goes to next applies the commands and shows the messages
				return;
			}
			HostContainerApplets();
			if (m_Applet != null && m_Applet.TakeViewsFilled())
			{
				// a rule loaded a view again (its tabs made anew): their current tab is opened
				OpenCurrentTabs();
			}
			if (m_Applet != null)
			{
				Result refreshed = m_Applet.RefreshWindow();
				if (!refreshed.IsSuccess)
				{
					AddMessage(refreshed.Description);
				}
			}
			ApplyCommands();
			KeepListItems();
			KeepBindings();
			ShowMessages();
			if (!String.IsNullOrEmpty(m_HeaderTitle) && Header != null)
			{
				Title = m_HeaderTitle;
			}
		}

		/// <summary>Opens in each empty container that names an applet (Moniker) that applet.</summary>
		private void HostContainerApplets()
		{
			if (m_Applet == null)
			{
				return;
			}
			foreach (Control control in new List<Control>(AllControls()))
			{
				UserControlContainer container = control as UserControlContainer;
				if (container == null || container.Moniker.Length == 0 || container.Content != null)
				{
					continue;
				}
				Result hosted = m_Applet.HostInContainer(container.Moniker, container.ClientID, container.BoundValue);
				if (!hosted.IsSuccess)
				{
					AddMessage(hosted.Description);
				}
			}
		}

		/// <summary>Ends the applet's request: settings saved, applet kept in the session.</summary>
		protected override void OnUnload(EventArgs e)
		{
			EndServing();
			base.OnUnload(e);
		}

		/// <summary>Ends the page's part in the request.</summary>
		public void EndServing()
		{
			if (m_IsLive && m_Applet != null)
			{
				foreach (VisualApplet child in ChildrenOnPage())
				{
					child.EndRequest();
				}
				AppletStore.EndCreated(m_Applet);
				m_Applet.EndRequest();
				if (!m_Applet.IsClosed)
				{
					AppletStore.Put(m_Applet.VContext.Session, m_Applet);
				}
			}
			m_IsLive = false;
		}
		#endregion

		#region Rules
		/// <summary>
		/// Runs the applet rule (its public method of the name) with the arguments, after the edited
		/// values reached the components; a failure shows on the page; then goes where the rule asked.
		/// </summary>
		public void FireRule(string ruleName, params object[] args)
		{
			Result result = RunRule(ruleName, args);
			if (!result.IsSuccess && !String.IsNullOrEmpty(result.Description))
			{
				AddMessage(result.Description);
			}
			FollowNavigation();
		}

		/// <summary>Runs the rule and returns its result (no navigation).</summary>
		public Result RunRule(string ruleName, params object[] args)
		{
			if (m_Applet == null)
			{
				return Result.Failure("This page has no applet");
			}
			if (String.IsNullOrEmpty(ruleName))
			{
				return Result.Success;
			}
			RefreshControlValues();
			m_Applet.NoteRuleRan();
			Result bound = Result.Success;
			foreach (Control control in new List<Control>(AllControls()))
			{
				Grid grid = control as Grid;
				if (grid != null && grid.BindsEditsBefore(ruleName))
				{
					if (!grid.AcceptTypedRows())
					{
						bound += m_Applet.BindGridEdits(grid.State);
					}
				}
				else if (grid != null && grid.SavesEditsBefore(ruleName))
				{
					bound += m_Applet.SaveGridEdits(grid.State);
				}
			}
			if (!bound.IsSuccess)
			{
				return bound;
			}
			VisualApplet owner = RuleOwner(ruleName, args);
			if (owner != m_Applet && owner.VContext != null && m_Applet.VContext != null)
			{
				// a child shown inside the page learns which control fired its rule
				owner.VContext.SourceID = m_Applet.VContext.SourceID;
			}
			return owner.Execute(ruleName, args);
		}

		/// <summary>
		/// The applet that has the rule: the page's (or the page's applet that routes rules itself),
		/// else a child shown inside the page (the grid of a contained applet's view names the child's rule).
		/// </summary>
		private VisualApplet RuleOwner(string ruleName, object[] args)
		{
			System.Reflection.MethodInfo method;
			object[] callArgs;
			object[] given = args ?? new object[0];
			// an applet that routes rules itself (the start page hands each to its dashboard item,
			// with the item's grid) takes them all
			bool routes = m_Applet.GetType().GetMethod("Execute", new Type[] { typeof(string), typeof(object[]) }).DeclaringType != typeof(VisualApplet);
			if (!routes && !VisualApplet.FindMethod(m_Applet.GetType(), ruleName, given, out method, out callArgs))
			{
				foreach (VisualApplet child in ChildrenOnPage())
				{
					if (VisualApplet.FindMethod(child.GetType(), ruleName, given, out method, out callArgs))
					{
						return child;
					}
				}
			}
			return m_Applet;
		}

		/// <summary>
		/// When a view shows for the first time (or a view was loaded and filled again), the current
		/// tab of each tab pane that has no content yet is opened as if the user chose it: its Method (with its id) and OnSelectRule run.
		/// </summary>
		private void OpenCurrentTabs()
		{
			foreach (Control control in new List<Control>(AllControls()))
			{
				TabPane pane = control as TabPane;
				TabPage current = pane == null ? null : pane.Current;
				if (current == null || current.Content != null || (current.Method.Length == 0 && current.OnSelectRule.Length == 0))
				{
					continue;
				}
				m_Applet.VContext.SourceID = pane.ClientID;
				if (current.Method.Length > 0)
				{
					FireRule(current.Method, current.ID);
				}
				if (current.OnSelectRule.Length > 0)
				{
					FireRule(current.OnSelectRule);
				}
			}
		}

		/// <summary>Sends the browser where the request's rules asked (a redirect), if anywhere.</summary>
		protected void FollowNavigation()
		{
			if (m_Redirected || HttpContext.Current == null)
			{
				return;
			}
			string url = AppletStore.TakeNavigation(AppletSession);
			if (!String.IsNullOrEmpty(url))
			{
				if (m_Applet != null)
				{
					foreach (string message in m_Messages)
					{
						m_Applet.KeepMessage(message);
					}
				}
				m_Redirected = true;
				Response.Redirect(ResolveUrl(url), false);
				Context.ApplicationInstance.CompleteRequest();
			}
		}

		/// <summary>Follows a navigation asked outside a rule (e.g. in InitialLoad).</summary>
		protected override void OnLoadComplete(EventArgs e)
		{
			base.OnLoadComplete(e);
			FollowNavigation();
		}

		/// <summary>Never render a page that redirects.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
			if (!m_Redirected)
			{
				base.Render(writer);
			}
		}
		#endregion

		#region Data sources
		/// <summary>
		/// The object bound under the id: the component in the applet's CompList (or in the CompList
		/// of an applet it contains); a path "Id.Prop" reads through the component.
		/// </summary>
		public object GetDataSource(string dataMember)
		{
			if (m_Applet == null)
			{
				return null;
			}
			if (String.IsNullOrEmpty(dataMember))
			{
				dataMember = DefaultDataMember;
			}
			object source = m_Applet.GetDataSourceOf(dataMember);
			if (source != null)
			{
				return source;
			}
			foreach (VisualDelegate child in m_Applet.ChildDelegates)
			{
				VisualApplet applet = AppletStore.Get(m_Applet.VContext.Session, child.AppletID);
				if (applet != null && applet.Anchor != null)
				{
					source = applet.GetDataSourceOf(dataMember);
					if (source != null)
					{
						return source;
					}
				}
			}
			return null;
		}
		#endregion

		#region Controls
		/// <summary>Every control of the page, depth first.</summary>
		public IEnumerable<Control> AllControls()
		{
			Stack<Control> stack = new Stack<Control>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				Control control = stack.Pop();
				if (control != this)
				{
					yield return control;
				}
				for (int i = control.Controls.Count - 1; i >= 0; i--)
				{
					stack.Push(control.Controls[i]);
				}
			}
		}

		/// <summary>
		/// The control with the name: by ClientID, by ID, or by a ClientID ending with "_" + name.
		/// </summary>
		public Control FindAppletControl(string name)
		{
			if (String.IsNullOrEmpty(name) || m_ShowsClosedView)
			{
				return null;
			}
			Control byId = null;
			Control bySuffix = null;
			Control byRangeName = null;
			foreach (Control control in AllControls())
			{
				string clientId;
				try
				{
					clientId = control.ClientID;
				}
				catch (Exception)
				{
					clientId = control.ID;
				}
				if (clientId == name || control.UniqueID == name)
				{
					return control;
				}
				if (byId == null && control.ID == name)
				{
					byId = control;
				}
				if (bySuffix == null && clientId != null && clientId.EndsWith("_" + name, StringComparison.Ordinal))
				{
					bySuffix = control;
				}
				SearchRange range = control as SearchRange;
				if (byRangeName == null && range != null)
				{
					byRangeName = name == range.FromName ? range.Items[0] : name == range.ToName ? range.Items[1] : null;
				}
			}
			return byId ?? bySuffix ?? byRangeName;
		}

		/// <summary>Keeps the items the page's drop-down boxes list in the applet, for the view's next showing.</summary>
		private void KeepListItems()
		{
			if (m_Applet == null)
			{
				return;
			}
			foreach (Control control in AllControls())
			{
				DropDownBox box = control as DropDownBox;
				if (box != null && box.ID != null)
				{
					m_Applet.ShownListItems[box.ClientID] = box.SaveItems();
				}
			}
		}

		/// <summary>Keeps the bindings the applet gave the page's controls by code, for the view shown again.</summary>
		private void KeepBindings()
		{
			if (m_Applet == null)
			{
				return;
			}
			foreach (Control control in AllControls())
			{
				WelririxControl field = control as WelririxControl;
				if (field != null && field.ID != null && field.CodeBind != null)
				{
					m_Applet.ShownBindings[field.ClientID] = field.CodeBind;
				}
			}
		}

		/// <summary>
		/// When the applet's view shows again (a popup it opened has closed), its controls bound by
		/// code are bound so again (their values then come from the components).
		/// </summary>
		private void RestoreBindings()
		{
			foreach (Control control in new List<Control>(AllControls()))
			{
				WelririxControl field = control as WelririxControl;
				string bind;
				if (field != null && field.ID != null && field.CodeBind == null && m_Applet.ShownBindings.TryGetValue(field.ClientID, out bind))
				{
					field.Bind = bind;
				}
			}
		}

		/// <summary>
		/// When the applet's view shows again (a popup it opened has closed), its drop-down boxes
		/// list the items they listed when the page was left (those the applet added by code too).
		/// </summary>
		private void RestoreListItems()
		{
			foreach (Control control in new List<Control>(AllControls()))
			{
				DropDownBox box = control as DropDownBox;
				ArrayList saved;
				if (box != null && box.ID != null && m_Applet.ShownListItems.TryGetValue(box.ClientID, out saved))
				{
					box.RestoreItems(saved);
				}
			}
		}

		/// <summary>
		/// When the applet's view shows again (a popup it opened has closed), its unbound edit, check
		/// and drop-down boxes show what they held when the page was left (the applet's context keeps it).
		/// </summary>
		private void RestoreUnboundValues()
		{
			Hashtable values = m_Applet.VContext == null ? null : m_Applet.VContext.ControlValues;
			if (values == null)
			{
				return;
			}
			foreach (Control control in new List<Control>(AllControls()))
			{
				WelririxControl field = control as WelririxControl;
				if ((field is EditBox || field is CheckBox || field is DropDownBox) && !field.IsBound && control.ID != null && values.ContainsKey(control.ClientID))
				{
					((IValueControl)control).Value = values[control.ClientID];
				}
			}
		}

		/// <summary>Reads the values of the page's value controls into the applet's context, by ClientID.</summary>
		public void RefreshControlValues()
		{
			if (m_Applet == null || m_Applet.VContext == null)
			{
				return;
			}
			Hashtable values = m_Applet.VContext.ControlValues;
			foreach (Control control in AllControls())
			{
				IValueControl valueControl = control as IValueControl;
				if (valueControl != null && control.ID != null)
				{
					values[control.ClientID] = valueControl.Value;
				}
			}
		}

		/// <summary>
		/// Checks the page's controls: each validator, each control that holds an invalid entry
		/// (its own message stays), and each control whose Required property is true but holds no
		/// value (its message shows at the control); customOnly checks only the validators.
		/// Returns the failed controls' names.
		/// </summary>
		public IList<string> ValidateControls(bool customOnly)
		{
			List<string> failed = new List<string>();
			foreach (Control control in AllControls())
			{
				if (!control.Visible)
				{
					continue;
				}
				IValidator validator = control as IValidator;
				if (validator != null)
				{
					validator.Validate();
					if (!validator.IsValid)
					{
						failed.Add(control.ClientID);
						AddCommand(new CmdSetValidationMsg(control.ClientID, validator.ErrorMessage));
					}
					continue;
				}
				if (customOnly)
				{
					continue;
				}
				WelririxControl welririx = control as WelririxControl;
				if (welririx != null && !welririx.IsValid)
				{
					failed.Add(control.ClientID);
					continue;
				}
				IValueControl valueControl = control as IValueControl;
				PropertyInfo required = control.GetType().GetProperty("Required", BindingFlags.Public | BindingFlags.Instance);
				if (valueControl != null && required != null && required.PropertyType == typeof(bool) && (bool)required.GetValue(control, null))
				{
					object value = valueControl.Value;
					if (value == null || (value is string && ((string)value).Trim().Length == 0))
					{
						failed.Add(control.ClientID);
						string caption = welririx != null && welririx.LabelCaption.Length > 0 ? welririx.LabelCaption : null;
						AddCommand(new CmdSetValidationMsg(control.ClientID, caption == null ? "This field is required." : caption + " is required."));
					}
				}
			}
			return failed;
		}

		/// <summary>
		/// Makes the user control (.ascx) of a view that the page places in a container or tab; null
		/// outside a web request (a test's page), which has no files to load views from.
		/// </summary>
		protected virtual Control LoadView(string url)
		{
			return HttpContext.Current == null ? null : LoadControl(url);
		}

		/// <summary>
		/// Loads the user control into the container (or tab page) with the id, in place of its
		/// content (the applet's SwapView then runs its InitialLoad(id) for it).
		/// </summary>
		public Result LoadViewInto(string containerID, string url, bool replace, out Control content)
		{
			content = null;
			Control container = FindAppletControl(containerID);
			if (container == null)
			{
				return new Result(this, Result.NoDataFoundCode, ResultSeverity.Information, "No container " + containerID + " on the page");
			}
			try
			{
				content = LoadView(url);
			}
			catch (HttpException ex)
			{
				return Result.Failure("The view " + url + " cannot be shown: " + ex.Message);
			}
			if (content == null)
			{
				return new Result(this, Result.NoDataFoundCode, ResultSeverity.Information, "No view is loaded outside a web request");
			}
			if (replace)
			{
				container.Controls.Clear();
			}
			// a container that names its applet (several of one view may show the same view) names the
			// view, so that the view's controls are named after the container
			UserControlContainer host = container as UserControlContainer;
			content.ID = host != null && host.Moniker.Length > 0 ? host.ID + "_view" : "view_" + System.IO.Path.GetFileNameWithoutExtension(url);
			container.Controls.Add(content);
			return Result.Success;
		}

		/// <summary>
		/// Loads the views kept in the containers; final forgets those whose container is gone and
		/// shows why any other could not be loaded.
		/// </summary>
		private void RestoreContainerViews(bool final)
		{
			if (m_Applet == null)
			{
				return;
			}
			List<KeyValuePair<string, string[]>> views = new List<KeyValuePair<string, string[]>>(m_Applet.ContainerViews);
			foreach (VisualApplet child in ChildrenOnPage())
			{
				views.AddRange(child.ContainerViews);
			}
			foreach (KeyValuePair<string, string[]> entry in views)
			{
				if (m_Restored.Contains("c:" + entry.Key))
				{
					continue;
				}
				Control content;
				Result result = LoadViewInto(entry.Key, entry.Value[1], true, out content);
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					m_Restored.Add("c:" + entry.Key);
				}
				else if (final && result.IsNoDataFound)
				{
					DropContainerView(entry.Key);
				}
				else if (final)
				{
					AddMessage(result.Description);
				}
			}
		}

		/// <summary>
		/// The children of the applet that show inside this page (a contained one, or one whose views
		/// are loaded into this page's containers); they serve this page too.
		/// </summary>
		public IList<VisualApplet> ChildrenOnPage()
		{
			List<VisualApplet> children = new List<VisualApplet>();
			if (m_Applet == null)
			{
				return children;
			}
			foreach (VisualDelegate link in m_Applet.ChildDelegates)
			{
				VisualApplet child = AppletStore.Get(m_Applet.VContext.Session, link.AppletID);
				if (child != null && !child.IsClosed && (child.Anchor != null || (String.IsNullOrEmpty(child.ViewUrl) && child.ContainerViews.Count > 0)))
				{
					children.Add(child);
				}
			}
			return children;
		}

		/// <summary>Forgets the view of a container that is no longer on the page (its content was replaced).</summary>
		private void DropContainerView(string containerID)
		{
			m_Applet.ContainerViews.Remove(containerID);
			foreach (VisualApplet child in ChildrenOnPage())
			{
				child.ContainerViews.Remove(containerID);
			}
		}

		/// <summary>Places the added views; final shows why one could not be placed.</summary>
		private void RestoreAddedViews(bool final)
		{
			if (m_Applet == null)
			{
				return;
			}
			foreach (AddedView view in new List<AddedView>(m_Applet.AddedViews))
			{
				if (m_Restored.Contains("a:" + view.ID))
				{
					continue;
				}
				if (!final && view.AsTab)
				{
					// its tab page comes back with its pane's view state, in its place among the
					// pages code added; the view is placed into it after that
					continue;
				}
				Result result = PlaceAddedView(view);
				if (result.IsSuccess && !result.IsNoDataFound)
				{
					m_Restored.Add("a:" + view.ID);
				}
				else if (final)
				{
					AddMessage(result.Description);
				}
			}
		}

		/// <summary>
		/// Places the added view on the page: its user control in a tab page of the container's
		/// first tab pane (made when missing), or in a group box at the container's end.
		/// </summary>
		public Result PlaceAddedView(AddedView view)
		{
			Control container = FindAppletControl(view.ContainerID);
			if (container == null)
			{
				return new Result(this, Result.NoDataFoundCode, ResultSeverity.Information, "No container " + view.ContainerID + " on the page");
			}
			Control holder;
			if (view.AsTab)
			{
				TabPane pane = container as TabPane ?? FirstOf<TabPane>(container);
				if (pane == null)
				{
					return Result.Failure("No tab pane in " + view.ContainerID);
				}
				TabPage tab = pane.Pages[view.ID];
				if (tab == null)
				{
					tab = new TabPage();
					tab.ID = view.ID;
					tab.Title = view.Title;
					pane.Pages.Add(tab);
				}
				holder = tab;
			}
			else
			{
				Control box = null;
				foreach (Control child in container.Controls)
				{
					if (child.ID == view.ID)
					{
						box = child;
					}
				}
				if (box == null)
				{
					GroupBox group = new GroupBox();
					group.ID = view.ID;
					group.Caption = view.Title;
					container.Controls.Add(group);
					box = group;
				}
				holder = box;
			}
			Control content;
			try
			{
				content = LoadView(view.Url);
			}
			catch (HttpException ex)
			{
				return Result.Failure("The view " + view.Url + " cannot be shown: " + ex.Message);
			}
			if (content == null)
			{
				return new Result(this, Result.NoDataFoundCode, ResultSeverity.Information, "No view is loaded outside a web request");
			}
			holder.Controls.Clear();
			// named after the added view, not its file: the same file may show on the page as a
			// tab's view too (a detail page made of WorkOrderComments.ascx)
			content.ID = "view_" + view.ID;
			holder.Controls.Add(content);
			return Result.Success;
		}

		/// <summary>Takes the added view's tab page or group box off the page.</summary>
		public void RemoveAddedView(AddedView view)
		{
			Control container = FindAppletControl(view.ContainerID);
			if (container == null)
			{
				return;
			}
			TabPane pane = container as TabPane ?? FirstOf<TabPane>(container);
			TabPage tab = pane == null ? null : pane.Pages[view.ID];
			if (tab != null)
			{
				pane.Pages.Remove(tab);
				return;
			}
			foreach (Control child in container.Controls)
			{
				if (child.ID == view.ID)
				{
					container.Controls.Remove(child);
					return;
				}
			}
		}

		private static T FirstOf<T>(Control root) where T : Control
		{
			Stack<Control> stack = new Stack<Control>();
			stack.Push(root);
			while (stack.Count > 0)
			{
				Control control = stack.Pop();
				if (control != root && control is T)
				{
					return (T)control;
				}
				for (int i = control.Controls.Count - 1; i >= 0; i--)
				{
					stack.Push(control.Controls[i]);
				}
			}
			return null;
		}

		/// <summary>
		/// Shows in their controls the values set while the page was not live (the applet's pending
		/// values, taken when none are given); returns them.
		/// </summary>
		private Hashtable ApplyPendingValues(Hashtable pending)
		{
			if (m_Applet == null)
			{
				return null;
			}
			pending = pending ?? m_Applet.TakePendingValues();
			foreach (DictionaryEntry entry in pending)
			{
				Control control = FindAppletControl((string)entry.Key);
				IValueControl valueControl = control as IValueControl;
				if (valueControl != null)
				{
					valueControl.Value = entry.Value;
					m_Applet.NoteSetControl(control);
				}
			}
			return pending;
		}
		#endregion

		#region Commands and messages
		/// <summary>Queues a command for the page's controls; it is applied before the page renders.</summary>
		public Result AddCommand(Command command)
		{
			if (command != null && m_IsLive)
			{
				command.Target = this;
			}
			if (m_Applet != null)
			{
				m_Applet.QueueCommand(command);
			}
			else
			{
				m_LocalCommands.Add(command);
			}
			return Result.Success;
		}

		/// <summary>Adds a message to the page's message area.</summary>
		public void AddMessage(string message)
		{
			if (!String.IsNullOrEmpty(message) && !m_Messages.Contains(message))
			{
				m_Messages.Add(message);
			}
		}

		/// <summary>Applies the queued commands to the controls (a command whose control is missing waits for the next page).</summary>
		public void ApplyCommands()
		{
			List<Command> commands = new List<Command>(m_LocalCommands);
			m_LocalCommands.Clear();
			if (m_Applet != null)
			{
				commands.AddRange(m_Applet.TakeCommands());
				foreach (string message in m_Applet.TakeMessages())
				{
					AddMessage(message);
				}
			}
			if (m_Applet != null && m_Applet.PendingQuestion != null)
			{
				commands.Add(m_Applet.PendingQuestion);
			}
			foreach (Command command in commands)
			{
				if (command.IsDone)
				{
					continue;
				}
				Result result;
				try
				{
					result = command.Execute(this);
				}
				catch (Exception ex)
				{
					result = Result.FromException(this, ex);
				}
				if (result.IsNoDataFound && m_Applet != null && command.Deferrals < 1)
				{
					command.Deferrals++;
					m_Applet.QueueCommand(command);
				}
				else if (!result.IsSuccess)
				{
					AddMessage(result.Description);
				}
			}
		}

		/// <summary>Shows the message box with a submit button for each answer (posted as __msgboxanswer).</summary>
		public void ShowQuestion(CmdShowMessageBox box)
		{
			if (box.Callback == null)
			{
				AddMessage(box.Message);
				return;
			}
			m_Question = box;
		}

		private void ShowMessages()
		{
			if (m_MessageHolder == null)
			{
				return;
			}
			if (m_Question != null)
			{
				System.Text.StringBuilder html = new System.Text.StringBuilder();
				html.Append("<div class=\"message-box\" id=\"messageBox\"><p>").Append(HttpUtility.HtmlEncode(m_Question.Message)).Append("</p>");
				foreach (string answer in m_Question.Answers)
				{
					html.Append("<input type=\"submit\" name=\"__msgboxanswer\" value=\"").Append(answer).Append("\" /> ");
				}
				html.Append("</div>");
				m_MessageHolder.Controls.Add(new LiteralControl(html.ToString()));
			}
			if (m_Messages.Count == 0)
			{
				return;
			}
			System.Text.StringBuilder text = new System.Text.StringBuilder("<div id=\"pageMessages\" class=\"page-messages\">");
			foreach (string message in m_Messages)
			{
				text.Append("<span>").Append(HttpUtility.HtmlEncode(message)).Append("</span><br/>");
			}
			text.Append("</div>");
			m_MessageHolder.Controls.Add(new LiteralControl(text.ToString()));
		}
		#endregion
	}
}
