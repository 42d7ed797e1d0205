using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region ILane
	/// <summary>A lane of a roadway over a stretch of it.</summary>
	public interface ILane : IComponent
	{
		/// <summary>Key of the lane.</summary>
		int RoadwayLaneKey { get; set; }
		/// <summary>The kind of lane.</summary>
		ILaneType LaneDefinition { get; set; }
		/// <summary>Start, in feet from the start of the roadway.</summary>
		double FeetFromEntity { get; set; }
		/// <summary>End, in feet from the start of the roadway.</summary>
		double FeetToEntity { get; set; }
		/// <summary>Start, in meters.</summary>
		double MetersFromEntity { get; set; }
		/// <summary>End, in meters.</summary>
		double MetersToEntity { get; set; }
	}
	#endregion
}
