using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for fleet equipment (table WORKMANAGEMENT.COSTFEQ): the work order's actual fleetequipment total is the sum of these.</summary>
	public interface IFleetEquipmentCost : IComponent
	{
		/// <summary>The charge date time of the fleet equipment cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the fleet equipment cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the fleet equipment cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the fleet equipment cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the fleet equipment cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The equipment type of the fleet equipment cost.</summary>
		Welririx.AssetManagement.Fleet.IFleetEquipmentType EquipmentType { get; set; }
		/// <summary>The equipment unit of the fleet equipment cost.</summary>
		Welririx.AssetManagement.Fleet.IFleetEquipment EquipmentUnit { get; set; }
		/// <summary>The operator of the fleet equipment cost.</summary>
		Welririx.Resources.IEmployee Operator { get; set; }
		/// <summary>The quantity used of the fleet equipment cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the fleet equipment cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the fleet equipment cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the fleet equipment cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the fleet equipment cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The work order of the fleet equipment cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
