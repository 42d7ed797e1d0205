using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetSafetyMessagesCollection
	/// <summary>The safety messages of an asset.</summary>
	[Serializable]
	public class AssetSafetyMessagesCollection : ComponentCollection<IAssetSafetyMessages>, IAssetSafetyMessagesCollection
	{
		#region Properties
		/// <summary>Loads only the items whose Asset equals this value (unset: all).</summary>
		public int Asset { get; set; }
		#endregion
	}
	#endregion
}
