using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The part of a GroupProjectContractorCost that the cost deletion reads (key and what it is for); implemented by GroupProjectContractorCost.</summary>
	public interface IGroupProjectContractorCostBase : IComponent
	{
		/// <summary>The contract of the group project contractor cost base.</summary>
		Welririx.Contract.IServiceContract Contract { get; set; }
		/// <summary>The cost key of the group project contractor cost base.</summary>
		int CostKey { get; set; }
	}
}
