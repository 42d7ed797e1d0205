using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IssueTransactionCollection
	/// <summary>The issues of a work order, a group project or a stock row.</summary>
	[Serializable]
	public class IssueTransactionCollection : ComponentCollection<IIssueTransaction>, IIssueTransactionCollection
	{
		#region Properties
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		public int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		public int GroupProject { get; set; }
		/// <summary>Loads only the items whose StockInformation equals this value (unset: all).</summary>
		public int StockInformation { get; set; }
		#endregion
	}
	#endregion
}
