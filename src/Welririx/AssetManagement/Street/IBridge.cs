using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Street
{
	#region IBridge
	/// <summary>An asset of type bridge: its row in the Street tables.</summary>
	public interface IBridge : IComponent, IBaseAsset
	{
		/// <summary>Length.</summary>
		double Length { get; set; }
		/// <summary>Unit of the length.</summary>
		string LengthUOM { get; set; }
		/// <summary>Width of the deck.</summary>
		double DeckWidth { get; set; }
		/// <summary>Unit of the deck width.</summary>
		string DeckWidthUOM { get; set; }
	}
	#endregion
}
