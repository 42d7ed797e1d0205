using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetTypeUnitType
	/// <summary>A unit type an (agency-defined) asset type allows.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETTYPEUNITTYPE")]
	public class AssetTypeUnitType : Component, IAssetTypeUnitType
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int AssetTypeUnitTypeKey { get; set; }
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The unit type.</summary>
		[Column("UNITTYPE", RefProperty = "Code")]
		public IUnitTypeCode UnitType
		{
			get { return GetReference<IUnitTypeCode>("UnitType"); }
			set { SetReference("UnitType", value); }
		}
		#endregion

		#region LoadByKey
		/// <summary>
		/// Loads by key when the key is set; otherwise the row of this asset type and unit type
		/// (the way callers look a unit type up). NoDataFound when none.
		/// </summary>
		public override Result LoadByKey()
		{
			if (AssetTypeUnitTypeKey > 0)
				return base.LoadByKey();
			return Load();
		}
		#endregion
	}
	#endregion
}
