using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetGroupItemCollection
	/// <summary>The assets of an asset group, or a list of assets selected for a group project.</summary>
	public interface IAssetGroupItemCollection : IComponentCollection
	{
		/// <summary>Removes from the list the items whose GroupItemKey is key (else those of the asset with that key); NoDataFound when none.</summary>
		Result RemoveByKey(int key);
		/// <summary>The item of the asset with that key (the list holds each asset once); NoDataFound (and null) when none.</summary>
		new Result FindByKey(object assetKey, out IComponent item);
	}
	#endregion
}
