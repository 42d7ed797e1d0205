using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.Inventory
{
	#region IIssueTransaction
	/// <summary>An issue of parts from stock (or of a direct shipment) to a work order or group project.</summary>
	public interface IIssueTransaction : IComponent
	{
		/// <summary>Number of the transaction.</summary>
		int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		IPartCatalog Part { get; set; }
		/// <summary>The stock the parts come from.</summary>
		IStockInformation StockInformation { get; set; }
		/// <summary>The stock area.</summary>
		IStockArea StockArea { get; set; }
		/// <summary>The work order issued to (unset for a group project).</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>The group project issued to (unset for a work order).</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The direct shipment receipt issued (unset for an issue from stock).</summary>
		IReceiptTransaction ReceiptTransactionNumber { get; set; }
		/// <summary>Quantity issued.</summary>
		double Quantity { get; set; }
		/// <summary>Quantity actually taken from stock.</summary>
		double ActualIssueQuantity { get; set; }
		/// <summary>Cost of a unit.</summary>
		decimal UnitCost { get; set; }
		/// <summary>Comments.</summary>
		string Comments { get; set; }
		/// <summary>Who issued.</summary>
		string TransactionBy { get; set; }
		/// <summary>When.</summary>
		DateTime TransactionDateTime { get; set; }
		/// <summary>Where.</summary>
		string TransactionLocation { get; set; }
		/// <summary>Budget charged from.</summary>
		IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>Budget charged to.</summary>
		IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>True to issue a serialized or lot-tracked part without naming its units.</summary>
		bool OverrideSerial { get; set; }
		/// <summary>The units issued of a serialized or lot-tracked part: one row per unit, columns serial number, lot number, quantity.</summary>
		object[,] TrackedParts { get; set; }
		/// <summary>Issues Quantity of the part from its stock row: checks the quantity (above 0), the stock on hand (unless allowNegativeStock) and, for a serialized or lot-tracked part, the units issued (unless OverrideSerial); takes the quantity from stock, defaults the unit cost to the stock's average cost, adds the transaction and, with ProcessCollectionsRecursively, its serial and lot lines.</summary>
		Result AddIssue(bool allowNegativeStock);
		/// <summary>Issues the direct shipment received as that receipt: no stock is touched; the transaction is added with the receipt as its ReceiptTransactionNumber.</summary>
		Result AddDirectShipment(int receiptTransactionNumber);
	}
	#endregion
}
