using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanInspectionCollection
	/// <summary>The months of a planned inspection type.</summary>
	[Serializable]
	public class PlanInspectionCollection : ComponentCollection<IPlanInspection>, IPlanInspectionCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanInspectionTypeKey equals this value (unset: all).</summary>
		public int PlanInspectionTypeKey { get; set; }
		#endregion
	}
	#endregion
}
