using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanCollection
	/// <summary>The resource plans (search grid of the plan lookup).</summary>
	public interface IPlanCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		int PlanKey { get; set; }
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		string Code { get; set; }
	}
	#endregion
}
