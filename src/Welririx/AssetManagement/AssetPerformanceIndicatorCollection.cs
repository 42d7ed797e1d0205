using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetPerformanceIndicatorCollection
	/// <summary>The performance indicators of an asset.</summary>
	[Serializable]
	public class AssetPerformanceIndicatorCollection : ComponentCollection<IAssetPerformanceIndicator>, IAssetPerformanceIndicatorCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Asset equals this value (unset: all).</summary>
		public int Asset { get; set; }
		#endregion
	}
	#endregion
}
