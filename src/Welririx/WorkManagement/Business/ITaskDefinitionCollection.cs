using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The task definition collection: loads by its filter properties.</summary>
	public interface ITaskDefinitionCollection : IComponentCollection
	{
		/// <summary>Add Est Costs.</summary>
		Result AddEstCosts(ref double cost, IWorkOrder workOrder);
		/// <summary>The parent activity of the task definition collection.</summary>
		int ParentActivity { get; set; }
		/// <summary>The item at a position.</summary>
		ITaskDefinition this[int index] { get; }
	}
}
