using System;

namespace Welririx.AssetManagement
{
	#region AssetTypeFactory
	/// <summary>
	/// The numbers (ASSETMANAGEMENT.ASSETTYPE keys, COMPTYPE elsewhere) of the asset types the
	/// product defines and that the screens treat each in its own way.
	/// </summary>
	public static class AssetTypeFactory
	{
		/// <summary>No asset type (a work order without asset).</summary>
		public const int NONE_ASSET_ID = 0;
		/// <summary>Sewer main.</summary>
		public const int SEWER_MAIN_TYPE_ID = 21;
		/// <summary>Sewer service line.</summary>
		public const int SEWER_SERVICE_LINE_TYPE_ID = 22;
		/// <summary>Sewer miscellaneous asset.</summary>
		public const int SEWER_MISC_TYPE_ID = 23;
		/// <summary>Storm channel.</summary>
		public const int STORM_CHANNEL_TYPE_ID = 28;
		/// <summary>Storm main.</summary>
		public const int STORM_MAIN_TYPE_ID = 31;
		/// <summary>Storm service line.</summary>
		public const int STORM_SERVICE_LINE_TYPE_ID = 32;
		/// <summary>Storm miscellaneous asset.</summary>
		public const int STORM_MISC_TYPE_ID = 33;
		/// <summary>Levee.</summary>
		public const int LEVEE_TYPE_ID = 34;
		/// <summary>Industrial waste main.</summary>
		public const int INDWASTE_MAIN_TYPE_ID = 41;
		/// <summary>Industrial waste service line.</summary>
		public const int INDWASTE_SERVICE_LINE_TYPE_ID = 42;
		/// <summary>Industrial waste miscellaneous asset.</summary>
		public const int INDWASTE_MISC_TYPE_ID = 43;
		/// <summary>Plant (facility) miscellaneous asset.</summary>
		public const int PLANT_TYPE_ID = 51;
		/// <summary>Street segment.</summary>
		public const int ST_SEGMENT_TYPE_ID = 61;
		/// <summary>Sidewalk.</summary>
		public const int SIDEWALK_TYPE_ID = 62;
		/// <summary>Street appurtenance.</summary>
		public const int STR_APPURTENANCE_TYPE_ID = 63;
		/// <summary>Landscape.</summary>
		public const int LANDSCAPE_TYPE_ID = 64;
		/// <summary>Bridge.</summary>
		public const int BRIDGE_TYPE_ID = 65;
		/// <summary>Culvert.</summary>
		public const int CULVERT_TYPE_ID = 66;
		/// <summary>Reservoir embankment.</summary>
		public const int RES_EMBANKMENT_TYPE_ID = 71;
		/// <summary>Reservoir miscellaneous asset.</summary>
		public const int RES_MISC_TYPE_ID = 72;
		/// <summary>Water main.</summary>
		public const int WATER_MAIN_TYPE_ID = 81;
		/// <summary>Water service line.</summary>
		public const int WATER_SERVICE_LINE_TYPE_ID = 82;
		/// <summary>Water miscellaneous asset.</summary>
		public const int WATER_MISC_TYPE_ID = 83;
		/// <summary>Park.</summary>
		public const int PARK_TYPE_ID = 87;
		/// <summary>Roadway.</summary>
		public const int ROADWAY_TYPE_ID = 100;
		/// <summary>Railway.</summary>
		public const int RAILWAY_TYPE_ID = 101;
		/// <summary>Rail segment.</summary>
		public const int RR_SEGMENT_TYPE_ID = 102;
		/// <summary>Rail appurtenance.</summary>
		public const int RR_APPURTENANCE_TYPE_ID = 103;
		/// <summary>Rail bridge.</summary>
		public const int RAILBRIDGE_TYPE_ID = 104;
	}
	#endregion

	#region AssetTypeType
	/// <summary>Further asset type numbers that screens compare with (meters, the generic street).</summary>
	public static class AssetTypeType
	{
		/// <summary>Sewer meter.</summary>
		public const int AssetType_SewerMeter = 24;
		/// <summary>Storm meter.</summary>
		public const int AssetType_StormMeter = 36;
		/// <summary>Water meter.</summary>
		public const int AssetType_WaterMeter = 84;
		/// <summary>Street (the asset type of work on a street as a whole).</summary>
		public const int Street = 60;
	}
	#endregion

	#region DynamicEvents
	/// <summary>Values the asset module's events and lookups take.</summary>
	public static class DynamicEvents
	{
		/// <summary>The kind of equipment an equipment lookup searches.</summary>
		public enum EquipmentAssetType
		{
			/// <summary>Vehicles.</summary>
			Vehicle = 1,
			/// <summary>Plant equipment.</summary>
			PlantEquipment = 2,
			/// <summary>Fleet equipment.</summary>
			FleetEquipment = 3
		}
	}
	#endregion
}
