// STAND-INS for the Inventory module's transaction lookups that the material cost screens open by
// moniker: Welririx.Inventory.Transactions.DirectShipmentLookupApplet (stock transactions of a
// stock area and part) and ReserveTransactionLookupApplet (the reservations of a stock record).
// The real ones are the inventory module's transaction screens; these show the shared lookup view
// (stubs/StandIns/LookupStandIn.cs) over the transactions in the database; the callers load the
// transaction of the picked row's TransactionNumber cell.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
#endregion

namespace Welririx.Inventory.Transactions
{
	/// <summary>The transactions of the stock area and part the caller typed (each one that is given).</summary>
	public class DirectShipmentLookupApplet : LookupStandIn
	{
		protected override string Module { get { return "Inventory"; } }
		protected override string Component { get { return "TransactionListing"; } }
		protected override string[] Columns { get { return new[] { "TransactionListing.TransactionNumber", "TransactionListing.TransactionType", "TransactionListing.StockArea.StockArea", "TransactionListing.Part.PartNumber", "TransactionListing.Quantity", "TransactionListing.TransactionDateTime" }; } }

		/// <summary>Opens on the transactions of the stock area and part.</summary>
		public Result InitView(string stockArea, string partNumber)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			if ((stockArea ?? "").Trim().Length > 0)
			{
				wheres.Add(new IDOperativeByCommonID(Module, "TransactionListing.StockArea.StockArea", ComparisonOperator.Equal, stockArea.Trim()));
			}
			if ((partNumber ?? "").Trim().Length > 0)
			{
				wheres.Add(new IDOperativeByCommonID(Module, "TransactionListing.Part.PartNumber", ComparisonOperator.Equal, partNumber.Trim()));
			}
			return OpenLookup(null, wheres);
		}
	}

	/// <summary>The reservations of the stock record (its key).</summary>
	public class ReserveTransactionLookupApplet : LookupStandIn
	{
		protected override string Module { get { return "Inventory"; } }
		protected override string Component { get { return "PartReserveTransaction"; } }
		protected override string[] Columns { get { return new[] { "PartReserveTransaction.TransactionNumber", "PartReserveTransaction.WorkOrder.WorkOrderNumber", "PartReserveTransaction.Quantity", "PartReserveTransaction.TransactionDateTime" }; } }

		/// <summary>Opens on the reservations of the stock record.</summary>
		public override Result InitView(object stockInformationKey)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "PartReserveTransaction.StockInformation.StockInformationKey", ComparisonOperator.Equal, Converter.CastToInt(stockInformationKey)));
			return OpenLookup(null, wheres);
		}
	}
}
