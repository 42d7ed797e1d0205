using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IBaseAsset
	/// <summary>What every asset component (of any asset type) has: its key, unit ID, asset type and place.</summary>
	public interface IBaseAsset : IComponent
	{
		/// <summary>Key of the asset (COMPKEY).</summary>
		int AssetKey { get; set; }
		/// <summary>The asset's unit ID.</summary>
		string ID { get; set; }
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>The asset's address.</summary>
		Welririx.Property.IAddress Address { get; set; }
		/// <summary>Location text qualifying the address.</summary>
		string AddressQualifier { get; set; }
	}
	#endregion
}
