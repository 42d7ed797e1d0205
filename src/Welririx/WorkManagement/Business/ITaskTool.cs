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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
