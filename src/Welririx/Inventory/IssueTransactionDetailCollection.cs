using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IssueTransactionDetailCollection
	/// <summary>The serial and lot numbers of an issue.</summary>
	[Serializable]
	public class IssueTransactionDetailCollection : ComponentCollection<IIssueTransactionDetail>, IIssueTransactionDetailCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Transaction equals this value (unset: all).</summary>
		public int Transaction { get; set; }
		#endregion
	}
	#endregion
}
