using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetFailure
	/// <summary>An asset type (and unit type) a failure applies to.</summary>
	public interface IAssetFailure : IComponent
	{
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>The unit type (empty: every unit type).</summary>
		string UnitType { get; set; }
	}
	#endregion
}
