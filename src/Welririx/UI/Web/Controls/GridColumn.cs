using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls
{
	/// <summary>The data type of a grid column's values (how they are shown and sorted).</summary>
	public enum DataType
	{
		/// <summary>Text.</summary>
		String,
		/// <summary>Text.</summary>
		Text,
		/// <summary>Text.</summary>
		lString,
		/// <summary>Whole number.</summary>
		Integer,
		/// <summary>Whole number.</summary>
		Int,
		/// <summary>Whole number.</summary>
		DtInt,
		/// <summary>Number.</summary>
		Numeric,
		/// <summary>Number.</summary>
		lNumeric,
		/// <summary>Decimal number.</summary>
		Decimal,
		/// <summary>Decimal number.</summary>
		DtDecimal,
		/// <summary>Currency.</summary>
		Currency,
		/// <summary>Date.</summary>
		Date,
		/// <summary>Date and time.</summary>
		DateTime,
		/// <summary>Date and time.</summary>
		DtDateTime,
		/// <summary>Date and time.</summary>
		dDateTime,
		/// <summary>True/false.</summary>
		Boolean
	}

	/// <summary>What a grid column shows.</summary>
	public enum GridColumnType
	{
		/// <summary>The value of the data field.</summary>
		Normal,
		/// <summary>The value through the column's formatting expression.</summary>
		Custom,
		/// <summary>A link that opens the row (fires the grid's detail rule).</summary>
		DetailButton,
		/// <summary>A link that deletes the row.</summary>
		DeleteButton,
		/// <summary>A link that edits the row (makes it the editor row).</summary>
		EditButton,
		/// <summary>A link that selects the row (fires the grid's select rule).</summary>
		SelectButton,
		/// <summary>A check box of the value.</summary>
		CheckBox,
		/// <summary>Not shown.</summary>
		Hidden
	}

	/// <summary>How a column's value is formatted.</summary>
	public enum DataFormattingType
	{
		/// <summary>By the column's data type and format.</summary>
		None,
		/// <summary>By DataFormattingExpression.</summary>
		Custom
	}

	/// <summary>
	/// A column of a Grid: the data field it shows (a property path, '#' through references, or a
	/// data table column), its header, sort field, type, formatting and zoom rule. Written in the
	/// markup as &lt;gridcolumn&gt; children of the grid, or added by code.
	/// </summary>
	public class GridColumn : Control
	{
		#region Construction

		/// <summary>Creates a column (markup).</summary>
		public GridColumn()
		{
			Width = Unit.Empty;
			DecimalPlaces = -1;
			Visible = true;
		}

		/// <summary>Creates a column with its id and header text; its values are the data table column of that id.</summary>
		public GridColumn(string id, string headerText) : this()
		{
			ID = id;
			HeaderText = headerText;
		}

		/// <summary>Creates a column with its id, header text and data field.</summary>
		public GridColumn(string id, string headerText, string dataField) : this()
		{
			ID = id;
			HeaderText = headerText;
			DataField = dataField;
			SortField = dataField;
		}

		/// <summary>Creates a column with its id, header text, data field and data type.</summary>
		public GridColumn(string id, string headerText, string dataField, DataType dataType) : this(id, headerText, dataField)
		{
			DataType = dataType;
		}

		#endregion

		#region Properties

		/// <summary>The header text.</summary>
		public string HeaderText { get; set; }

		/// <summary>Same as HeaderText.</summary>
		public string Text
		{
			get { return HeaderText; }
			set { HeaderText = value; }
		}

		/// <summary>Same as HeaderText.</summary>
		public string DisplayName
		{
			get { return HeaderText; }
			set { HeaderText = value; }
		}

		/// <summary>The property path (or data table column) shown.</summary>
		public string DataField { get; set; }

		/// <summary>Same as DataField.</summary>
		public string PropertyName
		{
			get { return DataField; }
			set { DataField = value; }
		}

		/// <summary>
		/// The column's binding: its data field, else (a data table column) its id; never null.
		/// Setting it sets the data field.
		/// </summary>
		public string Bind
		{
			get { return !string.IsNullOrEmpty(DataField) ? DataField : (ID ?? ""); }
			set { DataField = value; }
		}

		/// <summary>The value a row added on the page starts with in this column (null: none).</summary>
		public object DefaultValue { get; set; }

		/// <summary>The path the rows are sorted by when the header is clicked (empty: not sortable).</summary>
		public string SortField { get; set; }

		/// <summary>The column's width.</summary>
		public Unit Width { get; set; }

		/// <summary>What the column shows.</summary>
		public GridColumnType ColumnType { get; set; }

		/// <summary>Custom: the value goes through DataFormattingExpression.</summary>
		public DataFormattingType DataFormatting { get; set; }

		/// <summary>The formatting expression ({DataItem} is the value), e.g. "(({DataItem}>24)?'Day(s)':'Hr(s)')".</summary>
		public string DataFormattingExpression { get; set; }

		/// <summary>The data type of the values.</summary>
		public DataType DataType { get; set; }

		/// <summary>Decimal places of numbers (-1: as they are).</summary>
		public int DecimalPlaces { get; set; }

		/// <summary>The display format.</summary>
		public EditBox.TextFormats Format { get; set; }

		/// <summary>The column is never shown (keys).</summary>
		public bool HideAlways { get; set; }

		/// <summary>The cells may be edited when the grid allows editing.</summary>
		public bool ReadOnly { get; set; }

		/// <summary>The moniker of the component the column's values belong to.</summary>
		public string Moniker { get; set; }

		/// <summary>The class (an IGridColumnSource) that supplies the column's values from each row, in the SourceMode form.</summary>
		public string SourceMoniker { get; set; }

		/// <summary>The column source of the moniker, or null when it names no IGridColumnSource.</summary>
		internal static IGridColumnSource SourceOf(string moniker)
		{
			Type type = String.IsNullOrEmpty(moniker) ? null : Welririx.Core.Data.Mapping.MapRegistry.FindType(moniker);
			return type != null && typeof(IGridColumnSource).IsAssignableFrom(type) ? (IGridColumnSource)Activator.CreateInstance(type) : null;
		}

		/// <summary>The form of the values from SourceMoniker (kept as set).</summary>
		public string SourceMode { get; set; }

		/// <summary>The moniker of the applet a click on the value opens (shown as a link).</summary>
		public string Zoom { get; set; }

		/// <summary>The column whose value is passed when zooming.</summary>
		public string ZoomColumn { get; set; }

		/// <summary>The applet rule a click on the value fires, with the value of ZoomColumn.</summary>
		public string ZoomRule { get; set; }

		/// <summary>
		/// The applet rule a "..." link next to the column's cells fires (a popup that fills the
		/// cell); the row becomes the grid's EditorKey and the rule's source is "gridId!columnId".
		/// </summary>
		public string PopupRule { get; set; }

		/// <summary>The column is shown (HideAlways and Hidden columns never are).</summary>
		public bool IsShown
		{
			get { return Visible && !HideAlways && ColumnType != GridColumnType.Hidden; }
		}

		/// <summary>The id the cells of this column go by: the ID, else the data field.</summary>
		public string Key
		{
			get { return !string.IsNullOrEmpty(ID) ? ID : (DataField ?? ""); }
		}

		/// <summary>True for the button columns.</summary>
		public bool IsButton
		{
			get
			{
				return ColumnType == GridColumnType.DetailButton || ColumnType == GridColumnType.DeleteButton
					|| ColumnType == GridColumnType.EditButton || ColumnType == GridColumnType.SelectButton;
			}
		}

		#endregion

		#region Formatting

		/// <summary>
		/// The display text of a value of this column: through the formatting expression when the
		/// column has one (placeholders other than {DataItem} are read from the row item), else by
		/// the format, data type and decimal places.
		/// </summary>
		public string FormatValue(object value, object rowItem)
		{
			if (!string.IsNullOrEmpty(DataFormattingExpression)
				&& (DataFormatting == DataFormattingType.Custom || ColumnType == GridColumnType.Custom))
			{
				object result = new FormattingExpression(DataFormattingExpression).Evaluate(delegate(string name)
				{
					if (string.Equals(name, "DataItem", StringComparison.OrdinalIgnoreCase))
						return value;
					return DataPath.GetValue(rowItem, name);
				});
				return FormattingExpression.ToText(result);
			}
			EditBox.TextFormats format = Format;
			if (format == EditBox.TextFormats.General)
			{
				switch (DataType)
				{
					case DataType.Currency:
						format = EditBox.TextFormats.Currency;
						break;
					case DataType.Date:
						format = EditBox.TextFormats.ShortDate;
						break;
					case DataType.DateTime:
					case DataType.DtDateTime:
					case DataType.dDateTime:
						format = EditBox.TextFormats.DateCompleteConsistentWithTime;
						if (value is DateTime && ((DateTime)value).TimeOfDay == TimeSpan.Zero)
							format = EditBox.TextFormats.ShortDate;
						break;
					case DataType.Integer:
					case DataType.Int:
					case DataType.DtInt:
						format = EditBox.TextFormats.Integer;
						break;
				}
			}
			decimal number;
			if (value is string && (DecimalPlaces >= 0 || format == EditBox.TextFormats.Decimal || format == EditBox.TextFormats.Currency
				|| format == EditBox.TextFormats.Money || format == EditBox.TextFormats.MoneyFormat)
				&& decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
				value = number;
			return ValueFormatter.Format(value, format, DecimalPlaces, null);
		}

		#endregion

		#region Rendering

		/// <summary>Columns are written by their grid.</summary>
		protected override void Render(HtmlTextWriter writer)
		{
		}

		#endregion
	}

	/// <summary>Supplies the value of a grid column (SourceMoniker) from the row's item, in the column's SourceMode.</summary>
	public interface IGridColumnSource
	{
		/// <summary>The value the column shows for the row's item (a data row or a component).</summary>
		object ColumnValue(object item, GridColumn column);
	}

	/// <summary>The columns of a grid, by position or id.</summary>
	public class GridColumnCollection : IEnumerable
	{
		private readonly List<GridColumn> m_Columns = new List<GridColumn>();

		/// <summary>Number of columns.</summary>
		public int Count { get { return m_Columns.Count; } }

		/// <summary>The column at the position.</summary>
		public GridColumn this[int index] { get { return m_Columns[index]; } }

		/// <summary>The column with the id (or, failing that, the data field); null when none.</summary>
		public GridColumn this[string id]
		{
			get
			{
				if (id == null)
					return null;
				foreach (GridColumn c in m_Columns)
					if (string.Equals(c.ID, id, StringComparison.OrdinalIgnoreCase))
						return c;
				string path = id.Replace("#", "");
				foreach (GridColumn c in m_Columns)
					if (c.DataField != null && string.Equals(c.DataField.Replace("#", ""), path, StringComparison.OrdinalIgnoreCase))
						return c;
				return null;
			}
		}

		/// <summary>The column at the position (a number) or with the id (text); null when none.</summary>
		public GridColumn this[object key]
		{
			get
			{
				if (key is int)
					return this[(int)key];
				return key == null ? null : this[Convert.ToString(key, System.Globalization.CultureInfo.InvariantCulture)];
			}
		}

		/// <summary>Adds the column at the end (a column with the same id is replaced).</summary>
		public void Add(GridColumn column)
		{
			if (!string.IsNullOrEmpty(column.ID))
			{
				int index = m_Columns.FindIndex(delegate(GridColumn c) { return c.ID == column.ID; });
				if (index >= 0)
				{
					m_Columns[index] = column;
					return;
				}
			}
			m_Columns.Add(column);
		}

		/// <summary>Inserts the column at the position.</summary>
		public void Insert(int index, GridColumn column)
		{
			m_Columns.Insert(index, column);
		}

		/// <summary>Removes the column.</summary>
		public void Remove(GridColumn column)
		{
			m_Columns.Remove(column);
		}

		/// <summary>Removes every column.</summary>
		public void Clear()
		{
			m_Columns.Clear();
		}

		/// <summary>The position of the column, -1 when absent.</summary>
		public int IndexOf(GridColumn column)
		{
			return m_Columns.IndexOf(column);
		}

		/// <summary>Enumerates the columns.</summary>
		public IEnumerator GetEnumerator()
		{
			return m_Columns.GetEnumerator();
		}
	}
}
