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
		/// <summary>Loads only the items whose Contract equals this value (unset: all).</summary>
		int Contract { get; set; }
	}
	#endregion
}
