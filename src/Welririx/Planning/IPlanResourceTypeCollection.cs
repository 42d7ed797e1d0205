using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanResourceTypeCollection
	/// <summary>The resources of a plan.</summary>
	public interface IPlanResourceTypeCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		int PlanKey { get; set; }
	}
	#endregion
}
