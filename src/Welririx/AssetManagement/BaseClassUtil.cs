using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement
{
	#region BaseClassUtil
	/// <summary>
	/// Finds the components that hold an asset type's assets and inspections: read from the
	/// type's row in ASSETMANAGEMENT.ASSETTYPE (ComponentMoniker, InspectionMoniker,
	/// InspectionTypeMoniker, InspectionAppletMoniker), and the module of an asset class.
	/// </summary>
	public static class BaseClassUtil
	{
		#region Monikers
		/// <summary>Full type name of the asset component of the type; null when the type is unknown or names none.</summary>
		public static string GetAssetMonikerFromTypeCode(int assetType)
		{
			IAssetType t = Load(assetType);
			return t == null ? null : NullIfEmpty(t.ComponentMoniker);
		}

		/// <summary>
		/// Full type name of the inspection type component of the asset type; null when it has
		/// none. <paramref name="kind"/> "S" is the single component; any other kind gives its
		/// collection (the name followed by "Collection").
		/// </summary>
		public static string GetAssetInspectionTypeTableMoniker(int assetType, string kind)
		{
			IAssetType t = Load(assetType);
			return Kind(t == null ? null : t.InspectionTypeMoniker, kind);
		}

		/// <summary>Full type name of the inspection component of the asset type (see <see cref="GetAssetInspectionTypeTableMoniker"/>).</summary>
		public static string GetAssetInspectionTableMoniker(int assetType, string kind)
		{
			IAssetType t = Load(assetType);
			return Kind(t == null ? null : t.InspectionMoniker, kind);
		}

		/// <summary>Moniker of the inspection viewer applet of the asset type; null when it has none.</summary>
		public static string GetAssetInspectionAppletMoniker(int assetType, string kind)
		{
			IAssetType t = Load(assetType);
			return t == null ? null : NullIfEmpty(t.InspectionAppletMoniker);
		}
		#endregion

		#region Product family
		/// <summary>
		/// The asset module (the namespace part after Welririx.AssetManagement, e.g. "Water")
		/// whose component class is named <paramref name="assetClass"/> (e.g. "WaterMain");
		/// null when no such class exists.
		/// </summary>
		public static string GetProductFamilyFromTable(string assetClass)
		{
			if (string.IsNullOrEmpty(assetClass)) return null;
			const string prefix = "Welririx.AssetManagement.";
			Type found = MapRegistry.AllComponentTypes().FirstOrDefault(c =>
				string.Equals(c.Name, assetClass, StringComparison.OrdinalIgnoreCase)
				&& c.Namespace != null && c.Namespace.StartsWith(prefix, StringComparison.Ordinal));
			return found == null ? null : found.Namespace.Substring(prefix.Length);
		}
		#endregion

		#region Helpers
		private static IAssetType Load(int assetType)
		{
			if (assetType <= 0) return null;
			IAssetType t = ServerApplication.NewComponent<IAssetType>();
			if (t == null) return null;
			t.AssetType = assetType;
			Result r = t.LoadByKey();
			return r.IsSuccess && !r.IsNoDataFound ? t : null;
		}

		private static string Kind(string moniker, string kind)
		{
			moniker = NullIfEmpty(moniker);
			if (moniker == null) return null;
			return string.Equals(kind, "S", StringComparison.OrdinalIgnoreCase) ? moniker : moniker + "Collection";
		}

		private static string NullIfEmpty(string s)
		{
			return string.IsNullOrEmpty(s) || s.Trim().Length == 0 ? null : s.Trim();
		}
		#endregion
	}
	#endregion
}
