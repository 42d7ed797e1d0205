using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: an extra item needed by a task (table WORKMANAGEMENT.TASKXTRA).</summary>
	public interface ITaskExtraItem : IComponent
	{
		/// <summary>The extra item of the task extra item.</summary>
		Welririx.Resources.IExtraItem ExtraItem { get; set; }
		/// <summary>The quantity required of the task extra item.</summary>
		double QuantityRequired { get; set; }
		/// <summary>The standard usage time of the task extra item.</summary>
		double StandardUsageTime { get; set; }
		/// <summary>The task of the task extra item.</summary>
		ITaskDefinition Task { get; set; }
	}
}
