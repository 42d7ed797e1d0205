using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The estimated task collection: loads by its filter properties.</summary>
	public interface IEstimatedTaskCollection : IComponentCollection
	{
		/// <summary>The work order of the estimated task collection.</summary>
		int WorkOrder { get; set; }
		/// <summary>The item at a position.</summary>
		IEstimatedTask this[int index] { get; }
	}
}
