using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Inventory
{
	#region IReceiptTransaction
	/// <summary>A receipt of parts into stock, or a direct shipment straight to a job.</summary>
	public interface IReceiptTransaction : IComponent
	{
		/// <summary>Number of the transaction.</summary>
		int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		IPartCatalog Part { get; set; }
		/// <summary>The stock area.</summary>
		IStockArea StockArea { get; set; }
		/// <summary>Quantity received.</summary>
		double Quantity { get; set; }
		/// <summary>Number of units received (Quantity in the receiving unit may hold several).</summary>
		double NumberReceived { get; set; }
		/// <summary>Cost of a received unit.</summary>
		decimal UnitCost { get; set; }
		/// <summary>Comments.</summary>
		string Comments { get; set; }
		/// <summary>Who received.</summary>
		string TransactionBy { get; set; }
		/// <summary>When.</summary>
		DateTime TransactionDateTime { get; set; }
		/// <summary>Where.</summary>
		string TransactionLocation { get; set; }
		/// <summary>Budget charged from.</summary>
		IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>Budget charged to.</summary>
		IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>Adds the receipt as a direct shipment: nothing goes into stock; NumberReceived defaults to Quantity and the date to now. Error when no part or a quantity of 0 or less.</summary>
		Result AddDirectShipment();
	}
	#endregion
}
