using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetWarrantyCollection
	/// <summary>The warranties of an asset.</summary>
	public interface IAssetWarrantyCollection : IComponentCollection
	{
	}
	#endregion
}
