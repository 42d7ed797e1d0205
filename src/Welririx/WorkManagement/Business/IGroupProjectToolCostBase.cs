using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A group project tool cost base: the members its callers use.</summary>
	public interface IGroupProjectToolCostBase : IComponent
	{
		/// <summary>The cost key of the group project tool cost base.</summary>
		int CostKey { get; set; }
	}
}
