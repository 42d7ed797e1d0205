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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
