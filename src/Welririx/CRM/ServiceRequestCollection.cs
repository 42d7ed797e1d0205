using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.CRM
{
	#region ServiceRequestCollection
	/// <summary>Service requests (search grid of the service request cost viewer).</summary>
	[Serializable]
	public class ServiceRequestCollection : ComponentCollection<IServiceRequest>, IServiceRequestCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Address equals this value (unset: all).</summary>
		public int Address { get; set; }
		#endregion

		#region AutoPage
		/// <summary>Kept for the callers; the whole result is always read at once.</summary>
		public bool AutoPage { get; set; }
		#endregion
	}
	#endregion
}
