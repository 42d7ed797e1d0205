using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement.Roadway
{
	#region IDistanceMarker
	/// <summary>A distance marker along a linear asset.</summary>
	public interface IDistanceMarker : IComponent
	{
		/// <summary>Key of the marker.</summary>
		int DistanceMarkerKey { get; set; }
		/// <summary>The linear asset.</summary>
		IAsset Asset { get; set; }
		/// <summary>The kind of marker.</summary>
		IDistanceMarkerType DistMarkTypeKey { get; set; }
		/// <summary>Name of the marker.</summary>
		string Name { get; set; }
		/// <summary>Its distance from the start of the asset, in feet.</summary>
		double DistanceFeet { get; set; }
	}
	#endregion
}
