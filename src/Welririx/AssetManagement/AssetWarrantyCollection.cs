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

		#region Clear
		/// <summary>Empties the collection (not the database).</summary>
		public new Result Clear()
		{
			base.Clear();
			return Result.Success;
		}
		#endregion
	}
	#endregion
}
