using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Linq.Expressions;

namespace Welririx.Inventory
{
	#region IStockInformation
	/// <summary>Stock of one part in one stock area and location.</summary>
	public interface IStockInformation : IComponent
	{
		/// <summary>Key of the stock row.</summary>
		int StockInformationKey { get; set; }
		/// <summary>The part.</summary>
		IPartCatalog Part { get; set; }
		/// <summary>The stock area.</summary>
		IStockArea StockArea { get; set; }
		/// <summary>The location in the area.</summary>
		IStockLocation StockLocation { get; set; }
		/// <summary>1 when the stock row was deleted.</summary>
		int IsDeleted { get; set; }
		/// <summary>Quantity in stock.</summary>
		double QuantityOnHand { get; set; }
		/// <summary>Average cost of a unit.</summary>
		decimal AverageCost { get; set; }
		/// <summary>Unit the part is issued in.</summary>
		IUnitOfMeasure IssueUnitOfMeasure { get; set; }
		/// <summary>Loads the first stock row (by key) for which the expression holds; NoDataFound when none.</summary>
		Result Load<T>(Expression<Func<T, bool>> where);
		/// <summary>Loads the first stock row (by key) for which the expression holds; NoDataFound when none.</summary>
		Result Load(Expression<Func<IStockInformation, bool>> where);
	}
	#endregion
}
