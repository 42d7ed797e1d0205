using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetSafetyMessages
	/// <summary>A safety message attached to an asset.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETSAFETYMESSAGES")]
	public class AssetSafetyMessages : Component, IAssetSafetyMessages
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int AssetSafetyMessageKey { get; set; }
		/// <summary>The asset.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>The message.</summary>
		[Column("CODE", RefProperty = "Code")]
		public ISafetyMessageCode Code
		{
			get { return GetReference<ISafetyMessageCode>("Code"); }
			set { SetReference("Code", value); }
		}
		/// <summary>When the message stops applying to the asset (NullDefault: never).</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
