using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanActivityTypeCollection
	/// <summary>The activities of a plan.</summary>
	[Serializable]
	public class PlanActivityTypeCollection : ComponentCollection<IPlanActivityType>, IPlanActivityTypeCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		public int PlanKey { get; set; }
		#endregion
	}
	#endregion
}
