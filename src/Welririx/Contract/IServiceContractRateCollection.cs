using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region IServiceContractRateCollection
	/// <summary>The rates of a contract line item (for a contractor).</summary>
	public interface IServiceContractRateCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose Contract equals this value (unset: all).</summary>
		int Contract { get; set; }
		/// <summary>Loads only the items whose ContractLineItem equals this value (unset: all).</summary>
		int ContractLineItem { get; set; }
		/// <summary>Loads only the items whose ContractorContact equals this value (unset: all).</summary>
		int ContractorContact { get; set; }
	}
	#endregion
}
