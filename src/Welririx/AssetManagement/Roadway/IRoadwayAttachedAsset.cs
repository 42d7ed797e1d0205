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
	}
	#endregion
}
