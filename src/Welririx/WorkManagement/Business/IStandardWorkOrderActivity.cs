using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An activity a standard work order applies to (table WORKMANAGEMENT.STANDARDWORKORDERACTIVITY).</summary>
	public interface IStandardWorkOrderActivity : IComponent
	{
		/// <summary>The key.</summary>
		int StandardWorkOrderActivityKey { get; set; }
		/// <summary>The standard work order.</summary>
		IStandardWorkOrder StandardWorkOrder { get; set; }
		/// <summary>The activity.</summary>
		IActivityDefinition Activity { get; set; }

		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the child collections.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
