using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region TransactionListing
	/// <summary>A stock transaction as the transaction listing shows it (any kind: issue, receipt, reserve, ...).</summary>
	[Serializable]
	[Table("INVENTORY.TRANSACTIONLISTING")]
	public class TransactionListing : Component, ITransactionListing
	{
		#region Properties
		/// <summary>Number of the transaction.</summary>
		[Key]
		public int TransactionNumber { get; set; }
		/// <summary>Kind of transaction.</summary>
		public string TransactionType { get; set; } = string.Empty;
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
		/// <summary>The stock row.</summary>
		[Column("STOCKINFORMATIONKEY")]
		public IStockInformation StockInformation
		{
			get { return GetReference<IStockInformation>("StockInformation"); }
			set { SetReference("StockInformation", value); }
		}
		/// <summary>Quantity.</summary>
		public double Quantity { get; set; }
		/// <summary>When.</summary>
		[Column("TRANSDTTM")]
		public DateTime TransactionDateTime { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
