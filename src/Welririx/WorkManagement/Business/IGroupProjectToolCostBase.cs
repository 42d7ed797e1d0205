using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectToolCost that the cost deletion reads (key and what it is for); implemented by GroupProjectToolCost.</summary>
	public interface IGroupProjectToolCostBase : IComponent
	{
		/// <summary>The cost key of the group project tool cost base.</summary>
		int CostKey { get; set; }
	}
}
