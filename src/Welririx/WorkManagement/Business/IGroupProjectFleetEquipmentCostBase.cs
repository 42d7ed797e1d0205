using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectFleetEquipmentCost that the cost deletion reads (key and what it is for); implemented by GroupProjectFleetEquipmentCost.</summary>
	public interface IGroupProjectFleetEquipmentCostBase : IComponent
	{
		/// <summary>The cost key of the group project fleet equipment cost base.</summary>
		int CostKey { get; set; }
		/// <summary>The equipment unit of the group project fleet equipment cost base.</summary>
		Welririx.AssetManagement.Fleet.IFleetEquipment EquipmentUnit { get; set; }
	}
}
