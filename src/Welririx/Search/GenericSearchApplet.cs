#region Using
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Search
{
	/// <summary>
	/// The generic search popup (OpenGenericSearchWindow, SystemPopupSearch): lists the values of
	/// one property of a component's table, e.g. the codes of the tools for "ToolCost.Tool.Code",
	/// with their descriptions, filtered by the start of the value. Picking a row closes it with
	/// its GridState: SelectedKey and the first cell of the selected row hold the picked value.
	/// </summary>
	public class GenericSearchApplet : ChildVisualApplet
	{
		#region Constants
		/// <summary>The CompList id of the table of values the grid shows.</summary>
		public const string ResultsID = "Results";

		/// <summary>The column of the values.</summary>
		public const string ValueColumn = "VALUE";

		/// <summary>The column of the descriptions.</summary>
		public const string DescriptionColumn = "DESCRIPTION";

		private const string FilterControl = "ebFilter";
		private const int MaxRows = 500;
		#endregion

		#region Properties
		/// <summary>The popup's page.</summary>
		protected override string PageUrl
		{
			get { return "~/SearchApplet/GenericSearch.ascx"; }
		}

		/// <summary>The module of the searched component (namespace after "Welririx.").</summary>
		public string SearchModule { get { return GetStateValue<string>("SearchModule"); } }

		/// <summary>The class name of the searched component.</summary>
		public string SearchComponent { get { return GetStateValue<string>("SearchComponent"); } }

		/// <summary>The property whose values are listed.</summary>
		public string ValueProperty { get { return GetStateValue<string>("ValueProperty"); } }

		/// <summary>The property shown next to each value ("Description"), or null.</summary>
		public string DescriptionProperty { get { return GetStateValue<string>("DescriptionProperty"); } }
		#endregion

		#region InitView
		/// <summary>The popup opens only for a component and a property (OpenGenericSearchWindow).</summary>
		public override Result InitView()
		{
			return Result.Failure("The search needs a component and the property to list");
		}

		/// <summary>
		/// Opens the popup over the values of the CommonID's property for the component of the
		/// moniker (a full type name, or a module whose class the CommonID's first part names):
		/// modal as a popup, initialSearch lists the values when it first shows.
		/// </summary>
		public Result InitView(bool modal, bool initialSearch, string moniker, string commonId)
		{
			string module;
			string component;
			string valueProperty;
			string descriptionProperty;
			Result result = Resolve(moniker, commonId, out module, out component, out valueProperty, out descriptionProperty);
			if (!result.IsSuccess)
			{
				return result;
			}
			SaveStateValue("SearchModule", module);
			SaveStateValue("SearchComponent", component);
			SaveStateValue("ValueProperty", valueProperty);
			SaveStateValue("DescriptionProperty", descriptionProperty);
			SaveStateValue("InitialSearch", initialSearch);
			CompList.Add(NewResults(), ResultsID);
			string title = LocalStringOr("GenericSearch_Title", "Find " + component + " " + valueProperty);
			return modal ? OpenModalWindow(PageUrl, 500, 400, title) : OpenWindow(PageUrl, title);
		}

		/// <summary>Lists the values at once when the popup was opened with initialSearch.</summary>
		protected override Result InitialLoad()
		{
			return GetStateValue<bool>("InitialSearch") ? Search() : Result.Success;
		}

		/// <summary>
		/// Finds the table whose property the CommonID names: its first part is the moniker's class
		/// (dropped), the middle parts are references followed to the referenced component, the last
		/// part is the listed property. The referenced component's Description is shown too.
		/// </summary>
		public static Result Resolve(string moniker, string commonId, out string module, out string component, out string valueProperty, out string descriptionProperty)
		{
			module = null;
			component = null;
			valueProperty = null;
			descriptionProperty = null;
			if (String.IsNullOrEmpty(moniker) || String.IsNullOrEmpty(commonId))
			{
				return Result.Failure("The search names no component or property");
			}
			string[] parts = commonId.Replace('#', '.').Split('.');
			Type type = MapRegistry.ResolveClass(MapRegistry.FindType(moniker));
			if (type == null)
			{
				type = MapRegistry.FindComponentClass(moniker, parts[0]);
			}
			ComponentMap map = MapRegistry.GetMap(type);
			if (map == null)
			{
				return Result.Failure("No component " + moniker + " to search");
			}
			int start = parts.Length > 1 && map.Find(parts[0]) == null ? 1 : 0;
			for (int i = start; i < parts.Length - 1; i++)
			{
				PropertyMap step = map.Find(parts[i]);
				if (step == null || !step.IsReference || step.RefMap == null)
				{
					return Result.Failure(map.Type.Name + "." + parts[i] + " is no reference to search through");
				}
				map = step.RefMap;
			}
			PropertyMap value = map.Find(parts[parts.Length - 1]);
			if (value == null || value.IsReference)
			{
				return Result.Failure(map.Type.Name + " has no property " + parts[parts.Length - 1] + " to search");
			}
			string ns = map.Type.Namespace ?? "";
			module = ns.StartsWith("Welririx.", StringComparison.Ordinal) ? ns.Substring("Welririx.".Length) : ns;
			component = map.Type.Name;
			valueProperty = value.Name;
			PropertyMap description = map.Find("Description");
			if (description != null && !description.IsReference && description != value)
			{
				descriptionProperty = description.Name;
			}
			return Result.Success;
		}
		#endregion

		#region Rules
		/// <summary>
		/// The Search button: lists the values that start with the text of the filter field (all
		/// when it is empty), in order, at most 500.
		/// </summary>
		public Result Search()
		{
			string filter = Convert.ToString(GetControlValue(FilterControl) ?? "").Trim();
			DataTable rows;
			Result result = FindValues(filter, out rows);
			if (!result.IsSuccess)
			{
				return OpenErrorBox(result);
			}
			CompList.Add(rows, ResultsID);
			GridState gs = GetControlValue("gdResults") as GridState;
			if (gs != null)
			{
				gs.ClearSelections();
				gs.Refresh(true);
			}
			if (rows.Rows.Count == 0)
			{
				OpenMessageBox(LocalStringOr("SearchApplet_NoRecords", "No records were found."));
			}
			return Result.Success;
		}

		/// <summary>Reads the values that start with the filter text into a table (VALUE, DESCRIPTION).</summary>
		public Result FindValues(string filter, out DataTable rows)
		{
			rows = NewResults();
			string valueId = SearchComponent + "." + ValueProperty;
			SqlBuilder builder = new SqlBuilder(CurrentUser == null ? null : CurrentUser.UsersDefaultProvider);
			builder.MaxRecords = MaxRows;
			Result result = builder.AddTableToQuery(SearchModule, SearchComponent);
			result += builder.AddSelectColumn(SearchModule, valueId);
			if (DescriptionProperty != null)
			{
				result += builder.AddSelectColumn(SearchModule, SearchComponent + "." + DescriptionProperty);
			}
			if (!String.IsNullOrEmpty(filter))
			{
				result += builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID(SearchModule, valueId, ComparisonOperator.Like, filter + "%"));
			}
			result += builder.AddOrderBy(SearchModule, valueId);
			if (!result.IsSuccess)
			{
				return result;
			}
			DataSetPager pager;
			result = builder.ExecuteSql(out pager);
			if (result.IsNoDataFound)
			{
				return Result.Success;
			}
			if (!result.IsSuccess)
			{
				return result;
			}
			DataTable found = pager.Tables[0];
			foreach (DataRow row in found.Rows)
			{
				object value = row[0];
				if (value == null || value is DBNull || Convert.ToString(value).Trim().Length == 0)
				{
					continue;
				}
				rows.Rows.Add(value is string ? ((string)value).Trim() : Convert.ToString(value), found.Columns.Count > 1 && !(row[1] is DBNull) ? Convert.ToString(row[1]) : "");
			}
			return Result.Success;
		}

		/// <summary>A value picked in the grid: the popup closes with the grid's GridState.</summary>
		public Result OnSelect(params object[] values)
		{
			GridState gs = (values != null && values.Length > 0 ? values[0] : null) as GridState ?? GetControlValue("gdResults") as GridState;
			if (gs == null || gs.SelectedRows.Count == 0)
			{
				return OpenMessageBox(LocalStringOr("GenericSearch_SelectARow", "Select a row first."));
			}
			return CloseModalView(gs);
		}

		/// <summary>The Cancel button: the popup closes without a value.</summary>
		public Result OnCancel()
		{
			return CloseView();
		}
		#endregion

		private static DataTable NewResults()
		{
			DataTable table = new DataTable(ResultsID);
			table.Columns.Add(ValueColumn, typeof(string));
			table.Columns.Add(DescriptionColumn, typeof(string));
			return table;
		}
	}
}
