using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The log entries of a work order.</summary>
	public interface IWorkOrderLogCollection : IComponentCollection
	{
		/// <summary>The work order of the work order log collection.</summary>
		int WorkOrder { get; set; }
	}
}
