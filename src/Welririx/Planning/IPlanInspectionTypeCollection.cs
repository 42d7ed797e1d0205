using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanInspectionTypeCollection
	/// <summary>The inspections of a plan.</summary>
	public interface IPlanInspectionTypeCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		int PlanKey { get; set; }
	}
	#endregion
}
