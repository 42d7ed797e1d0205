using System;

namespace Welririx.AssetManagement
{
	#region AssetTypeAccessType
	/// <summary>What a user does with work orders on assets of a type (checked by IAssetType.HasWorkOrderAccess).</summary>
	public enum AssetTypeAccessType
	{
		/// <summary>Open a work order.</summary>
		View = 0,
		/// <summary>List work orders.</summary>
		List = 1,
		/// <summary>Create a work order.</summary>
		Create = 2,
		/// <summary>Add assets to a work order or group project.</summary>
		Insert = 3,
		/// <summary>Change the asset of a work order.</summary>
		Modify = 4,
		/// <summary>Update a work order.</summary>
		Update = 5,
		/// <summary>Delete a work order.</summary>
		Delete = 6
	}
	#endregion
}
