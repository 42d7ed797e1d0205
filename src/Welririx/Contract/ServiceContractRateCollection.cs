using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region ServiceContractRateCollection
	/// <summary>The rates of a contract line item (for a contractor).</summary>
	[Serializable]
	public class ServiceContractRateCollection : ComponentCollection<IServiceContractRate>, IServiceContractRateCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Contract equals this value (unset: all).</summary>
		public int Contract { get; set; }
		/// <summary>Loads only the items whose ContractLineItem equals this value (unset: all).</summary>
		public int ContractLineItem { get; set; }
		/// <summary>Loads only the items whose ContractorContact equals this value (unset: all).</summary>
		public int ContractorContact { get; set; }
		#endregion
	}
	#endregion
}
