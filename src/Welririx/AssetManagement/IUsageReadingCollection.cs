using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IUsageReadingCollection
	/// <summary>The usage readings taken on a work order.</summary>
	public interface IUsageReadingCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		int WorkOrder { get; set; }
	}
	#endregion
}
