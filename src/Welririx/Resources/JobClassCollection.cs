using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region JobClassCollection
	/// <summary>Job classes.</summary>
	[Serializable]
	public class JobClassCollection : ComponentCollection<IJobClass>, IJobClassCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		public string Code { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
