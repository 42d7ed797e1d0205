using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for fleet equipment, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTFLEETEQUIPMENTCOST).</summary>
	public interface IGroupProjectFleetEquipmentCost : IComponent
	{
		/// <summary>The charge date time of the group project fleet equipment cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project fleet equipment cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project fleet equipment cost.</summary>
		string Comments { get; set; }
		/// <summary>The destination budget key of the group project fleet equipment cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The equipment type of the group project fleet equipment cost.</summary>
		Welririx.AssetManagement.Fleet.IFleetEquipmentType EquipmentType { get; set; }
		/// <summary>The equipment unit of the group project fleet equipment cost.</summary>
		Welririx.AssetManagement.Fleet.IFleetEquipment EquipmentUnit { get; set; }
		/// <summary>The group project of the group project fleet equipment cost.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The operator of the group project fleet equipment cost.</summary>
		Welririx.Resources.IEmployee Operator { get; set; }
		/// <summary>The quantity used of the group project fleet equipment cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the group project fleet equipment cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the group project fleet equipment cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The total cost of the group project fleet equipment cost.</summary>
		decimal TotalCost { get; set; }
	}
}
