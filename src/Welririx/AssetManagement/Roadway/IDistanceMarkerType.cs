using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region IDistanceMarkerType
	/// <summary>A kind of distance marker (mile post, station, ...).</summary>
	public interface IDistanceMarkerType : IComponent, IComponentCode
	{
		/// <summary>Key of the kind.</summary>
		int DistanceMarkerTypeKey { get; set; }
	}
	#endregion
}
