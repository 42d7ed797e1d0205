using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Street
{
	#region ISidewalk
	/// <summary>An asset of type sidewalk: its row in the Street tables.</summary>
	public interface ISidewalk : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
		/// <summary>Width.</summary>
		double Width { get; set; }
		/// <summary>Unit of the width.</summary>
		string WidthUOM { get; set; }
	}
	#endregion
}
