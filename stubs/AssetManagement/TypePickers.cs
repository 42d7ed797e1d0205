// STAND-INS for the AssetManagement module's type pickers that the first commit opens by moniker:
// Welririx.AssetManagement.AgencyDefined.AgencyUnitTypePopupApplet (unit types of an asset type),
// InspectionTypePopupApplet (inspection types of an asset type), PopupByUnitTypeApplet (the units
// of a unit type on the usage grids), and Roadway.ElementTypePopupApplet, LaneTypePopupApplet and
// MarkingTypePopupApplet (features of the activity's supported roadway assets). The real ones are
// the asset module's setup screens; these show the shared lookup view (stubs/StandIns/LookupStandIn.cs)
// over the rows in the database and return what their callers read.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.AssetManagement.AgencyDefined
{
	/// <summary>The unit types of the asset type; Select returns the unit type code.</summary>
	public class AgencyUnitTypePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "AssetTypeUnitType"; } }
		protected override string[] Columns { get { return new[] { "AssetTypeUnitType.UnitType.Code", "AssetTypeUnitType.UnitType.Description" }; } }

		/// <summary>Opens on the unit types of the asset type starting with the text.</summary>
		public Result InitView(int assetType, string unitType)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "AssetTypeUnitType.AssetType.AssetType", ComparisonOperator.Equal, assetType));
			return OpenLookup(unitType, wheres);
		}

		/// <summary>The caller takes the code.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Convert.ToString(Cell(state, 0)));
		}
	}
}

namespace Welririx.AssetManagement
{
	/// <summary>The inspection types of the asset type; Select returns the key and the code.</summary>
	public class InspectionTypePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "InspectionType"; } }
		protected override string[] Columns { get { return new[] { "InspectionType.InspectionTypeKey", "InspectionType.InspectionType", "InspectionType.Description" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>Opens on the inspection types of the asset type starting with the text.</summary>
		public Result InitView(int assetType, string inspectionType)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "InspectionType.AssetType.AssetType", ComparisonOperator.Equal, assetType));
			return OpenLookup(inspectionType, wheres);
		}

		/// <summary>The caller takes the key and the code.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(Cell(state, 0)), Convert.ToString(Cell(state, 1)));
		}
	}

	/// <summary>The assets of a unit type (a usage grid's row); the SelectedKey is the asset key.</summary>
	public class PopupByUnitTypeApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "Asset"; } }
		protected override string[] Columns { get { return new[] { "Asset.AssetKey", "Asset.ID", "Asset.UnitType", "Asset.UnitDesc" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>Opens on the assets of the unit type (the kind of unit is the real screen's).</summary>
		public Result InitView(string unitType, object unitKind)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID(Module, "Asset.UnitType", ComparisonOperator.Equal, (unitType ?? "").Trim()));
			return OpenLookup(null, wheres);
		}
	}
}

namespace Welririx.AssetManagement.Roadway
{
	/// <summary>Roadway element types; Select returns the element key (int).</summary>
	public class ElementTypePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement.Roadway"; } }
		protected override string Component { get { return "ElementType"; } }
		protected override string[] Columns { get { return new[] { "ElementType.ElementKey", "ElementType.Code", "ElementType.Description" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>The caller loads the element type by the key.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(state.SelectedKey));
		}
	}

	/// <summary>Roadway lane types; Select returns the lane key (int).</summary>
	public class LaneTypePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement.Roadway"; } }
		protected override string Component { get { return "LaneType"; } }
		protected override string[] Columns { get { return new[] { "LaneType.LaneKey", "LaneType.Code", "LaneType.Description" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>The caller loads the lane type by the key.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(state.SelectedKey));
		}
	}

	/// <summary>Roadway marking types; Select returns the marking key (int).</summary>
	public class MarkingTypePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement.Roadway"; } }
		protected override string Component { get { return "MarkingType"; } }
		protected override string[] Columns { get { return new[] { "MarkingType.MarkingKey", "MarkingType.Code", "MarkingType.Description" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>The caller loads the marking type by the key.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(state.SelectedKey));
		}
	}
}
