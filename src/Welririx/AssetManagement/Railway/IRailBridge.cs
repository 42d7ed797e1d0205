using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement;
using Welririx.Property;

namespace Welririx.AssetManagement.Railway
{
	#region IRailBridge
	/// <summary>An asset of type rail bridge: its row in the Railway tables.</summary>
	public interface IRailBridge : IComponent, IBaseAsset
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
