using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Linq.Expressions;

namespace Welririx.Inventory
{
	#region StockLocation
	/// <summary>A location (bin, shelf) in a stock area.</summary>
	[Serializable]
	[Table("INVENTORY.STOCKLOCATION")]
	public class StockLocation : Component, IStockLocation
	{
		#region Properties
		/// <summary>Key of the location.</summary>
		[Key]
		public int StockLocationKey { get; set; }
		/// <summary>The stock area.</summary>
		[ID, Column("STOCKAREAKEY")]
		public IStockArea StockArea
		{
			get { return GetReference<IStockArea>("StockArea"); }
			set { SetReference("StockArea", value); }
		}
		/// <summary>Name of the location.</summary>
		[ID]
		public string LocationName { get; set; } = string.Empty;
		/// <summary>1 when the location was deleted.</summary>
		public int IsDeleted { get; set; }
		#endregion

		#region Load
		/// <summary>Loads the first location (by key order) for which the expression holds; NoDataFound when none.</summary>
		public Result Load<T>(Expression<Func<T, bool>> where)
		{
			StockLocationCollection found = new StockLocationCollection();
			found.UserInfo = UserInfo;
			found.AutoLoad = AutoLoad;
			found.MaxRecords = 1;
			Result r = found.Load<T>(where);
			if (r.HasFailed || found.Count == 0)
				return r.HasFailed ? r : Result.NoDataFound;
			Result c = CopyFrom(found[0]);
			StockLocationKey = found[0].StockLocationKey;
			SetLoaded(true);
			return c;
		}

		/// <summary>Loads the first location (by key order) for which the expression holds; NoDataFound when none.</summary>
		public Result Load(Expression<Func<IStockLocation, bool>> where)
		{
			return Load<IStockLocation>(where);
		}
		#endregion
	}
	#endregion
}
