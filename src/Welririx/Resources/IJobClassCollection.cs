using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	#region IJobClassCollection
	/// <summary>Job classes.</summary>
	public interface IJobClassCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose Code equals this value (unset: all).</summary>
		string Code { get; set; }
	}
	#endregion
}
