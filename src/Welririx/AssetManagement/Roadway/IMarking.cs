using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region IMarking
	/// <summary>A marking of a roadway over a stretch of it.</summary>
	public interface IMarking : IComponent
	{
		/// <summary>Key of the marking.</summary>
		int RoadwayMarkingKey { get; set; }
		/// <summary>The kind of marking.</summary>
		IMarkingType MarkingDefinition { get; set; }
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
