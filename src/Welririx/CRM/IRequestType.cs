using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.WorkManagement;

namespace Welririx.CRM
{
	#region IRequestType
	/// <summary>A kind of service request and what a work order made from it takes.</summary>
	public interface IRequestType : IComponent
	{
		/// <summary>Code of the type.</summary>
		string RequestType { get; set; }
		/// <summary>True when a work order may be made from a request of this type.</summary>
		bool AllowWorkOrder { get; set; }
		/// <summary>True when the work order takes the request's address.</summary>
		bool InclAddrInWO { get; set; }
		/// <summary>Standard work order suggested for the work order.</summary>
		IStandardWorkOrder StandardWorkOrder { get; set; }
	}
	#endregion
}
