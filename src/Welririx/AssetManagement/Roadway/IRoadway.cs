using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Roadway
{
	#region IRoadway
	/// <summary>A roadway: a linear asset measured in feet from its start.</summary>
	public interface IRoadway : IComponent, IBaseAsset
	{
		/// <summary>Distance of its start along the route, in feet.</summary>
		double StartDistanceFeet { get; set; }
		/// <summary>Its length, in feet.</summary>
		double RoadwayLengthInFeet { get; set; }
	}
	#endregion
}
