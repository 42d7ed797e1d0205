using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetTypeCollection
	/// <summary>The asset types.</summary>
	public interface IAssetTypeCollection : IComponentCollection
	{
		/// <summary>The loaded asset types whose licence family was purchased (the licence stand-in refuses all, so none).</summary>
		IEnumerable<IAssetType> PurchasedAssetTypes { get; }
	}
	#endregion
}
