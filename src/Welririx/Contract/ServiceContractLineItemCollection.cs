using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Contract
{
	#region ServiceContractLineItemCollection
	/// <summary>The line items of the service contracts.</summary>
	[Serializable]
	public class ServiceContractLineItemCollection : ComponentCollection<IServiceContractLineItem>, IServiceContractLineItemCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Contract equals this value (unset: all).</summary>
		public int Contract { get; set; }
		#endregion
	}
	#endregion
}
