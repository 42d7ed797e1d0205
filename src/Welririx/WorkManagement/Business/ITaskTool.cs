using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a tool needed by a task (table WORKMANAGEMENT.TASKTOOL).</summary>
	public interface ITaskTool : IComponent
	{
		/// <summary>The quantity required of the task tool.</summary>
		double QuantityRequired { get; set; }
		/// <summary>The standard usage of the task tool.</summary>
		double StandardUsage { get; set; }
		/// <summary>The task of the task tool.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The tool of the task tool.</summary>
		Welririx.Resources.ITool Tool { get; set; }
	}
}
