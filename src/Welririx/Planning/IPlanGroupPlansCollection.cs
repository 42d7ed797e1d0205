using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanGroupPlansCollection
	/// <summary>The plans of a plan group.</summary>
	public interface IPlanGroupPlansCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanGroupKey equals this value (unset: all).</summary>
		int PlanGroupKey { get; set; }
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		int PlanKey { get; set; }
	}
	#endregion
}
