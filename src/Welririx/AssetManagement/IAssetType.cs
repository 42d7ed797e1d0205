using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement
{
	#region IAssetType
	/// <summary>An asset type: the kind of asset (water main, sidewalk, vehicle, ...), the components that hold its assets and inspections, and the rights that guard them.</summary>
	public interface IAssetType : IComponent, IAssetTypeBase
	{
		/// <summary>Description.</summary>
		string Description { get; set; }
		/// <summary>Short code of the type.</summary>
		string ComponentTypeCode { get; set; }
		/// <summary>Full type name of the asset component of this type.</summary>
		string ComponentMoniker { get; set; }
		/// <summary>Moniker of the asset lookup applet of this type.</summary>
		string AppletMoniker { get; set; }
		/// <summary>Full type name of the unit type component of this type.</summary>
		string UnitTypeComponentMoniker { get; set; }
		/// <summary>Full type name of the inspection component of this type (empty: no inspections).</summary>
		string InspectionMoniker { get; set; }
		/// <summary>Full type name of the inspection type component of this type (empty: no inspection types).</summary>
		string InspectionTypeMoniker { get; set; }
		/// <summary>Moniker of the inspection viewer of this type.</summary>
		string InspectionAppletMoniker { get; set; }
		/// <summary>Access item (its key) that guards editing assets of this type.</summary>
		int EditAccessId { get; set; }
		/// <summary>Code and description as the drop-downs show them.</summary>
		string FullDisplayName { get; }
		/// <summary>True when the current user may do that with work orders on assets of this type.</summary>
		bool HasWorkOrderAccess(AssetTypeAccessType accessType);
		/// <summary>True when the current user has the access (View, Edit, ...) to assets of this type.</summary>
		bool HasAccess(string accessType);
		/// <summary>True for a type the product defines (not agency-defined).</summary>
		bool IsSystemType();
		/// <summary>True when assets of this type record usage.</summary>
		bool DoesSupportUsage();
		/// <summary>True when the licence family of the type was purchased (asks the licence stand-in).</summary>
		bool HasPurchasedLicenseFamily();
		/// <summary>True when assets of this type can be installed from a work order.</summary>
		bool IsInstallable();
		/// <summary>True when installable and the user may edit assets of this type.</summary>
		bool UserCanInstallAsset();
		/// <summary>True when assets of this type can be exchanged and the user may edit them.</summary>
		bool UserCanExchangeAsset();
		/// <summary>True when assets of this type can be removed and the user may edit them.</summary>
		bool UserCanRemoveAsset();
		/// <summary>Moniker of the install-asset applet.</summary>
		string InstallAssetMoniker();
		/// <summary>Moniker of the exchange-asset applet.</summary>
		string ExchangeAssetMoniker();
		/// <summary>Moniker of the remove-asset applet.</summary>
		string RemoveAssetMoniker();
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		Result Load(DBOperativeCollection where);
	}
	#endregion
}
