using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The TaskDefinition items, filtered by the properties below.</summary>
	public interface ITaskDefinitionCollection : IComponentCollection
	{
		/// <summary>As ITaskDefinitionCollection.AddEstCosts, starting the cost at 0.</summary>
		Result AddEstCosts(ref double cost, IWorkOrder workOrder);
		/// <summary>The parent activity of the task definition collection.</summary>
		int ParentActivity { get; set; }
	}
}
