using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.Inventory
{
	#region PartReserveTransaction
	/// <summary>A reservation of parts in stock for a work order or group project.</summary>
	[Serializable]
	[Table("INVENTORY.PARTRESERVETRANSACTION")]
	public class PartReserveTransaction : Component, IPartReserveTransaction
	{
		#region Properties
		/// <summary>Number of the reservation.</summary>
		[Key]
		public int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		[Column("PARTKEY")]
		public IPartCatalog Part
		{
			get { return GetReference<IPartCatalog>("Part"); }
			set { SetReference("Part", value); }
		}
		/// <summary>The stock area.</summary>
		[Column("STOCKAREAKEY")]
		public IStockArea StockArea
		{
			get { return GetReference<IStockArea>("StockArea"); }
			set { SetReference("StockArea", value); }
		}
		/// <summary>The stock row reserved from.</summary>
		[Column("STOCKINFORMATIONKEY")]
		public IStockInformation StockInformation
		{
			get { return GetReference<IStockInformation>("StockInformation"); }
			set { SetReference("StockInformation", value); }
		}
		/// <summary>The work order reserved for.</summary>
		[Column("WORKORDER", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>Quantity reserved.</summary>
		public double Quantity { get; set; }
		/// <summary>When.</summary>
		[Column("TRANSDTTM")]
		public DateTime TransactionDateTime { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
