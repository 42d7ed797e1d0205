using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanCollection
	/// <summary>The resource plans (search grid of the plan lookup).</summary>
	[Serializable]
	public class PlanCollection : ComponentCollection<IPlan>, IPlanCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanKey equals this value (unset: all).</summary>
		public int PlanKey { get; set; }
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		public string Code { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
