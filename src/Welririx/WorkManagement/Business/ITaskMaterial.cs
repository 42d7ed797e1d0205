using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>One line of a task's standard resources: a part needed by a task (table WORKMANAGEMENT.TASKMATL).</summary>
	public interface ITaskMaterial : IComponent
	{
		/// <summary>The required material of the task material.</summary>
		Welririx.Inventory.IPartCatalog RequiredMaterial { get; set; }
		/// <summary>The required quantity of the task material.</summary>
		double RequiredQuantity { get; set; }
		/// <summary>The task of the task material.</summary>
		ITaskDefinition Task { get; set; }
	}
}
