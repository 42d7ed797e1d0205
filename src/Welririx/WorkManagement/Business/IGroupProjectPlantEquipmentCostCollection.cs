using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The GroupProjectPlantEquipmentCost items, filtered by the properties below.</summary>
	public interface IGroupProjectPlantEquipmentCostCollection : IComponentCollection
	{
		/// <summary>Finds the item with the key; sets its index, -1 when it is missing.</summary>
		Result FindByKey(object key, ref IComponent item, ref int index);
	}
}
