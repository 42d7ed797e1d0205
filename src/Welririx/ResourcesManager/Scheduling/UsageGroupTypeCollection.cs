using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.ResourcesManager.Scheduling
{
	#region UsageGroupTypeCollection
	/// <summary>The usage groups.</summary>
	[Serializable]
	public class UsageGroupTypeCollection : ComponentCollection<IUsageGroupType>, IUsageGroupTypeCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		public string Code { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
