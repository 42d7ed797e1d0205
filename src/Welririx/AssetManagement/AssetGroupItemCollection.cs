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
		/// <summary>Removes from the list (not the database) every item whose GroupItemKey is <paramref name="groupItemKey"/>; NoDataFound when none has it.</summary>
		public Result RemoveByKey(int groupItemKey)
		{
			List<IAssetGroupItem> found = new List<IAssetGroupItem>();
			foreach (IAssetGroupItem item in this)
				if (item.GroupItemKey == groupItemKey)
					found.Add(item);
			foreach (IAssetGroupItem item in found)
				Remove(item);
			return found.Count > 0 ? Result.Success : Result.NoDataFound;
		}
		#endregion
	}
	#endregion
}
