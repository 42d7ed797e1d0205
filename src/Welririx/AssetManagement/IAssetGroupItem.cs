using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetGroupItem
	/// <summary>An asset in an asset group (or selected for a group project).</summary>
	public interface IAssetGroupItem : IComponent
	{
		/// <summary>Identifier of the item within its list (the asset key when selected for a group project).</summary>
		int GroupItemKey { get; set; }
		/// <summary>The asset.</summary>
		IAsset Asset { get; set; }
		/// <summary>Position of the asset in the group.</summary>
		int ComponentOrder { get; set; }
		/// <summary>Start along a linear asset, in feet.</summary>
		double FeetFromEntity { get; set; }
		/// <summary>End along a linear asset, in feet.</summary>
		double FeetToEntity { get; set; }
		/// <summary>Key of the roadway feature (element, lane or marking) concerned.</summary>
		int RoadwayFeature { get; set; }
	}
	#endregion
}
