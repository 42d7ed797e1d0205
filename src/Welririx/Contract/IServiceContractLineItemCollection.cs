using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region IServiceContractLineItemCollection
	/// <summary>The line items of the service contracts.</summary>
	public interface IServiceContractLineItemCollection : IComponentCollection
	{
	}
	#endregion
}
