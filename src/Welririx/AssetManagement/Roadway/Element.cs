using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region Element
	/// <summary>An element of a roadway over a stretch of it.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT_ROADWAY.ELEMENT")]
	public class Element : Component, IElement
	{
		#region Properties
		/// <summary>Key of the element.</summary>
		[Key]
		public int ElementKey { get; set; }
		/// <summary>The roadway.</summary>
		[Column("COMPKEY")]
		public IRoadway Roadway
		{
			get { return GetReference<IRoadway>("Roadway"); }
			set { SetReference("Roadway", value); }
		}
		/// <summary>The kind of element.</summary>
		[Column("ELEMENTTYPE")]
		public IElementType ElementDefinition
		{
			get { return GetReference<IElementType>("ElementDefinition"); }
			set { SetReference("ElementDefinition", value); }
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
