using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanInspectionCollection
	/// <summary>The months of a planned inspection type.</summary>
	public interface IPlanInspectionCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanInspectionTypeKey equals this value (unset: all).</summary>
		int PlanInspectionTypeKey { get; set; }
	}
	#endregion
}
