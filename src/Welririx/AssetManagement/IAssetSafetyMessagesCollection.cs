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
	}
	#endregion
}
