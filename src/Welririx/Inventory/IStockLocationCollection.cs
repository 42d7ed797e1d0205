using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IStockLocationCollection
	/// <summary>The locations of a stock area.</summary>
	public interface IStockLocationCollection : IComponentCollection
	{
	}
	#endregion
}
