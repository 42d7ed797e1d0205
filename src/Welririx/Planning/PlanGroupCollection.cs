using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanGroupCollection
	/// <summary>The plan groups (search grid of the group plan lookup).</summary>
	[Serializable]
	public class PlanGroupCollection : ComponentCollection<IPlanGroup>, IPlanGroupCollection
	{
		#region Properties
		/// <summary>Loads only the items whose PlanGroupKey equals this value (unset: all).</summary>
		public int PlanGroupKey { get; set; }
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		public string Code { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
