using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetSafetyMessages
	/// <summary>A safety message attached to an asset.</summary>
	public interface IAssetSafetyMessages : IComponent
	{
		/// <summary>Key of the row.</summary>
		int AssetSafetyMessageKey { get; set; }
		/// <summary>The asset.</summary>
		IAsset Asset { get; set; }
		/// <summary>The message.</summary>
		ISafetyMessageCode Code { get; set; }
		/// <summary>When the message stops applying to the asset (NullDefault: never).</summary>
		DateTime ExpireDate { get; set; }
	}
	#endregion
}
