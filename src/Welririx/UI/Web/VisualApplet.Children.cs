#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
#endregion

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		#region Fields
		private VisualDelegate m_ParentDelegate;
		private readonly List<VisualDelegate> m_ChildDelegates = new List<VisualDelegate>();
		private string m_Anchor;
		private readonly Dictionary<string, string[]> m_ContainerViews = new Dictionary<string, string[]>();
		private readonly List<AddedView> m_AddedViews = new List<AddedView>();
		private bool m_ShownInPage;
		/// <summary>The containers whose InitialLoad(id) is running (a view loaded again into one of them does not run it again).</summary>
		private readonly HashSet<string> m_FillingContainers = new HashSet<string>();
		/// <summary>Views swapped in while the page was not live: their InitialLoad(id) runs when the page next loads.</summary>
		private readonly Dictionary<string, CmdSwapView> m_PendingFills = new Dictionary<string, CmdSwapView>();
		/// <summary>The containers whose view SwapView loaded (filled by InitialLoad(id)).</summary>
		private readonly Dictionary<string, string[]> m_SwappedContainers = new Dictionary<string, string[]>();
		/// <summary>A view was filled (InitialLoad(id)) since the page last opened its current tabs.</summary>
		private bool m_ViewsFilled;
		private string m_ReturnViewUrl;
		/// <summary>The views of the containers (not tabs) of the view that m_ReturnViewUrl names.</summary>
		private Dictionary<string, string[]> m_ReturnContainerViews;
		/// <summary>The view that m_ReturnViewUrl names was itself a modal window.</summary>
		private bool m_ReturnModal;
		private bool m_ModalOverAnchor;
		private string m_AnchorViewUrl;
		#endregion

		#region Properties
		/// <summary>The link back to the applet that called this one, or null for a screen opened directly.</summary>
		public VisualDelegate ParentDelegate { get { return m_ParentDelegate; } }

		/// <summary>The links to the applets this one called or contains.</summary>
		public List<VisualDelegate> ChildDelegates { get { return m_ChildDelegates; } }

		/// <summary>The anchor (container id) of the parent's page that shows this contained applet, or null.</summary>
		public string Anchor { get { return m_Anchor; } }

		/// <summary>
		/// The views loaded into containers and tabs of the page: container id -> { applet id, view url }.
		/// </summary>
		public IDictionary<string, string[]> ContainerViews { get { return m_ContainerViews; } }

		/// <summary>The views added into new tab pages or group boxes of the page (detail pages), in their order.</summary>
		public IList<AddedView> AddedViews { get { return m_AddedViews; } }
		#endregion

		#region Instances
		/// <summary>
		/// Finds the applet of the context's instance id in the session and attaches it to the
		/// context's page; NoDataFound when the session does not hold it.
		/// </summary>
		public static Result GetAppletInstance(out VisualApplet applet, VisualContext context)
		{
			applet = null;
			if (context == null)
			{
				return Result.Failure("No context");
			}
			HttpSessionStateBase session = context.Session ?? (context.Data as HttpSessionStateBase);
			applet = AppletStore.Get(session, context.InstanceId);
			if (applet == null)
			{
				return Result.NoDataFound;
			}
			if (context.Page != null && applet.Page == null)
			{
				applet.VContext.Page = context.Page;
			}
			return Result.Success;
		}

		/// <summary>The applet linked by the delegate, or null.</summary>
		protected VisualApplet GetApplet(VisualDelegate link)
		{
			return link == null ? null : AppletStore.Get(Session, link.AppletID);
		}

		/// <summary>The link to the child applet of the moniker (or whose id contains it), or null.</summary>
		protected VisualDelegate FindChild(string moniker)
		{
			if (String.IsNullOrEmpty(moniker))
			{
				return null;
			}
			foreach (VisualDelegate child in m_ChildDelegates)
			{
				if ((child.Moniker != null && child.Moniker.MonikerName == moniker) || child.AppletID.Contains(moniker))
				{
					return child;
				}
			}
			return null;
		}
		#endregion

		#region Calling children
		/// <summary>
		/// Creates the child applet of the moniker, runs its SetDefaultValues and the InitView that
		/// takes the arguments; when the child closes with values, the callback runs with them and
		/// this applet's page shows again.
		/// </summary>
		protected Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
		{
			VisualApplet child = AppletStore.Create(Session, moniker);
			if (child == null)
			{
				return Result.Failure("No applet " + moniker);
			}
			child.VContext.Page = Page;
			if (callback != null && callback.Target == this && callback.Method.Name == "SystemPopupClosed")
			{
				SavePopupTarget();
			}
			child.m_ParentDelegate = new VisualDelegate(AppletID, new VisualMoniker(MonikerName), callback, null);
			m_ChildDelegates.Add(new VisualDelegate(child.AppletID, new VisualMoniker(moniker), callback, null));
			// an applet shown in its parent's page keeps its controls' values (a costs tab's grid)
			// for the callback that runs when the child closes
			if (m_Anchor != null && callback != null)
			{
				KeepPageValues();
			}
			Result result = child.RunSetDefaultValues();
			if (result.IsSuccess)
			{
				result += child.InvokeInitView(args);
			}
			if (!result.IsSuccess)
			{
				DropFailedChild(child);
				return result;
			}
			AppletStore.Put(Session, child);
			return result;
		}

		/// <summary>Takes a child whose opening failed out of the session and its links; the page it asked for is not shown.</summary>
		private void DropFailedChild(VisualApplet child)
		{
			m_ChildDelegates.RemoveAll(d => d.AppletID == child.AppletID);
			AppletStore.DropNavigationTo(Session, child.AppletID);
			child.m_IsClosed = true;
			AppletStore.Remove(Session, child.AppletID);
		}

		/// <summary>Creates the child applet of the moniker and opens it without a callback.</summary>
		protected Result CallChildApplet(string moniker)
		{
			return CallChildApplet(moniker, null, new object[0]);
		}

		/// <summary>Runs the rule of the child applet the link names.</summary>
		protected Result CallChildApplet(VisualDelegate child, string ruleName, params object[] args)
		{
			VisualApplet applet = GetApplet(child);
			if (applet == null)
			{
				return Result.NoDataFound;
			}
			applet.VContext.Page = Page;
			return applet.Execute(ruleName, args);
		}

		/// <summary>
		/// Creates a child applet shown inside this applet's page at the anchor (container id),
		/// runs its SetDefaultValues and InitViewEx / InitView with the arguments.
		/// </summary>
		protected Result AddChildAppletEx(object owner, string moniker, string anchorID, EventDelegate callback, params object[] args)
		{
			VisualApplet child = AppletStore.Create(Session, moniker);
			if (child == null)
			{
				return Result.Failure("No applet " + moniker);
			}
			child.VContext.Page = Page;
			child.m_Anchor = anchorID;
			child.m_ParentDelegate = new VisualDelegate(AppletID, new VisualMoniker(MonikerName), callback, null);
			m_ChildDelegates.RemoveAll(d => d.UniqueName == anchorID);
			m_ChildDelegates.Add(new EnhancedVisualDelegate(child.AppletID, new VisualMoniker(moniker), callback, anchorID));
			Result result = child.RunSetDefaultValues();
			if (result.IsSuccess)
			{
				try
				{
					result += child.InitContained(args, anchorID);
				}
				catch (ResultException ex)
				{
					result = ex.Result ?? Result.FromException(child, ex);
				}
			}
			if (!result.IsSuccess)
			{
				m_ContainerViews.Remove(anchorID);
				DropFailedChild(child);
				return result;
			}
			AppletStore.Put(Session, child);
			return result;
		}

		/// <summary>
		/// Shows the applet of the moniker in the container of this applet's page that names it
		/// (UserControlContainer Moniker), opened with the container's bound value; an applet shown
		/// there before is dropped.
		/// </summary>
		internal Result HostInContainer(string moniker, string anchorID, object value)
		{
			foreach (VisualDelegate shown in m_ChildDelegates.FindAll(d => d.UniqueName == anchorID))
			{
				AppletStore.Remove(Session, shown.AppletID);
			}
			return AddChildAppletEx(null, moniker, anchorID, null, value);
		}

		/// <summary>Places the applet at the anchor (container id) of its parent's page.</summary>
		internal void SetAnchor(string anchorID)
		{
			if (!String.IsNullOrEmpty(anchorID))
			{
				m_Anchor = anchorID;
			}
		}

		/// <summary>Opens a contained applet's view at the anchor; ContainedVisualApplet runs InitViewEx.</summary>
		internal virtual Result InitContained(object[] args, string anchorID)
		{
			return InvokeInitView(args);
		}

		/// <summary>Opens the applet of the moniker as a screen of its own with the InitView that takes the arguments.</summary>
		protected Result OpenApplet(string moniker, params object[] args)
		{
			VisualApplet applet = AppletStore.Create(Session, moniker);
			if (applet == null)
			{
				return Result.Failure("No applet " + moniker);
			}
			applet.VContext.Page = Page;
			Result result = applet.RunSetDefaultValues();
			if (result.IsSuccess)
			{
				result += applet.InvokeInitView(args);
			}
			return result;
		}

		/// <summary>Runs the rule of the parent applet with the arguments.</summary>
		protected Result CallParentDelegate(string ruleName, params object[] args)
		{
			VisualApplet parent = GetApplet(m_ParentDelegate);
			if (parent == null)
			{
				return Result.NoDataFound;
			}
			if (parent.Page == null)
			{
				parent.VContext.Page = Page;
			}
			return parent.Execute(ruleName, args);
		}

		/// <summary>
		/// Drops the links to children that are no longer in the session and checks the controls of
		/// the contained ones; fails when one of them holds invalid values.
		/// </summary>
		protected Result ValidateChildApplets()
		{
			Result result = Result.Success;
			foreach (VisualDelegate link in new List<VisualDelegate>(m_ChildDelegates))
			{
				VisualApplet child = GetApplet(link);
				if (child == null || child.IsClosed)
				{
					m_ChildDelegates.Remove(link);
					continue;
				}
				if (link is EnhancedVisualDelegate && !child.ValidatePageControls())
				{
					result += Result.Failure("The values of " + child.GetType().Name + " are not valid");
				}
			}
			return result;
		}

		/// <summary>Closes the children that the test picks (their views are dropped, not called back).</summary>
		protected Result CancelChildApplets(Func<VisualDelegate, bool> which)
		{
			foreach (VisualDelegate link in new List<VisualDelegate>(m_ChildDelegates))
			{
				if (which == null || which(link))
				{
					VisualApplet child = GetApplet(link);
					if (child != null)
					{
						child.CleanUpApplet();
					}
					m_ChildDelegates.Remove(link);
					if (link.UniqueName != null)
					{
						m_ContainerViews.Remove(link.UniqueName);
					}
				}
			}
			return Result.Success;
		}

		/// <summary>Closes every child.</summary>
		protected Result CancelChildApplets()
		{
			return CancelChildApplets(null);
		}
		#endregion

		#region Closing
		/// <summary>
		/// Closes a view opened as a modal child: the parent's callback runs with the values and the
		/// parent's page shows again.
		/// </summary>
		protected Result CloseModalView(params object[] values)
		{
			// a modal window the applet opened over its own view, closed with nothing, false or the
			// name of one of its rules: its own view shows again and the rule runs with the other values
			if (m_ModalOverAnchor && (values == null || values.Length == 0 || false.Equals(values[0]) || IsOwnRule(values[0] as string)))
			{
				return CloseModalOverAnchor(values);
			}
			if (m_ReturnViewUrl != null && (values == null || values.Length == 0 || false.Equals(values[0]) || IsOwnRule(values[0] as string)))
			{
				string url = m_ReturnViewUrl;
				m_ReturnViewUrl = null;
				m_IsModal = m_ReturnModal;
				m_ReturnModal = false;
				Result result = ShowView(url, null);
				// the popup stood over that view: its containers show what they showed before
				if (m_ReturnContainerViews != null)
				{
					foreach (KeyValuePair<string, string[]> view in m_ReturnContainerViews)
					{
						m_ContainerViews[view.Key] = view.Value;
					}
					m_ReturnContainerViews = null;
				}
				if (values != null && values.Length > 0 && values[0] is string)
				{
					object[] args = new object[values.Length - 1];
					Array.Copy(values, 1, args, 0, args.Length);
					result += Execute((string)values[0], args);
				}
				return result;
			}
			return CloseView(true, values);
		}

		/// <summary>
		/// Closes a view opened as a modal child: with callParent the parent's callback runs with
		/// the values (as CloseModalView(values)); else the parent's page shows again without a callback.
		/// </summary>
		protected Result CloseModalView(bool callParent, params object[] values)
		{
			if (!callParent && (m_ReturnViewUrl != null || m_ModalOverAnchor))
			{
				// a popup over the applet's own view (or its parent's page): that view shows again
				return CloseModalView();
			}
			return callParent ? CloseModalView(values ?? new object[0]) : CloseView(false);
		}

		/// <summary>
		/// Closes a modal window that an applet shown in its parent's page (at an anchor, such as a
		/// dashboard item) opened: the applet shows in the parent's page again, that page shows, and
		/// the rule named first runs with the other values.
		/// </summary>
		private Result CloseModalOverAnchor(object[] values)
		{
			m_ModalOverAnchor = false;
			m_IsModal = false;
			m_ViewUrl = m_AnchorViewUrl;
			VisualApplet parent = GetApplet(m_ParentDelegate);
			string back = parent == null ? null : (String.IsNullOrEmpty(parent.m_ViewUrl) ? parent.PageUrl : parent.m_ViewUrl);
			AppletStore.RequestNavigation(Session, String.IsNullOrEmpty(back) ? "~/Default.aspx" : parent.GetViewRequestUrl(back));
			Result result = Result.Success;
			if (values != null && values.Length > 0 && values[0] is string)
			{
				object[] args = new object[values.Length - 1];
				Array.Copy(values, 1, args, 0, args.Length);
				result += Execute((string)values[0], args);
			}
			return result;
		}

		private bool IsOwnRule(string name)
		{
			return !String.IsNullOrEmpty(name) && GetType().GetMember(name, System.Reflection.MemberTypes.Method, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).Length > 0;
		}

		/// <summary>Closes the view; the parent's page shows again without a callback.</summary>
		protected Result CloseView()
		{
			return CloseView(false);
		}

		/// <summary>
		/// Closes the view handing the values to the parent's callback (as CloseModalView); with no
		/// values (null) the parent's page shows again without a callback.
		/// </summary>
		protected Result CloseView(params object[] values)
		{
			return values == null || values.Length == 0 ? CloseView(false) : CloseView(true, values);
		}

		/// <summary>
		/// Closes the view: the applet is cleaned up and dropped from the session; the parent's page
		/// (or the start page, for a screen without parent) shows again, and when callParent is true
		/// the parent's callback runs with the values.
		/// </summary>
		protected Result CloseView(bool callParent, params object[] values)
		{
			// closing (without a value) a window opened over the applet's own view, as a confirmation's
			// Cancel does: that view shows again
			if (!callParent && m_ReturnViewUrl != null)
			{
				return CloseModalView();
			}
			Result result = Result.Success;
			VisualApplet parent = GetApplet(m_ParentDelegate);
			CleanUpApplet();
			if (parent != null)
			{
				parent.m_ChildDelegates.RemoveAll(d => d.AppletID == AppletID);
				Welririx.UI.Web.Controls.Page page = Page;
				if (page != null && page.IsLive && page.Applet == this && m_Anchor == null)
				{
					// the rest of the request (the callback, the commands and messages it leaves)
					// belongs to the parent, whose page shows next
					page.AttachParentOfClosed(parent);
				}
				else if (parent.VContext != null && page != null)
				{
					parent.VContext.Page = page;
				}
				if (m_Anchor == null)
				{
					parent.ShowAgain();
				}
				if (callParent && m_ParentDelegate.Callback != null)
				{
					try
					{
						result += m_ParentDelegate.Callback(values ?? new object[0]);
					}
					catch (ResultException ex)
					{
						result = ex.Result ?? Result.FromException(parent, ex);
					}
				}
				AppletStore.Put(Session, parent);
			}
			else if (m_Anchor == null)
			{
				AppletStore.RequestNavigation(Session, "~/Default.aspx");
			}
			return result;
		}

		/// <summary>Closes the applet (CloseView); saveState runs SaveStateSettings(true) first.</summary>
		protected Result CloseApplet(bool saveState)
		{
			if (saveState)
			{
				SaveStateSettings(true);
			}
			return CloseView(false);
		}

		/// <summary>
		/// Cleans the applet up: its children are closed, CleanUpStateSettings runs and it leaves the session.
		/// </summary>
		protected Result CleanUpApplet()
		{
			if (m_IsClosed)
			{
				return Result.Success;
			}
			m_IsClosed = true;
			foreach (VisualDelegate link in new List<VisualDelegate>(m_ChildDelegates))
			{
				VisualApplet child = GetApplet(link);
				if (child != null)
				{
					child.CleanUpApplet();
				}
			}
			m_ChildDelegates.Clear();
			SaveStateSettings(true);
			CleanUpStateSettings();
			AppletStore.Remove(Session, AppletID);
			return Result.Success;
		}

		/// <summary>Shows this applet's current view again (after a child closed).</summary>
		internal void ShowAgain()
		{
			// an applet shown inside its parent's page (a tab's grid) shows again with that page
			VisualApplet holder = m_Anchor == null ? null : GetApplet(m_ParentDelegate);
			if (holder != null)
			{
				holder.ShowAgain();
				return;
			}
			if (!String.IsNullOrEmpty(m_ViewUrl))
			{
				AppletStore.RequestNavigation(Session, GetViewRequestUrl(m_ViewUrl));
			}
		}
		#endregion

		#region Windows and views
		/// <summary>Shows the page (an .aspx, or an .ascx through the host page) in the browser window.</summary>
		protected Result OpenWindow(string url, params object[] options)
		{
			m_IsModal = false;
			return ShowView(url, options);
		}

		/// <summary>Shows the page as a modal window: in the same browser window, plain navigation.</summary>
		protected Result OpenModalWindow(string url, params object[] options)
		{
			// a popup over the applet's own (non-modal) view: CloseModalView shows that view again
			if (!m_IsModal && m_Anchor == null && !String.IsNullOrEmpty(m_ViewUrl))
			{
				m_ReturnViewUrl = m_ViewUrl;
				// its containers' views (a tab is filled again by its own rule when it shows)
				m_ReturnContainerViews = new Dictionary<string, string[]>();
				foreach (KeyValuePair<string, string[]> view in m_ContainerViews)
				{
					if (Page == null || !Page.IsLive || !(Page.FindAppletControl(view.Key) is Controls.TabPage))
					{
						m_ReturnContainerViews[view.Key] = view.Value;
					}
				}
			}
			// a second window over the applet's own modal page (a popup's editor): CloseModalView
			// shows that modal page again
			else if (m_IsModal && m_Anchor == null && m_ReturnViewUrl == null && !String.IsNullOrEmpty(m_ViewUrl) && m_ViewUrl != url)
			{
				m_ReturnViewUrl = m_ViewUrl;
				m_ReturnModal = true;
			}
			// a popup over a view shown in the parent's page: its page shows in the window, and
			// CloseModalView shows the parent's page again
			if (!m_IsModal && m_Anchor != null)
			{
				m_ModalOverAnchor = true;
				m_AnchorViewUrl = m_ViewUrl;
				KeepPageValues();
			}
			m_IsModal = true;
			return ShowView(url, options);
		}

		/// <summary>
		/// Keeps the values of the page's controls (a dashboard item's grid and its selection) in the
		/// applet's context, where the rule run when the popup closes reads them.
		/// </summary>
		private void KeepPageValues()
		{
			Welririx.UI.Web.Controls.Page page = Page;
			if (page == null)
			{
				return;
			}
			foreach (System.Web.UI.Control control in page.AllControls())
			{
				Welririx.UI.Web.Controls.IValueControl valueControl = control as Welririx.UI.Web.Controls.IValueControl;
				if (valueControl != null && control.ID != null)
				{
					ControlValues[control.ClientID] = valueControl.Value;
				}
			}
		}

		/// <summary>Moves the applet to another page (a wizard's next step).</summary>
		protected Result SetViewPage(string url)
		{
			return ShowView(url, null);
		}

		/// <summary>Sets the title of the applet's window.</summary>
		protected Result SetViewTabTitle(string title)
		{
			m_WindowTitle = title;
			return Result.Success;
		}

		private Result ShowView(string url, object[] options)
		{
			if (String.IsNullOrEmpty(url))
			{
				return Result.Failure("No page to show");
			}
			if (options != null)
			{
				foreach (object option in options)
				{
					if (option is string && ((string)option).Length > 0)
					{
						m_WindowTitle = (string)option;
					}
				}
			}
			m_ViewUrl = url;
			m_NeedsInitialLoad = true;
			m_IsClean = true;
			m_ContainerViews.Clear();
			m_AddedViews.Clear();
			if (m_Anchor != null && !m_ModalOverAnchor)
			{
				VisualApplet parent = GetApplet(m_ParentDelegate);
				if (parent != null)
				{
					parent.m_ContainerViews[m_Anchor] = new string[] { AppletID, url };
					// added by a rule of the page being shown (a tab filled now): placed at once
					Controls.Page page = parent.Page;
					if (page != null && page.IsLive)
					{
						System.Web.UI.Control content;
						Result placed = page.LoadViewInto(m_Anchor, url, true, out content);
						if (placed.IsSuccess && !placed.IsNoDataFound)
						{
							return RunInitialLoad();
						}
					}
				}
				return Result.Success;
			}
			AppletStore.RequestNavigation(Session, GetViewRequestUrl(url));
			return Result.Success;
		}

		/// <summary>Loads the user control into the container of the page (UserControlContainer) in place of its content.</summary>
		protected Result SwapView(string containerID, string url)
		{
			CmdSwapView view;
			return SwapView(containerID, url, out view);
		}

		/// <summary>
		/// Loads the user control into the container; on a live page at once, so that view.Content
		/// and FindControl reach its controls in the same rule, and runs InitialLoad(containerID)
		/// to fill the view. An applet without a page of its own (it shows in its parent's page)
		/// runs its InitialLoad when its first view is loaded.
		/// </summary>
		protected Result SwapView(string containerID, string url, out CmdSwapView view)
		{
			Result result = PlaceView(containerID, url, out view);
			m_SwappedContainers[containerID] = new string[] { m_ViewUrl, url };
			if (result.IsSuccess && view.Content == null)
			{
				m_PendingFills[containerID] = view;
			}
			else if (result.IsSuccess)
			{
				result += FillView(containerID);
			}
			return result;
		}

		/// <summary>Runs InitialLoad(containerID) for the view just loaded into the container (once: not again from inside it).</summary>
		private Result FillView(string containerID)
		{
			if (m_FillingContainers.Contains(containerID))
			{
				return Result.Success;
			}
			m_FillingContainers.Add(containerID);
			m_ViewsFilled = true;
			try
			{
				return InitialLoad(containerID);
			}
			finally
			{
				m_FillingContainers.Remove(containerID);
			}
		}

		/// <summary>
		/// When the applet's page shows again (its own window closed, or InitView opened it anew),
		/// the views SwapView had loaded into the containers of that page that its InitialLoad did
		/// not load again are loaded (and filled) again, so that the page shows as it was left.
		/// </summary>
		internal void PlaceSwappedViews()
		{
			if (Page == null || !Page.IsLive)
			{
				return;
			}
			foreach (KeyValuePair<string, string[]> swapped in new List<KeyValuePair<string, string[]>>(m_SwappedContainers))
			{
				if (swapped.Value[0] == m_ViewUrl && !m_ContainerViews.ContainsKey(swapped.Key) && Page.FindAppletControl(swapped.Key) != null)
				{
					Result placed = SwapView(swapped.Key, swapped.Value[1]);
					if (!placed.IsSuccess)
					{
						OpenMessageBox(placed.Description);
					}
				}
			}
		}

		/// <summary>True (once) when a view was filled since the last call: the page then opens its current tabs.</summary>
		internal bool TakeViewsFilled()
		{
			bool filled = m_ViewsFilled;
			m_ViewsFilled = false;
			return filled;
		}

		/// <summary>
		/// Runs InitialLoad(id) for the views that SwapView loaded while the page was not live
		/// (a callback run when a child closed), now that the page has placed them again; and,
		/// when the page shows again (reshown: not a postback, its InitialLoad done before), for
		/// every view SwapView had loaded, since the page placed it anew without what filled it.
		/// </summary>
		internal void FillPlacedViews(bool reshown)
		{
			if (Page == null || !Page.IsLive)
			{
				return;
			}
			if (reshown)
			{
				foreach (string containerID in new List<string>(m_SwappedContainers.Keys))
				{
					string[] placed;
					if (!m_PendingFills.ContainsKey(containerID) && m_ContainerViews.TryGetValue(containerID, out placed)
						&& placed[0] == AppletID && Page.FindAppletControl(containerID) != null)
					{
						Result filled = FillView(containerID);
						if (!filled.IsSuccess)
						{
							OpenMessageBox(filled.Description);
						}
					}
				}
			}
			foreach (KeyValuePair<string, CmdSwapView> pending in new List<KeyValuePair<string, CmdSwapView>>(m_PendingFills))
			{
				m_PendingFills.Remove(pending.Key);
				if (Page.FindAppletControl(pending.Key) == null)
				{
					continue;
				}
				pending.Value.MarkDone();
				Result result = FillView(pending.Key);
				if (!result.IsSuccess)
				{
					OpenMessageBox(result.Description);
				}
			}
		}

		/// <summary>
		/// Loads the user control into the container as SwapView does, but leaves filling it to
		/// the caller (no InitialLoad(containerID)).
		/// </summary>
		protected Result LoadUserContol(string containerID, string url)
		{
			CmdSwapView view;
			m_SwappedContainers.Remove(containerID);
			return PlaceView(containerID, url, out view);
		}

		/// <summary>Loads the view into the container (queued when the page is not live yet).</summary>
		private Result PlaceView(string containerID, string url, out CmdSwapView view)
		{
			m_ContainerViews[containerID] = new string[] { AppletID, url };
			view = new CmdSwapView(containerID, url);
			if (Page != null && Page.IsLive)
			{
				Result result = view.Execute(Page);
				if (result.IsNoDataFound)
				{
					QueueCommand(view);
					return Result.Success;
				}
				if (result.IsSuccess && String.IsNullOrEmpty(m_ViewUrl) && !m_ShownInPage)
				{
					m_ShownInPage = true;
					result += InitialLoad();
				}
				return result;
			}
			QueueCommand(view);
			return Result.Success;
		}

		/// <summary>
		/// Loads the user control into the tab page of the tab pane; on a live page at once, so
		/// that FindControl reaches its controls in the same rule.
		/// </summary>
		protected Result FillTab(string tabPaneID, string tabPageID, string url)
		{
			m_SwappedContainers.Remove(tabPageID);
			m_ContainerViews[tabPageID] = new string[] { AppletID, url };
			CmdFillTab fill = new CmdFillTab(tabPaneID, tabPageID, url, false, "");
			if (Page != null && Page.IsLive)
			{
				Result result = fill.Execute(Page);
				if (!result.IsNoDataFound)
				{
					return result;
				}
			}
			QueueCommand(fill);
			return Result.Success;
		}

		/// <summary>
		/// Adds the user control (url) to the page inside the container: in a new tab page (id,
		/// title) of the container's first tab pane when asTab is true, else in a new group box at
		/// the container's end. It stays on the page on later postbacks until another page shows;
		/// on a live page it is placed at once.
		/// </summary>
		public Result AddView(string containerID, string id, string title, string url, bool asTab)
		{
			if (String.IsNullOrEmpty(containerID) || String.IsNullOrEmpty(id) || String.IsNullOrEmpty(url))
			{
				return Result.Failure("A view needs a container, an id and a page");
			}
			m_AddedViews.RemoveAll(v => v.ID == id);
			AddedView view = new AddedView(containerID, id, title, url, asTab);
			m_AddedViews.Add(view);
			if (Page != null && Page.IsLive)
			{
				return Page.PlaceAddedView(view);
			}
			return Result.Success;
		}

		/// <summary>Takes off the page the added views whose id starts with the prefix.</summary>
		public void RemoveAddedViews(string idPrefix)
		{
			foreach (AddedView view in m_AddedViews.FindAll(v => v.ID.StartsWith(idPrefix ?? "", StringComparison.Ordinal)))
			{
				m_AddedViews.Remove(view);
				if (Page != null && Page.IsLive)
				{
					Page.RemoveAddedView(view);
				}
			}
		}

		#endregion
	}

	/// <summary>A user control added into a new tab page or group box of a container of the applet's page.</summary>
	[Serializable]
	public class AddedView
	{
		/// <summary>Builds the description of an added view.</summary>
		public AddedView(string containerID, string id, string title, string url, bool asTab)
		{
			ContainerID = containerID;
			ID = id;
			Title = title;
			Url = url;
			AsTab = asTab;
		}

		/// <summary>The id of the container (a tab pane, or a control holding one, or any container).</summary>
		public string ContainerID { get; private set; }

		/// <summary>The id of the tab page or group box made for the view.</summary>
		public string ID { get; private set; }

		/// <summary>The title of the tab page or the caption of the group box.</summary>
		public string Title { get; private set; }

		/// <summary>The user control shown.</summary>
		public string Url { get; private set; }

		/// <summary>True for a tab page, false for a group box.</summary>
		public bool AsTab { get; private set; }
	}
}
