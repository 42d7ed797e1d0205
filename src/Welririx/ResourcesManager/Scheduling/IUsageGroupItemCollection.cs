using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IUsageGroupItemCollection
	/// <summary>The resources of a usage group.</summary>
	public interface IUsageGroupItemCollection : IComponentCollection
	{
	}
	#endregion
}
