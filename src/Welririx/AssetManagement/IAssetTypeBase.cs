using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetTypeBase
	/// <summary>What every asset type has: its number.</summary>
	public interface IAssetTypeBase : IComponent
	{
		/// <summary>Key of the asset type (the number the other tables keep).</summary>
		int AssetType { get; set; }
	}
	#endregion
}
