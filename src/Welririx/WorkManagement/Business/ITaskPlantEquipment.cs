using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a plant equipment type needed by a task (table WORKMANAGEMENT.TASKPEQ).</summary>
	public interface ITaskPlantEquipment : IComponent
	{
		/// <summary>The equipment type of the task plant equipment.</summary>
		Welririx.AssetManagement.Plant.IPlantEquipmentType EquipmentType { get; set; }
		/// <summary>The quantity required of the task plant equipment.</summary>
		double QuantityRequired { get; set; }
		/// <summary>The standard usage time of the task plant equipment.</summary>
		double StandardUsageTime { get; set; }
		/// <summary>The task of the task plant equipment.</summary>
		ITaskDefinition Task { get; set; }
	}
}
