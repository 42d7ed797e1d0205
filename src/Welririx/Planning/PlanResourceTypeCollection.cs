using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanResourceTypeCollection
	/// <summary>The resources of a plan.</summary>
	[Serializable]
	public class PlanResourceTypeCollection : ComponentCollection<IPlanResourceType>, IPlanResourceTypeCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		public int PlanKey { get; set; }
		#endregion
	}
	#endregion
}
