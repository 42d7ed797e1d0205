using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanActivityCollection
	/// <summary>The months of a planned activity.</summary>
	public interface IPlanActivityCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanActivityTypeKey equals this value (unset: all).</summary>
		int PlanActivityTypeKey { get; set; }
	}
	#endregion
}
