using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using Welririx.UI.Web.Controls.TimeViewer;
using Welririx.WorkManagement;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A schedule of work orders: a row per work order with its schedule blocks (from, to, text)
	/// and menu commands; a command fires its rule with the row key and block key.
	/// </summary>
	public class WorkOrderScheduleViewer : WelririxControl, IPostBackEventHandler
	{
		private class Block
		{
			public string Key;
			public DateTime Start;
			public DateTime End;
			public string Text;
			public WorkOrderProjectSchedule Type;
		}

		private class Row
		{
			public string Key;
			public string Text;
			public FeatureRowType Type;
			public int Level;
			public readonly List<Block> Blocks = new List<Block>();
			public readonly List<string[]> Commands = new List<string[]>();
		}

		private readonly List<Row> m_Rows = new List<Row>();

		/// <summary>Creates the viewer rendering as a div.</summary>
		public WorkOrderScheduleViewer() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The first time shown.</summary>
		public DateTime BeginTime { get; set; }

		/// <summary>The last time shown.</summary>
		public DateTime EndTime { get; set; }

		/// <summary>Kept as set (the schedule is a table).</summary>
		public int DisplayPixelsPerDay { get; set; }

		/// <summary>The rule fired by a click on a block, with the row key and block key (none: the row's first command).</summary>
		public string ScheduleBlockZoomRuleName { get; set; }

		private Row FindRow(string key)
		{
			return m_Rows.Find(delegate(Row r) { return r.Key == key; });
		}

		/// <summary>Adds a work order row.</summary>
		public void AddWorkOrder(string key, string text, FeatureRowType type, int level)
		{
			Row row = FindRow(key);
			if (row == null)
			{
				row = new Row();
				row.Key = key;
				m_Rows.Add(row);
			}
			row.Text = text;
			row.Type = type;
			row.Level = level;
		}

		/// <summary>Adds a block (from, to, text) to the row.</summary>
		public void AddScheduleBlock(string rowKey, string blockKey, DateTime start, DateTime end, string text, WorkOrderProjectSchedule type)
		{
			Row row = FindRow(rowKey);
			if (row == null)
				throw new ArgumentException("No schedule row " + rowKey, "rowKey");
			Block block = new Block();
			block.Key = blockKey;
			block.Start = start;
			block.End = end;
			block.Text = text;
			block.Type = type;
			row.Blocks.Add(block);
		}

		/// <summary>Adds a menu command (text, rule) to the row.</summary>
		public void AddMenuCommandToWorkOrder(string rowKey, bool isDefault, string text, string rule, int position, int group)
		{
			Row row = FindRow(rowKey);
			if (row == null)
				throw new ArgumentException("No schedule row " + rowKey, "rowKey");
			if (isDefault)
				row.Commands.Insert(0, new string[] { text, rule });
			else
				row.Commands.Add(new string[] { text, rule });
		}

		/// <summary>The rows are built by the applet on each request that shows them.</summary>
		protected override object SaveViewState()
		{
			List<object> rows = new List<object>();
			foreach (Row r in m_Rows)
			{
				List<object> blocks = new List<object>();
				foreach (Block b in r.Blocks)
					blocks.Add(new object[] { b.Key, b.Start, b.End, b.Text, (int)b.Type });
				rows.Add(new object[] { r.Key, r.Text, (int)r.Type, r.Level, blocks.ToArray(), r.Commands.ToArray() });
			}
			return new object[] { base.SaveViewState(), rows.ToArray() };
		}

		/// <summary>Restores the rows shown by the last request (so that their commands can fire).</summary>
		protected override void LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null || state.Length != 2)
			{
				base.LoadViewState(savedState);
				return;
			}
			base.LoadViewState(state[0]);
			m_Rows.Clear();
			foreach (object[] r in (object[])state[1])
			{
				Row row = new Row();
				row.Key = (string)r[0];
				row.Text = (string)r[1];
				row.Type = (FeatureRowType)(int)r[2];
				row.Level = (int)r[3];
				foreach (object[] b in (object[])r[4])
				{
					Block block = new Block();
					block.Key = (string)b[0];
					block.Start = (DateTime)b[1];
					block.End = (DateTime)b[2];
					block.Text = (string)b[3];
					block.Type = (WorkOrderProjectSchedule)(int)b[4];
					row.Blocks.Add(block);
				}
				foreach (string[] c in (string[][])r[5])
					row.Commands.Add(c);
				m_Rows.Add(row);
			}
		}

		/// <summary>Handles "cmd:row:index" (a row's command) and "block:row:blockIndex".</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			string[] parts = (eventArgument ?? "").Split(':');
			int index;
			if (parts.Length != 3 || !int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
				return;
			Row row = FindRow(parts[1]);
			if (row == null)
				return;
			if (parts[0] == "cmd" && index >= 0 && index < row.Commands.Count)
				FireRule(row.Commands[index][1], row.Key, "");
			else if (parts[0] == "block" && index >= 0 && index < row.Blocks.Count)
			{
				if (!string.IsNullOrEmpty(ScheduleBlockZoomRuleName))
					FireRule(ScheduleBlockZoomRuleName, row.Key, row.Blocks[index].Key);
				else if (row.Commands.Count > 0)
					FireRule(row.Commands[0][1], row.Key, row.Blocks[index].Key);
			}
		}

		/// <summary>Writes the schedule as a table: work order, blocks, commands.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (BeginTime != DateTime.MinValue || EndTime != DateTime.MinValue)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				writer.WriteEncodedText(BeginTime.ToString("g", CultureInfo.CurrentCulture) + " - " + EndTime.ToString("g", CultureInfo.CurrentCulture));
				writer.RenderEndTag();
			}
			writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			foreach (Row row in m_Rows)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.WriteEncodedText(row.Text ?? row.Key);
				writer.RenderEndTag();
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				for (int i = 0; i < row.Blocks.Count; i++)
				{
					Block b = row.Blocks[i];
					writer.AddAttribute(HtmlTextWriterAttribute.Class, "wx-block-" + b.Type.ToString().ToLowerInvariant());
					writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("block:" + row.Key + ":" + i.ToString(CultureInfo.InvariantCulture)));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					writer.WriteEncodedText(b.Start.ToString("g", CultureInfo.CurrentCulture) + " - " + b.End.ToString("g", CultureInfo.CurrentCulture) + " " + b.Text);
					writer.RenderEndTag();
					writer.Write("<br/>");
				}
				writer.RenderEndTag();
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				for (int i = 0; i < row.Commands.Count; i++)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Href, PostBackHref("cmd:" + row.Key + ":" + i.ToString(CultureInfo.InvariantCulture)));
					writer.RenderBeginTag(HtmlTextWriterTag.A);
					writer.WriteEncodedText(row.Commands[i][0]);
					writer.RenderEndTag();
					writer.Write(" ");
				}
				writer.RenderEndTag();
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}
}
