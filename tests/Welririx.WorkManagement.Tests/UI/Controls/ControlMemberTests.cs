using System.Collections.Specialized;
using System.Data;
using System.Web.UI.WebControls;
using IPostBackDataHandler = System.Web.UI.IPostBackDataHandler;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.WorkManagement.Tests.UI.Controls
{
	public class ControlMemberTests
	{
		[Fact]
		public void GridColumnsBindDefaultAndSelectionClear()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Hours", typeof(int));
			table.Columns.Add("gcNote", typeof(string));
			table.Rows.Add(10, "a");
			table.Rows.Add(20, "b");
			GridState grid = new GridState("gd");
			grid.Columns.Add(new GridColumn("gcHours", "Hours", "Hours"));
			GridColumn note = new GridColumn("gcNote", "Note");
			note.DefaultValue = "new";
			grid.Columns.Add(note);
			grid.KeyColumn = "gcHours";
			grid.AddData(table);

			Assert.Equal("Hours", grid.Columns["gcHours"].Bind);
			Assert.Equal("gcNote", note.Bind);
			Assert.Equal("b", grid.Rows[1].Cells.GetByInternalColumnID("gcNote").Value);

			string added = grid.AddRow();
			Assert.Equal("new", grid.AddedRows[0].Cells["gcNote"].Value);
			Assert.True(grid.DeleteRow(added).IsSuccess);

			grid.SelectedKey = 20;
			Assert.Single(grid.SelectedRows);
			grid.SelectedRows.Clear();
			Assert.Empty(grid.SelectedRows);
		}

		[Fact]
		public void DropDownSortKeepsTheSelectedValue()
		{
			DropDownBox box = new DropDownBox();
			box.Items.Add(new DropDownItem("Pear", "3"));
			box.Items.Add(new DropDownItem("apple", "1"));
			box.Items.Add(new DropDownItem("Fig", "2"));
			box.SelectedValue = "3";
			box.Items.Sort();
			Assert.Equal(new[] { "apple", "Fig", "Pear" }, new[] { box.Items[0].Text, box.Items[1].Text, box.Items[2].Text });
			Assert.Equal("3", box.SelectedValue);
			Assert.Equal(2, box.SelectedIndex);
		}

		[Fact]
		public void TreeTicksFollowTheShownCheckBoxes()
		{
			Tree tree = new Tree();
			tree.ID = "tr";
			tree.CheckBoxes = true;
			IPostBackDataHandler handler = tree;
			handler.LoadPostData("tr", new NameValueCollection { { "tr", "A\nB" }, { "tr$chk", "B" } });
			// A is not shown this time: its tick stays
			handler.LoadPostData("tr", new NameValueCollection { { "tr", "C" }, { "tr$chk", "C" } });
			handler.LoadPostData("tr", new NameValueCollection { { "tr", "A\nB" }, { "tr$chk", "A" } });
			Assert.Equal(new[] { "C", "A" }, tree.State.CheckedNodeIds);
			Assert.Equal("", tree.State.PasteNodeId);
		}

		[Fact]
		public void EditBoxAsTextBoxSharesTextAndTextChanged()
		{
			EditBox box = new EditBox();
			box.ID = "eb";
			TextBox face = (TextBox)box;
			face.Text = "from code";
			Assert.Equal("from code", box.Text);

			int raised = 0;
			box.TextChanged += delegate { raised++; };
			face.TextChanged += delegate { raised++; };
			IPostBackDataHandler handler = box;
			Assert.True(handler.LoadPostData("eb", new NameValueCollection { { "eb", "typed" } }));
			handler.RaisePostDataChangedEvent();
			Assert.Equal(2, raised);
			Assert.Equal("typed", face.Text);
			Assert.False(handler.LoadPostData("eb", new NameValueCollection { { "eb", "typed" } }));
		}
	}
}
