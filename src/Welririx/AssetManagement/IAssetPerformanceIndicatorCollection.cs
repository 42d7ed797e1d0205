using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetPerformanceIndicatorCollection
	/// <summary>The performance indicators of an asset.</summary>
	public interface IAssetPerformanceIndicatorCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose Asset equals this value (unset: all).</summary>
		int Asset { get; set; }
	}
	#endregion
}
