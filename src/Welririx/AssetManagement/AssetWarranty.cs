using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region AssetWarranty
	/// <summary>A warranty on an asset.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETWARRANTY")]
	public class AssetWarranty : Component, IAssetWarranty
	{
		#region Properties
		/// <summary>Key of the warranty.</summary>
		[Key]
		public int AssetWarrantyKey { get; set; }
		/// <summary>The asset.</summary>
		[Column("COMPKEY")]
		public IAsset Asset
		{
			get { return GetReference<IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		/// <summary>Who gives the warranty.</summary>
		public string Vendor { get; set; } = string.Empty;
		/// <summary>First day of the warranty.</summary>
		public DateTime EffectiveDate { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Last day of the warranty.</summary>
		public DateTime ExpireDate { get; set; } = NullDefault.DateTimeDefault;
		#endregion
	}
	#endregion
}
