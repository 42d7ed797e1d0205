using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetInspectionIndex
	/// <summary>An index an inspection of an asset type may affect, chosen by name.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETINSPINDEX")]
	public class AssetInspectionIndex : Component, IAssetInspectionIndex
	{
		#region Properties
		/// <summary>Key of the index.</summary>
		[Key]
		public int InspectionIndexKey { get; set; }
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>Name of the index.</summary>
		[Column("INSPINDEX")]
		public string InspectionIndex { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
