using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetTypeCollection
	/// <summary>The asset types.</summary>
	[Serializable]
	public class AssetTypeCollection : ComponentCollection<IAssetType>, IAssetTypeCollection
	{
		#region Properties
		/// <summary>Loads only the items whose ComponentTypeCode equals this value (unset: all).</summary>
		public string ComponentTypeCode { get; set; } = string.Empty;
		#endregion

		#region PurchasedAssetTypes
		/// <summary>
		/// The loaded asset types whose licence family was purchased, in load order (the licence
		/// stand-in refuses every family, so this is empty).
		/// </summary>
		public IEnumerable<IAssetType> PurchasedAssetTypes
		{
			get
			{
				List<IAssetType> list = new List<IAssetType>();
				foreach (IAssetType t in this)
					if (t.HasPurchasedLicenseFamily())
						list.Add(t);
				return list;
			}
		}
		#endregion
	}
	#endregion
}
