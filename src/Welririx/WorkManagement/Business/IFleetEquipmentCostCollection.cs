using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The FleetEquipmentCost items, filtered by the properties below.</summary>
	public interface IFleetEquipmentCostCollection : IComponentCollection
	{
		/// <summary>Finds the item with the key; sets its index, -1 when it is missing.</summary>
		Result FindByKey(object key, ref IComponent item, ref int index);
		/// <summary>The number of rows the filter matches, without loading them.</summary>
		int GetTotalCount();
	}
}
