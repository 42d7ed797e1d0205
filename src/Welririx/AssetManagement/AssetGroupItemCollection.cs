using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetGroupItemCollection
	/// <summary>The assets of an asset group, or a list of assets selected for a group project.</summary>
	[Serializable]
	public class AssetGroupItemCollection : ComponentCollection<IAssetGroupItem>, IAssetGroupItemCollection
	{
		#region Properties
		/// <summary>Loads only the items whose AssetGroup equals this value (unset: all).</summary>
		public int AssetGroup { get; set; }
		#endregion

		#region List
		/// <summary>
		/// Removes from the list (not the database) the items whose GroupItemKey is
		/// <paramref name="key"/>; when none has it, the items of the asset with that key.
		/// NoDataFound when no item matches.
		/// </summary>
		public Result RemoveByKey(int key)
		{
			List<IAssetGroupItem> found = new List<IAssetGroupItem>();
			foreach (IAssetGroupItem item in this)
				if (item.GroupItemKey == key)
					found.Add(item);
			if (found.Count == 0)
				foreach (IAssetGroupItem item in this)
					if (item.Asset.AssetKey == key)
						found.Add(item);
			foreach (IAssetGroupItem item in found)
				Remove(item);
			return found.Count > 0 ? Result.Success : Result.NoDataFound;
		}

		/// <summary>
		/// The item of the asset whose key is <paramref name="assetKey"/> (a list of assets holds
		/// each asset once); NoDataFound and null when none.
		/// </summary>
		public new Result FindByKey(object assetKey, out IComponent item)
		{
			int key = Converter.CastToInt(assetKey);
			foreach (IAssetGroupItem i in this)
			{
				if (i.Asset.AssetKey == key)
				{
					item = i;
					return Result.Success;
				}
			}
			item = null;
			return Result.NoDataFound;
		}
		#endregion
	}
	#endregion
}
