#region Using
using System;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
#endregion

namespace Welririx.UI.Web
{
	public abstract partial class VisualApplet
	{
		#region Constants
		/// <summary>The moniker of the generic search popup.</summary>
		public const string GenericSearchMoniker = "Welririx.Search.GenericSearchApplet";

		private const string PopupTargetKey = "SystemPopupTarget";
		#endregion

		#region Fields
		private bool m_PerformToWindow = true;
		private bool m_RuleRan;
		private readonly HashSet<string> m_SetThisRequest = new HashSet<string>();
		#endregion

		#region Generic search popup
		/// <summary>
		/// Opens the generic search popup for the property the control that posted back is bound to
		/// (its DataMember component and property path); the picked value goes into that control and
		/// its property (SystemPopupClosed).
		/// </summary>
		protected Result SystemPopupSearch()
		{
			Control source = FindControl(VContext == null ? null : VContext.SourceID);
			WelririxControl bound = source as WelririxControl;
			if (bound == null || !bound.IsBound || String.IsNullOrEmpty(bound.Bind))
			{
				return Result.Failure("The field that asked for the search is bound to no property");
			}
			object component = Page == null ? null : Page.GetDataSource(bound.EffectiveDataMember);
			if (component == null)
			{
				return Result.Failure("No record " + bound.EffectiveDataMember + " for the search");
			}
			string path = bound.Bind.Substring(bound.Bind.IndexOf('.') + 1).Replace("#", "");
			return OpenSystemPopup(component.GetType().FullName, component.GetType().Name + "." + path, new EventDelegate(SystemPopupClosed));
		}

		/// <summary>
		/// Opens the generic search popup over the values of the CommonID's property (e.g.
		/// "ToolCost.Tool.Code": the codes of the tools) for the component of the moniker; the
		/// picked value goes into the control that posted back (SystemPopupClosed).
		/// </summary>
		protected Result SystemPopupSearch(string moniker, string commonId)
		{
			return OpenSystemPopup(moniker, commonId, new EventDelegate(SystemPopupClosed));
		}

		/// <summary>
		/// Opens the generic search popup over the values of the CommonID's property for the
		/// component of the moniker; the callback gets the popup's GridState (SelectedKey is the
		/// picked value).
		/// </summary>
		protected Result SystemPopupSearch(string moniker, string commonId, EventDelegate callback)
		{
			return OpenSystemPopup(moniker, commonId, callback);
		}

		/// <summary>
		/// Puts the value picked in a popup into the control that opened it (and the property it
		/// is bound to): the first cell of the selected row of a GridState, else the first value.
		/// Nothing when the popup closed without a value.
		/// </summary>
		public Result SystemPopupClosed(params object[] values)
		{
			if (values == null || values.Length == 0 || values[0] == null)
			{
				return Result.Success;
			}
			object value = values[0];
			GridState gs = value as GridState;
			if (gs != null)
			{
				GridState.GridRowCollection rows = gs.SelectedRows;
				if (rows.Count == 0)
				{
					return Result.Success;
				}
				value = rows[0].Cells.Count > 0 ? rows[0].Cells[0].Value : gs.SelectedKey;
			}
			string[] target = GetStateValue(PopupTargetKey) as string[];
			ClearStateValue(PopupTargetKey);
			if (target == null || String.IsNullOrEmpty(target[0]))
			{
				return Result.Failure("No field to take the picked value");
			}
			Result result = SetControlValue(target[0], value);
			if (!String.IsNullOrEmpty(target[1]) && !String.IsNullOrEmpty(target[2]))
			{
				object component = GetComponentProperty(target[1]);
				if (component != null && !DataPath.SetValue(component, target[2], value))
				{
					result += Result.Failure("Cannot set " + target[1] + "." + target[2]);
				}
			}
			return result;
		}

		/// <summary>
		/// Opens the generic search popup (Welririx.Search.GenericSearchApplet) over the values of
		/// the CommonID's property for the component of the moniker: modal shows it as a popup,
		/// initialSearch lists the values at once. It closes with its GridState (SelectedKey and the
		/// first cell of the selected row hold the picked value) for the callback.
		/// </summary>
		protected Result OpenGenericSearchWindow(EventDelegate callback, bool modal, bool initialSearch, string moniker, string commonId)
		{
			return CallChildApplet(GenericSearchMoniker, callback, modal, initialSearch, moniker, commonId);
		}

		private Result OpenSystemPopup(string moniker, string commonId, EventDelegate callback)
		{
			return OpenGenericSearchWindow(callback, true, true, moniker, commonId);
		}

