using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a vehicle type needed by a task (table WORKMANAGEMENT.TASKVEH).</summary>
	public interface ITaskVehicle : IComponent
	{
		/// <summary>The quantity required of the task vehicle.</summary>
		double QuantityRequired { get; set; }
		/// <summary>The required vehicle type of the task vehicle.</summary>
		Welririx.AssetManagement.Fleet.IVehicleType RequiredVehicleType { get; set; }
		/// <summary>The standard usage time of the task vehicle.</summary>
		double StandardUsageTime { get; set; }
		/// <summary>The task of the task vehicle.</summary>
		ITaskDefinition Task { get; set; }
	}
}
