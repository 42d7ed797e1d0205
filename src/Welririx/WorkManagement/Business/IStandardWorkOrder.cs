using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A standard work order: the members its callers use.</summary>
	public interface IStandardWorkOrder : IComponent
	{
		/// <summary>The activities of the standard work order.</summary>
		IStandardWorkOrderActivityCollection Activities { get; }
		/// <summary>Check Properties Contain AValue.</summary>
		Result CheckPropertiesContainAValue();
		/// <summary>The description of the standard work order.</summary>
		string Description { get; set; }
		/// <summary>Fill From.</summary>
		Result FillFrom(IWorkOrder workOrder);
		/// <summary>Is Data Changed.</summary>
		bool IsDataChanged(string propertyName);
		/// <summary>The name of the standard work order.</summary>
		string Name { get; set; }
		/// <summary>The standard work order details of the standard work order.</summary>
		IStandardWorkOrderDetailCollection StandardWorkOrderDetails { get; }
		/// <summary>The standard work order key of the standard work order.</summary>
		int StandardWorkOrderKey { get; set; }
		/// <summary>Valid Activity.</summary>
		bool ValidActivity(string activityCode);
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
