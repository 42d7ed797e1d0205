using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for plant equipment (table WORKMANAGEMENT.COSTPEQ): the work order's actual plantequipment total is the sum of these.</summary>
	public interface IPlantEquipmentCost : IComponent
	{
		/// <summary>The charge date time of the plant equipment cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the plant equipment cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the plant equipment cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the plant equipment cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the plant equipment cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The equipment type of the plant equipment cost.</summary>
		Welririx.AssetManagement.Plant.IPlantEquipmentType EquipmentType { get; set; }
		/// <summary>The equipment unit of the plant equipment cost.</summary>
		Welririx.AssetManagement.Plant.IPlantEquipment EquipmentUnit { get; set; }
		/// <summary>The operator of the plant equipment cost.</summary>
		Welririx.Resources.IEmployee Operator { get; set; }
		/// <summary>The quantity used of the plant equipment cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the plant equipment cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the plant equipment cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the plant equipment cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the plant equipment cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The work order of the plant equipment cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
