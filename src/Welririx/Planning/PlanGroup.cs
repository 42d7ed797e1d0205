using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region PlanGroup
	/// <summary>A group of resource plans viewed together.</summary>
	[Serializable]
	[Table("PLANNING.PLANGROUP")]
	public class PlanGroup : Component, IPlanGroup
	{
		#region Properties
		/// <summary>Key of the group.</summary>
		[Key]
		public int PlanGroupKey { get; set; }
		/// <summary>The group's code (unique; LoadByID loads by it).</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>The plans of the group.</summary>
		public IPlanGroupPlansCollection PlanGroups
		{
			get { return GetCollection<IPlanGroupPlansCollection>("PlanGroups", "PlanGroupKey"); }
		}
		#endregion
	}
	#endregion
}
