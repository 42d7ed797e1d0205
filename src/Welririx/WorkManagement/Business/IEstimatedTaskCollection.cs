using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The planned tasks of a work order.</summary>
	public interface IEstimatedTaskCollection : IComponentCollection
	{
		/// <summary>The work order of the estimated task collection.</summary>
		int WorkOrder { get; set; }
		/// <summary>The item at a position.</summary>
		IEstimatedTask this[int index] { get; }
	}
}
