using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Planning
{
	#region IPlanGroupPlansCollection
	/// <summary>The plans of a plan group.</summary>
	public interface IPlanGroupPlansCollection : IComponentCollection
	{
	}
	#endregion
}