		/// <summary>
		/// Keeps the control that opened a popup (and the property it is bound to) as the field
		/// SystemPopupClosed fills: CallChildApplet does it for every child called back there.
		/// </summary>
		private void SavePopupTarget()
		{
			string sourceId = VContext == null ? null : VContext.SourceID;
			string member = null;
			string path = null;
			WelririxControl bound = FindControl(sourceId) as WelririxControl;
			if (bound != null && bound.IsBound && !String.IsNullOrEmpty(bound.Bind) && bound.Bind.IndexOf('.') > 0)
			{
				member = bound.EffectiveDataMember;
				path = bound.Bind.Substring(bound.Bind.IndexOf('.') + 1).Replace("#", "");
			}
			SaveStateValue(PopupTargetKey, new string[] { bound != null ? bound.ClientID : sourceId, member, path });
		}
		#endregion

		#region Inline children
		/// <summary>
		/// Calls the child applet as a lookup for the field being typed in (its InitView gets the
		/// arguments); like every popup it shows in the same browser window, and the callback gets
		/// its close values.
		/// </summary>
		protected Result CallChildAppletInline(string moniker, EventDelegate callback, params object[] args)
		{
			return CallChildApplet(moniker, callback, args);
		}

		/// <summary>
		/// Takes into the components the values typed into the pages of the contained child applets
		/// (FromWindow of each), before a save.
		/// </summary>
		protected Result FromChildApplets()
		{
			Result result = Result.Success;
			foreach (VisualDelegate link in new List<VisualDelegate>(ChildDelegates))
			{
				if (!(link is ContainedVisualDelegate))
				{
					continue;
				}
				VisualApplet child = GetApplet(link);
				if (child != null && !child.IsClosed)
				{
					if (child.Page == null || !child.Page.IsLive)
					{
						child.VContext.Page = Page;
					}
					result += child.FromWindow();
				}
			}
			return result;
		}
		#endregion

		#region Controls and components
		/// <summary>
		/// True (the default at each request) when, after the request's rule, the page shows the
		/// bound controls' values read again from the components (ToWindowObjects); a rule sets it
		/// false to keep the controls as they are (e.g. after filling them from a popup).
		/// </summary>
		protected bool PerformToWindow
		{
			get { return m_PerformToWindow; }
			set { m_PerformToWindow = value; }
		}

		/// <summary>
		/// Shows in the bound input controls inside the container the values of the properties they
		/// are bound to (the grids read their collections again). Controls holding an invalid entry
		/// and those set by SetControlValue in this request keep their values.
		/// </summary>
		protected Result ToWindowObjects(Control container)
		{
			return ToWindowObjects(container, false);
		}

		/// <summary>
		/// Shows the bound values in the input controls inside the container; onlyUntouched leaves
		/// the controls whose value the rule of this request changed (it differs from the value the
		/// control had when the rule began).
		/// </summary>
		private Result ToWindowObjects(Control container, bool onlyUntouched)
		{
			Welririx.UI.Web.Controls.Page page = Page;
			if (container == null || page == null)
			{
				return Result.Failure("No page to show the values on");
			}
			foreach (Control control in Descendants(container))
			{
				Welririx.UI.Web.Controls.Grid grid = control as Welririx.UI.Web.Controls.Grid;
				if (grid != null)
				{
					grid.State.Invalidate();
					continue;
				}
				WelririxControl bound = control as WelririxControl;
				IValueControl valueControl = control as IValueControl;
				if (bound == null || valueControl == null || !(control is IPostBackDataHandler) || !bound.IsBound || !bound.IsValid || m_SetThisRequest.Contains(control.ClientID))
				{
					continue;
				}
				if (onlyUntouched && (!ControlValues.ContainsKey(control.ClientID) || !Object.Equals(ControlValues[control.ClientID], valueControl.Value)))
				{
					continue;
				}
				object source = page.GetDataSource(bound.EffectiveDataMember);
				if (source == null)
				{
					continue;
				}
				string path = bound.DataField.Length > 0 ? bound.DataField : bound.Bind.Substring(bound.Bind.IndexOf('.') + 1);
				valueControl.Value = DataPath.GetValue(source, path);
			}
			return Result.Success;
		}

		/// <summary>Shows the bound values in the controls of the added views (agency and detail pages) inside the container.</summary>
		protected Result AgencyToWindowObjects(Control container)
		{
			Welririx.UI.Web.Controls.Page page = Page;
			if (container == null || page == null)
			{
				return Result.Failure("No page to show the values on");
			}
			Result result = Result.Success;
			foreach (AddedView view in AddedViews)
			{
				Control holder = page.FindAppletControl(view.ID);
				if (holder != null && IsInside(holder, container))
				{
					result += ToWindowObjects(holder);
				}
			}
			return result;
		}

