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
		/// <summary>Loads only the items whose UsageGroupKey equals this value (unset: all).</summary>
		int UsageGroupKey { get; set; }
	}
	#endregion
}
