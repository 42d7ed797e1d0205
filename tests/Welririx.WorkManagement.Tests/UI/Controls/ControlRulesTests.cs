/*
 * Exercises control rules directly: grid formatting expressions, EditBox validation and parsing,
 * values posted through '#' reference paths, and GridState paging, sorting, column sources and
 * pending edits. The constructor sets the invariant culture so that dates and numbers parse and
 * format the same way on every machine. The posting test sets ControlsTestApplet.Order before
 * creating the applet, because SetDefaultValues registers that order under "Order". The grid tests
 * start from TableGrid.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Threading;
using IPostBackDataHandler = System.Web.UI.IPostBackDataHandler;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Xunit;

namespace Welririx.WorkManagement.Tests.UI.Controls
{
	/// <summary>A component with a reference, for binding through '#' paths.</summary>
	public class TestOrder : TestItem
	{
		/// <summary>
		/// A PropertyName of "#Ref.Name" binds through this reference to the referenced item's
		/// Name.
		/// </summary>
		public TestItem Ref { get; set; }
		public DateTime Due { get; set; }
	}

	/// <summary>An applet holding one TestOrder under "Order".</summary>
	public class ControlsTestApplet : ChildVisualApplet
	{
		/// <summary>
		/// Static so that a test can set it before AppletStore creates the applet; every test using
		/// the applet shares it.
		/// </summary>
		public static TestOrder Order;

		protected override Result SetDefaultValues()
		{
			CompList.Add(Order, "Order");
			return Result.Success;
		}
	}

	/// <summary>A grid column source: the row's hours as text in the column's SourceMode.</summary>
	public class HoursColumnSource : IGridColumnSource
	{
		public object ColumnValue(object item, GridColumn column)
		{
			// Joins the row's Hours with the column's SourceMode; for example, Hours 20 and mode
			// "h" give "20 h".
			return ((DataRow)item)["Hours"] + " " + column.SourceMode;
		}
	}

	public class ControlRulesTests
	{
		public ControlRulesTests()
		{
			// xUnit creates a new instance for each test, so every test runs under this culture.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		}

		/// <summary>
		/// In the last case with 3, the condition is false, so -3 * 2 % 5 runs as (-6) % 5 = -1.
		/// Unary minus binds first, and * and % go left to right.
		/// </summary>
		[Theory]
		[InlineData("(({DataItem}>24)?({DataItem}/24):{DataItem})", 48, "2")]
		[InlineData("(({DataItem}>24)?({DataItem}/24):{DataItem})", 12, "12")]
		[InlineData("(({DataItem}>24)?'Day(s)':'Hr(s)')", 48, "Day(s)")]
		[InlineData("(({DataItem}>24)?'Day(s)':'Hr(s)')", 24, "Hr(s)")]
		[InlineData("{DataItem} >= 10 && {DataItem} != 11 ? 'a' + 'b' : -{DataItem} * 2 % 5", 3, "-1")]
		public void FormattingExpressionEvaluates(string expression, int value, string expected)
		{
			GridColumn column = new GridColumn { DataFormatting = DataFormattingType.Custom, DataFormattingExpression = expression };
			Assert.Equal(expected, column.FormatValue(value, null));
		}

		[Fact]
		public void EditBoxChecksRequiredDatesNumbersAndLength()
		{
			object parsed;
			EditBox required = new EditBox { ID = "eb", LabelCaption = "Code", Required = true, MaxLength = 4 };
			Assert.Equal("Code is required.", required.Validate("  ", out parsed));
			Assert.Contains("longer than 4", required.Validate("ABCDE", out parsed));
			Assert.Null(required.Validate("AB", out parsed));
			Assert.Equal("AB", parsed);

			EditBox date = new EditBox { ID = "eb", LabelCaption = "Expires", DataFieldType = "Date", DisplayDateTimeFormat = "dd/MM/yyyy" };
			Assert.Null(date.Validate("31/12/2026", out parsed));
			Assert.Equal(new DateTime(2026, 12, 31), parsed);
			Assert.Contains("not a valid date", date.Validate("31/13/2026", out parsed));
			Assert.Null(date.Validate("", out parsed));
			Assert.Null(parsed);

			// Unsigned rejects negatives, and a MaximumValue of 23 accepts 23 but refuses 24.
			// Accepted numbers parse to decimal.
			EditBox hours = new EditBox { ID = "eb", LabelCaption = "Hours", EditBoxMode = "Numeric", MaximumValue = "23", DataFileType = "Unsigned" };
			Assert.Null(hours.Validate("23", out parsed));
			Assert.Equal(23m, parsed);
			Assert.Contains("greater than 23", hours.Validate("24", out parsed));
			Assert.Contains("negative", hours.Validate("-1", out parsed));
			Assert.Contains("not a valid number", hours.Validate("x1", out parsed));

			// a time box keeps the time of day only, on the first day
			EditBox time = new EditBox { ID = "eb", LabelCaption = "Work From", DataFieldType = "Time", FormatType = EditBox.TextFormats.Time };
			Assert.Null(time.Validate("08:30", out parsed));
			// "08:30" becomes DateTime.MinValue plus 8.5 hours.
			Assert.Equal(DateTime.MinValue.AddHours(8.5), parsed);
		}

		[Fact]
		public void PostedValuesGoIntoTheComponentThroughHashPathsAndBadDatesStay()
		{
			TestSession session = new TestSession();
			ControlsTestApplet.Order = new TestOrder { Key = 1, Name = "n", Ref = new TestItem { Key = 2, Name = "old" } };
			VisualApplet applet = AppletStore.Create(session, typeof(ControlsTestApplet).FullName);
			Assert.True(applet.RunSetDefaultValues().IsSuccess);
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();

			// With Auto Format, the posted "new" reaches Ref.Name as "NEW" and the box shows the
			// same.
			EditBox name = new EditBox { ID = "ebRef", DataMember = "Order", PropertyName = "#Ref.Name", DataFileType = "AlphaNumeric,Auto Format" };
			EditBox due = new EditBox { ID = "ebDue", DataMember = "Order", PropertyName = "Due", DataFieldType = "Date", LabelCaption = "Due" };
			page.Controls.Add(name);
			page.Controls.Add(due);
			NameValueCollection post = new NameValueCollection();
			post[name.UniqueID] = "new";
			post[due.UniqueID] = "not a date";

			((IPostBackDataHandler)name).LoadPostData(name.UniqueID, post);
			((IPostBackDataHandler)due).LoadPostData(due.UniqueID, post);

			Assert.Equal("NEW", ControlsTestApplet.Order.Ref.Name);
			Assert.Equal("NEW", name.Text);
			// A bad date marks the box invalid and keeps the typed text, while Due stays at its
			// default MinValue; FirstInvalid finds this box.
			Assert.False(due.IsValid);
			Assert.Equal("not a date", due.Text);
			Assert.Equal(DateTime.MinValue, ControlsTestApplet.Order.Due);
			Assert.Equal(due, ControlSearch.FirstInvalid(page));
		}

		private static GridState TableGrid(int rows)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Code", typeof(int));
			table.Columns.Add("Hours", typeof(int));
			for (int i = 1; i <= rows; i++)
				table.Rows.Add(i, i * 10);
			GridState grid = new GridState("gd");
			grid.Columns.Add(new GridColumn("gcCode", "Code", "Code"));
			grid.Columns.Add(new GridColumn("gcHours", "Hours", "Hours"));
			grid.PageSize = 10;
			grid.AddData(table);
			return grid;
		}

		[Fact]
		public void GridPagesAndSorts()
		{
			GridState grid = TableGrid(25);
			// 25 rows at 10 per page make pages 0 to 2; the last page holds codes 21 to 25.
			Assert.Equal(3, grid.PageCount);
			grid.PageIndex = 2;
			Assert.Equal(5, grid.PageRows.Count);
			Assert.Equal(21, grid.PageRows[0].Key);

			grid.SortColumn = "gcHours";
			grid.SortAscending = false;
			grid.PageIndex = 0;
			grid.Invalidate();
			// Sorting needs Invalidate before it takes effect; sorted by hours descending, page 0
			// starts at 250.
			Assert.Equal(250, grid.PageRows[0].Cells["gcHours"].Value);
		}

		[Fact]
		public void AColumnWithASourceMonikerTakesItsValuesFromTheSource()
		{
			GridState grid = TableGrid(2);
			GridColumn sourced = new GridColumn("gcSourced", "Sourced", "Code.Sourced");
			sourced.SourceMoniker = typeof(HoursColumnSource).FullName;
			sourced.SourceMode = "h";
			grid.Columns.Add(sourced);
			grid.Invalidate();
			Assert.Equal("20 h", grid.PageRows[1].Cells["gcSourced"].Value);
			// Adding the sourced column leaves the plain Code column with its own values.
			Assert.Equal(2, grid.PageRows[1].Cells["gcCode"].Value);
		}

		[Fact]
		public void GridKeepsAddedUpdatedAndDeletedRowsUntilAccepted()
		{
			GridState grid = TableGrid(3);
			string added = grid.AddRow();
			Assert.True(grid.SetCellData(added, "gcHours", 7).IsSuccess);
			// Existing rows are addressed by their Code values, so 2 and 3 name loaded rows.
			Assert.True(grid.SetCellData(2, "gcHours", 99).IsSuccess);
			Assert.True(grid.DeleteRow(3).IsSuccess);
			// An unknown column id makes SetCellData fail.
			Assert.False(grid.SetCellData(2, "gcNope", 1).IsSuccess);

			Assert.Equal(7, grid.AddedRows[0].Cells["gcHours"].Value);
			Assert.Equal(99, grid.UpdatedRows[0].Cells["Hours"].Value);
			Assert.Equal(3, grid.DeletedKeys[0]);
			// Count is 3: three loaded rows, plus one added, less one deleted.
			Assert.Equal(3, grid.Count);

			grid.SelectedKey = 2;
			Assert.Single(grid.SelectedRows);
			Assert.Equal(99, grid.Data.Table.Rows[1]["gcHours"]);

			// Clears all three pending lists; the count stays at 3.
			grid.AcceptEdits();
			Assert.Equal(0, grid.AddedRows.Count + grid.UpdatedRows.Count + grid.DeletedKeys.Count);
			Assert.Equal(3, grid.Count);
		}

		[Fact]
		public void ANumberTypedInANumberCellStaysANumberAndBadTextStaysAsTyped()
		{
			GridState grid = TableGrid(2);
			// " 12 " is trimmed and stored as the int 12 in the int column, while "twelve" is kept
			// as typed.
			Assert.True(grid.SetPostedCellValue(1, grid.Columns["gcHours"], " 12 ").IsSuccess);
			Assert.True(grid.SetPostedCellValue(2, grid.Columns["gcHours"], "twelve").IsSuccess);
			Assert.Equal(12, grid.FindRow(1).Cells["gcHours"].Value);
			Assert.Equal("twelve", grid.FindRow(2).Cells["gcHours"].Value);
		}
	}
}
