// STAND-INS for the Inventory module's pickers that the first commit opens by moniker:
// Welririx.Inventory.Setup.PartPopupApplet (parts of a task's materials, stock of a material cost)
// and StockAreaPopupApplet (stock areas of a material cost). The real ones are the inventory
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
	/// Parts starting with the caller's text. A caller that issues stock (an IssueTransaction of
	/// the cost screens) gets the stock rows of the parts (part, description, stock area, location
	/// cells by name); a task's material gets the part number.
	/// </summary>
	public class PartPopupApplet : LookupStandIn
	{
		private bool ForStock
		{
			get { return GetStateValue<bool>("PartForStock"); }
		}

		protected override string Module { get { return "Inventory"; } }
		protected override string Component { get { return ForStock ? "StockInformation" : "PartCatalog"; } }

		protected override string[] Columns
		{
			get
			{
				return ForStock
					? new[] { "StockInformation.Part.PartNumber", "StockInformation.Part.Description", "StockInformation.StockArea.StockArea", "StockInformation.StockLocation.LocationName", "StockInformation.QuantityOnHand", "StockInformation.StockInformationKey" }
					: new[] { "PartCatalog.PartNumber", "PartCatalog.Description" };
			}
		}

		protected override int KeyIndex { get { return ForStock ? 5 : 0; } }
		protected override int FilterIndex { get { return 0; } }

		/// <summary>Opens on the parts (or their stock) starting with the text.</summary>
		public override Result InitView(object partNumber)
		{
			VisualApplet caller = GetApplet(ParentDelegate);
			SaveStateValue("PartForStock", caller != null && caller.CompList.GetByID("IssueTransaction") != null);
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, Component + ".IsDeleted", ComparisonOperator.Equal, 0));
			return OpenLookup(partNumber as string, wheres);
		}

		/// <summary>The stock row's GridState, or the part number for a task's material.</summary>
		protected override Result Picked(GridState state)
		{
			return ForStock ? CloseModalView(state) : CloseModalView(Convert.ToString(state.SelectedKey));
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
