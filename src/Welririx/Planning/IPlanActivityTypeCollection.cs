using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanActivityTypeCollection
	/// <summary>The activities of a plan.</summary>
	public interface IPlanActivityTypeCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		int PlanKey { get; set; }
	}
	#endregion
}
