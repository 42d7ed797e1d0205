using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region PartCatalog
	/// <summary>A part of the catalog.</summary>
	[Serializable]
	[Table("INVENTORY.PARTCATALOG")]
	public class PartCatalog : Component, IPartCatalog
	{
		#region Properties
		/// <summary>Key of the part.</summary>
		[Key]
		public int PartKey { get; set; }
		/// <summary>Part number.</summary>
		[ID]
		public string PartNumber { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>1 when the part was deleted.</summary>
		public int IsDeleted { get; set; }
		/// <summary>True when each unit has a serial number.</summary>
		public bool IsSerialized { get; set; }
		/// <summary>True when the part is tracked by lot number.</summary>
		public bool IsTrackedByLotNumber { get; set; }
		/// <summary>Cost billed for a unit.</summary>
		public decimal BillCost { get; set; }
		/// <summary>Unit the part is stocked in.</summary>
		[Column("STOCKUOM", RefProperty = "Code")]
		public IUnitOfMeasure StockUnitOfMeasure
		{
			get { return GetReference<IUnitOfMeasure>("StockUnitOfMeasure"); }
			set { SetReference("StockUnitOfMeasure", value); }
		}
		#endregion
	}
	#endregion
}
