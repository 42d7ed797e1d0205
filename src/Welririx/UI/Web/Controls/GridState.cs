using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The state of a Grid, kept across requests (in the session) and handed to the applet as the
	/// grid's value: its data (a bound collection, a DataTable from AddData...), columns, rows and
	/// their keys, paging, sorting, the selection, and the user's edits (added rows, updated cells,
	/// deleted keys) until the applet accepts them.
	/// </summary>
	public class GridState
	{
		#region Nested types

		/// <summary>A cell of a row: the column, its value and the choices of a list cell.</summary>
		public class GridCell
		{
			/// <summary>Creates a cell.</summary>
			public GridCell(GridColumn column, object value)
			{
				Column = column;
				Value = value;
			}

			/// <summary>The column (null for a value read by path only).</summary>
			public GridColumn Column { get; private set; }

			/// <summary>The id of the column.</summary>
			public string ColumnID { get { return Column == null ? null : Column.Key; } }

			/// <summary>The column's data field.</summary>
			public string DataField { get { return Column == null ? null : Column.DataField; } }

			/// <summary>The cell's value.</summary>
			public object Value { get; set; }

			/// <summary>The choices of a list cell (text to value), null otherwise.</summary>
			public IDictionary ValueList { get; set; }

			/// <summary>The value as shown.</summary>
			public string Text { get { return Column == null ? Convert.ToString(Value) : Column.FormatValue(Value, null); } }
		}

		/// <summary>The cells of a row, by position, column id or data field.</summary>
		public class GridCellCollection : IEnumerable
		{
			private readonly List<GridCell> m_Cells = new List<GridCell>();
			private readonly GridRow m_Row;

			internal GridCellCollection(GridRow row)
			{
				m_Row = row;
			}

			internal void Add(GridCell cell)
			{
				m_Cells.Add(cell);
			}

			/// <summary>Number of cells.</summary>
			public int Count { get { return m_Cells.Count; } }

			/// <summary>The cell at the position.</summary>
			public GridCell this[int index] { get { return m_Cells[index]; } }

			/// <summary>
			/// The cell of the column with the id or data field; for any other name a cell with the
			/// value read from the row's item by that path. A path may start with the class name of
			/// the row's component ("StandardWorkOrder.Name" for a StandardWorkOrder row).
			/// </summary>
			public GridCell this[string name]
			{
				get
				{
					foreach (GridCell cell in m_Cells)
						if (string.Equals(cell.ColumnID, name, StringComparison.OrdinalIgnoreCase))
							return cell;
					string path = (name ?? "").Replace("#", "");
					string own = m_Row.Item == null ? null : m_Row.Item.GetType().Name + ".";
					if (own != null && path.StartsWith(own, StringComparison.OrdinalIgnoreCase) && DataPath.GetValue(m_Row.Item, path) == null)
						path = path.Substring(own.Length);
					foreach (GridCell cell in m_Cells)
						if (cell.DataField != null && string.Equals(cell.DataField.Replace("#", ""), path, StringComparison.OrdinalIgnoreCase))
							return cell;
					return new GridCell(null, DataPath.GetValue(m_Row.Item, path));
				}
			}

			/// <summary>The cell of the column with the id (else the data field, else the row item's value by that path).</summary>
			public GridCell GetByInternalColumnID(string columnId)
			{
				return this[columnId];
			}

			/// <summary>Enumerates the cells.</summary>
			public IEnumerator GetEnumerator()
			{
				return m_Cells.GetEnumerator();
			}
		}

		/// <summary>A row of the grid: its key, data item and cells.</summary>
		public class GridRow
		{
			internal GridRow(object key, object item, int index)
			{
				Key = key;
				Item = item;
				Index = index;
				Cells = new GridCellCollection(this);
			}

			/// <summary>The row's key (component key, key column value, or the new row's key).</summary>
			public object Key { get; private set; }

			/// <summary>The data item (component, DataRow...), null for an added row.</summary>
			public object Item { get; private set; }

			/// <summary>The position of the row in the data (-1 for an added row).</summary>
			public int Index { get; private set; }

			/// <summary>True for a row added on the page.</summary>
			public bool IsAdded { get { return Item == null && Index < 0; } }

			/// <summary>The cells.</summary>
			public GridCellCollection Cells { get; private set; }
		}

		/// <summary>A list of rows.</summary>
		public class GridRowCollection : ICollection
		{
			private readonly List<GridRow> m_Rows = new List<GridRow>();

			/// <summary>Adds a row.</summary>
			public void Add(GridRow row)
			{
				m_Rows.Add(row);
			}

			/// <summary>Run by Clear (the selection's list clears the grid's selection).</summary>
			internal Action Cleared { get; set; }

			/// <summary>Removes every row; on SelectedRows this unselects every row of the grid.</summary>
			public void Clear()
			{
				m_Rows.Clear();
				if (Cleared != null)
					Cleared();
			}

			/// <summary>Number of rows.</summary>
			public int Count { get { return m_Rows.Count; } }

			/// <summary>The row at the position.</summary>
			public GridRow this[int index] { get { return m_Rows[index]; } }

			/// <summary>Enumerates the rows.</summary>
			public IEnumerator GetEnumerator()
			{
				return m_Rows.GetEnumerator();
			}

			/// <summary>Copies the rows into the array.</summary>
			public void CopyTo(Array array, int index)
			{
				((ICollection)m_Rows).CopyTo(array, index);
			}

			/// <summary>Not synchronized.</summary>
			public bool IsSynchronized { get { return false; } }

			/// <summary>The list itself.</summary>
			public object SyncRoot { get { return this; } }
		}

		#endregion

		#region Constants

		/// <summary>The row key that names the row being edited (EditorKey, else the last added row).</summary>
		public const string EditorRecordKey = "_EDITOR_RECORD_";

		private const string NewRowPrefix = "_NEW_";

		#endregion

		#region Fields

		private readonly GridColumnCollection m_Columns = new GridColumnCollection();
		private object m_DataSource;
		private bool m_ExplicitData;
		private List<GridRow> m_RowCache;
		private readonly List<object> m_SelectedKeys = new List<object>();
		private readonly ArrayList m_DeletedKeys = new ArrayList();
		private readonly Dictionary<string, Dictionary<string, object>> m_Updates = new Dictionary<string, Dictionary<string, object>>();
		private readonly List<string> m_UpdateOrder = new List<string>();
		private readonly List<string> m_DataRows = new List<string>();
		private readonly List<KeyValuePair<string, Dictionary<string, object>>> m_Added = new List<KeyValuePair<string, Dictionary<string, object>>>();
		private readonly Dictionary<string, IDictionary> m_ValueLists = new Dictionary<string, IDictionary>();
		private int m_NewRowCount;
		private DataView m_Data;

		#endregion

		#region Construction

		/// <summary>Creates the state of the grid with the id.</summary>
		public GridState(string id)
		{
			ID = id;
			PageSize = 10;
			SortAscending = true;
			CanAdd = true;
			CanDelete = true;
			Bind = "";
		}

		#endregion

		#region Identity and settings

		/// <summary>The grid's id (its ClientID on the page).</summary>
		public string ID { get; set; }

		/// <summary>The binding "DataMember[.Path]" of the grid's collection ("" for data given by AddData).</summary>
		public string Bind { get; set; }

		/// <summary>The columns.</summary>
		public GridColumnCollection Columns { get { return m_Columns; } }

		/// <summary>The column id or path whose value is the row key (empty: the component key).</summary>
		public string KeyColumn { get; set; }

		/// <summary>The key column's id: KeyColumn, else the first column with data.</summary>
		public string PrimaryColumn
		{
			get
			{
				if (!string.IsNullOrEmpty(KeyColumn))
					return KeyColumn;
				foreach (GridColumn c in m_Columns)
					if (!c.IsButton && !string.IsNullOrEmpty(c.DataField))
						return c.Key;
				return null;
			}
		}

		/// <summary>Rows per page (0: all).</summary>
		public int PageSize { get; set; }

		/// <summary>The page shown (from 0).</summary>
		public int PageIndex { get; set; }

		/// <summary>The id of the column the rows are sorted by (empty: data order).</summary>
		public string SortColumn { get; set; }

		/// <summary>Ascending sort.</summary>
		public bool SortAscending { get; set; }

		/// <summary>Several rows may be selected.</summary>
		public bool MultiSelect { get; set; }

		/// <summary>Rows may be added.</summary>
		public bool CanAdd { get; set; }

		/// <summary>Rows may be deleted.</summary>
		public bool CanDelete { get; set; }

		/// <summary>Cells may be edited.</summary>
		public bool CanEdit { get; set; }

		/// <summary>The access id needed to add rows (0: no check).</summary>
		public int AddAccessID { get; set; }

		/// <summary>The access id needed to edit cells (0: no check).</summary>
		public int EditAccessID { get; set; }

		/// <summary>The access id needed to delete rows (0: no check).</summary>
		public int DeleteAccessID { get; set; }

		/// <summary>The rule fired by a row's select link.</summary>
		public string OnDoubleClickRuleId { get; set; }

		/// <summary>The column ids are the data fields.</summary>
		public bool UseBindForId { get; set; }

		/// <summary>The key of the row being edited (detail or edit link), null when none.</summary>
		public object EditorKey { get; set; }

		/// <summary>The id of the column last clicked for a zoom.</summary>
		public string LastZoomColumn { get; set; }

		/// <summary>The rows were rebuilt since the applet last asked (Refresh).</summary>
		public bool NeedsRefresh { get; private set; }

		#endregion

		#region Data

		/// <summary>The grid's data: the bound collection, or the table given by AddData.</summary>
		public object DataSource
		{
			get { return m_DataSource; }
			set
			{
				m_DataSource = value;
				m_ExplicitData = true;
				Invalidate();
			}
		}

		/// <summary>True when the data was given by code (AddData / DataSource) rather than by the binding.</summary>
		public bool HasExplicitData { get { return m_ExplicitData; } }

		/// <summary>Takes the object bound to the grid, unless code gave the data.</summary>
		public void BindSource(object source)
		{
			if (m_ExplicitData)
				return;
			if (!ReferenceEquals(source, m_DataSource))
			{
				m_DataSource = source;
			}
			Invalidate();
		}

		/// <summary>
		/// Shows the data (a DataTable, DataView, DataSet's first table or a list); append adds the
		/// rows of a table to the current table, else the data replaces the rows and the pending
		/// edits (the applet rebuilt the rows from what it saved).
		/// </summary>
		public Result AddData(object data, bool append)
		{
			if (data is DataSet)
				data = ((DataSet)data).Tables.Count > 0 ? ((DataSet)data).Tables[0] : null;
			DataTable current = m_DataSource as DataTable;
			if (append && current != null && data is DataTable)
				current.Merge((DataTable)data);
			else
			{
				m_DataSource = data;
				ClearEdits();
			}
			m_ExplicitData = true;
			Invalidate();
			return Result.Success;
		}

		/// <summary>Shows the data in place of the current data.</summary>
		public Result AddData(object data)
		{
			return AddData(data, false);
		}

		/// <summary>Drops the data, the rows added, the edits, the deleted keys and the selection.</summary>
		public Result ClearData()
		{
			m_DataSource = null;
			m_ExplicitData = false;
			ClearEdits();
			m_SelectedKeys.Clear();
			EditorKey = null;
			PageIndex = 0;
			Invalidate();
			return Result.Success;
		}

		/// <summary>
		/// Rebuilds the rows from the data when they are shown next; with dropEdits the pending
		/// added rows, updates and deleted keys are dropped as well (the applet took them). Rows
		/// that code added as data (AddDataRow) are the grid's data and stay. With dropEdits a bound
		/// collection also lets go of the items whose rows were deleted from the database (through
		/// another copy of the item), so the grid no longer shows them.
		/// </summary>
		public Result Refresh(bool dropEdits)
		{
			Result result = Result.Success;
			Welririx.Core.Business.ComponentCollection collection = m_DataSource as Welririx.Core.Business.ComponentCollection;
			if (dropEdits && collection != null)
			{
				result = collection.DropDeletedItems();
				if (result.IsNoDataFound)
					result = Result.Success;
			}
			if (dropEdits)
			{
				List<KeyValuePair<string, Dictionary<string, object>>> dataRows = m_Added.FindAll(delegate(KeyValuePair<string, Dictionary<string, object>> a) { return m_DataRows.Contains(a.Key); });
				List<string> dataKeys = new List<string>(m_DataRows);
				ClearEdits();
				m_Added.AddRange(dataRows);
				m_DataRows.AddRange(dataKeys);
			}
			NeedsRefresh = true;
			Invalidate();
			return result;
		}

		/// <summary>Rebuilds the rows from the data when they are shown next, keeping the pending edits.</summary>
		public Result Refresh()
		{
			return Refresh(false);
		}

		/// <summary>The applet took the edits: added rows, updates and deleted keys are cleared.</summary>
		public Result AcceptEdits()
		{
			ClearEdits();
			Invalidate();
			return Result.Success;
		}

		private void ClearEdits()
		{
			m_Added.Clear();
			m_Updates.Clear();
			m_UpdateOrder.Clear();
			m_DataRows.Clear();
			m_DeletedKeys.Clear();
			m_ValueLists.Clear();
		}

		/// <summary>Forgets the rows built so far (they are rebuilt from the data when asked).</summary>
		public void Invalidate()
		{
			m_RowCache = null;
			m_Data = null;
		}

		/// <summary>
		/// A view of the rows (edits included) as a table with a column per grid column, named by
		/// the column id.
		/// </summary>
		public DataView Data
		{
			get
			{
				if (m_Data == null)
					SynchronizeDataView("");
				return m_Data;
			}
		}

		/// <summary>Rebuilds Data from the rows with the user's edits; the filter is applied as the view's RowFilter.</summary>
		public Result SynchronizeDataView(string filter)
		{
			DataTable table = new DataTable(ID ?? "Grid");
			List<GridColumn> cols = new List<GridColumn>();
			foreach (GridColumn c in m_Columns)
			{
				if (c.IsButton || table.Columns.Contains(c.Key) || c.Key.Length == 0)
					continue;
				table.Columns.Add(c.Key, typeof(object));
				cols.Add(c);
			}
			foreach (GridRow row in AllRows())
			{
				DataRow dr = table.NewRow();
				foreach (GridColumn c in cols)
				{
					object v = row.Cells[c.Key].Value;
					dr[c.Key] = v ?? DBNull.Value;
				}
				table.Rows.Add(dr);
			}
			m_Data = new DataView(table);
			if (!string.IsNullOrEmpty(filter))
				m_Data.RowFilter = filter;
			return Result.Success;
		}

		/// <summary>Same as SynchronizeDataView("").</summary>
		public Result SynchronizeDataView()
		{
			return SynchronizeDataView("");
		}

		#endregion

		#region Rows

		/// <summary>
		/// Every row: the data's rows (deleted ones left out, edits applied), sorted, then the rows
		/// added on the page.
		/// </summary>
		public GridRowCollection Rows
		{
			get
			{
				GridRowCollection rows = new GridRowCollection();
				foreach (GridRow row in AllRows())
					rows.Add(row);
				return rows;
			}
		}

		/// <summary>Number of rows shown over all pages.</summary>
		public int Count
		{
			get { return AllRows().Count; }
		}

		/// <summary>Number of pages (at least 1).</summary>
		public int PageCount
		{
			get
			{
				int count = AllRows().Count;
				if (PageSize <= 0 || count == 0)
					return 1;
				return (count + PageSize - 1) / PageSize;
			}
		}

		/// <summary>The rows of the page shown.</summary>
		public IList<GridRow> PageRows
		{
			get
			{
				List<GridRow> all = AllRows();
				if (PageSize <= 0)
					return all;
				if (PageIndex >= PageCount)
					PageIndex = PageCount - 1;
				if (PageIndex < 0)
					PageIndex = 0;
				int start = PageIndex * PageSize;
				return all.GetRange(start, Math.Min(PageSize, Math.Max(0, all.Count - start)));
			}
		}

		internal List<GridRow> AllRows()
		{
			if (m_RowCache != null)
				return m_RowCache;
			List<GridRow> rows = new List<GridRow>();
			int index = 0;
			foreach (object item in Items(m_DataSource))
			{
				object key = KeyOf(item, index);
				if (!ContainsKey(m_DeletedKeys, key))
				{
					GridRow row = new GridRow(key, item, index);
					Dictionary<string, object> updates;
					m_Updates.TryGetValue(KeyText(key), out updates);
					FillCells(row, updates);
					rows.Add(row);
				}
				index++;
			}
			SortRows(rows);
			foreach (KeyValuePair<string, Dictionary<string, object>> added in m_Added)
			{
				GridRow row = new GridRow(added.Key, null, -1);
				FillCells(row, added.Value);
				rows.Add(row);
			}
			m_RowCache = rows;
			return rows;
		}

		private void FillCells(GridRow row, Dictionary<string, object> values)
		{
			foreach (GridColumn c in m_Columns)
			{
				object value;
				if (values == null || !values.TryGetValue(c.Key, out value))
					value = row.Item == null ? null : CellValue(row.Item, c);
				GridCell cell = new GridCell(c, value);
				IDictionary list;
				if (m_ValueLists.TryGetValue(KeyText(row.Key) + "|" + c.Key, out list))
					cell.ValueList = list;
				row.Cells.Add(cell);
			}
		}

		/// <summary>The value of the column in the data item: its data field, else (tables) its id.</summary>
		public static object CellValue(object item, GridColumn column)
		{
			if (item == null || column.IsButton)
				return null;
			IGridColumnSource source = GridColumn.SourceOf(column.SourceMoniker);
			if (source != null)
				return source.ColumnValue(item, column);
			object row = item is DataRowView ? ((DataRowView)item).Row : item;
			if (row is DataRow)
			{
				DataRow dr = (DataRow)row;
				string field = (column.DataField ?? "").Replace("#", "");
				if (field.Length > 0 && (dr.Table.Columns.Contains(field) || dr.Table.Columns.Contains(field.Replace('.', '_'))))
					return DataPath.GetValue(dr, field);
				if (!string.IsNullOrEmpty(column.ID) && dr.Table.Columns.Contains(column.ID))
					return dr[column.ID] is DBNull ? null : dr[column.ID];
				return field.Length > 0 ? DataPath.GetValue(dr, field) : null;
			}
			if (string.IsNullOrEmpty(column.DataField))
				return null;
			return DataPath.GetValue(item, column.DataField);
		}

		private static IEnumerable Items(object source)
		{
			if (source == null)
				return new object[0];
			if (source is DataSet)
				source = ((DataSet)source).Tables.Count > 0 ? ((DataSet)source).Tables[0] : null;
			if (source is DataTable)
			{
				ArrayList rows = new ArrayList();
				foreach (DataRow r in ((DataTable)source).Rows)
					if (r.RowState != DataRowState.Deleted)
						rows.Add(r);
				return rows;
			}
			if (source is DataView)
			{
				ArrayList rows = new ArrayList();
				foreach (DataRowView r in (DataView)source)
					rows.Add(r.Row);
				return rows;
			}
			if (source is IEnumerable && !(source is string))
				return (IEnumerable)source;
			return new object[] { source };
		}

		/// <summary>
		/// The key of a data item: the value of KeyColumn (a column id or a path), else the
		/// component's PrimaryKey, else the table's key or first column, else the position.
		/// </summary>
		public object KeyOf(object item, int index)
		{
			object key = null;
			if (!string.IsNullOrEmpty(KeyColumn))
			{
				GridColumn column = m_Columns[KeyColumn];
				key = column != null ? CellValue(item, column) : DataPath.GetValue(item, KeyColumn);
			}
			else
			{
				object row = item is DataRowView ? ((DataRowView)item).Row : item;
				if (row is DataRow)
				{
					DataRow dr = (DataRow)row;
					if (dr.Table.PrimaryKey.Length == 1)
						key = dr[dr.Table.PrimaryKey[0]];
					else if (dr.Table.Columns.Count > 0)
						key = dr[0];
				}
				else if (item != null)
				{
					PropertyInfo prop = DataPath.FindProperty(item.GetType(), "PrimaryKey");
					if (prop != null)
					{
						try
						{
							key = prop.GetValue(item, null);
						}
						catch (TargetInvocationException)
						{
							key = null;
						}
					}
				}
			}
			if (key == null || key is DBNull)
				key = index;
			return key;
		}

		private void SortRows(List<GridRow> rows)
		{
			if (string.IsNullOrEmpty(SortColumn))
				return;
			GridColumn column = m_Columns[SortColumn];
			string path = column == null ? SortColumn : (!string.IsNullOrEmpty(column.SortField) ? column.SortField : column.DataField);
			if (string.IsNullOrEmpty(path))
				return;
			List<KeyValuePair<object, GridRow>> keyed = new List<KeyValuePair<object, GridRow>>();
			foreach (GridRow row in rows)
			{
				object v = column != null && (string.IsNullOrEmpty(column.SortField) || column.SortField == column.DataField)
					? row.Cells[column.Key].Value
					: DataPath.GetValue(row.Item, path);
				keyed.Add(new KeyValuePair<object, GridRow>(v, row));
			}
			List<KeyValuePair<object, GridRow>> sorted = new List<KeyValuePair<object, GridRow>>(keyed);
			// a stable sort: equal values keep the data order
			sorted.Sort(delegate(KeyValuePair<object, GridRow> a, KeyValuePair<object, GridRow> b)
			{
				int cmp = CompareValues(a.Key, b.Key);
				if (!SortAscending)
					cmp = -cmp;
				return cmp != 0 ? cmp : keyed.IndexOf(a).CompareTo(keyed.IndexOf(b));
			});
			rows.Clear();
			foreach (KeyValuePair<object, GridRow> pair in sorted)
				rows.Add(pair.Value);
		}

		/// <summary>Compares two cell values: nulls first, same-type values by their order, others as text.</summary>
		public static int CompareValues(object a, object b)
		{
			if (a == null || a is DBNull)
				return b == null || b is DBNull ? 0 : -1;
			if (b == null || b is DBNull)
				return 1;
			if (a.GetType() == b.GetType() && a is IComparable)
				return ((IComparable)a).CompareTo(b);
			decimal da, db;
			if (decimal.TryParse(Convert.ToString(a, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out da)
				&& decimal.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out db))
				return da.CompareTo(db);
			return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
		}

		/// <summary>The row with the key (its text compared), null when none.</summary>
		public GridRow FindRow(object key)
		{
			string text = KeyText(ResolveKey(key));
			foreach (GridRow row in AllRows())
				if (KeyText(row.Key) == text)
					return row;
			return null;
		}

		/// <summary>The key as text (the form posted by the page).</summary>
		public static string KeyText(object key)
		{
			return key == null ? "" : Convert.ToString(key, CultureInfo.InvariantCulture);
		}

		private static bool ContainsKey(IList keys, object key)
		{
			string text = KeyText(key);
			foreach (object k in keys)
				if (KeyText(k) == text)
					return true;
			return false;
		}

		private object ResolveKey(object key)
		{
			if (key is string && (string)key == EditorRecordKey)
			{
				if (EditorKey != null)
					return EditorKey;
				if (m_Added.Count > 0)
					return m_Added[m_Added.Count - 1].Key;
				return AddRow();
			}
			return key;
		}

		#endregion

		#region Selection

		/// <summary>The selected rows.</summary>
		public GridRowCollection SelectedRows
		{
			get
			{
				GridRowCollection rows = new GridRowCollection();
				foreach (GridRow row in AllRows())
					if (ContainsKey(m_SelectedKeys, row.Key))
						rows.Add(row);
				rows.Cleared = delegate { m_SelectedKeys.Clear(); };
				return rows;
			}
		}

		/// <summary>The keys of the selected rows.</summary>
		public ArrayList SelectedKeys
		{
			get
			{
				ArrayList keys = new ArrayList();
				foreach (GridRow row in SelectedRows)
					keys.Add(row.Key);
				return keys;
			}
		}

		/// <summary>The key of the (first) selected row, null when none; setting it selects only that row.</summary>
		public object SelectedKey
		{
			get
			{
				GridRowCollection rows = SelectedRows;
				return rows.Count > 0 ? rows[0].Key : null;
			}
			set
			{
				m_SelectedKeys.Clear();
				if (value != null)
				{
					GridRow row = FindRow(value);
					m_SelectedKeys.Add(row != null ? row.Key : value);
				}
			}
		}

		/// <summary>Selects or unselects the row with the key.</summary>
		public Result SelectRowByKey(object key, bool selected)
		{
			string text = KeyText(key);
			m_SelectedKeys.RemoveAll(delegate(object k) { return KeyText(k) == text; });
			if (selected)
			{
				if (!MultiSelect)
					m_SelectedKeys.Clear();
				GridRow row = FindRow(key);
				m_SelectedKeys.Add(row != null ? row.Key : key);
			}
			return Result.Success;
		}

		/// <summary>Selects count rows from the position start (in the order shown).</summary>
		public Result SelectRows(int start, int count)
		{
			List<GridRow> rows = AllRows();
			if (!MultiSelect)
				m_SelectedKeys.Clear();
			for (int i = Math.Max(0, start); i < rows.Count && i < start + count; i++)
				if (!ContainsKey(m_SelectedKeys, rows[i].Key))
					m_SelectedKeys.Add(rows[i].Key);
			return Result.Success;
		}

		/// <summary>Unselects every row.</summary>
		public Result ClearSelections()
		{
			m_SelectedKeys.Clear();
			return Result.Success;
		}

		/// <summary>The selection of every row: key to true/false.</summary>
		public Hashtable GetSelectedList()
		{
			Hashtable list = new Hashtable();
			foreach (GridRow row in AllRows())
				list[row.Key] = ContainsKey(m_SelectedKeys, row.Key);
			return list;
		}

		/// <summary>Replaces the selection of the rows shown on the page by the posted keys (rows of other pages keep theirs).</summary>
		internal void SetPageSelection(IList<GridRow> pageRows, ICollection<string> postedKeys)
		{
			foreach (GridRow row in pageRows)
			{
				string text = KeyText(row.Key);
				m_SelectedKeys.RemoveAll(delegate(object k) { return KeyText(k) == text; });
			}
			if (!MultiSelect && postedKeys.Count > 0)
				m_SelectedKeys.Clear();
			foreach (GridRow row in pageRows)
				if (postedKeys.Contains(KeyText(row.Key)))
				{
					m_SelectedKeys.Add(row.Key);
					if (!MultiSelect)
						break;
				}
		}

		/// <summary>True when the row with the key is selected.</summary>
		public bool IsSelected(object key)
		{
			return ContainsKey(m_SelectedKeys, key);
		}

		#endregion

		#region Edits

		/// <summary>The rows added on the page (not yet accepted), with their cells.</summary>
		public GridUpdatedCollection AddedRows
		{
			get
			{
				GridUpdatedCollection rows = new GridUpdatedCollection();
				foreach (GridRow row in AllRows())
					if (row.IsAdded)
						rows.Add(row);
				return rows;
			}
		}

		/// <summary>The data rows whose cells were changed (not yet accepted), with all their cells.</summary>
		public GridUpdatedCollection UpdatedRows
		{
			get
			{
				GridUpdatedCollection rows = new GridUpdatedCollection();
				List<GridRow> all = AllRows();
				foreach (string key in m_UpdateOrder)
				{
					GridRow row = all.Find(delegate(GridRow r) { return (!r.IsAdded || m_DataRows.Contains(key)) && KeyText(r.Key) == key; });
					if (row != null)
						rows.Add(row);
				}
				return rows;
			}
		}

		/// <summary>The keys of the rows deleted on the page (the latest first), until accepted.</summary>
		public ArrayList DeletedKeys { get { return m_DeletedKeys; } }

		/// <summary>Adds a row at the end (its cells hold the columns' default values) and returns its key.</summary>
		public string AddRow()
		{
			m_NewRowCount++;
			string key = NewRowPrefix + m_NewRowCount.ToString(CultureInfo.InvariantCulture);
			Dictionary<string, object> values = new Dictionary<string, object>();
			foreach (GridColumn c in m_Columns)
				if (c.DefaultValue != null && !c.IsButton && c.Key.Length > 0)
					values[c.Key] = c.DefaultValue;
			m_Added.Add(new KeyValuePair<string, Dictionary<string, object>>(key, values));
			Invalidate();
			return key;
		}

		/// <summary>
		/// Adds a row that the applet fills by code as data (Grid.AddRow, an unbound grid's rows):
		/// once the page edits it, it is one of the UpdatedRows.
		/// </summary>
		public string AddDataRow()
		{
			string key = AddRow();
			m_DataRows.Add(key);
			return key;
		}

		/// <summary>
		/// Sets a cell to the value edited on the page (as a number, date or flag when the cell held
		/// one and the text is one); a data row added by code then counts as updated.
		/// </summary>
		public Result SetPostedCellValue(object rowKey, GridColumn column, object value)
		{
			GridRow row = column == null ? null : FindRow(rowKey);
			object current = row == null ? null : row.Cells[column.Key].Value;
			string posted = value as string;
			if (posted != null && posted.Trim().Length > 0 && (current is double || current is decimal || current is int || current is DateTime || current is bool))
			{
				try
				{
					value = Convert.ChangeType(posted.Trim(), current.GetType(), CultureInfo.CurrentCulture);
				}
				catch (FormatException)
				{
					// kept as typed: the page's checks name the mistake
				}
			}
			Result result = SetCellValue(rowKey, column, value);
			string text = KeyText(ResolveKey(rowKey));
			if (result.IsSuccess && m_DataRows.Contains(text) && !m_UpdateOrder.Contains(text))
				m_UpdateOrder.Add(text);
			return result;
		}

		/// <summary>Deletes the row with the key: a row added on the page goes away, a data row's key goes into DeletedKeys.</summary>
		public Result DeleteRow(object key)
		{
			string text = KeyText(key);
			int added = m_Added.FindIndex(delegate(KeyValuePair<string, Dictionary<string, object>> a) { return a.Key == text; });
			if (added >= 0)
				m_Added.RemoveAt(added);
			else
			{
				GridRow row = FindRow(key);
				if (row == null)
					return Result.Failure("No row with key " + text + " in " + ID);
				m_DeletedKeys.Insert(0, row.Key);
				m_Updates.Remove(text);
				m_UpdateOrder.Remove(text);
			}
			m_SelectedKeys.RemoveAll(delegate(object k) { return KeyText(k) == text; });
			Invalidate();
			return Result.Success;
		}

		/// <summary>Sets the value of the column (by id or data field) in the row with the key ("_EDITOR_RECORD_": the edited row).</summary>
		public Result SetCellData(object rowKey, string columnId, object value)
		{
			GridColumn column = m_Columns[columnId];
			if (column == null)
				return Result.Failure("The grid " + ID + " has no column " + columnId);
			return SetCellValue(rowKey, column, value);
		}

		/// <summary>Sets the value of the column in the row with the key ("_EDITOR_RECORD_": the edited row).</summary>
		public Result SetCellValue(object rowKey, GridColumn column, object value)
		{
			if (column == null)
				return Result.Failure("No column given for the grid " + ID);
			object key = ResolveKey(rowKey);
			string text = KeyText(key);
			foreach (KeyValuePair<string, Dictionary<string, object>> added in m_Added)
				if (added.Key == text)
				{
					added.Value[column.Key] = value;
					Invalidate();
					return Result.Success;
				}
			if (FindRow(key) == null)
				return Result.Failure("No row with key " + text + " in " + ID);
			Dictionary<string, object> updates;
			if (!m_Updates.TryGetValue(text, out updates))
			{
				updates = new Dictionary<string, object>();
				m_Updates[text] = updates;
				m_UpdateOrder.Add(text);
			}
			updates[column.Key] = value;
			Invalidate();
			return Result.Success;
		}

		/// <summary>Makes the cell a list of choices (text to value) with the value selected.</summary>
		public Result SetCellValueList(object rowKey, string columnId, IDictionary list, object value)
		{
			GridColumn column = m_Columns[columnId];
			if (column == null)
				return Result.Failure("The grid " + ID + " has no column " + columnId);
			object key = ResolveKey(rowKey);
			m_ValueLists[KeyText(key) + "|" + column.Key] = list;
			return SetCellValue(key, column, value);
		}

		#endregion
	}

	/// <summary>The added or updated rows of a grid.</summary>
	public class GridUpdatedCollection : GridState.GridRowCollection
	{
	}
}
