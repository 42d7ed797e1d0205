/*
 * Shows planned against actual units and costs as stacked thermometer charts in a popup. InitView
 * receives a list of rows, a flag and a title, and saves them in fields. The state methods keep
 * these fields across requests under matching keys. InitialLoad then builds one chart per row
 * inside the gbCharts group box and sets the title label. Each row is an ArrayList: index 0 is the
 * chart title, 1 to 4 are planned units, actual units, planned cost and actual cost, and 5 is the
 * unit of measure.
 */
namespace Welririx.WorkManagement
{
	using System;
	using System.Windows;
	using System.Collections;
	using System.Web;
	using System.Web.UI;
	using System.Web.SessionState;
	using System.Web.Security;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Security;
	using Welririx.Core.Data;
	using Welririx.Core.Logging;
	using Welririx.Core.Exceptions;
	using Welririx.Core.Configuration;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Controls.Charts;

	using Welririx.Search;
	using Welririx.AM;
	using Welririx.SourceControl;

	
	// Class Declarations
	/// <summary>
	/// Popup that charts planned against actual units and costs of resources.
	/// </summary>
	public class ResourceGraphApplet: Welririx.UI.Web.ChildVisualApplet
	{
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ResourcePlanner/ResourceGraph.aspx";
			}
		}

		protected override Result RetrieveStateSettings()
		{
			Result result = base.RetrieveStateSettings();

			// The three state keys must match those written in SaveStateSettings and cleared in
			// CleanUpStateSettings, or the data is lost between requests.
			m_alData = (ArrayList) GetStateValue("m_alData");
			m_bSingleResourceType = (Boolean) GetStateValue("m_bSingleResourceType");
			m_sTitle = (String) GetStateValue("m_sTitle");
			return result;
		}

		protected override void SaveStateSettings(Boolean final)
		{
			base.SaveStateSettings(final);
			this.SaveStateValue("m_alData", m_alData);
			this.SaveStateValue("m_bSingleResourceType", m_bSingleResourceType);
			this.SaveStateValue("m_sTitle", m_sTitle);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			this.ClearStateValue("m_alData");
			this.ClearStateValue("m_bSingleResourceType");
			this.ClearStateValue("m_sTitle");
		}

		/// <summary>
		/// Sets the default values
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result = base.SetDefaultValues();

			return result;
		}

        public Result InitView( ArrayList alData, Boolean bFirstRecordIsSummary, String sTitle )
        {
            Result result = Result.Success;
			// The popup window is 640 by 761 pixels. The fields are set after the window is opened
			// and are read back later by InitialLoad.
			result += this.OpenWindow(this.PageUrl, 640, 761);
			// The data, the flag and the title are always replaced.
			m_alData = alData;
			m_bSingleResourceType = bFirstRecordIsSummary;         
            m_sTitle = sTitle;
            return result;
        }

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();
			// With no data, no charts are drawn, but the title label is still set.
			if (m_alData != null)
			{
				result += this.BuildChartMultipleRows(this.m_alData, this.m_bSingleResourceType);
			}

            // Set the title
            Welririx.UI.Web.Controls.Label lblTitle = (Welririx.UI.Web.Controls.Label)FindControl("lblTitle");
            if (lblTitle != null)
            {
                lblTitle.Text = m_sTitle;
            }

			return result;
		}

		/// <summary>
		/// Adds one 600 by 135 pixel chart, absolutely positioned at currentTopPos inside the group
		/// box. It then advances currentTopPos by the height plus 10, so tops run 40, 185, 330 from
		/// the start of 40. The chart has four items: planned and actual units labelled with the
		/// unit of measure, and planned and actual cost labelled through the localized
		/// "GraphCostTitle" string.
		/// </summary>
		public Result AddChartToGB(ref GroupBox gb, ref int currentTopPos,
			String title, Double plannedUnits, Double actualUnits, Double plannedCost, Double actualCost,
			Double maxPlannedUnits, Double maxActualUnits, Double maxPlannedCost, Double maxActualCost,
			String uom)
		{
			Result result = Result.Success;
			
			// create and position chart
			ChartControl ctlChart = new ChartControl();
			gb.Controls.Add(ctlChart);

			// create and position chart
			ctlChart.Width = 600;
			ctlChart.Height = 135;
			ctlChart.Style.Add("POSITION", "absolute");
			ctlChart.Style.Add("TOP", currentTopPos.ToString() + "px");

			// next one goes at next available position
			currentTopPos += (int)ctlChart.Height.Value + 10;
			
			// Create the chart
			ThermometerChart chart = new ThermometerChart();
			
			// Associate the chart object with the ChartControl object
			ctlChart.Chart = chart;

			// Define legend items
			chart.Items.Add(new ThermometerChart.ThermometerChartItem(null, LoadLocalString("PlannedUnits"), plannedUnits, maxPlannedUnits, plannedUnits.ToString() + " " + uom, Chart.StandardColor1, Chart.StandardHighlightColor1));
			chart.Items.Add(new ThermometerChart.ThermometerChartItem(null, LoadLocalString("ActualUnits"), actualUnits, maxActualUnits, actualUnits.ToString() + " " + uom, Chart.StandardColor2, Chart.StandardHighlightColor2));

			chart.Items.Add(new ThermometerChart.ThermometerChartItem("1002", LoadLocalString("PlannedCost"), plannedCost, maxPlannedCost, LoadLocalString("GraphCostTitle", plannedCost.ToString()), Chart.StandardColor1, Chart.StandardHighlightColor1));
			chart.Items.Add(new ThermometerChart.ThermometerChartItem("1002", LoadLocalString("ActualCost"), actualCost, maxActualCost, LoadLocalString("GraphCostTitle", actualCost.ToString()), Chart.StandardColor2, Chart.StandardHighlightColor2));

			// Set the title
			chart.Title = title;

			return result;
		}

		/// <summary>
		/// Converts each row's four numbers to doubles and computes the scale maximums. It then
		/// calls AddChartToGB, which moves currentTopPos down for the next chart. Nothing is drawn
		/// if the gbCharts group box is not found.
		/// </summary>
		public Result BuildChartMultipleRows( ArrayList alData, Boolean bSingleResourceType )
		{
			Result result = Result.Success;
			int currentTopPos = 40;

			Double maxPlannedUnits = 0, maxPlannedCost = 0;

			Double iPlannedUnits;
			Double iActualUnits;
			Double iPlannedCost;
			Double iActualCost;
			
			GroupBox gb = (GroupBox) FindControl("gbCharts");
		
			if (gb != null)
			{
				for (int i = 0; i < alData.Count; i++)
				{
					ArrayList alRow = (ArrayList) alData[i];

					iPlannedUnits = Converter.CastToDouble(alRow[1].ToString());
					iActualUnits = Converter.CastToDouble(alRow[2].ToString());
					iPlannedCost = Converter.CastToDouble(alRow[3].ToString());
					iActualCost = Converter.CastToDouble(alRow[4].ToString());

					// find max for scaling purposes
					if ( ! bSingleResourceType || i == 0 )
					{
						maxPlannedUnits = iPlannedUnits;
						if (maxPlannedUnits < iActualUnits)
						{
							maxPlannedUnits = iActualUnits;
						}

						maxPlannedCost = iPlannedCost;
						if (maxPlannedCost < iActualCost)
						{
							maxPlannedCost = iActualCost;
						}
					}

					// The same maximum is passed for planned and actual, so both bars in a pair
					// share one scale.
					result += this.AddChartToGB(
						ref gb,
						ref currentTopPos, 
						alRow[0].ToString(), 
						iPlannedUnits, 
						iActualUnits, 
						iPlannedCost, 
						iActualCost,
						maxPlannedUnits,
						maxPlannedUnits,
						maxPlannedCost,
						maxPlannedCost,
						alRow[5].ToString()
						);
				}
			}

			return result;
		}

		/// <summary>
		/// Holds one ArrayList per chart row. It stays null until InitView sets it or state
		/// retrieval restores it.
		/// </summary>
		private ArrayList m_alData = null;
		private string m_sTitle = "";
		private bool m_bSingleResourceType = false;
	}
}
