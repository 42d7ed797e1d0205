using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A failure recorded on a work order (table WORKMANAGEMENT.HISTFAIL).</summary>
	public interface IWorkOrderFailure : IComponent
	{
		/// <summary>The key.</summary>
		int HistoryFailureKey { get; set; }
		/// <summary>The work order.</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>The failure code.</summary>
		string Failure { get; set; }
		/// <summary>The description.</summary>
		string Description { get; set; }
	}
}
