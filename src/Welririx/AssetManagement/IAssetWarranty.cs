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
		/// <summary>Last day of the warranty.</summary>
		DateTime ExpireDate { get; set; }
	}
	#endregion
}
