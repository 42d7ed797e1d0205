using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The ActivityAssetType items, filtered by the properties below.</summary>
	public interface IActivityAssetTypeCollection : IComponentCollection
	{
		/// <summary>The activity of the activity asset type collection.</summary>
		int Activity { get; set; }
		/// <summary>The asset type of the activity asset type collection.</summary>
		int AssetType { get; set; }
	}
}
