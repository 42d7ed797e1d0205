using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region ITransactionListing
	/// <summary>A stock transaction as the transaction listing shows it (any kind: issue, receipt, reserve, ...).</summary>
	public interface ITransactionListing : IComponent
	{
		/// <summary>Number of the transaction.</summary>
		int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		IPartCatalog Part { get; set; }
		/// <summary>The stock area.</summary>
		IStockArea StockArea { get; set; }
	}
	#endregion
}
