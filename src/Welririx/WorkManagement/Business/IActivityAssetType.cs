using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An asset type (optionally a unit type, attribute or feature) an activity may be done on (table WORKMANAGEMENT.ACTIVITYASSETTYPE).</summary>
	public interface IActivityAssetType : IComponent
	{
		/// <summary>The activity of the activity asset type.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The activity asset type key of the activity asset type.</summary>
		int ActivityAssetTypeKey { get; set; }
		/// <summary>The asset feature of the activity asset type.</summary>
		int AssetFeature { get; set; }
		/// <summary>The asset type of the activity asset type.</summary>
		Welririx.AssetManagement.IAssetType AssetType { get; set; }
		/// <summary>The attribute type of the activity asset type.</summary>
		int AttributeType { get; set; }
		/// <summary>
		/// Looks for another row of this activity with the given asset type and this unit type:
		/// Success (and that row loaded) when one exists, NoDataFound when the pair is free.
		/// </summary>
		Result CheckForExistingItem(int assetType);
		/// <summary>The unit type of the activity asset type.</summary>
		string UnitType { get; set; }
	}
}
