using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanResourceCollection
	/// <summary>The months of a planned resource.</summary>
	public interface IPlanResourceCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanResourceTypeKey equals this value (unset: all).</summary>
		int PlanResourceTypeKey { get; set; }
		/// <summary>The month at a position.</summary>
		IPlanResource this[int index] { get; }
	}
	#endregion
}
