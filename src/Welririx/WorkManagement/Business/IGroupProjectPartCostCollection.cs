using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The GroupProjectPartCost items, filtered by the properties below.</summary>
	public interface IGroupProjectPartCostCollection : IComponentCollection
	{
		/// <summary>The direct shipment transaction of the group project part cost collection.</summary>
		int DirectShipmentTransaction { get; set; }
		/// <summary>Finds the item with the key; sets its index, -1 when it is missing.</summary>
		Result FindByKey(object key, ref IComponent item, ref int index);
		/// <summary>The group project of the group project part cost collection.</summary>
		int GroupProject { get; set; }
		/// <summary>The part of the group project part cost collection.</summary>
		int Part { get; set; }
		/// <summary>The stock information of the group project part cost collection.</summary>
		int StockInformation { get; set; }
	}
}
