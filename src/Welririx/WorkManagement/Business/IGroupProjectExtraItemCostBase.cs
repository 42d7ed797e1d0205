using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectExtraItemCost that the cost deletion reads (key and what it is for); implemented by GroupProjectExtraItemCost.</summary>
	public interface IGroupProjectExtraItemCostBase : IComponent
	{
		/// <summary>The cost key of the group project extra item cost base.</summary>
		int CostKey { get; set; }
	}
}
