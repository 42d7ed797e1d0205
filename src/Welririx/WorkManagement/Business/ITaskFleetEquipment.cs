using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a fleet equipment type needed by a task (table WORKMANAGEMENT.TASKFEQ).</summary>
	public interface ITaskFleetEquipment : IComponent
	{
		/// <summary>The equipment type of the task fleet equipment.</summary>
		Welririx.AssetManagement.Fleet.IFleetEquipmentType EquipmentType { get; set; }
		/// <summary>The quantity required of the task fleet equipment.</summary>
		double QuantityRequired { get; set; }
		/// <summary>The standard usage time of the task fleet equipment.</summary>
		double StandardUsageTime { get; set; }
		/// <summary>The task of the task fleet equipment.</summary>
		ITaskDefinition Task { get; set; }
	}
}
