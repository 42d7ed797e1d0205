using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The MaterialCost items, filtered by the properties below.</summary>
	public interface IMaterialCostCollection : IComponentCollection
	{
		/// <summary>The direct shipment transaction of the material cost collection.</summary>
		int DirectShipmentTransaction { get; set; }
		/// <summary>Finds the item with the key; sets its index, -1 when it is missing.</summary>
		Result FindByKey(object key, ref IComponent item, ref int index);
		/// <summary>The number of rows the filter matches, without loading them.</summary>
		int GetTotalCount();
		/// <summary>The part of the material cost collection.</summary>
		int Part { get; set; }
		/// <summary>The stock information of the material cost collection.</summary>
		int StockInformation { get; set; }
		/// <summary>The work order of the material cost collection.</summary>
		int WorkOrder { get; set; }
	}
}
