using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetGroup
	/// <summary>A named group of assets from which group projects are made.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETGROUP")]
	public class AssetGroup : Component, IAssetGroup
	{
		#region Properties
		/// <summary>Key of the group.</summary>
		[Key]
		public int GroupKey { get; set; }
		/// <summary>Code of the group.</summary>
		[ID]
		public string Code { get; set; } = string.Empty;
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>The assets of the group.</summary>
		public IAssetGroupItemCollection GroupAssets
		{
			get { return GetCollection<IAssetGroupItemCollection>("GroupAssets", "AssetGroup"); }
		}
		#endregion

		#region Equipment groups
		/// <summary>The vehicles: the group the vehicle lookup searches.</summary>
		public const int Vehicle = 1;
		/// <summary>The plant equipment: the group the plant equipment lookup searches.</summary>
		public const int PlantEquipment = 2;
		/// <summary>The fleet equipment: the group the fleet equipment lookup searches.</summary>
		public const int FleetEquipment = 3;
		#endregion
	}
	#endregion
}
