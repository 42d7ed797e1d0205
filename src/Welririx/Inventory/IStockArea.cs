using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;

namespace Welririx.Inventory
{
	#region IStockArea
	/// <summary>A stock area (store room, yard) parts are kept in.</summary>
	public interface IStockArea : IComponent
	{
		/// <summary>Key of the area.</summary>
		int StockAreaKey { get; set; }
		/// <summary>Code of the area.</summary>
		string StockArea { get; set; }
		/// <summary>1 when the area was deleted.</summary>
		int IsDeleted { get; set; }
		/// <summary>True when the user may issue from the area (right Inventory / Stock Area / <code> / Issue).</summary>
		bool HasStockAreaAccess();
	}
	#endregion
}
