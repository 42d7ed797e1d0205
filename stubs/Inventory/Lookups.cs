// STAND-INS for the Inventory module's pickers that the first commit opens by moniker:
// Welririx.Inventory.Setup.PartPopupApplet (parts of a task's materials and of a material cost),
// StockAreaPopupApplet (stock areas of a material cost) and Transactions.ShowAreaPartLocationApplet
// (the stock of an area, location and part). The real ones are the inventory
// module's search screens; these show the shared lookup view (stubs/StandIns/LookupStandIn.cs)
// over the parts, stock and stock areas in the database and return what their callers read.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Inventory.Setup
{
	/// <summary>
	/// Parts starting with the caller's text; Select returns the part number (string), which the
	/// task materials and the cost screens' part boxes take (the stock rows of an issue come from
	/// Transactions.ShowAreaPartLocationApplet).
	/// </summary>
	public class PartPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Inventory"; } }
		protected override string Component { get { return "PartCatalog"; } }
		protected override string[] Columns { get { return new[] { "PartCatalog.PartNumber", "PartCatalog.Description" }; } }

		/// <summary>Opens on the parts starting with the text.</summary>
		public override Result InitView(object partNumber)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "PartCatalog.IsDeleted", ComparisonOperator.Equal, 0));
			return OpenLookup(partNumber as string, wheres);
		}

		/// <summary>The callers take the part number as a string.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Convert.ToString(state.SelectedKey));
		}
	}

	/// <summary>Stock areas starting with the caller's text; Select returns the stock area (string).</summary>
	public class StockAreaPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Inventory"; } }
		protected override string Component { get { return "StockArea"; } }
		protected override string[] Columns { get { return new[] { "StockArea.StockArea", "StockArea.Description" }; } }

		/// <summary>Opens on the stock areas starting with the text (the flag is the real screen's).</summary>
		public Result InitView(bool popup, string stockArea)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "StockArea.IsDeleted", ComparisonOperator.Equal, 0));
			return OpenLookup(stockArea, wheres);
		}

		/// <summary>The callers take the stock area as a string.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Convert.ToString(state.SelectedKey));
		}
	}
}

namespace Welririx.Inventory.Transactions
{
	/// <summary>
	/// The stock rows of the stock area, location and part the caller typed (each one that is
	/// given); the GridState's cells are named by their CommonIDs, as the cost screens read them.
	/// </summary>
	public class ShowAreaPartLocationApplet : LookupStandIn
	{
		/// <summary>The columns of a stock row; the last is the key.</summary>
		private static readonly string[] StockColumns = { "StockInformation.Part.PartNumber", "StockInformation.Part.Description", "StockInformation.StockArea.StockArea", "StockInformation.StockLocation.LocationName", "StockInformation.QuantityOnHand", "StockInformation.StockInformationKey" };

		protected override string Module { get { return "Inventory"; } }
		protected override string Component { get { return "StockInformation"; } }
		protected override string[] Columns { get { return StockColumns; } }
		protected override int KeyIndex { get { return Columns.Length - 1; } }

		/// <summary>Opens on the stock of the area, location and part (the title is the real screen's).</summary>
		public Result InitView(string stockArea, string location, string partNumber, string title)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "StockInformation.IsDeleted", ComparisonOperator.Equal, 0));
			if ((stockArea ?? "").Trim().Length > 0)
			{
				wheres.Add(new IDOperativeByCommonID(Module, "StockInformation.StockArea.StockArea", ComparisonOperator.Equal, stockArea.Trim()));
			}
			if ((location ?? "").Trim().Length > 0)
			{
				wheres.Add(new IDOperativeByCommonID(Module, "StockInformation.StockLocation.LocationName", ComparisonOperator.Equal, location.Trim()));
			}
			return OpenLookup(partNumber, wheres);
		}
	}
}
