using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetWarranty
	/// <summary>A warranty on an asset.</summary>
	public interface IAssetWarranty : IComponent
	{
		/// <summary>Key of the warranty.</summary>
		int AssetWarrantyKey { get; set; }
		/// <summary>The asset.</summary>
		IAsset Asset { get; set; }
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>Who gives the warranty.</summary>
		string Vendor { get; set; }
		/// <summary>First day of the warranty.</summary>
		DateTime EffectiveDate { get; set; }
		/// <summary>Last day of the warranty.</summary>
		DateTime ExpireDate { get; set; }
	}
	#endregion
}
