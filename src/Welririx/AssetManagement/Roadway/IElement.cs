using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Roadway
{
	#region IElement
	/// <summary>An element of a roadway over a stretch of it.</summary>
	public interface IElement : IComponent
	{
		/// <summary>Key of the element.</summary>
		int ElementKey { get; set; }
		/// <summary>The kind of element.</summary>
		IElementType ElementDefinition { get; set; }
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
