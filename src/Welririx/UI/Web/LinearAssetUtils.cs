using Welririx.AssetManagement.Roadway;
using Welririx.Core;
using Welririx.Core.AccessControl;

namespace Welririx.UI.Web
{
	/// <summary>Positions along a linear asset (roadway) as the screens show them.</summary>
	public static class LinearAssetUtils
	{
		/// <summary>
		/// The position of a point given in feet from the start of the asset, measured from the
		/// asset's distance marker instead: feet minus the marker's distance (negative before the
		/// marker). markerType is the key of the marker's type. NoDataFound when the asset has no
		/// such marker.
		/// </summary>
		public static Result GetDistanceMarkerPointFromFeet(int assetKey, int markerKey, double feet, IAccessUser user, out int markerType, out double distance)
		{
			markerType = 0;
			distance = feet;
			IDistanceMarker marker = ServerApplication.NewComponent<IDistanceMarker>(user);
			if (marker == null)
			{
				return Result.Failure("No distance markers in this build");
			}
			marker.DistanceMarkerKey = markerKey;
			Result result = marker.LoadByKey();
			if (!result.IsSuccess || result.IsNoDataFound)
			{
				return result.IsSuccess ? Result.NoDataFound : result;
			}
			if (marker.Asset == null || marker.Asset.AssetKey != assetKey)
			{
				return Result.NoDataFound;
			}
			markerType = marker.DistMarkTypeKey == null ? 0 : marker.DistMarkTypeKey.DistanceMarkerTypeKey;
			distance = feet - marker.DistanceFeet;
			return Result.Success;
		}
	}
}
