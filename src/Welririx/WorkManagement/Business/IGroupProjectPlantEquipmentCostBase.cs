using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectPlantEquipmentCost that the cost deletion reads (key and what it is for); implemented by GroupProjectPlantEquipmentCost.</summary>
	public interface IGroupProjectPlantEquipmentCostBase : IComponent
	{
		/// <summary>The cost key of the group project plant equipment cost base.</summary>
		int CostKey { get; set; }
		/// <summary>The equipment unit of the group project plant equipment cost base.</summary>
		Welririx.AssetManagement.Plant.IPlantEquipment EquipmentUnit { get; set; }
	}
}
