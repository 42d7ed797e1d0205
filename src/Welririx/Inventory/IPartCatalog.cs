using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IPartCatalog
	/// <summary>A part of the catalog.</summary>
	public interface IPartCatalog : IComponent
	{
		/// <summary>Key of the part.</summary>
		int PartKey { get; set; }
		/// <summary>Part number.</summary>
		string PartNumber { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>1 when the part was deleted.</summary>
		int IsDeleted { get; set; }
		/// <summary>True when each unit has a serial number.</summary>
		bool IsSerialized { get; set; }
		/// <summary>True when the part is tracked by lot number.</summary>
		bool IsTrackedByLotNumber { get; set; }
		/// <summary>Cost billed for a unit.</summary>
		decimal BillCost { get; set; }
		/// <summary>Unit the part is stocked in.</summary>
		IUnitOfMeasure StockUnitOfMeasure { get; set; }
	}
	#endregion
}
