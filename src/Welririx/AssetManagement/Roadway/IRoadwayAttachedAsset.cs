using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement.Roadway
{
	#region IRoadwayAttachedAsset
	/// <summary>An asset attached to a roadway (its costs count with the roadway's in the roadway cost viewer).</summary>
	public interface IRoadwayAttachedAsset : IComponent
	{
		/// <summary>Key of the row.</summary>
		int RoadwayAttachedAssetKey { get; set; }
		/// <summary>The roadway.</summary>
		IRoadway Roadway { get; set; }
		/// <summary>The asset attached.</summary>
		IAsset AttachedAsset { get; set; }
	}
	#endregion
}
