using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.IndWaste
{
	#region IIndWasteServiceLine
	/// <summary>An asset of type ind waste service line: its row in the IndWaste tables.</summary>
	public interface IIndWasteServiceLine : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
	}
	#endregion
}
