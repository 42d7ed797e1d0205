// STAND-IN for chart rendering: ChartControl, Chart, PieChart and ThermometerChart. The real
// controls draw pie and thermometer graphics. These stand-ins render a plain HTML table of the
// values they are given (title, then one row per item); no graphic is drawn.
using System;
using System.Collections;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Welririx.UI.Web.Controls.Charts
{
	/// <summary>
	/// Stand-in chart: a title and items, rendered as an HTML table by ChartControl.
	/// </summary>
	public abstract class Chart
	{
		/// <summary>First standard series colour (planned).</summary>
		public static readonly Color StandardColor1 = Color.SteelBlue;
		/// <summary>Highlight of the first standard colour.</summary>
		public static readonly Color StandardHighlightColor1 = Color.LightSteelBlue;
		/// <summary>Second standard series colour (actual).</summary>
		public static readonly Color StandardColor2 = Color.DarkOrange;
		/// <summary>Highlight of the second standard colour.</summary>
		public static readonly Color StandardHighlightColor2 = Color.NavajoWhite;

		private readonly ArrayList m_Items = new ArrayList();

		/// <summary>Creates a chart without a title.</summary>
		protected Chart() : this("")
		{
		}

		/// <summary>Creates a chart with the title.</summary>
		protected Chart(string title)
		{
			Title = title ?? "";
		}

		/// <summary>The chart's title, shown above the values.</summary>
		public string Title { get; set; }

		/// <summary>The client id of the ChartControl that shows the chart.</summary>
		public string ChartClientId { get; set; }

		/// <summary>The items of the chart.</summary>
		public ArrayList Items { get { return m_Items; } }

		/// <summary>Writes the rows of the table: one row per item.</summary>
		internal abstract void RenderRows(HtmlTextWriter writer);

		/// <summary>Writes one table row of encoded cells.</summary>
		internal static void WriteRow(HtmlTextWriter writer, params string[] cells)
		{
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			foreach (string cell in cells)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				writer.WriteEncodedText(cell ?? "");
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
		}
	}

	/// <summary>
	/// Stand-in pie chart: each item's label, value and share of the total.
	/// </summary>
	public class PieChart : Chart
	{
		/// <summary>One slice: a label and its value.</summary>
		public class PieChartItem
		{
			/// <summary>Creates the slice.</summary>
			public PieChartItem(string label, double value)
			{
				Label = label ?? "";
				Value = value;
			}

			/// <summary>The slice's label.</summary>
			public string Label { get; private set; }

			/// <summary>The slice's value.</summary>
			public double Value { get; private set; }
		}

		/// <summary>Creates a pie chart without a title.</summary>
		public PieChart()
		{
		}

		/// <summary>Creates a pie chart with the title.</summary>
		public PieChart(string title) : base(title)
		{
		}

		internal override void RenderRows(HtmlTextWriter writer)
		{
			double total = 0;
			foreach (PieChartItem item in Items)
				total += item.Value;
			foreach (PieChartItem item in Items)
			{
				string share = total == 0 ? "" : (item.Value / total).ToString("P0");
				WriteRow(writer, item.Label, item.Value.ToString(), share);
			}
		}
	}

	/// <summary>
	/// Stand-in thermometer chart: each item's label, value, maximum and display text.
	/// </summary>
	public class ThermometerChart : Chart
	{
		/// <summary>One bar: a value against its maximum.</summary>
		public class ThermometerChartItem
		{
			/// <summary>Creates the bar.</summary>
			public ThermometerChartItem(string id, string label, double value, double maximum, string text, Color color, Color highlightColor)
			{
				ID = id;
				Label = label ?? "";
				Value = value;
				Maximum = maximum;
				Text = text ?? "";
				Color = color;
				HighlightColor = highlightColor;
			}

			/// <summary>The bar's group id (bars of one id share a scale).</summary>
			public string ID { get; private set; }
			/// <summary>The bar's label.</summary>
			public string Label { get; private set; }
			/// <summary>The bar's value.</summary>
			public double Value { get; private set; }
			/// <summary>The value of a full bar.</summary>
			public double Maximum { get; private set; }
			/// <summary>The text shown with the value.</summary>
			public string Text { get; private set; }
			/// <summary>The bar's colour.</summary>
			public Color Color { get; private set; }
			/// <summary>The bar's highlight colour.</summary>
			public Color HighlightColor { get; private set; }
		}

		/// <summary>Creates a thermometer chart without a title.</summary>
		public ThermometerChart()
		{
		}

		internal override void RenderRows(HtmlTextWriter writer)
		{
			foreach (ThermometerChartItem item in Items)
				WriteRow(writer, item.Label, item.Text, item.Value.ToString() + " / " + item.Maximum.ToString());
		}
	}

	/// <summary>
	/// Stand-in for the control that draws a chart: renders the chart's title and values as a table.
	/// </summary>
	public class ChartControl : WebControl
	{
		/// <summary>Creates the control rendering in a div.</summary>
		public ChartControl() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The chart shown (set by the applet each time the page is built).</summary>
		public Chart Chart { get; set; }

		/// <summary>Renders the chart's title and its values as a table.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (Chart == null)
				return;
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			if (!string.IsNullOrEmpty(Chart.Title))
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Caption);
				writer.WriteEncodedText(Chart.Title);
				writer.RenderEndTag();
			}
			Chart.RenderRows(writer);
			writer.RenderEndTag();
		}
	}
}
