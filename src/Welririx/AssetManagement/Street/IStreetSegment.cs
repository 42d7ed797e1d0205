using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Street
{
	#region IStreetSegment
	/// <summary>An asset of type street segment: its row in the Street tables.</summary>
	public interface IStreetSegment : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
		/// <summary>Width of the surface.</summary>
		double SurfaceWidth { get; set; }
		/// <summary>Unit of the surface width.</summary>
		string SurfaceWidthUOM { get; set; }
	}
	#endregion
}
