using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IAssetInspectionIndex
	/// <summary>An index an inspection of an asset type may affect, chosen by name.</summary>
	public interface IAssetInspectionIndex : IComponent
	{
		/// <summary>Key of the index.</summary>
		int InspectionIndexKey { get; set; }
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>Name of the index.</summary>
		string InspectionIndex { get; set; }
	}
	#endregion
}
