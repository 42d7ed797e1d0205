using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.AssetManagement;

namespace Welririx.AssetManagement
{
	#region AssetTypeBase
	/// <summary>The member of <see cref="AssetType"/> named like the class (C# allows it only when inherited).</summary>
	[Serializable]
	public abstract class AssetTypeBase : Component
	{
		/// <summary>Key of the asset type (the number the other tables keep as COMPTYPE).</summary>
		[Key, Column("COMPTYPE")]
		public int AssetType { get; set; }
	}
	#endregion

	#region AssetType
	/// <summary>An asset type: the kind of asset (water main, sidewalk, vehicle, ...), the components that hold its assets and inspections, and the rights that guard them.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.ASSETTYPE")]
	public class AssetType : AssetTypeBase, IAssetType
	{
		#region Properties
		/// <summary>Description (COMPDESC, as the work order searches of CreateWorkOrderApplet read it).</summary>
		[Column("COMPDESC")]
		public string Description { get; set; } = string.Empty;
		/// <summary>Short code of the type.</summary>
		public string ComponentTypeCode { get; set; } = string.Empty;
		/// <summary>Full type name of the asset component of this type.</summary>
		public string ComponentMoniker { get; set; } = string.Empty;
		/// <summary>Moniker of the asset lookup applet of this type.</summary>
		public string AppletMoniker { get; set; } = string.Empty;
		/// <summary>Full type name of the unit type component of this type.</summary>
		public string UnitTypeComponentMoniker { get; set; } = string.Empty;
		/// <summary>Full type name of the inspection component of this type (empty: no inspections).</summary>
		public string InspectionMoniker { get; set; } = string.Empty;
		/// <summary>Full type name of the inspection type component of this type (empty: no inspection types).</summary>
		public string InspectionTypeMoniker { get; set; } = string.Empty;
		/// <summary>Moniker of the inspection viewer of this type.</summary>
		public string InspectionAppletMoniker { get; set; } = string.Empty;
		/// <summary>Moniker of the install-asset applet (empty: assets of this type are not installed).</summary>
		public string InstallMoniker { get; set; } = string.Empty;
		/// <summary>Moniker of the exchange-asset applet.</summary>
		public string ExchangeMoniker { get; set; } = string.Empty;
		/// <summary>Moniker of the remove-asset applet.</summary>
		public string RemoveMoniker { get; set; } = string.Empty;
		/// <summary>Licence family the type belongs to (asked of the licence stand-in).</summary>
		public string LicenseFamily { get; set; } = string.Empty;
		/// <summary>True for a type the product defines; false for an agency-defined type.</summary>
		public bool IsSystem { get; set; }
		/// <summary>True when assets of the type record usage (hours, miles).</summary>
		public bool SupportsUsage { get; set; }
		/// <summary>Access item (its key) that guards editing assets of this type.</summary>
		public int EditAccessId { get; set; }
		#endregion

		#region Display
		/// <summary>Code and description as the drop-downs show them: "CODE - Description" (the description alone when there is no code).</summary>
		[NotMapped]
		public string FullDisplayName
		{
			get
			{
				string code = (ComponentTypeCode ?? string.Empty).Trim();
				return code.Length == 0 ? Description : code + " - " + Description;
			}
		}
		#endregion

		#region Access
		/// <summary>
		/// True when the user holds the right Work Management / Work Order / Asset Type /
		/// &lt;description&gt; / &lt;access type&gt; where that item exists for this type, else the
		/// right for every type, Work Management / Work Order / Asset Type / &lt;access type&gt;.
		/// False when the component has no user.
		/// </summary>
		public bool HasWorkOrderAccess(AssetTypeAccessType accessType)
		{
			return HasRight(new string[] { "Work Management", "Work Order", "Asset Type" }, accessType.ToString());
		}

