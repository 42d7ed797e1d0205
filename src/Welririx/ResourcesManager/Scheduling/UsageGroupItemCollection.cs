using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager.Scheduling
{
	#region UsageGroupItemCollection
	/// <summary>The resources of a usage group.</summary>
	[Serializable]
	public class UsageGroupItemCollection : ComponentCollection<IUsageGroupItem>, IUsageGroupItemCollection
	{
		#region Properties
		/// <summary>Loads only the items whose UsageGroupKey equals this value (unset: all).</summary>
		public int UsageGroupKey { get; set; }
		#endregion
	}
	#endregion
}
