using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Planning;
using Welririx.Resources;

namespace Welririx.AssetManagement
{
	#region IAssetInspection
	/// <summary>An inspection of an asset.</summary>
	public interface IAssetInspection : IComponent
	{
		/// <summary>Number of the inspection.</summary>
		int InspectionNumber { get; set; }
		/// <summary>The asset inspected.</summary>
		IAsset Asset { get; set; }
		/// <summary>The asset type.</summary>
		IAssetType AssetType { get; set; }
		/// <summary>Code of the inspection type.</summary>
		string InspectionType { get; set; }
		/// <summary>Responsibility code.</summary>
		string Responsibility { get; set; }
		/// <summary>When the inspection was completed.</summary>
		DateTime CompletedDateTime { get; set; }
	}
	#endregion
}
