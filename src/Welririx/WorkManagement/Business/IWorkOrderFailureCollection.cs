using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The work order failure collection: loads by its filter properties.</summary>
	public interface IWorkOrderFailureCollection : IComponentCollection
	{
		/// <summary>Filter: the work order number.</summary>
		int WorkOrder { get; set; }
		/// <summary>The item at a position.</summary>
		IWorkOrderFailure this[int index] { get; }
	}
}
