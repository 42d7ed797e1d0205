using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanGroupCollection
	/// <summary>The plan groups (search grid of the group plan lookup).</summary>
	public interface IPlanGroupCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanGroupKey equals this value (unset: all).</summary>
		int PlanGroupKey { get; set; }
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		string Code { get; set; }
	}
	#endregion
}
