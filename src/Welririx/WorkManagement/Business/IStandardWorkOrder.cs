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
		IStandardWorkOrderActivityCollection Activities { get; set; }
		/// <summary>Check Properties Contain AValue.</summary>
		Result CheckPropertiesContainAValue();
		/// <summary>The description of the standard work order.</summary>
		string Description { get; set; }
		/// <summary>Fill From.</summary>
		Result FillFrom(IWorkOrder p0);
		/// <summary>Is Data Changed.</summary>
		bool IsDataChanged(string p0);
		/// <summary>The name of the standard work order.</summary>
		string Name { get; set; }
		/// <summary>The standard work order details of the standard work order.</summary>
		IStandardWorkOrderDetailCollection StandardWorkOrderDetails { get; set; }
		/// <summary>The standard work order key of the standard work order.</summary>
		int StandardWorkOrderKey { get; set; }
		/// <summary>Valid Activity.</summary>
		bool ValidActivity(string p0);
		/// <summary>Empties the component (mapped values to their null defaults) so it can be reused.</summary>
		Result Clear();
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
