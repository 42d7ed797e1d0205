using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Inventory
{
	#region ReceiptTransaction
	/// <summary>A receipt of parts into stock, or a direct shipment straight to a job.</summary>
	[Serializable]
	[Table("INVENTORY.RECEIPTTRANSACTION")]
	public class ReceiptTransaction : Component, IReceiptTransaction
	{
		#region Properties
		/// <summary>Number of the transaction.</summary>
		[Key]
		public int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		[Column("PARTKEY")]
		public IPartCatalog Part
		{
			get { return GetReference<IPartCatalog>("Part"); }
			set { SetReference("Part", value); }
		}
		/// <summary>The stock area.</summary>
		[Column("STOCKAREAKEY")]
		public IStockArea StockArea
		{
			get { return GetReference<IStockArea>("StockArea"); }
			set { SetReference("StockArea", value); }
		}
		/// <summary>Quantity received.</summary>
		public double Quantity { get; set; }
		/// <summary>Number of units received (Quantity in the receiving unit may hold several).</summary>
		public double NumberReceived { get; set; }
		/// <summary>Cost of a received unit.</summary>
		public decimal UnitCost { get; set; }
		/// <summary>Comments.</summary>
		public string Comments { get; set; } = string.Empty;
		/// <summary>Who received.</summary>
		public string TransactionBy { get; set; } = string.Empty;
		/// <summary>When.</summary>
		[Column("TRANSDTTM")]
		public DateTime TransactionDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Where.</summary>
		public string TransactionLocation { get; set; } = string.Empty;
		/// <summary>True for a direct shipment (not put into stock).</summary>
		public bool IsDirectShipment { get; set; }
		/// <summary>Budget charged from.</summary>
		[Column("SOURCEBUDGET")]
		public IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>Budget charged to.</summary>
		[Column("DESTBUDGET")]
		public IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		#endregion

		#region AddDirectShipment
		/// <summary>
		/// Adds the receipt as a direct shipment: the parts go straight to the job, so no stock
		/// changes. NumberReceived defaults to Quantity and the date to now. Error when no part
		/// is set or the quantity is 0 or less.
		/// </summary>
		public Result AddDirectShipment()
		{
			if (Part.PartKey <= 0)
				return new Result(this, 7030, ResultSeverity.Error, "A direct shipment needs a part");
			if (Quantity <= 0)
				return new Result(this, 7031, ResultSeverity.Error, "The quantity received must be greater than 0");
			if (NumberReceived == 0)
				NumberReceived = Quantity;
			if (TransactionDateTime == NullDefault.DateTimeDefault)
				TransactionDateTime = ServerApplication.GetDateNow();
			IsDirectShipment = true;
			return Add();
		}
		#endregion
	}
	#endregion
}