		/// <summary>
		/// True when the user holds the right Asset Management / Asset Type / &lt;description&gt; /
		/// &lt;accessType&gt; (View, Edit, ...) where that item exists for this type, else Asset
		/// Management / Asset Type / &lt;accessType&gt;; for "Edit" the access item EditAccessId
		/// also grants it. False when the component has no user.
		/// </summary>
		public bool HasAccess(string accessType)
		{
			IAccessUser user = UserInfo;
			if (user == null || string.IsNullOrEmpty(accessType)) return false;
			if (string.Equals(accessType, "Edit", StringComparison.OrdinalIgnoreCase) && EditAccessId > 0 && user.HasAccess(EditAccessId))
				return true;
			return HasRight(new string[] { "Asset Management", "Asset Type" }, accessType);
		}

		/// <summary>The right &lt;groups&gt;/&lt;description&gt;/&lt;item&gt; when that item exists, else &lt;groups&gt;/&lt;item&gt;.</summary>
		private bool HasRight(string[] groups, string item)
		{
			IAccessUser user = UserInfo;
			if (user == null) return false;
			List<string> own = new List<string>(groups);
			own.Add(Description ?? string.Empty);
			own.Add(item);
			Result r;
			int id = user.GetAccessId(string.Join("/", own), out r);
			if (id > 0) return user.HasAccess(id);
			List<string> all = new List<string>(groups);
			all.Add(item);
			return user.HasAccess(all.ToArray());
		}
		#endregion

		#region Kind
		/// <summary>True for a type the product defines (not agency-defined).</summary>
		public bool IsSystemType()
		{
			return IsSystem;
		}

		/// <summary>True when assets of this type record usage (hours, miles).</summary>
		public bool DoesSupportUsage()
		{
			return SupportsUsage;
		}

		/// <summary>True when the type's licence family was purchased: asks the licence stand-in (which refuses every family).</summary>
		public bool HasPurchasedLicenseFamily()
		{
			return Welririx.Licensing.LicenseManager.HasPurchasedLicenseFamily(LicenseFamily ?? string.Empty);
		}
		#endregion

		#region Install, exchange, remove
		/// <summary>True when the type names an install-asset applet.</summary>
		public bool IsInstallable()
		{
			return !string.IsNullOrEmpty(InstallMoniker);
		}

		/// <summary>True when the type is installable and the user may edit its assets.</summary>
		public bool UserCanInstallAsset()
		{
			return IsInstallable() && HasAccess("Edit");
		}

		/// <summary>True when the type names an exchange-asset applet and the user may edit its assets.</summary>
		public bool UserCanExchangeAsset()
		{
			return !string.IsNullOrEmpty(ExchangeMoniker) && HasAccess("Edit");
		}

		/// <summary>True when the type names a remove-asset applet and the user may edit its assets.</summary>
		public bool UserCanRemoveAsset()
		{
			return !string.IsNullOrEmpty(RemoveMoniker) && HasAccess("Edit");
		}

		/// <summary>Moniker of the install-asset applet (null when the type has none).</summary>
		public string InstallAssetMoniker()
		{
			return string.IsNullOrEmpty(InstallMoniker) ? null : InstallMoniker;
		}

		/// <summary>Moniker of the exchange-asset applet (null when the type has none).</summary>
		public string ExchangeAssetMoniker()
		{
			return string.IsNullOrEmpty(ExchangeMoniker) ? null : ExchangeMoniker;
		}

		/// <summary>Moniker of the remove-asset applet (null when the type has none).</summary>
		public string RemoveAssetMoniker()
		{
			return string.IsNullOrEmpty(RemoveMoniker) ? null : RemoveMoniker;
		}
		#endregion


		#region Load by where-ops
		/// <summary>Loads the first row (by key) matching the where-ops; NoDataFound when none.</summary>
		public Result Load(DBOperativeCollection where)
		{
			return ComponentQuery.LoadFirst(this, where);
		}
		#endregion
	}
	#endregion
}
