using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A page of a TabPane: its title (the tab), the controls it holds or the view loaded into it,
	/// and the applet rules run when it is selected (Method with the page's id, then OnSelectRule).
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class TabPage : WelririxControl
	{
		/// <summary>Creates a tab page rendering as a div.</summary>
		public TabPage() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Creates a tab page with the id (its ID and TabId).</summary>
		public TabPage(string tabId) : this()
		{
			ID = tabId;
			TabId = tabId;
		}

		/// <summary>The tab's text.</summary>
		public string Title
		{
			get { return (string)ViewState["Title"] ?? ID ?? ""; }
			set { ViewState["Title"] = value; }
		}

		/// <summary>Same as Title.</summary>
		public string Text
		{
			get { return Title; }
			set { Title = value; }
		}

		/// <summary>The tab's id for the applet (defaults to ID).</summary>
		public string TabId
		{
			get { return (string)ViewState["TabId"] ?? ID ?? ""; }
			set { ViewState["TabId"] = value; }
		}

		/// <summary>The tab's icon.</summary>
		public string Icon
		{
			get { return (string)ViewState["Icon"] ?? ""; }
			set { ViewState["Icon"] = value; }
		}

		/// <summary>The applet the tab belongs to.</summary>
		public string AppletId
		{
			get { return (string)ViewState["AppletId"] ?? ""; }
			set { ViewState["AppletId"] = value; }
		}

		/// <summary>The applet rule run with the page's id when the tab is selected (it fills the page).</summary>
		public string Method
		{
			get { return (string)ViewState["Method"] ?? ""; }
			set { ViewState["Method"] = value; }
		}

		/// <summary>The applet rule run when the tab is selected.</summary>
		public string OnSelectRule
		{
			get { return (string)ViewState["OnSelectRule"] ?? ""; }
			set { ViewState["OnSelectRule"] = value; }
		}

		/// <summary>The view loaded into the page (LoadContent), else its first control.</summary>
		public Control Content
		{
			get
			{
				Control first = null;
				foreach (Control c in Controls)
				{
					if (c is LiteralControl)
						continue;
					if (c is UserControl)
						return c;
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		/// <summary>Loads the user control (.ascx) into the page in place of its content.</summary>
		public Result LoadContent(string url)
		{
			if (Page == null)
				return Result.Failure("The tab " + ID + " is not on a page");
			Control content;
			Welririx.UI.Web.Controls.Page page = WelririxPage;
			if (page != null && !string.IsNullOrEmpty(ID))
			{
				Result loaded = page.LoadViewInto(ClientID, url, true, out content);
				// the applet keeps the view (as FillTab does), so that it shows again after a postback
				if (loaded.IsSuccess && !loaded.IsNoDataFound && page.Applet != null)
					page.Applet.ContainerViews[ID] = new string[] { page.Applet.AppletID, url };
				return loaded;
			}
			Controls.Clear();
			content = Page.LoadControl(url);
			content.ID = "view_" + System.IO.Path.GetFileNameWithoutExtension(url);
			Controls.Add(content);
			return Result.Success;
		}

		/// <summary>Children bind to the page's DataMember.</summary>
		protected override bool IsDataContainer
		{
			get { return true; }
		}
	}

	/// <summary>The pages of a TabPane (its TabPage children), by position or id.</summary>
	public class TabPageCollection : IEnumerable
	{
		private readonly TabPane m_Pane;

		internal TabPageCollection(TabPane pane)
		{
			m_Pane = pane;
		}

		private List<TabPage> List
		{
			get
			{
				List<TabPage> pages = new List<TabPage>();
				foreach (Control c in m_Pane.Controls)
					if (c is TabPage)
						pages.Add((TabPage)c);
				return pages;
			}
		}

		/// <summary>Number of pages.</summary>
		public int Count { get { return List.Count; } }

		/// <summary>The page at the position.</summary>
		public TabPage this[int index] { get { return List[index]; } }

		/// <summary>The page with the id (or tab id, or title), null when none.</summary>
		public TabPage this[string id]
		{
			get
			{
				foreach (TabPage p in List)
					if (p.ID == id || p.TabId == id)
						return p;
				foreach (TabPage p in List)
					if (p.ClientID == id || (p.ClientID != null && p.ClientID.EndsWith("_" + id, StringComparison.Ordinal)) || p.Title == id)
						return p;
				return null;
			}
		}

		/// <summary>Adds a page at the end (a page added by code is kept across postbacks).</summary>
		public void Add(TabPage page)
		{
			m_Pane.AddPage(page, -1);
		}

		/// <summary>Inserts a page at the position.</summary>
		public void Insert(int index, TabPage page)
		{
			m_Pane.AddPage(page, index);
		}

		/// <summary>Removes the page.</summary>
		public void Remove(TabPage page)
		{
			m_Pane.RemovePage(page);
		}

		/// <summary>Enumerates the pages.</summary>
		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}

	/// <summary>
	/// Tabs over pages: the tab strip posts back the chosen tab, which becomes current and runs its
	/// rules; only the current page shows (the others stay in the form, hidden, so their values
	/// post back). Pages added by code are kept in the view state.
	/// </summary>
	[ParseChildren(false)]
	[PersistChildren(true)]
	public class TabPane : WelririxControl, IPostBackEventHandler, IValueControl
	{
		private TabPageCollection m_Pages;
		private ArrayList m_Added;

		/// <summary>Creates a tab pane rendering as a div.</summary>
		public TabPane() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The pages.</summary>
		public TabPageCollection Pages
		{
			get
			{
				if (m_Pages == null)
					m_Pages = new TabPageCollection(this);
				return m_Pages;
			}
		}

		/// <summary>A value the applet keeps with the pane (e.g. the type whose pages it shows).</summary>
		public string ReferenceValue
		{
			get { return (string)ViewState["ReferenceValue"] ?? ""; }
			set { ViewState["ReferenceValue"] = value; }
		}

		/// <summary>The id of the current page; setting it (id, tab id or title) selects that page.</summary>
		public string CurrentTab
		{
			get
			{
				TabPage current = Current;
				return current == null ? "" : current.ID;
			}
			set
			{
				TabPage page = Pages[value];
				ViewState["Current"] = page != null ? page.ID : value;
			}
		}

		/// <summary>The id of the current page (as CurrentTab), the pane's value for the applet.</summary>
		public object Value
		{
			get { return CurrentTab; }
			set { CurrentTab = value == null ? null : value.ToString(); }
		}

		/// <summary>
		/// The current page (the first visible one when none was chosen). It is kept for the
		/// applet's page, so that the page shown again after a popup closed opens on it.
		/// </summary>
		public TabPage Current
		{
			get
			{
				string id = (string)ViewState["Current"];
				if (id == null && Session != null)
					id = Session[SessionKey] as string;
				if (id != null)
				{
					TabPage page = Pages[id];
					if (page != null && page.Visible)
						return page;
				}
				foreach (TabPage p in Pages)
					if (p.Visible)
						return p;
				return null;
			}
			set
			{
				ViewState["Current"] = value == null ? null : value.ID;
				if (Session != null)
					Session[SessionKey] = value == null ? null : value.ID;
			}
		}

		private string SessionKey
		{
			get
			{
				Welririx.UI.Web.Controls.Page page = WelririxPage;
				string applet = page != null && page.Applet != null ? page.Applet.AppletID : "";
				return "wx.tab|" + applet + "|" + (Page == null ? "" : Page.AppRelativeVirtualPath) + "|" + ClientID;
			}
		}

		/// <summary>Children bind to the pane's DataMember.</summary>
		protected override bool IsDataContainer
		{
			get { return true; }
		}

		internal void AddPage(TabPage page, int index)
		{
			if (index < 0)
				Controls.Add(page);
			else
			{
				int seen = 0;
				int at = Controls.Count;
				for (int i = 0; i < Controls.Count; i++)
					if (Controls[i] is TabPage)
					{
						if (seen == index)
						{
							at = i;
							break;
						}
						seen++;
					}
				Controls.AddAt(at, page);
			}
			if (m_Added == null)
				m_Added = new ArrayList();
			m_Added.Add(new object[] { page.ID, page.Title, page.TabId, page.Icon, page.AppletId, page.Moniker, page.Method, page.OnSelectRule, index });
		}

		internal void RemovePage(TabPage page)
		{
			Controls.Remove(page);
			if (m_Added != null)
				for (int i = m_Added.Count - 1; i >= 0; i--)
					if ((string)((object[])m_Added[i])[0] == page.ID)
						m_Added.RemoveAt(i);
		}

		/// <summary>Restores the pages added by code in earlier requests.</summary>
		protected override void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state != null && state.Length == 2)
			{
				base.LoadViewState(state[0]);
				ArrayList added = state[1] as ArrayList;
				if (added != null)
					foreach (object[] d in added)
					{
						if (Pages[(string)d[0]] != null)
							continue;
						TabPage page = new TabPage();
						page.ID = (string)d[0];
						page.Title = (string)d[1];
						page.TabId = (string)d[2];
						page.Icon = (string)d[3];
						page.AppletId = (string)d[4];
						page.Moniker = (string)d[5];
						page.Method = (string)d[6];
						page.OnSelectRule = (string)d[7];
						AddPage(page, (int)d[8]);
					}
			}
			else
				base.LoadViewState(savedState);
		}

		/// <summary>Saves the view state with the pages added by code.</summary>
		protected override object SaveViewState()
		{
			return new object[] { base.SaveViewState(), m_Added };
		}

		/// <summary>Selects the tab "tab:index" and runs its Method (with its id) and OnSelectRule.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			int index;
			if (eventArgument == null || !eventArgument.StartsWith("tab:", StringComparison.Ordinal)
				|| !int.TryParse(eventArgument.Substring(4), out index) || index < 0 || index >= Pages.Count)
				return;
			TabPage page = Pages[index];
			Current = page;
			FireRule(page.Method, page.ID);
			FireRule(page.OnSelectRule);
		}

		/// <summary>Writes the tab strip and the pages (only the current one shown).</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			TabPage current = Current;
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-tabs");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			int index = 0;
			foreach (TabPage page in Pages)
			{
				if (page.Visible)
				{
					if (page == current)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-tab wx-tab-current");
						writer.RenderBeginTag(HtmlTextWriterTag.B);
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-tab");
						writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("tab:" + index));
						writer.RenderBeginTag(HtmlTextWriterTag.A);
					}
					writer.WriteEncodedText(page.Title);
					writer.RenderEndTag();
					writer.Write(" | ");
				}
				index++;
			}
			writer.RenderEndTag();
			foreach (Control c in Controls)
			{
				TabPage page = c as TabPage;
				if (page != null && page != current)
					page.Style["display"] = "none";
				else if (page != null)
					page.Style.Remove("display");
				c.RenderControl(writer);
			}
		}
	}
}
