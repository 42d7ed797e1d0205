using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A group project extra item cost base: the members its callers use.</summary>
	public interface IGroupProjectExtraItemCostBase : IComponent
	{
		/// <summary>The cost key of the group project extra item cost base.</summary>
		int CostKey { get; set; }
	}
}
