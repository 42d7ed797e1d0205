using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IIssueTransactionCollection
	/// <summary>The issues of a work order, a group project or a stock row.</summary>
	public interface IIssueTransactionCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		int GroupProject { get; set; }
		/// <summary>Loads only the items whose StockInformation equals this value (unset: all).</summary>
		int StockInformation { get; set; }
	}
	#endregion
}
