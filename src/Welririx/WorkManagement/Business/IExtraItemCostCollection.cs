using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ExtraItemCost items, filtered by the properties below.</summary>
	public interface IExtraItemCostCollection : IComponentCollection
	{
		/// <summary>The number of rows the filter matches, without loading them.</summary>
		int GetTotalCount();
	}
}
