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

	}
}
