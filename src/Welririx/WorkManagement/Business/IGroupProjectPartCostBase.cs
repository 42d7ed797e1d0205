using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectPartCost that the cost deletion reads (key and what it is for); implemented by GroupProjectPartCost.</summary>
	public interface IGroupProjectPartCostBase : IComponent
	{
		/// <summary>The cost key of the group project part cost base.</summary>
		int CostKey { get; set; }
	}
}
