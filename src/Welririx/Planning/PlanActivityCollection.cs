using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanActivityCollection
	/// <summary>The months of a planned activity.</summary>
	[Serializable]
	public class PlanActivityCollection : ComponentCollection<IPlanActivity>, IPlanActivityCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanActivityTypeKey equals this value (unset: all).</summary>
		public int PlanActivityTypeKey { get; set; }
		#endregion
	}
	#endregion
}
