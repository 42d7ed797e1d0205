using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.Inventory
{
	#region IPartReserveTransaction
	/// <summary>A reservation of parts in stock for a work order or group project.</summary>
	public interface IPartReserveTransaction : IComponent
	{
		/// <summary>Number of the reservation.</summary>
		int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		IPartCatalog Part { get; set; }
		/// <summary>The stock area.</summary>
		IStockArea StockArea { get; set; }
		/// <summary>The stock row reserved from.</summary>
		IStockInformation StockInformation { get; set; }
		/// <summary>The work order reserved for.</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>Quantity reserved.</summary>
		double Quantity { get; set; }
		/// <summary>When.</summary>
		DateTime TransactionDateTime { get; set; }
	}
	#endregion
}
