using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.IndWaste
{
	#region IIndWasteMiscellaneous
	/// <summary>An asset of type ind waste miscellaneous: its row in the IndWaste tables.</summary>
	public interface IIndWasteMiscellaneous : IComponent, IBaseAsset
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
