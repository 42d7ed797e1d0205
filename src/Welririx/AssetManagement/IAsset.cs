using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.AssetManagement
{
	#region IAsset
	/// <summary>An asset: one thing the agency maintains.</summary>
	public interface IAsset : IComponent, IBaseAsset
	{
		/// <summary>Second unit ID.</summary>
		string ID2 { get; set; }
		/// <summary>Unit type of the asset.</summary>
		string UnitType { get; set; }
		/// <summary>Description of the unit.</summary>
		string UnitDesc { get; set; }
		/// <summary>Area.</summary>
		string Area { get; set; }
		/// <summary>Sub-area.</summary>
		string SubArea { get; set; }
		/// <summary>Parallel line number.</summary>
		string ParallelLineNumber { get; set; }
		/// <summary>The asset at the start of a linear asset (its upstream node).</summary>
		IAsset UnitIDAsset { get; set; }
		/// <summary>The asset at the end of a linear asset (its downstream node).</summary>
		IAsset UnitID2Asset { get; set; }
		/// <summary>The asset's warranties.</summary>
		IAssetWarrantyCollection Warranties { get; }
		/// <summary>The asset's safety messages.</summary>
		IAssetSafetyMessagesCollection SafetyMessages { get; }
		/// <summary>The asset as the component of its asset type (e.g. the vehicle), loaded by key.</summary>
		IAssetDetail Detail { get; }
		/// <summary>The unit ID as screens show it: 'ID' or 'ID / ID2' when it has a second one; for a linear asset between two nodes 'from - to'.</summary>
		string GetFormattedAssetID();
	}
	#endregion
}
