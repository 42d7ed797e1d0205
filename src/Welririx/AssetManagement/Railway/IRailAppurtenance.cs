using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Railway
{
	#region IRailAppurtenance
	/// <summary>An asset of type rail appurtenance: its row in the Railway tables.</summary>
	public interface IRailAppurtenance : IComponent, IBaseAsset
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
