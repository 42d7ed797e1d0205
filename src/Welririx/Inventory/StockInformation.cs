using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Linq.Expressions;

namespace Welririx.Inventory
{
	#region StockInformation
	/// <summary>Stock of one part in one stock area and location.</summary>
	[Serializable]
	[Table("INVENTORY.STOCKINFORMATION")]
	public class StockInformation : Component, IStockInformation
	{
		#region Properties
		/// <summary>Key of the stock row.</summary>
		[Key]
		public int StockInformationKey { get; set; }
		/// <summary>The part.</summary>
		[ID, Column("PARTKEY")]
		public IPartCatalog Part
		{
			get { return GetReference<IPartCatalog>("Part"); }
			set { SetReference("Part", value); }
		}
		/// <summary>The stock area.</summary>
		[ID, Column("STOCKAREAKEY")]
		public IStockArea StockArea
		{
			get { return GetReference<IStockArea>("StockArea"); }
			set { SetReference("StockArea", value); }
		}
		/// <summary>The location in the area.</summary>
		[ID, Column("STOCKLOCATIONKEY")]
		public IStockLocation StockLocation
		{
			get { return GetReference<IStockLocation>("StockLocation"); }
			set { SetReference("StockLocation", value); }
		}
		/// <summary>1 when the stock row was deleted.</summary>
		public int IsDeleted { get; set; }
		/// <summary>Quantity in stock.</summary>
		public double QuantityOnHand { get; set; }
		/// <summary>Average cost of a unit.</summary>
		public decimal AverageCost { get; set; }
		/// <summary>Unit the part is issued in.</summary>
		[Column("ISSUEUOM", RefProperty = "Code")]
		public IUnitOfMeasure IssueUnitOfMeasure
		{
			get { return GetReference<IUnitOfMeasure>("IssueUnitOfMeasure"); }
			set { SetReference("IssueUnitOfMeasure", value); }
		}
		#endregion


		#region Load by expression
		/// <summary>Loads the first stock row (by key) for which the expression holds; NoDataFound when none.</summary>
		public Result Load<T>(Expression<Func<T, bool>> where)
		{
			return Welririx.AssetManagement.ComponentQuery.LoadFirst(this, where);
		}

		/// <summary>Loads the first stock row (by key) for which the expression holds; NoDataFound when none.</summary>
		public Result Load(Expression<Func<IStockInformation, bool>> where)
		{
			return Welririx.AssetManagement.ComponentQuery.LoadFirst(this, where);
		}
		#endregion
	}
	#endregion
}
