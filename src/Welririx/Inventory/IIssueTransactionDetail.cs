using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IIssueTransactionDetail
	/// <summary>A serial or lot number issued by an issue transaction.</summary>
	public interface IIssueTransactionDetail : IComponent
	{
		/// <summary>Serial number (empty for a lot).</summary>
		string SerialNumber { get; set; }
		/// <summary>Lot number (empty for a serial number).</summary>
		string LotNumber { get; set; }
		/// <summary>Quantity of the lot (1 for a serial number).</summary>
		double Quantity { get; set; }
	}
	#endregion
}
