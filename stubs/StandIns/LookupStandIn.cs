// STAND-IN base for the other modules' pickers and lookups that the first commit opens by moniker
// (budget numbers, contractors, employees, job classes, parts, stock areas, assets, failure codes,
// service requests, ...). The real screens are the search pages of those modules. Every stand-in
// derived from this base shows the one shared view stubs/StandIns/Lookup.ascx (copied by the build
// to ~/StandIns/): a "starts with" filter, a grid of the rows of one component read from the
// database through its mapping, Select and Cancel. Each stand-in names its component, its columns
// (CommonIDs, in the order its callers read the cells), the key column and what Select returns.
#region Using
using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.StandIns
{
	/// <summary>
	/// The shared search popup of the pickers stand-ins: the rows of one component whose filter
	/// column starts with the typed text (and the fixed where-ops its caller's arguments make), at
	/// most 500; Select closes with the grid's GridState, whose cells are the columns by position and
	/// by CommonID and whose SelectedKey is the key column.
	/// </summary>
	public abstract class LookupStandIn : ChildVisualApplet
	{
		#region Constants
		/// <summary>The shared view of the lookups.</summary>
		public const string LookupView = "~/StandIns/Lookup.ascx";

		private const string FilterControl = "ebFilter";
		private const string GridControl = "gdResults";
		private const int MaxRows = 500;
		#endregion

		#region What each lookup names
		/// <summary>The module of the searched component (namespace after "Welririx.").</summary>
		protected abstract string Module { get; }

		/// <summary>The class name of the searched component.</summary>
		protected abstract string Component { get; }

		/// <summary>
		/// The CommonIDs shown and returned ("BudgetNumber.Code"), in the order the callers read the
		/// cells; "CommonID=Name" names the column (its id and data field) as a caller reads it.
		/// </summary>
		protected abstract string[] Columns { get; }

		/// <summary>The position of the key column in Columns (the GridState's SelectedKey).</summary>
		protected virtual int KeyIndex
		{
			get { return 0; }
		}

		/// <summary>The position of the column the filter matches by its start.</summary>
		protected virtual int FilterIndex
		{
			get { return KeyIndex; }
		}

		/// <summary>The view shown (the shared lookup view; the viewers' read-only view).</summary>
		protected virtual string View
		{
			get { return LookupView; }
		}

		/// <summary>True when several rows may be picked.</summary>
		protected virtual bool MultiSelect
		{
			get { return false; }
		}
		#endregion

		#region InitView
		/// <summary>Opened directly: all rows.</summary>
		public override Result InitView()
		{
			return OpenLookup(null, null);
		}

		/// <summary>Opened with the text of the caller's field: the rows that start with it.</summary>
		public override Result InitView(object text)
		{
			return OpenLookup(text as string, null);
		}

		/// <summary>
		/// Opens the shared view: the filter starts as the text, and every search keeps the fixed
		/// where-ops (CommonIDs of the lookup's module).
		/// </summary>
		protected Result OpenLookup(string startsWith, DBOperativeCollection fixedWheres)
		{
			SaveStateValue("LookupFilter", (startsWith ?? "").Trim());
			SaveStateValue("LookupWheres", fixedWheres ?? new DBOperativeCollection());
			// shown inside its caller's page (at an anchor) or as a popup
			return Anchor != null ? OpenWindow(View) : OpenModalWindow(View, Component);
		}

		/// <summary>The view shows the rows of the caller's text at once.</summary>
		protected override Result InitialLoad()
		{
			SetControlValue(FilterControl, GetStateValue<string>("LookupFilter"));
			return ShowRows(GetStateValue<string>("LookupFilter"));
		}
		#endregion

		#region Rules
		/// <summary>The Search button: the rows that start with the filter's text.</summary>
		public Result Search()
		{
			return ShowRows(Convert.ToString(GetControlValue(FilterControl) ?? ""));
		}

		/// <summary>The Select button (or a double click): the picked rows go back to the caller.</summary>
		public Result Select()
		{
			Grid grid = FindControl(GridControl) as Grid;
			GridState state = grid != null ? grid.State : GetControlValue(GridControl) as GridState;
			if (state == null || state.SelectedRows.Count == 0)
			{
				return OpenMessageBox(LocalStringOr("GenericSearch_SelectARow", "Select a row first."));
			}
			return Picked(state);
		}

		/// <summary>The Cancel button: back to the caller without a value.</summary>
		public Result Cancel()
		{
			return CloseView();
		}

		/// <summary>The value of the column at the position in the first picked row.</summary>
		protected static object Cell(GridState state, int index)
		{
			return state.SelectedRows[0].Cells[index].Value;
		}

		/// <summary>What Select returns: the GridState of the grid (a lookup returns another value by overriding).</summary>
		protected virtual Result Picked(GridState state)
		{
			return CloseModalView(state);
		}
		#endregion

		#region Search
		/// <summary>
		/// Reads the rows whose filter column starts with the text (all when it is empty), with the
		/// fixed where-ops, ordered by the filter column: one column per CommonID, named by it.
		/// </summary>
		public virtual Result FindRows(string startsWith, out DataTable rows)
		{
			string[] columns = new string[Columns.Length];
			rows = new DataTable(Component);
			for (int i = 0; i < columns.Length; i++)
			{
				columns[i] = CommonIDOf(Columns[i]);
				rows.Columns.Add(NameOf(Columns[i]), typeof(object));
			}
			SqlBuilder builder = new SqlBuilder(CurrentUser == null ? null : CurrentUser.UsersDefaultProvider);
			builder.MaxRecords = MaxRows;
			Result result = builder.AddTableToQuery(Module, Component);
			foreach (string column in columns)
			{
				result += builder.AddSelectColumn(Module, column);
			}
			string text = (startsWith ?? "").Trim();
			if (text.Length > 0)
			{
				result += builder.AddWhereIDOperativeByCommonID(new IDOperativeByCommonID(Module, columns[FilterIndex], ComparisonOperator.Like, text + "%"));
			}
			DBOperativeCollection wheres = GetStateValue("LookupWheres") as DBOperativeCollection;
			if (wheres != null)
			{
				foreach (IDOperative where in wheres)
				{
					result += builder.AddWhereIDOperativeByCommonID(where);
				}
			}
			result += builder.AddOrderBy(Module, columns[FilterIndex]);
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
			foreach (DataRow found in pager.Tables[0].Rows)
			{
				DataRow row = rows.NewRow();
				for (int i = 0; i < columns.Length; i++)
				{
					object value = found[i];
					row[i] = value is string ? ((string)value).Trim() : value;
				}
				if (Shows(row))
				{
					rows.Rows.Add(row);
				}
			}
			return Result.Success;
		}

		/// <summary>True when the row read is listed (a lookup whose rule is no where-op leaves some out).</summary>
		protected virtual bool Shows(DataRow row)
		{
			return true;
		}

		private static string CommonIDOf(string column)
		{
			int eq = column.IndexOf('=');
			return eq < 0 ? column : column.Substring(0, eq);
		}

		private static string NameOf(string column)
		{
			return column.Substring(column.IndexOf('=') + 1);
		}

		/// <summary>Fills the grid with the rows of the text: a column per CommonID, its last part as header.</summary>
		protected Result ShowRows(string startsWith)
		{
			DataTable rows;
			Result result = FindRows(startsWith, out rows);
			if (!result.IsSuccess)
			{
				return OpenErrorBox(result);
			}
			Grid grid = FindControl(GridControl) as Grid;
			if (grid == null)
			{
				return Result.Failure("The lookup view has no grid " + GridControl);
			}
			grid.Columns.Clear();
			foreach (string column in Columns)
			{
				string name = NameOf(column);
				grid.Columns.Add(new GridColumn(name, name.Substring(name.LastIndexOf('.') + 1), name));
			}
			grid.KeyColumn = NameOf(Columns[KeyIndex]);
			grid.MultiSelect = MultiSelect;
			grid.State.ClearSelections();
			result = grid.AddData(rows);
			if (rows.Rows.Count == 0)
			{
				OpenMessageBox(LocalStringOr("SearchApplet_NoRecords", "No records were found."));
			}
			return result;
		}
		#endregion
	}
}
