using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region Lane
	/// <summary>A lane of a roadway over a stretch of it.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.LANE")]
	public class Lane : Component, ILane
	{
		#region Properties
		/// <summary>Key of the lane.</summary>
		[Key]
		public int RoadwayLaneKey { get; set; }
		/// <summary>The roadway.</summary>
		[Column("COMPKEY")]
		public IRoadway Roadway
		{
			get { return GetReference<IRoadway>("Roadway"); }
			set { SetReference("Roadway", value); }
		}
		/// <summary>The kind of lane.</summary>
		[Column("LANETYPE")]
		public ILaneType LaneDefinition
		{
			get { return GetReference<ILaneType>("LaneDefinition"); }
			set { SetReference("LaneDefinition", value); }
		}
		/// <summary>Start, in feet from the start of the roadway.</summary>
		public double FeetFromEntity { get; set; }
		/// <summary>End, in feet from the start of the roadway.</summary>
		public double FeetToEntity { get; set; }
		/// <summary>Start, in meters.</summary>
		public double MetersFromEntity { get; set; }
		/// <summary>End, in meters.</summary>
		public double MetersToEntity { get; set; }
		#endregion
	}
	#endregion
}
