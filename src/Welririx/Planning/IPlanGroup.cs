using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanGroup
	/// <summary>A group of resource plans viewed together.</summary>
	public interface IPlanGroup : IComponent
	{
		/// <summary>Key of the group.</summary>
		int PlanGroupKey { get; set; }
		/// <summary>The group's code (unique; LoadByID loads by it).</summary>
		string Code { get; set; }
		/// <summary>The plans of the group.</summary>
		IPlanGroupPlansCollection PlanGroups { get; }
	}
	#endregion
}
