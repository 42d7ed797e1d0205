using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectLaborCost that the cost deletion reads (key and what it is for); implemented by GroupProjectLaborCost.</summary>
	public interface IGroupProjectLaborCostBase : IComponent
	{
		/// <summary>The cost key of the group project labor cost base.</summary>
		int CostKey { get; set; }
		/// <summary>The employee of the group project labor cost base.</summary>
		Welririx.Resources.IEmployee Employee { get; set; }
	}
}
