using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetWarrantyCollection
	/// <summary>The warranties of an asset.</summary>
	[Serializable]
	public class AssetWarrantyCollection : ComponentCollection<IAssetWarranty>, IAssetWarrantyCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Asset equals this value (unset: all).</summary>
		public int Asset { get; set; }
		#endregion
	}
	#endregion
}
