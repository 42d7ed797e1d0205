using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A standard work order (table WORKMANAGEMENT.STANDARDWORKORDER): a named set of work order values (details: property and value) and the activities it applies to; a new work order can be filled from it.</summary>
	public interface IStandardWorkOrder : IComponent
	{
		/// <summary>The activities of the standard work order.</summary>
		IStandardWorkOrderActivityCollection Activities { get; }
		/// <summary>Error (naming the property) when a detail has no value.</summary>
		Result CheckPropertiesContainAValue();
		/// <summary>The description of the standard work order.</summary>
		string Description { get; set; }
		/// <summary>
		/// Fills the details from a work order: one detail for each value the work order has among
		/// the values a standard work order can preset, and its activity as the first activity.
		/// </summary>
		Result FillFrom(IWorkOrder workOrder);
		/// <summary>True when the property differs from the stored standard work order (always for a new one).</summary>
		bool IsDataChanged(string propertyName);
		/// <summary>The name of the standard work order.</summary>
		string Name { get; set; }
		/// <summary>The standard work order details of the standard work order.</summary>
		IStandardWorkOrderDetailCollection StandardWorkOrderDetails { get; }
		/// <summary>The standard work order key of the standard work order.</summary>
		int StandardWorkOrderKey { get; set; }
		/// <summary>True when an activity with the code exists and has not expired.</summary>
		bool ValidActivity(string activityCode);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
