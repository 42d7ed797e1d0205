using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region Marking
	/// <summary>A marking of a roadway over a stretch of it.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.MARKING")]
	public class Marking : Component, IMarking
	{
		#region Properties
		/// <summary>Key of the marking.</summary>
		[Key]
		public int RoadwayMarkingKey { get; set; }
		/// <summary>The roadway.</summary>
		[Column("COMPKEY")]
		public IRoadway Roadway
		{
			get { return GetReference<IRoadway>("Roadway"); }
			set { SetReference("Roadway", value); }
		}
		/// <summary>The kind of marking.</summary>
		[Column("MARKINGTYPE")]
		public IMarkingType MarkingDefinition
		{
			get { return GetReference<IMarkingType>("MarkingDefinition"); }
			set { SetReference("MarkingDefinition", value); }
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
