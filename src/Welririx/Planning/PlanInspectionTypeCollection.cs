using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanInspectionTypeCollection
	/// <summary>The inspections of a plan.</summary>
	[Serializable]
	public class PlanInspectionTypeCollection : ComponentCollection<IPlanInspectionType>, IPlanInspectionTypeCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		public int PlanKey { get; set; }
		#endregion
	}
	#endregion
}
