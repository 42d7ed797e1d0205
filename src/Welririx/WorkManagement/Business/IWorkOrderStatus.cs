using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>/// A named work order status (table WORKMANAGEMENT.WORKORDERSTATUS): for each of assigned, initiated, scheduled, started, overdue and closed whether a work order must be so (Yes), must not be (No) or either (Both). The lookups filter by it. </summary>
	public interface IWorkOrderStatus : IComponent
	{
		/// <summary>The key.</summary>
		int WorkOrderStatusKey { get; set; }
		/// <summary>The name (unique; LoadByID loads by it).</summary>
		string Name { get; set; }
		/// <summary>Whether matching work orders are assigned (Yes), not (No) or either (Both).</summary>
		YesNoBoth Assigned { get; set; }
		/// <summary>Whether matching work orders are initiated.</summary>
		YesNoBoth Initiated { get; set; }
		/// <summary>Whether matching work orders are scheduled.</summary>
		YesNoBoth Scheduled { get; set; }
		/// <summary>Whether matching work orders are started.</summary>
		YesNoBoth Started { get; set; }
		/// <summary>Whether matching work orders are overdue.</summary>
		YesNoBoth Overdue { get; set; }
		/// <summary>Whether matching work orders are closed.</summary>
		YesNoBoth Closed { get; set; }
		/// <summary>Adds the status after checking its name is filled in and new.</summary>
		Result AddWorkOrderStatus();
		/// <summary>Saves the status after checking its name.</summary>
		Result UpdateWorkOrderStatus();
	}
}
