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
	}
}
