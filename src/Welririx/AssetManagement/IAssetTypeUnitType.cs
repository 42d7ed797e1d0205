using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetTypeUnitType
	/// <summary>A unit type an (agency-defined) asset type allows.</summary>
	public interface IAssetTypeUnitType : IComponent
	{
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>The unit type.</summary>
		IUnitTypeCode UnitType { get; set; }
	}
	#endregion
}
