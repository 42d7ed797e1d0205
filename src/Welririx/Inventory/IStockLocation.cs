using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Linq.Expressions;

namespace Welririx.Inventory
{
	#region IStockLocation
	/// <summary>A location (bin, shelf) in a stock area.</summary>
	public interface IStockLocation : IComponent
	{
		/// <summary>Key of the location.</summary>
		int StockLocationKey { get; set; }
		/// <summary>The stock area.</summary>
		IStockArea StockArea { get; set; }
		/// <summary>Name of the location.</summary>
		string LocationName { get; set; }
		/// <summary>1 when the location was deleted.</summary>
		int IsDeleted { get; set; }
		/// <summary>Loads the first location for which the expression holds (NoDataFound when none).</summary>
		Result Load<T>(Expression<Func<T, bool>> where);
		/// <summary>Loads the first location for which the expression holds (NoDataFound when none).</summary>
		Result Load(Expression<Func<IStockLocation, bool>> where);
	}
	#endregion
}
