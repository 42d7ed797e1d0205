namespace Welririx.AssetManagement
{
	/// <summary>
	/// Asset type values with a meaning of their own beside the asset type keys.
	/// </summary>
	public enum AssetTypeEnum
	{
		/// <summary>Every asset type (no asset type chosen).</summary>
		AllAssets = 0
	}
}
