using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanResourceCollection
	/// <summary>The months of a planned resource.</summary>
	[Serializable]
	public class PlanResourceCollection : ComponentCollection<IPlanResource>, IPlanResourceCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanResourceTypeKey equals this value (unset: all).</summary>
		public int PlanResourceTypeKey { get; set; }
		#endregion
	}
	#endregion
}
