#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Search
{
	/// <summary>
	/// A lookup screen: a search form whose filled fields become where-ops over the searched
	/// collection, and a result grid bound to that collection. A popup lookup (modal) hands the
	/// selected row back to its caller.
	/// </summary>
	public abstract class SearchApplet : ChildVisualApplet
	{
		#region Fields
		private bool m_UseDistinctSelect;
		private DBOperativeCollection m_FixedWheres;
		private int m_MaxRecords;
		#endregion

		#region Properties
		/// <summary>True when the search selects distinct rows.</summary>
		protected virtual bool UseDistinctSelect
		{
			get { return m_UseDistinctSelect; }
			set { m_UseDistinctSelect = value; }
		}

		/// <summary>The most rows a search loads (0: no limit).</summary>
		protected int MaxRecords
		{
			get { return m_MaxRecords; }
			set { m_MaxRecords = value < 0 ? 0 : value; }
		}

		/// <summary>
		/// The CompList id of the searched collection: state "SearchCollectionID" when set, else
		/// the collection class that the live view's result grid names (kept in state, so that a
		/// search from a popup of the lookup finds it too), else the first component collection in
		/// CompList.
		/// </summary>
		protected virtual string SearchCollectionID
		{
			get
			{
				string id = GetStateValue("SearchCollectionID") as string;
				if (id != null)
				{
					return id;
				}
				id = SearchCollectionOfView();
				if (id != null)
				{
					SaveStateValue("SearchCollectionID", id);
					return id;
				}
				foreach (string key in CompList.IDs)
				{
					if (CompList.GetByID(key) is IComponentCollection)
					{
						return key;
					}
				}
				return SearchCollectionOfView();
			}
			set
			{
				SaveStateValue("SearchCollectionID", value);
			}
		}
		/// <summary>
		/// The collection the view's result grid names by its DataMember (the name of a component
		/// collection class of the lookup's namespace, else of another module's), put into CompList
		/// under that id the first time; null when the live view names none.
		/// </summary>
		private string SearchCollectionOfView()
		{
			if (Page == null || !Page.IsLive)
			{
				return null;
			}
			foreach (Control control in Page.AllControls())
			{
				Grid grid = control as Grid;
				string member = grid == null ? null : grid.DataMember;
				string typeName = String.IsNullOrEmpty(member) ? null : GetType().Namespace + "." + member;
				Type type = typeName == null ? null : Welririx.Core.Data.Mapping.MapRegistry.FindType(typeName)
					?? Welririx.Core.Data.Mapping.MapRegistry.AllComponentTypes().FirstOrDefault(t => t.Name == member && typeof(IComponentCollection).IsAssignableFrom(t));
				if (type != null && typeof(IComponentCollection).IsAssignableFrom(type)
					&& (CompList.GetByID(member) is IComponentCollection || CompList.Add(type.FullName, member) != null))
				{
					return member;
				}
			}
			return null;
		}
		#endregion

		#region InitView
		/// <summary>Opens the lookup page.</summary>
		protected Result InitView(bool modal, string url)
		{
			return InitView(modal, false, url);
		}

		/// <summary>Opens the lookup page, as a popup when modal; initialSearch runs the search when it first shows.</summary>
		protected Result InitView(bool modal, bool initialSearch, string url)
		{
			SaveStateValue("SearchInitial", initialSearch);
			return modal ? OpenModalWindow(url) : OpenWindow(url);
		}

		/// <summary>Opens the lookup page with where-ops that every search of it keeps.</summary>
		protected Result InitView(bool modal, bool initialSearch, string url, DBOperativeCollection fixedWheres)
		{
			m_FixedWheres = fixedWheres;
			return InitView(modal, initialSearch, url);
		}

		/// <summary>Opens the lookup page showing the rows of the table (work orders picked elsewhere).</summary>
		protected Result InitView(bool modal, bool initialSearch, string url, DataTable rows)
		{
			SaveStateValue("SearchRows", rows);
			return InitView(modal, initialSearch, url);
		}

		/// <summary>
		/// When the lookup first shows: the result grid shows the rows it was opened with (their
		/// columns named as the grid's columns), else the initial search runs when it was opened
		/// with initialSearch.
		/// </summary>
		protected override Result InitialLoad()
		{
			DataTable rows = GetStateValue("SearchRows") as DataTable;
			if (rows != null)
			{
				Grid grid = ResultGrid();
				if (grid == null)
				{
					return Result.Failure("The lookup page has no result grid for the rows it was given");
				}
				return grid.AddData(rows);
			}
			if (GetStateValue<bool>("SearchInitial"))
			{
				return PerformSearch();
			}
			return Result.Success;
		}

		/// <summary>The result grid of the page: the one bound to the searched collection, else the first grid.</summary>
		protected Grid ResultGrid()
		{
			if (Page == null || !Page.IsLive)
			{
				return null;
			}
			string id = SearchCollectionID;
			Grid first = null;
			foreach (Control control in Page.AllControls())
			{
				Grid grid = control as Grid;
				if (grid == null)
				{
					continue;
				}
				if (id != null && (grid.Bind == id || grid.Bind.StartsWith(id + ".", StringComparison.Ordinal)))
				{
					return grid;
				}
				if (first == null)
				{
					first = grid;
				}
			}
			return first;
		}
		#endregion

		#region Search
		/// <summary>The Search button's rule: searches with the where-ops of the form.</summary>
		public virtual Result PerformSearch()
		{
			return PerformSearch(GetSearchWheres(), false);
		}

		/// <summary>Searches with the form's where-ops and the extra ones.</summary>
		protected Result PerformSearchAddingWhereOps(DBOperativeCollection extraWheres)
		{
			DBOperativeCollection wheres = GetSearchWheres();
			if (extraWheres != null)
			{
				wheres.AddRange(extraWheres);
			}
			return PerformSearch(wheres, false);
		}

		/// <summary>
		/// Loads the searched collection with the where-ops (and the fixed ones InitView was given);
		/// substitute true uses the where-ops alone. The result grid shows the collection.
		/// </summary>
		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			// the search form keeps what the user typed (its fields are no component's values)
			PerformToWindow = false;
			DBOperativeCollection all = new DBOperativeCollection();
			if (!substitute && m_FixedWheres != null)
			{
				all.AddRange(m_FixedWheres);
			}
			if (wheres != null)
			{
				all.AddRange(wheres);
			}
			string id = SearchCollectionID;
			IComponentCollection coll = id == null ? null : CompList.GetByID(id) as IComponentCollection;
			if (coll == null)
			{
				return Result.Failure("The lookup has no collection to search");
			}
			coll.Clear();
			coll.MaxRecords = m_MaxRecords;
			Result result = coll.Load(all);
			if (!result.IsSuccess)
			{
				OpenErrorBox(result);
			}
			else if (coll.Count == 0)
			{
				OpenMessageBox(LocalStringOr("SearchApplet_NoRecords", "No records were found."));
			}
			return result;
		}

		/// <summary>
		/// Searches with the where lists of the union (each combined with the builder's tables and
		/// where-ops, and the fixed ones InitView was given): the keys of the rows they find (the
		/// builder selects the searched component's key when it selects nothing) become the searched
		/// collection, which the result grid shows.
		/// </summary>
		protected Result PerformSearch(UnionList unions, SqlBuilder builder)
		{
			string id = SearchCollectionID;
			IComponentCollection coll = id == null ? null : CompList.GetByID(id) as IComponentCollection;
			if (coll == null || builder == null)
			{
				return Result.Failure("The lookup has no collection to search");
			}
			Type itemClass = Welririx.Core.Data.Mapping.MapRegistry.ResolveClass(coll.ItemType);
			Welririx.Core.Data.Mapping.ComponentMap map = Welririx.Core.Data.Mapping.MapRegistry.GetMap(itemClass);
			if (map == null || map.Key == null)
			{
				return Result.Failure("The searched records have no key");
			}
			string module = ModuleOf(itemClass);
			string keyId = itemClass.Name + "." + map.Key.Name;
			if (builder.SelectOperatives.Count == 0)
			{
				builder.AddSelectColumn(module, keyId);
			}
			if (m_FixedWheres != null)
			{
				builder.WhereOperatives.AddRange(m_FixedWheres);
			}
			// the search form's fields narrow every part of the union
			builder.WhereOperatives.AddRange(GetSearchWheres());
			builder.MaxRecords = m_MaxRecords;
			Welririx.Core.Data.Paging.DataSetPager pager;
			Result result = builder.ExecuteSql(unions, out pager);
			coll.Clear();
			if (result.IsNoDataFound)
			{
				OpenMessageBox(LocalStringOr("SearchApplet_NoRecords", "No records were found."));
				return Result.Success;
			}
			if (!result.IsSuccess)
			{
				return OpenErrorBox(result);
			}
			ArrayList keys = new ArrayList();
			foreach (DataRow row in pager.Tables[0].Rows)
			{
				if (!(row[0] is DBNull) && !keys.Contains(row[0]))
				{
					keys.Add(row[0]);
				}
			}
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(module, keyId, ComparisonOperator.In, keys));
			coll.MaxRecords = m_MaxRecords;
			result = coll.Load(wheres);
			if (!result.IsSuccess)
			{
				OpenErrorBox(result);
			}
			return result;
		}

		/// <summary>
		/// The where-ops of the search form: one for each filled field of the page bound to a
		/// property, text matched by its start (Like), other values by equality, a range by its
		/// from / to. A field names its property by DataField / PropertyName below the searched
		/// collection's component; without a searched collection, its binding "Component.Path" is
		/// the CommonID (the component named by its class).
		/// </summary>
		protected DBOperativeCollection GetSearchWheres()
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			// a closed popup's fields are no search form of this applet
			if (Page == null || !Page.IsLive || Page.ShowsClosedView)
			{
				return wheres;
			}
			string id = SearchCollectionID;
			IComponentCollection coll = id == null ? null : CompList.GetByID(id) as IComponentCollection;
			Type itemClass = coll == null ? null : Welririx.Core.Data.Mapping.MapRegistry.ResolveClass(coll.ItemType) ?? coll.ItemType;
			foreach (Control control in Page.AllControls())
			{
				IValueControl valueControl = control as IValueControl;
				WelririxControl field = control as WelririxControl;
				// a field holding an entry that failed its check (its message shows) is no criterion
				if (valueControl == null || field == null || valueControl is Grid || !field.IsValid)
				{
					continue;
				}
				string module;
				string commonId;
				if (SearchField(field, itemClass, out module, out commonId))
				{
					AddWhere(wheres, module, commonId, valueControl.Value);
				}
			}
			return wheres;
		}

		/// <summary>The module and CommonID a search field filters on; false for a field bound to nothing searchable.</summary>
		private static bool SearchField(WelririxControl field, Type itemClass, out string module, out string commonId)
		{
			module = null;
			commonId = null;
			string property = field.DataField.Length > 0 ? field.DataField : field.PropertyName;
			if (itemClass != null && property.Length > 0)
			{
				module = ModuleOf(itemClass);
				commonId = itemClass.Name + "." + property.Replace("#", "").TrimStart('.');
				return true;
			}
			string bind = field.Bind.Replace("#", "");
			int dot = bind.IndexOf('.');
			if (itemClass != null || dot <= 0)
			{
				return false;
			}
			Type component = Welririx.Core.Data.Mapping.MapRegistry.FindComponentClass(null, bind.Substring(0, dot));
			if (component == null)
			{
				return false;
			}
			module = ModuleOf(component);
			commonId = component.Name + bind.Substring(dot);
			return true;
		}

		/// <summary>Builds the search's where-ops into a SQL builder over the searched collection, with the dynamic ones apart.</summary>
		protected Result GetSearchWheres(out SqlBuilder builder, out ArrayList dynamicOperatives)
		{
			builder = new SqlBuilder();
			dynamicOperatives = new ArrayList();
			foreach (IDOperative op in GetSearchWheres())
			{
				builder.WhereOperatives.Add(op);
			}
			return Result.Success;
		}

		private static void AddWhere(DBOperativeCollection wheres, string module, string commonId, object value)
		{
			// an empty box is no criterion (an empty date box gives the null default date)
			if (value == null || (value is string && ((string)value).Trim().Length == 0) || (value is DateTime && NullDefault.IsNullDefault(value)))
			{
				return;
			}
			SearchRange range = value as SearchRange;
			object from = range != null ? RangeEnd(range, 0) : Member(value, "From") ?? Member(value, "FromValue");
			object to = range != null ? RangeEnd(range, 1) : Member(value, "To") ?? Member(value, "ToValue");
			if (from != null || to != null || range != null)
			{
				if (from != null && !(from is string && ((string)from).Length == 0))
				{
					wheres.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.MoreOrEqual, from));
				}
				if (to != null && !(to is string && ((string)to).Length == 0))
				{
					wheres.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.LessOrEqual, to));
				}
				return;
			}
			if (value is string)
			{
				wheres.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.Like, ((string)value).Trim() + "%"));
			}
			else if (!(value is bool) || (bool)value)
			{
				wheres.Add(new IDOperativeByCommonID(module, commonId, ComparisonOperator.Equals, value));
			}
		}

		/// <summary>
		/// The value of a search range's box (0 from, 1 to): null when empty, a date when the range
		/// is of dates (the "to" date up to the end of its day; null when the box holds no date,
		/// whose message shows), else the text.
		/// </summary>
		private static object RangeEnd(SearchRange range, int index)
		{
			EditBox box = range.Items[index];
			string text = box.Text.Trim();
			if (text.Length == 0)
			{
				return null;
			}
			if (range.DataFieldType.StartsWith("Date", StringComparison.OrdinalIgnoreCase))
			{
				DateTime date = box.DateValue;
				if (date == NullDefault.DateTimeDefault)
				{
					return null;
				}
				return index == 1 && date.TimeOfDay == TimeSpan.Zero ? date.AddDays(1).AddTicks(-1) : date;
			}
			return text;
		}

		private static string ModuleOf(Type type)
		{
			string ns = type.Namespace ?? "";
			return ns.StartsWith("Welririx.", StringComparison.Ordinal) ? ns.Substring("Welririx.".Length) : ns;
		}

		/// <summary>Empties the search form's fields and the result list.</summary>
		public virtual Result ClearForm()
		{
			if (Page != null && Page.IsLive)
			{
				foreach (Control control in Page.AllControls())
				{
					IValueControl valueControl = control as IValueControl;
					if (valueControl != null && !(valueControl is Grid))
					{
						valueControl.Value = null;
					}
				}
			}
			ControlValues.Clear();
			string id = SearchCollectionID;
			IComponentCollection coll = id == null ? null : CompList.GetByID(id) as IComponentCollection;
			if (coll != null)
			{
				coll.Clear();
			}
			return Result.Success;
		}

		/// <summary>Leaves the lookup; a popup returns to its caller without a value.</summary>
		public virtual Result QuitSearch()
		{
			return CloseView(false);
		}

		/// <summary>
		/// A popup lookup's Select: it closes with the result grid's GridState (its selected rows)
		/// for the caller; with no row selected it says so and stays open.
		/// </summary>
		public virtual Result SelectSearchResult()
		{
			Grid grid = ResultGrid();
			GridState state = grid == null ? null : grid.State;
			if (state == null || (state.SelectedRows.Count == 0 && state.SelectedKey == null))
			{
				string message = "Select a row first.";
				LoadLocalString(ref message, "SelectARow");
				return OpenMessageBox(message);
			}
			return CloseModalView(state);
		}
		#endregion
	}
}
