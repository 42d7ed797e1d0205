using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Street
{
	#region IStreetAppurtenance
	/// <summary>An asset of type street appurtenance: its row in the Street tables.</summary>
	public interface IStreetAppurtenance : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
		/// <summary>Area.</summary>
		double AreaSize { get; set; }
		/// <summary>Unit of the area.</summary>
		string AreaSizeUOM { get; set; }
	}
	#endregion
}
