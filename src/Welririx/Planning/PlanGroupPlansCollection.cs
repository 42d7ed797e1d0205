using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanGroupPlansCollection
	/// <summary>The plans of a plan group.</summary>
	[Serializable]
	public class PlanGroupPlansCollection : ComponentCollection<IPlanGroupPlans>, IPlanGroupPlansCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanGroupKey equals this value (unset: all).</summary>
		public int PlanGroupKey { get; set; }
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		public int PlanKey { get; set; }
		#endregion
	}
	#endregion
}
