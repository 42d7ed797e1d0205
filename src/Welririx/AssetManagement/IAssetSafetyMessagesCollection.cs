using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetSafetyMessagesCollection
	/// <summary>The safety messages of an asset.</summary>
	public interface IAssetSafetyMessagesCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose Asset equals this value (unset: all).</summary>
		int Asset { get; set; }
	}
	#endregion
}
