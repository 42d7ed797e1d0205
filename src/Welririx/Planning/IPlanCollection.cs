using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanCollection
	/// <summary>The resource plans (search grid of the plan lookup).</summary>
	public interface IPlanCollection : IComponentCollection
	{
	}
	#endregion
}
