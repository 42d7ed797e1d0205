using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IIssueTransactionDetailCollection
	/// <summary>The serial and lot numbers of an issue.</summary>
	public interface IIssueTransactionDetailCollection : IComponentCollection
	{
	}
	#endregion
}
