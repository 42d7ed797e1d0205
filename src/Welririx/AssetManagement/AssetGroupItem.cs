using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetGroupItem
	/// <summary>An asset in an asset group (or selected for a group project).</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETGROUPITEM")]
	public class AssetGroupItem : Component, IAssetGroupItem
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int AssetGroupItemKey { get; set; }
		/// <summary>The group.</summary>
		[Column("GROUPKEY")]
		public IAssetGroup AssetGroup
		{
			get { return GetReference<IAssetGroup>("AssetGroup"); }
			set { SetReference("AssetGroup", value); }
		}
		/// <summary>Identifier of the item within its list (the asset key when selected for a group project).</summary>
		public int GroupItemKey { get; set; }
		/// <summary>The asset.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>Position of the asset in the group.</summary>
		public int ComponentOrder { get; set; }
		/// <summary>Start along a linear asset, in feet.</summary>
		public double FeetFromEntity { get; set; }
		/// <summary>End along a linear asset, in feet.</summary>
		public double FeetToEntity { get; set; }
		/// <summary>Key of the roadway feature (element, lane or marking) concerned.</summary>
		public int RoadwayFeature { get; set; }
		#endregion
	}
	#endregion
}
