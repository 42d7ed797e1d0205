// STAND-INS for the AssetManagement module's info screens that the first commit opens by moniker:
// Welririx.AssetManagement.AssetInfoViewerApplet (an asset), AssetConditionIndexInfoApplet (the
// condition indexes of an asset type, picked for an activity's affected indexes), and the usage
// readings shown in the work order viewer's usage grid: AssetUsageApplet, SewerMeterReadingsApplet,
// StormMeterReadingsApplet, WaterMeterReadingsApplet, SMTRReadingsApplet, STMTReadingsApplet and
// WMTRReadingsApplet. The real ones are the asset module's screens; these show the shared read-only
// view (stubs/StandIns/ViewerStandIn.cs) over the rows in the database.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.AssetManagement
{
	/// <summary>The asset of the key (given as a number or its text), read-only.</summary>
	public class AssetInfoViewerApplet : ViewerStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "Asset"; } }
		protected override string[] Columns { get { return new[] { "Asset.AssetKey", "Asset.ID", "Asset.ID2", "Asset.AssetType.Description", "Asset.UnitType", "Asset.UnitDesc", "Asset.Area", "Asset.SubArea" }; } }

		/// <summary>Opens on the asset (a grid's zoom on its key).</summary>
		public override Result InitView(object assetKey)
		{
			return OpenRecord("Asset.AssetKey", Converter.CastToInt(assetKey));
		}

		/// <summary>Opens on the asset (the flag is the real screen's window mode).</summary>
		public Result InitView(object assetKey, bool newWindow)
		{
			return InitView(assetKey);
		}
	}

	/// <summary>The condition indexes of the asset type; the picked row's cell 1 is the index.</summary>
	public class AssetConditionIndexInfoApplet : ViewerStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "InspectionIndex"; } }
		protected override string[] Columns { get { return new[] { "InspectionIndex.InspectionIndexKey", "InspectionIndex.InspectionIndex", "InspectionIndex.AssetType.Description" }; } }

		/// <summary>The caller picks an index.</summary>
		protected override string View { get { return LookupView; } }

		/// <summary>Opens on the indexes of the asset type (the flag is the real screen's).</summary>
		public Result InitView(int assetType, bool readOnly)
		{
			return OpenRecord("InspectionIndex.AssetType.AssetType", assetType);
		}
	}

	/// <summary>
	/// The usage readings of the work order's asset, shown in the viewer's usage grid (at its
	/// anchor); the meter readings screens are the same list.
	/// </summary>
	public class AssetUsageApplet : ViewerStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "UsageReading"; } }
		protected override string[] Columns { get { return new[] { "UsageReading.UsageReadingKey", "UsageReading.ReadingDate", "UsageReading.Reading", "UsageReading.WorkOrder.WorkOrderNumber" }; } }

		/// <summary>Opens on the readings of the asset (the work order, kind and edit right are the real screen's).</summary>
		public Result InitView(int assetKey, int workOrderNumber, int kind, bool canEdit)
		{
			return OpenRecord("UsageReading.Asset.AssetKey", assetKey);
		}
	}

	/// <summary>Readings of a sewer meter (AssetUsageApplet's list).</summary>
	public class SewerMeterReadingsApplet : AssetUsageApplet { }

	/// <summary>Readings of a storm meter (AssetUsageApplet's list).</summary>
	public class StormMeterReadingsApplet : AssetUsageApplet { }

	/// <summary>Readings of a water meter (AssetUsageApplet's list).</summary>
	public class WaterMeterReadingsApplet : AssetUsageApplet { }

	/// <summary>Readings of a sewer meter, metered module (AssetUsageApplet's list).</summary>
	public class SMTRReadingsApplet : AssetUsageApplet { }

	/// <summary>Readings of a storm meter, metered module (AssetUsageApplet's list).</summary>
	public class STMTReadingsApplet : AssetUsageApplet { }

	/// <summary>Readings of a water meter, metered module (AssetUsageApplet's list).</summary>
	public class WMTRReadingsApplet : AssetUsageApplet { }
}
