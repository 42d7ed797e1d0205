using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>Reads &lt;gridcolumn&gt; children of a grid (with or without prefix and runat) as GridColumn.</summary>
	public class GridControlBuilder : ControlBuilder
	{
		/// <summary>GridColumn for a gridcolumn tag, else what the page would take.</summary>
		public override Type GetChildControlType(string tagName, IDictionary attribs)
		{
			string name = tagName ?? "";
			int colon = name.IndexOf(':');
			if (colon >= 0)
				name = name.Substring(colon + 1);
			if (string.Equals(name, "gridcolumn", StringComparison.OrdinalIgnoreCase))
				return typeof(GridColumn);
			return base.GetChildControlType(tagName, attribs);
		}

		/// <summary>White space between the columns is dropped.</summary>
		public override bool AllowWhitespaceLiterals()
		{
			return false;
		}
	}

	/// <summary>The grid's data as the applets reset it (CollectionData.SetDefaultValues()).</summary>
	public class GridCollectionData
	{
		private readonly GridState m_State;

		internal GridCollectionData(GridState state)
		{
			m_State = state;
		}

		/// <summary>Number of rows.</summary>
		public int Count { get { return m_State.Count; } }

		/// <summary>Drops the grid's rows, edits and selection.</summary>
		public Result SetDefaultValues()
		{
			return m_State.ClearData();
		}
	}

	/// <summary>
	/// A data grid rendered as an HTML table: columns from the markup (&lt;gridcolumn&gt;) or code,
	/// rows from the bound collection (DataMember[.PropertyName]) or from AddData, with paging and
	/// sorting links, row selection (check boxes or radio buttons), detail / delete / select / zoom
	/// links that fire the rules the grid names, and editable cells when CanEdit. Its value is its
	/// GridState, kept in the session across requests.
	/// </summary>
	[ControlBuilder(typeof(GridControlBuilder))]
	[ParseChildren(false)]
	public class Grid : WelririxControl, IValueControl, IPostBackDataHandler, IPostBackEventHandler
	{
		#region Fields

		private GridState m_State;
		private readonly List<GridColumn> m_MarkupColumns = new List<GridColumn>();
		private readonly Dictionary<string, string> m_ColumnMessages = new Dictionary<string, string>();
		private bool m_SessionState;

		#endregion

		#region Construction

		/// <summary>Creates a grid rendering in a div.</summary>
		public Grid() : base(HtmlTextWriterTag.Div)
		{
		}

		#endregion

		#region State

		/// <summary>The grid's state (data, columns, selection, edits).</summary>
		public GridState State
		{
			get
			{
				EnsureState();
				return m_State;
			}
		}

		/// <summary>The grid's state (IValueControl); setting a GridState makes it the grid's state.</summary>
		public object Value
		{
			get { return State; }
			set
			{
				GridState state = value as GridState;
				if (state != null)
				{
					m_State = state;
					state.ID = ClientID;
					StoreState();
				}
				else
					State.AddData(value);
			}
		}

		private string SessionKey
		{
			get
			{
				string applet = "";
				Welririx.UI.Web.Controls.Page page = WelririxPage;
				if (page != null && page.Applet != null)
					applet = page.Applet.AppletID;
				else if (Page != null && Page.Request != null)
					applet = Page.Request.QueryString["appletid"];
				return "wx.grid|" + applet + "|" + (Page == null ? "" : Page.AppRelativeVirtualPath) + "|" + ClientID;
			}
		}

		private void EnsureState()
		{
			bool canStore = Page != null && Session != null;
			if (m_State != null && (m_SessionState || !canStore))
				return;
			GridState stored = canStore ? Session[SessionKey] as GridState : null;
			if (stored != null)
			{
				m_State = stored;
				m_SessionState = true;
				return;
			}
			if (m_State == null)
			{
				m_State = new GridState(ID);
				foreach (GridColumn c in m_MarkupColumns)
					m_State.Columns.Add(c);
				m_State.PageSize = PageSize;
			}
			if (canStore)
			{
				m_State.ID = ClientID;
				StoreState();
			}
		}

		private void StoreState()
		{
			if (Page != null && Session != null && m_State != null)
			{
				Session[SessionKey] = m_State;
				m_SessionState = true;
			}
		}

		/// <summary>Takes the bound collection into the state for this request.</summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			RebindSource();
		}

		private void RebindSource()
		{
			GridState state = State;
			state.Invalidate();
			if (!state.HasExplicitData && Bind.Length > 0 && WelririxPage != null)
			{
				object source = GetBoundObject();
				string path = EditPath;
				if (path.Length > 0)
					source = DataPath.GetValue(source, path);
				state.BindSource(source);
			}
			state.Bind = Bind;
		}

		#endregion

		#region Markup properties

		/// <summary>"DataMember[.PropertyName]" of the bound collection ("" when the grid takes its data from AddData).</summary>
		public override string Bind
		{
			get
			{
				string explicitBind = (string)ViewState["Bind"];
				if (explicitBind != null)
					return explicitBind;
				// a grid binds to its own or its container's DataMember, never to the page's default component
				string member = DataMember.Length > 0 ? DataMember : ContainerDataMember;
				if (member.Length == 0)
					return "";
				return PropertyName.Length > 0 ? member + "." + PropertyName.TrimStart('#') : member;
			}
			set { base.Bind = value; }
		}

		/// <summary>The title shown above the grid.</summary>
		public string Title
		{
			get { return (string)ViewState["Title"] ?? ""; }
			set { ViewState["Title"] = value; }
		}

		/// <summary>Same as Title (markup).</summary>
		public string Caption
		{
			get { return Title; }
			set { Title = value; }
		}

		/// <summary>Rows per page.</summary>
		public int PageSize
		{
			get { return ViewState["PageSize"] == null ? 10 : (int)ViewState["PageSize"]; }
			set
			{
				ViewState["PageSize"] = value;
				if (m_State != null)
					m_State.PageSize = value;
			}
		}

		/// <summary>Kept from the markup: the pager is a list of page links.</summary>
		public string PagerStyleMode { get; set; }

		/// <summary>Where the pager shows: Top, Bottom or TopAndBottom.</summary>
		public string PagerPosition
		{
			get { return (string)ViewState["PagerPosition"] ?? "Bottom"; }
			set { ViewState["PagerPosition"] = value; }
		}

		/// <summary>The pager shows the number of rows.</summary>
		public bool PagerRowCount
		{
			get { return ViewState["PagerRowCount"] == null || (bool)ViewState["PagerRowCount"]; }
			set { ViewState["PagerRowCount"] = value; }
		}

		/// <summary>The pager shows the page number.</summary>
		public bool PagerPageIndex
		{
			get { return ViewState["PagerPageIndex"] == null || (bool)ViewState["PagerPageIndex"]; }
			set { ViewState["PagerPageIndex"] = value; }
		}

		/// <summary>The pager shows the number of pages.</summary>
		public bool PagerPageCount
		{
			get { return ViewState["PagerPageCount"] == null || (bool)ViewState["PagerPageCount"]; }
			set { ViewState["PagerPageCount"] = value; }
		}

		/// <summary>Number of page links shown around the current page.</summary>
		public int PagerLinkCount
		{
			get { return ViewState["PagerLinkCount"] == null ? 10 : (int)ViewState["PagerLinkCount"]; }
			set { ViewState["PagerLinkCount"] = value; }
		}

		/// <summary>Kept from the markup.</summary>
		public string Type { get; set; }

		/// <summary>Kept from the markup.</summary>
		public string Symbol { get; set; }

		/// <summary>Alignment of the table.</summary>
		public string Align { get; set; }

		/// <summary>Cell spacing of the table.</summary>
		public int CellSpacing { get; set; }

		/// <summary>Cell padding of the table.</summary>
		public int CellPadding { get; set; }

		/// <summary>Kept from the markup: sorting is always done on the server.</summary>
		public string SortingMode { get; set; }

		/// <summary>Kept from the markup.</summary>
		public bool ShowLocate { get; set; }

		/// <summary>Rows have a selection box (always when MultiSelect or a select rule is set).</summary>
		public bool ShowSelection
		{
			get { return ViewState["ShowSelection"] == null || (bool)ViewState["ShowSelection"]; }
			set { ViewState["ShowSelection"] = value; }
		}

		#endregion

		#region Rules

		/// <summary>The rule fired by a detail link, with the GridState (the row is selected and is the EditorKey); ObjectRule when not set.</summary>
		public string OnDetailRuleId
		{
			get { return (string)ViewState["OnDetailRuleId"] ?? ObjectRule; }
			set { ViewState["OnDetailRuleId"] = value; }
		}

		/// <summary>The rule fired after a delete link took the row out, with the GridState (DeletedKeys[0] is its key).</summary>
		public string OnAfterRowDeleteRuleId
		{
			get { return (string)ViewState["OnAfterRowDeleteRuleId"] ?? ""; }
			set { ViewState["OnAfterRowDeleteRuleId"] = value; }
		}

		/// <summary>Same as OnAfterRowDeleteRuleId.</summary>
		public string OnDeleteRuleId
		{
			get { return OnAfterRowDeleteRuleId; }
			set { OnAfterRowDeleteRuleId = value; }
		}

		/// <summary>The rule fired by a row's select link (the row is selected), with the GridState.</summary>
		public string OnDoubleClickRuleId
		{
			get { return State.OnDoubleClickRuleId ?? ""; }
			set { State.OnDoubleClickRuleId = value; }
		}

		/// <summary>Same as OnDoubleClickRuleId.</summary>
		public string OnSelectRuleId
		{
			get { return OnDoubleClickRuleId; }
			set { OnDoubleClickRuleId = value; }
		}

		/// <summary>
		/// The rule fired by the Add link, with the GridState (without it the link adds an empty row).
		/// A grid whose cells are edited adds the row on the page instead, and the rule takes the row
		/// typed there (see AcceptTypedRows).
		/// </summary>
		public string OnAddRuleId
		{
			get { return (string)ViewState["OnAddRuleId"] ?? ""; }
			set { ViewState["OnAddRuleId"] = value; }
		}

		/// <summary>The rule that takes a row of the data whose cells were edited on the page, with the GridState (see AcceptTypedRows).</summary>
		public string OnUpdateRuleId
		{
			get { return (string)ViewState["OnUpdateRuleId"] ?? ""; }
			set { ViewState["OnUpdateRuleId"] = value; }
		}

		/// <summary>
		/// The row's accept of a grid whose cells are edited and that names an add or update rule:
		/// the rows added on the page go to OnAddRuleId, the edited rows of the data to
		/// OnUpdateRuleId (a row the rule refuses stays pending). Runs when the Add link is clicked
		/// and before the rules named in BindEditsBefore, instead of binding the edits; false (and
		/// nothing run) for any other grid.
		/// </summary>
		internal bool AcceptTypedRows()
		{
			if (!EditAllowed || (OnAddRuleId.Length == 0 && OnUpdateRuleId.Length == 0))
				return false;
			if (OnAddRuleId.Length > 0 && State.AddedRows.Count > 0)
				FireRule(OnAddRuleId, State);
			if (OnUpdateRuleId.Length > 0 && State.UpdatedRows.Count > 0)
				FireRule(OnUpdateRuleId, State);
			return true;
		}

		/// <summary>
		/// The rules (comma separated) that the grid's edits must reach first: before one of them
		/// runs, the added, updated and deleted rows go into the bound collection (the applet's
		/// BindAddedGridRows / BindUpdatedGridRows), unsaved.
		/// </summary>
		public string BindEditsBefore
		{
			get { return (string)ViewState["BindEditsBefore"] ?? ""; }
			set { ViewState["BindEditsBefore"] = value; }
		}

		/// <summary>True when BindEditsBefore names the rule.</summary>
		internal bool BindsEditsBefore(string ruleName)
		{
			return Names(BindEditsBefore, ruleName);
		}

		/// <summary>
		/// The rules (comma separated) before which the grid's edits are saved: the added, updated
		/// and deleted rows go through the applet's AddGridRows / UpdateGridRows / DeleteGridRows.
		/// </summary>
		public string SaveEditsBefore
		{
			get { return (string)ViewState["SaveEditsBefore"] ?? ""; }
			set { ViewState["SaveEditsBefore"] = value; }
		}

		/// <summary>True when SaveEditsBefore names the rule.</summary>
		internal bool SavesEditsBefore(string ruleName)
		{
			return Names(SaveEditsBefore, ruleName);
		}

		private static bool Names(string rules, string ruleName)
		{
			foreach (string rule in rules.Split(','))
				if (rule.Trim().Length > 0 && string.Equals(rule.Trim(), ruleName, StringComparison.OrdinalIgnoreCase))
					return true;
			return false;
		}

		/// <summary>The rule fired after a cell was edited, with the GridState.</summary>
		public string OnCellChangeRuleId
		{
			get { return (string)ViewState["OnCellChangeRuleId"] ?? ""; }
			set { ViewState["OnCellChangeRuleId"] = value; }
		}

		/// <summary>The rule that fills the grid when its view shows (once, before the grid renders).</summary>
		public string OnLoadRuleId
		{
			get { return (string)ViewState["OnLoadRuleId"] ?? ""; }
			set { ViewState["OnLoadRuleId"] = value; }
		}

		#endregion

		#region State pass-through

		/// <summary>The columns.</summary>
		public GridColumnCollection Columns { get { return State.Columns; } }

		/// <summary>The column with the id, null when none.</summary>
		public GridColumn FindColById(string id)
		{
			return State.Columns[id];
		}

		/// <summary>The column id or path of the row key.</summary>
		public string KeyColumn
		{
			get { return State.KeyColumn; }
			set { State.KeyColumn = value; }
		}

		/// <summary>Several rows may be selected.</summary>
		public bool MultiSelect
		{
			get { return State.MultiSelect; }
			set { State.MultiSelect = value; }
		}

		/// <summary>Rows may be added.</summary>
		public bool CanAdd
		{
			get { return State.CanAdd; }
			set { State.CanAdd = value; }
		}

		/// <summary>Rows may be deleted.</summary>
		public bool CanDelete
		{
			get { return State.CanDelete; }
			set { State.CanDelete = value; }
		}

		/// <summary>Cells may be edited.</summary>
		public bool CanEdit
		{
			get { return State.CanEdit; }
			set { State.CanEdit = value; }
		}

		/// <summary>The access id the user needs to add rows (0: no check).</summary>
		public int AddAccessID
		{
			get { return State.AddAccessID; }
			set { State.AddAccessID = value; }
		}

		/// <summary>The access id the user needs to edit cells (0: no check).</summary>
		public int EditAccessID
		{
			get { return State.EditAccessID; }
			set { State.EditAccessID = value; }
		}

		/// <summary>The access id the user needs to delete rows (0: no check).</summary>
		public int DeleteAccessID
		{
			get { return State.DeleteAccessID; }
			set { State.DeleteAccessID = value; }
		}

		/// <summary>True when the access id is 0 or the applet's user has it.</summary>
		private bool UserHasAccess(int accessId)
		{
			if (accessId == 0)
				return true;
			Welririx.UI.Web.Controls.Page page = WelririxPage;
			return page != null && page.Applet != null && page.Applet.CurrentUser != null
				&& page.Applet.CurrentUser.HasAccess(accessId);
		}

		/// <summary>Rows may be added now: CanAdd and the user has AddAccessID.</summary>
		private bool AddAllowed { get { return State.CanAdd && UserHasAccess(State.AddAccessID); } }

		/// <summary>Cells may be edited now: CanEdit and the user has EditAccessID.</summary>
		private bool EditAllowed { get { return State.CanEdit && UserHasAccess(State.EditAccessID); } }

		/// <summary>Rows may be deleted now: CanDelete and the user has DeleteAccessID.</summary>
		private bool DeleteAllowed { get { return State.CanDelete && UserHasAccess(State.DeleteAccessID); } }

		/// <summary>The column ids are the data fields.</summary>
		public bool UseBindForId
		{
			get { return State.UseBindForId; }
			set { State.UseBindForId = value; }
		}

		/// <summary>The id of the column the rows are sorted by.</summary>
		public string SortColumn
		{
			get { return State.SortColumn; }
			set
			{
				State.SortColumn = value;
				State.Invalidate();
			}
		}

		/// <summary>Ascending sort.</summary>
		public bool SortAscending
		{
			get { return State.SortAscending; }
			set
			{
				State.SortAscending = value;
				State.Invalidate();
			}
		}

		/// <summary>The key of the (first) selected row; setting it selects that row.</summary>
		public object SelectedKey
		{
			get { return State.SelectedKey; }
			set { State.SelectedKey = value; }
		}

		/// <summary>The grid's data, for resetting it.</summary>
		public GridCollectionData CollectionData { get { return new GridCollectionData(State); } }

		/// <summary>Shows the data in place of the current data.</summary>
		public Result AddData(object data)
		{
			return State.AddData(data, false);
		}

		/// <summary>Shows the data; append adds a table's rows to the current table.</summary>
		public Result AddData(object data, bool append)
		{
			return State.AddData(data, append);
		}

		/// <summary>Adds an empty row that the applet fills as data and returns its key (edited on the page, it is one of the UpdatedRows).</summary>
		public string AddRow()
		{
			return State.AddDataRow();
		}

		/// <summary>Sets a cell of a row.</summary>
		public Result SetCellData(object rowKey, string columnId, object value)
		{
			return State.SetCellData(rowKey, columnId, value);
		}

		/// <summary>Makes a cell a list of choices with the value selected.</summary>
		public Result SetCellValueList(object rowKey, string columnId, IDictionary list, object value)
		{
			return State.SetCellValueList(rowKey, columnId, list, value);
		}

		/// <summary>Shows a validation message at the column (CmdSetValidationMsg "grid!column").</summary>
		public void SetValidationMessage(string columnId, string message)
		{
			if (string.IsNullOrEmpty(message))
				m_ColumnMessages.Remove(columnId ?? "");
			else
				m_ColumnMessages[columnId ?? ""] = message;
		}

		#endregion

		#region Markup columns

		/// <summary>Takes &lt;gridcolumn&gt; children as the grid's columns.</summary>
		protected override void AddParsedSubObject(object obj)
		{
			GridColumn column = obj as GridColumn;
			if (column != null)
			{
				m_MarkupColumns.Add(column);
				if (m_State != null && !m_SessionState)
					m_State.Columns.Add(column);
				Controls.Add(column);
			}
			else if (!(obj is LiteralControl))
				base.AddParsedSubObject(obj);
		}

		#endregion

		#region Postback

		private string SelectionName { get { return UniqueID + "$sel"; } }

		private string CellName(GridState.GridRow row, int columnIndex)
		{
			return UniqueID + "$cell$" + GridState.KeyText(row.Key) + "$" + columnIndex.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Reads the selection boxes of the page shown and the edited cells.</summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			GridState state = State;
			RebindSource();
			if (postCollection[UniqueID + "$shown"] == null)
				return false;
			IList<GridState.GridRow> pageRows = state.PageRows;
			if (postCollection[UniqueID + "$selshown"] != null)
			{
				string[] posted = postCollection.GetValues(SelectionName) ?? new string[0];
				state.SetPageSelection(pageRows, new List<string>(posted));
			}
			bool changed = false;
			if (EditAllowed && IsEnabled)
			{
				List<KeyValuePair<GridState.GridRow, KeyValuePair<GridColumn, string>>> edits = new List<KeyValuePair<GridState.GridRow, KeyValuePair<GridColumn, string>>>();
				foreach (GridState.GridRow row in pageRows)
				{
					for (int i = 0; i < state.Columns.Count; i++)
					{
						GridColumn column = state.Columns[i];
						string value = postCollection[CellName(row, i)];
						if (value == null || !IsEditable(column))
							continue;
						object current = row.Cells[column.Key].Value;
						string shown = row.Cells[column.Key].ValueList != null ? Convert.ToString(current) : column.FormatValue(current, row.Item);
						if (value != shown)
							edits.Add(new KeyValuePair<GridState.GridRow, KeyValuePair<GridColumn, string>>(row, new KeyValuePair<GridColumn, string>(column, value)));
					}
				}
				foreach (KeyValuePair<GridState.GridRow, KeyValuePair<GridColumn, string>> edit in edits)
					state.SetPostedCellValue(edit.Key.Key, edit.Value.Key, edit.Value.Value);
				changed = edits.Count > 0;
			}
			return changed;
		}

		/// <summary>Fires OnCellChangeRuleId after cells were edited.</summary>
		public void RaisePostDataChangedEvent()
		{
			FireRule(OnCellChangeRuleId, State);
		}

		/// <summary>
		/// Handles the grid's links: "page:n", "sort:column", "detail:key", "delete:key",
		/// "select:key", "zoom:columnIndex:key", "add".
		/// </summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			GridState state = State;
			string arg = eventArgument ?? "";
			int colon = arg.IndexOf(':');
			string verb = colon < 0 ? arg : arg.Substring(0, colon);
			string rest = colon < 0 ? "" : arg.Substring(colon + 1);
			switch (verb)
			{
				case "page":
					int page;
					if (int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out page))
						state.PageIndex = page;
					break;
				case "sort":
					if (string.Equals(state.SortColumn, rest, StringComparison.OrdinalIgnoreCase))
						state.SortAscending = !state.SortAscending;
					else
					{
						state.SortColumn = rest;
						state.SortAscending = true;
					}
					state.Invalidate();
					break;
				case "detail":
					{
						GridState.GridRow row = state.FindRow(rest);
						if (row == null)
							break;
						state.SelectedKey = row.Key;
						state.EditorKey = row.Key;
						FireRule(OnDetailRuleId, state);
					}
					break;
				case "delete":
					if (DeleteAllowed && state.DeleteRow(rest).IsSuccess)
						FireRule(OnAfterRowDeleteRuleId, state);
					break;
				case "select":
					{
						GridState.GridRow row = state.FindRow(rest);
						if (row == null)
							break;
						state.SelectedKey = row.Key;
						FireRule(OnDoubleClickRuleId, state);
					}
					break;
				case "zoom":
					{
						int colon2 = rest.IndexOf(':');
						int columnIndex;
						if (colon2 < 0 || !int.TryParse(rest.Substring(0, colon2), NumberStyles.Integer, CultureInfo.InvariantCulture, out columnIndex)
							|| columnIndex < 0 || columnIndex >= state.Columns.Count)
							break;
						GridState.GridRow row = state.FindRow(rest.Substring(colon2 + 1));
						if (row == null)
							break;
						GridColumn column = state.Columns[columnIndex];
						state.SelectedKey = row.Key;
						state.LastZoomColumn = column.Key;
						string zoomColumn = string.IsNullOrEmpty(column.ZoomColumn) ? column.Key : column.ZoomColumn;
						FireRule(column.ZoomRule, row.Cells[zoomColumn].Value);
					}
					break;
				case "popup":
					{
						int colon2 = rest.IndexOf(':');
						int columnIndex;
						if (colon2 < 0 || !int.TryParse(rest.Substring(0, colon2), NumberStyles.Integer, CultureInfo.InvariantCulture, out columnIndex)
							|| columnIndex < 0 || columnIndex >= state.Columns.Count)
							break;
						GridState.GridRow row = state.FindRow(rest.Substring(colon2 + 1));
						if (row == null)
							break;
						// the rule's source is the cell ("grid!column"): a popup's callback sets it
						state.EditorKey = row.Key;
						if (WelririxPage != null && WelririxPage.Applet != null && WelririxPage.Applet.VContext != null)
							WelririxPage.Applet.VContext.SourceID = ClientID + "!" + state.Columns[columnIndex].Key;
						FireRule(state.Columns[columnIndex].PopupRule);
					}
					break;
				case "add":
					if (!AddAllowed)
						break;
					// an edited grid's add rule takes the row typed so far; the next row comes once none is left pending
					if (OnAddRuleId.Length > 0 && !AcceptTypedRows())
						FireRule(OnAddRuleId, state);
					else if (state.AddedRows.Count == 0 || OnAddRuleId.Length == 0)
						state.EditorKey = state.AddRow();
					break;
			}
		}

		/// <summary>Registers for the next postback so that an emptied selection is read.</summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Page != null)
				Page.RegisterRequiresPostBack(this);
			if (OnLoadRuleId.Length > 0 && ViewState["Loaded"] == null)
			{
				ViewState["Loaded"] = true;
				FireRule(OnLoadRuleId);
			}
			RebindSource();
		}

		#endregion

		#region Rendering

		private bool IsEditable(GridColumn column)
		{
			return EditAllowed && !column.ReadOnly && !column.IsButton && column.IsShown && !string.IsNullOrEmpty(column.Key);
		}

		private bool HasSelection
		{
			get { return State.MultiSelect || ShowSelection || OnDoubleClickRuleId.Length > 0; }
		}

		/// <summary>Writes the title, pagers, the table and the messages.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			GridState state = State;
			state.PageSize = PageSize;
			IList<GridState.GridRow> rows = state.PageRows;
			List<GridColumn> shown = new List<GridColumn>();
			foreach (GridColumn c in state.Columns)
				if (c.IsShown && (c.ColumnType != GridColumnType.DeleteButton || DeleteAllowed))
					shown.Add(c);

			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$shown");
			writer.AddAttribute(HtmlTextWriterAttribute.Value, "1");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
			bool selection = HasSelection && IsEnabled;
			if (selection)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
				writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$selshown");
				writer.AddAttribute(HtmlTextWriterAttribute.Value, "1");
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
			}

			if (Title.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-grid-title");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				writer.WriteEncodedText(Title);
				writer.RenderEndTag();
			}
			string position = PagerPosition.ToLowerInvariant();
			if (position.StartsWith("top", StringComparison.Ordinal))
				RenderPager(writer, state);

			writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-grid-table");
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, CellSpacing.ToString(CultureInfo.InvariantCulture));
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, Math.Max(CellPadding, 2).ToString(CultureInfo.InvariantCulture));
			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			writer.RenderBeginTag(HtmlTextWriterTag.Thead);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			if (selection)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Th);
				writer.RenderEndTag();
			}
			foreach (GridColumn c in shown)
				RenderHeader(writer, state, c);
			writer.RenderEndTag();
			writer.RenderEndTag();

			writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
			if (rows.Count == 0)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.AddAttribute(HtmlTextWriterAttribute.Colspan, (shown.Count + (selection ? 1 : 0)).ToString(CultureInfo.InvariantCulture));
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-grid-empty");
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.WriteEncodedText("No records.");
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			foreach (GridState.GridRow row in rows)
				RenderRow(writer, state, row, shown, selection);
			writer.RenderEndTag();
			writer.RenderEndTag();

			if (position != "top")
				RenderPager(writer, state);

			if (AddAllowed && IsEnabled && (OnAddRuleId.Length > 0 || EditAllowed))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("add"));
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-grid-add");
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.WriteEncodedText("Add");
				writer.RenderEndTag();
			}
			foreach (KeyValuePair<string, string> message in m_ColumnMessages)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-validation");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "red");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				GridColumn column = state.Columns[message.Key];
				string header = column == null || string.IsNullOrEmpty(column.HeaderText) ? message.Key : column.HeaderText;
				writer.WriteEncodedText(header + ": " + message.Value);
				writer.RenderEndTag();
			}
			RenderValidationMessage(writer);
		}

		private void RenderHeader(HtmlTextWriter writer, GridState state, GridColumn c)
		{
			if (!c.Width.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, c.Width.ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Th);
			string header = c.HeaderText ?? "";
			bool sortable = !c.IsButton && (!string.IsNullOrEmpty(c.SortField) || !string.IsNullOrEmpty(c.DataField)) && c.Key.Length > 0;
			if (sortable && header.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("sort:" + c.Key));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				writer.WriteEncodedText(header);
				writer.RenderEndTag();
				if (string.Equals(state.SortColumn, c.Key, StringComparison.OrdinalIgnoreCase))
					writer.Write(state.SortAscending ? " &#9650;" : " &#9660;");
			}
			else
				writer.WriteEncodedText(header);
			writer.RenderEndTag();
		}

		private void RenderRow(HtmlTextWriter writer, GridState state, GridState.GridRow row, List<GridColumn> shown, bool selection)
		{
			string keyText = GridState.KeyText(row.Key);
			bool selected = state.IsSelected(row.Key);
			if (selected)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-selected");
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			if (selection)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.AddAttribute(HtmlTextWriterAttribute.Type, state.MultiSelect ? "checkbox" : "radio");
				writer.AddAttribute(HtmlTextWriterAttribute.Name, SelectionName);
				writer.AddAttribute(HtmlTextWriterAttribute.Value, keyText);
				if (selected)
					writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
				writer.RenderBeginTag(HtmlTextWriterTag.Input);
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			bool selectLinkDone = false;
			foreach (GridColumn c in shown)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				int columnIndex = state.Columns.IndexOf(c);
				switch (c.ColumnType)
				{
					case GridColumnType.DetailButton:
						RenderLink(writer, "detail:" + keyText, "Details");
						break;
					case GridColumnType.DeleteButton:
						RenderLink(writer, "delete:" + keyText, "Delete");
						break;
					case GridColumnType.EditButton:
						RenderLink(writer, "detail:" + keyText, "Edit");
						break;
					case GridColumnType.SelectButton:
						RenderLink(writer, "select:" + keyText, "Select");
						break;
					default:
						GridState.GridCell cell = row.Cells[c.Key];
						if (IsEditable(c) && IsEnabled)
							RenderEditor(writer, row, c, cell, columnIndex);
						else if (c.ColumnType == GridColumnType.CheckBox)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
							writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
							string v = Convert.ToString(cell.Value).Trim();
							if (v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(v, "Y", StringComparison.OrdinalIgnoreCase))
								writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
							writer.RenderBeginTag(HtmlTextWriterTag.Input);
							writer.RenderEndTag();
						}
						else
						{
							string text = c.FormatValue(cell.Value, row.Item);
							if (!string.IsNullOrEmpty(c.ZoomRule) && IsEnabled && text.Length > 0)
								RenderLink(writer, "zoom:" + columnIndex.ToString(CultureInfo.InvariantCulture) + ":" + keyText, text);
							else if (!selectLinkDone && OnDoubleClickRuleId.Length > 0 && IsEnabled && text.Length > 0)
							{
								RenderLink(writer, "select:" + keyText, text);
								selectLinkDone = true;
							}
							else
								writer.WriteEncodedText(text);
						}
						if (!string.IsNullOrEmpty(c.PopupRule) && IsEnabled)
							RenderLink(writer, "popup:" + columnIndex.ToString(CultureInfo.InvariantCulture) + ":" + keyText, "...");
						break;
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}

		private void RenderEditor(HtmlTextWriter writer, GridState.GridRow row, GridColumn c, GridState.GridCell cell, int columnIndex)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name, CellName(row, columnIndex));
			if (cell.ValueList != null)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Select);
				string current = Convert.ToString(cell.Value);
				foreach (DictionaryEntry entry in cell.ValueList)
				{
					string value = Convert.ToString(entry.Value);
					writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
					if (value == current)
						writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
					writer.RenderBeginTag(HtmlTextWriterTag.Option);
					writer.WriteEncodedText(Convert.ToString(entry.Key));
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text");
			writer.AddAttribute(HtmlTextWriterAttribute.Value, c.FormatValue(cell.Value, row.Item));
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}

		private void RenderLink(HtmlTextWriter writer, string argument, string text)
		{
			if (!IsEnabled)
			{
				writer.WriteEncodedText(text);
				return;
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref(argument));
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.WriteEncodedText(text);
			writer.RenderEndTag();
		}

		private void RenderPager(HtmlTextWriter writer, GridState state)
		{
			int pages = state.PageCount;
			int count = state.Count;
			if (pages <= 1 && !PagerRowCount)
				return;
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-grid-pager");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			if (PagerRowCount)
				writer.WriteEncodedText(count.ToString(CultureInfo.CurrentCulture) + (count == 1 ? " row " : " rows "));
			if (pages > 1)
			{
				if (PagerPageIndex || PagerPageCount)
					writer.WriteEncodedText("Page " + (state.PageIndex + 1).ToString(CultureInfo.CurrentCulture)
						+ (PagerPageCount ? " of " + pages.ToString(CultureInfo.CurrentCulture) : "") + " ");
				if (state.PageIndex > 0)
				{
					RenderLink(writer, "page:" + (state.PageIndex - 1).ToString(CultureInfo.InvariantCulture), "<");
					writer.Write(" ");
				}
				int links = Math.Max(1, PagerLinkCount);
				int first = Math.Max(0, Math.Min(state.PageIndex - links / 2, pages - links));
				int last = Math.Min(pages - 1, first + links - 1);
				for (int p = first; p <= last; p++)
				{
					if (p == state.PageIndex)
					{
						writer.RenderBeginTag(HtmlTextWriterTag.B);
						writer.Write((p + 1).ToString(CultureInfo.InvariantCulture));
						writer.RenderEndTag();
					}
					else
						RenderLink(writer, "page:" + p.ToString(CultureInfo.InvariantCulture), (p + 1).ToString(CultureInfo.InvariantCulture));
					writer.Write(" ");
				}
				if (state.PageIndex < pages - 1)
					RenderLink(writer, "page:" + (state.PageIndex + 1).ToString(CultureInfo.InvariantCulture), ">");
			}
			writer.RenderEndTag();
		}

		/// <summary>The grid is a div of class wx-grid.</summary>
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-grid");
			base.AddAttributesToRender(writer);
		}

		/// <summary>Columns are not rendered as children.</summary>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
		}

		#endregion
	}
}
