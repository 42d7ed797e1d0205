using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region StockLocationCollection
	/// <summary>The locations of a stock area.</summary>
	[Serializable]
	public class StockLocationCollection : ComponentCollection<IStockLocation>, IStockLocationCollection
	{
		#region Properties
		/// <summary>Loads only the items whose StockArea equals this value (unset: all).</summary>
		public int StockArea { get; set; }
		#endregion
	}
	#endregion
}
