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
		/// <summary>Area the asset lies in.</summary>
		IArea Area { get; set; }
		/// <summary>Sub-area the asset lies in.</summary>
		ISubArea SubArea { get; set; }
		/// <summary>Unit type of the asset.</summary>
		IUnitTypeCode UnitType { get; set; }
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
