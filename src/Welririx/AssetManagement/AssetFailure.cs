using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetFailure
	/// <summary>An asset type (and unit type) a failure applies to.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETFAILURE")]
	public class AssetFailure : Component, IAssetFailure
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int AssetFailureKey { get; set; }
		/// <summary>The failure.</summary>
		[Column("FAILUREKEY")]
		public IFailure FailureDefinition
		{
			get { return GetReference<IFailure>("FailureDefinition"); }
			set { SetReference("FailureDefinition", value); }
		}
		/// <summary>The asset type.</summary>
		[Column("COMPTYPE")]
		public IAssetType AssetType
		{
			get { return GetReference<IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}
		/// <summary>The unit type (empty: every unit type).</summary>
		public string UnitType { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
