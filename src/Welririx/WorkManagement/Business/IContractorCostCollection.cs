using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ContractorCost items, filtered by the properties below.</summary>
	public interface IContractorCostCollection : IComponentCollection
	{
		/// <summary>The number of rows the filter matches, without loading them.</summary>
		int GetTotalCount();
	}
}
