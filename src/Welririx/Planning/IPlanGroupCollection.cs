using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanGroupCollection
	/// <summary>The plan groups (search grid of the group plan lookup).</summary>
	public interface IPlanGroupCollection : IComponentCollection
	{
	}
	#endregion
}
