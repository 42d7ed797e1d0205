using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for a vehicle (table WORKMANAGEMENT.COSTVEH): the work order's actual vehicle total is the sum of these.</summary>
	public interface IVehicleCost : IComponent
	{
		/// <summary>The charge date time of the vehicle cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the vehicle cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the vehicle cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the vehicle cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the vehicle cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The operator of the vehicle cost.</summary>
		Welririx.Resources.IEmployee Operator { get; set; }
		/// <summary>The quantity used of the vehicle cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the vehicle cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the vehicle cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the vehicle cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the vehicle cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The vehicle of the vehicle cost.</summary>
		Welririx.AssetManagement.Fleet.IVehicle Vehicle { get; set; }
		/// <summary>The vehicle type of the vehicle cost.</summary>
		Welririx.AssetManagement.Fleet.IVehicleType VehicleType { get; set; }
		/// <summary>The work order of the vehicle cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
