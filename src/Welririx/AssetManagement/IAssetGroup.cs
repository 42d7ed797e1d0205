using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetGroup
	/// <summary>A named group of assets from which group projects are made.</summary>
	public interface IAssetGroup : IComponent
	{
		/// <summary>Key of the group.</summary>
		int GroupKey { get; set; }
		/// <summary>The assets of the group.</summary>
		IAssetGroupItemCollection GroupAssets { get; }
	}
	#endregion
}
