using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A group project part cost base: the members its callers use.</summary>
	public interface IGroupProjectPartCostBase : IComponent
	{
		/// <summary>The cost key of the group project part cost base.</summary>
		int CostKey { get; set; }
	}
}
