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
		/// <summary>The stock row reserved from.</summary>
		IStockInformation StockInformation { get; set; }
	}
	#endregion
}
