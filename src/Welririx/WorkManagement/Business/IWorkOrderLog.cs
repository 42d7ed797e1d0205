using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A log entry of a work order (table WORKMANAGEMENT.HISTLOG).</summary>
	public interface IWorkOrderLog : IComponent
	{
		/// <summary>The history log key of the work order log.</summary>
		int HistoryLogKey { get; set; }
		/// <summary>The log type of the work order log.</summary>
		IComponentCode LogType { get; set; }
		/// <summary>The work order of the work order log.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
