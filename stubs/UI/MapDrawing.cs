// STAND-IN for map drawing: MapDrawer and GridMapCoordinatorControl. The real controls draw the
// location of a component, or the rows of a grid, on a map. These stand-ins render a plain box that
// names what would be mapped; no map is drawn.
using System;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Stand-in for the map of a component's location: renders a box naming the bound component
	/// (DataMember, or the page's default data member) that would be drawn on the map.
	/// </summary>
	public class MapDrawer : WelririxControl
	{
		/// <summary>Creates the stand-in rendering in a div.</summary>
		public MapDrawer() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>Renders the box naming the mapped object.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			object mapped = GetBoundObject();
			writer.WriteEncodedText("Map (stand-in): " + (mapped == null ? "nothing to map" : mapped.ToString()));
		}
	}

	/// <summary>
	/// Stand-in for the control that shows the rows of a grid on a map: renders a box naming the grid
	/// (GridID) and how many of its rows would be mapped.
	/// </summary>
	public class GridMapCoordinatorControl : WelririxControl
	{
		/// <summary>Creates the stand-in rendering in a div.</summary>
		public GridMapCoordinatorControl() : base(HtmlTextWriterTag.Div)
		{
		}

		/// <summary>The id of the grid whose rows would be mapped.</summary>
		public string GridID
		{
			get { return (string)ViewState["GridID"] ?? ""; }
			set { ViewState["GridID"] = value; }
		}

		/// <summary>Renders the box naming the grid and its row count.</summary>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			string text = "Map (stand-in)";
			Control grid = GridID.Length == 0 || NamingContainer == null ? null : NamingContainer.FindControl(GridID);
			if (grid != null)
			{
				Grid g = grid as Grid;
				int rows = g == null ? 0 : g.State.Count;
				text += ": rows of grid " + GridID + " (" + rows + ")";
			}
			writer.WriteEncodedText(text);
		}
	}
}