		/// <summary>
		/// Takes the values of the bound controls of the applet's page into the properties they are
		/// bound to (a contained applet's part of a save); entries that do not convert stay on the
		/// page with their message.
		/// </summary>
		public virtual Result FromWindow()
		{
			Welririx.UI.Web.Controls.Page page = Page;
			if (page == null || !page.IsLive)
			{
				return Result.Success;
			}
			Result result = Result.Success;
			foreach (Control control in page.AllControls())
			{
				WelririxControl bound = control as WelririxControl;
				IValueControl valueControl = control as IValueControl;
				if (bound == null || valueControl == null || control is Welririx.UI.Web.Controls.Grid || !bound.IsBound || !bound.IsValid || bound.ReadOnly)
				{
					continue;
				}
				string bind = bound.Bind;
				int dot = bind.IndexOf('.');
				if (dot < 0 || !CompList.Contains(bind.Substring(0, dot)))
				{
					continue;
				}
				object component = CompList.GetObject(bind.Substring(0, dot));
				try
				{
					DataPath.SetValue(component, bind.Substring(dot + 1), valueControl.Value);
				}
				catch (FormatException ex)
				{
					result += Result.Failure(ex.Message);
				}
			}
			return result;
		}

		/// <summary>Shows the components' values in every bound control of the applet's live page (ToWindowObjects on the page).</summary>
		public Result ShowComponentValues()
		{
			if (Page == null || !Page.IsLive)
			{
				return Result.Failure("The applet's page is not being shown");
			}
			return ToWindowObjects(Page);
		}

		/// <summary>Called by the page when a rule of the applet ran in this request.</summary>
		internal void NoteRuleRan()
		{
			m_RuleRan = true;
		}

		/// <summary>
		/// Called by the page before it renders: after a rule, unless the rule set PerformToWindow
		/// false, the bound controls the rule left as they were show the components' values again
		/// (a property the rule changed shows its new value).
		/// </summary>
		public Result RefreshWindow()
		{
			Result result = Result.Success;
			if (m_RuleRan && m_PerformToWindow && Page != null && Page.IsLive)
			{
				result = ToWindowObjects(Page, true);
			}
			return result;
		}

		/// <summary>Starts a request: PerformToWindow is true again and no rule has run.</summary>
		internal void ResetRequestState()
		{
			m_PerformToWindow = true;
			m_RuleRan = false;
			m_SetThisRequest.Clear();
		}

		/// <summary>Notes a control set by SetControlValue (or a value kept for its page) in this request: ToWindowObjects leaves it.</summary>
		internal void NoteSetControl(Control control)
		{
			if (control != null)
			{
				m_SetThisRequest.Add(control.ClientID);
			}
		}

		private static IEnumerable<Control> Descendants(Control root)
		{
			Stack<Control> stack = new Stack<Control>();
			stack.Push(root);
			while (stack.Count > 0)
			{
				Control control = stack.Pop();
				if (control != root)
				{
					yield return control;
				}
				for (int i = control.Controls.Count - 1; i >= 0; i--)
				{
					stack.Push(control.Controls[i]);
				}
			}
		}

		private static bool IsInside(Control control, Control container)
		{
			for (Control c = control; c != null; c = c.Parent)
			{
				if (c == container)
				{
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Zoom
		/// <summary>The rule the page gives grid columns that name an applet to open (GridColumn.Zoom).</summary>
		public const string ZoomRuleName = "OpenZoomApplet";

		/// <summary>
		/// A click on the value of a grid column that names an applet (GridColumn.Zoom): opens that
		/// applet with the value as its key.
		/// </summary>
		public Result OpenZoomApplet(object value)
		{
			Welririx.UI.Web.Controls.Grid grid = FindControl(VContext == null ? null : VContext.SourceID) as Welririx.UI.Web.Controls.Grid;
			GridColumn column = grid == null || grid.State.LastZoomColumn == null ? null : grid.State.Columns[grid.State.LastZoomColumn];
			if (column == null || String.IsNullOrEmpty(column.Zoom))
			{
				return Result.Failure("The grid names no screen to open");
			}
			return OpenApplet(column.Zoom, value);
		}
		#endregion

		#region Searches
		/// <summary>
		/// Runs a query built from CommonIDs: the select-ops are the columns, the where-ops the
		/// conditions (the first select-op names the module and the root component). Tables[0] of
		/// the pager holds the rows; NoDataFound when none.
		/// </summary>
		protected Result GetSearchResults(out DataSetPager pager, DBOperativeCollection select, DBOperativeCollection where)
		{
			pager = null;
			IDOperativeByCommonID first = null;
			if (select != null)
			{
				foreach (IDOperative op in select)
				{
					first = op as IDOperativeByCommonID;
					if (first != null)
					{
						break;
					}
				}
			}
			if (first == null)
			{
				return Result.Failure("A search needs at least one column");
			}
			SqlBuilder builder = new SqlBuilder(CurrentUser == null ? null : CurrentUser.UsersDefaultProvider);
			string root = first.CommonID.Split('.')[0];
			Result result = builder.AddTableToQuery(first.Module, root);
			foreach (IDOperative op in select)
			{
				builder.SelectOperatives.Add(op);
			}
			result += builder.SetAllWhereOperatives(where ?? new DBOperativeCollection());
			if (!result.IsSuccess)
			{
				return result;
			}
			return builder.ExecuteSql(out pager);
		}
		#endregion
	}
}
