using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Street
{
	#region ILandscape
	/// <summary>An asset of type landscape: its row in the Street tables.</summary>
	public interface ILandscape : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUnitOfMeasure { get; set; }
		/// <summary>Area.</summary>
		double AreaSize { get; set; }
		/// <summary>Unit of the area.</summary>
		string AreaSizeUnitOfMeasure { get; set; }
	}
	#endregion
}
