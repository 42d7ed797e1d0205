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
		/// <summary>The message.</summary>
		ISafetyMessageCode Code { get; set; }
	}
	#endregion
}
