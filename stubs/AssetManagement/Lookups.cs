// STAND-INS for the AssetManagement module's pickers that the first commit opens by moniker:
// Welririx.AssetManagement.AssetLookupApplet (assets of a group project), AssetControlLookupApplet
// (the vehicle, fleet and plant equipment of the cost screens) and FailureCodePopupApplet (failure
// codes of a work order). The real ones are the asset module's search screens; these show the
// shared lookup view (stubs/StandIns/LookupStandIn.cs) over the assets and failure codes in the
// database and return the GridState their callers read.
#region Using
using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
#endregion

namespace Welririx.AssetManagement
{
	/// <summary>
	/// Assets of the asset types the caller names (a list of type numbers, "" for all), several at
	/// once; each row's Asset.AssetKey cell names the asset (GroupProjectApplet.AddSelectedAssets).
	/// </summary>
	public class AssetLookupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "Asset"; } }
		protected override string[] Columns { get { return new[] { "Asset.AssetKey", "Asset.ID", "Asset.AssetType.Description", "Asset.UnitType", "Asset.UnitDesc" }; } }
		protected override int FilterIndex { get { return 1; } }
		protected override bool MultiSelect { get { return true; } }

		/// <summary>Opens on the assets of the types (comma-separated type numbers).</summary>
		public Result InitView(bool multiSelect, bool single, string assetTypes)
		{
			ArrayList types = new ArrayList();
			foreach (string part in (assetTypes ?? "").Split(','))
			{
				int type;
				if (Int32.TryParse(part.Trim(), out type))
				{
					types.Add(type);
				}
			}
			DBOperativeCollection wheres = new DBOperativeCollection();
			if (types.Count > 0)
			{
				wheres.Add(new IDOperativeByCommonID(Module, "Asset.AssetType.AssetType", ComparisonOperator.In, types));
			}
			return OpenLookup(null, wheres);
		}
	}

	/// <summary>
	/// The vehicles, plant or fleet equipment (AssetGroup 1, 2, 3; another number is an asset
	/// type) that the caller's where-ops on Asset leave; the SelectedKey is the asset key.
	/// </summary>
	public class AssetControlLookupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "Asset"; } }
		protected override string[] Columns { get { return new[] { "Asset.AssetKey", "Asset.ID", "Asset.UnitType", "Asset.UnitDesc" }; } }
		protected override int FilterIndex { get { return 1; } }

		/// <summary>Opens on the equipment of the group that the where-ops leave (the page and title are the real screen's).</summary>
		public Result InitView(DBOperativeCollection filter, object group, string view, string title)
		{
			DBOperativeCollection wheres = new DBOperativeCollection();
			if (filter != null)
			{
				wheres.AddRange(filter);
			}
			int number = Convert.ToInt32(group);
			switch (number)
			{
				case AssetGroup.Vehicle:
					wheres.Add(new IDOperativeByCommonID(Module, "Asset.AssetType.ComponentMoniker", ComparisonOperator.Equal, "Welririx.AssetManagement.Fleet.Vehicle"));
					break;
				case AssetGroup.PlantEquipment:
					wheres.Add(new IDOperativeByCommonID(Module, "Asset.AssetType.ComponentMoniker", ComparisonOperator.Equal, "Welririx.AssetManagement.Plant.PlantEquipment"));
					break;
				case AssetGroup.FleetEquipment:
					wheres.Add(new IDOperativeByCommonID(Module, "Asset.AssetType.ComponentMoniker", ComparisonOperator.Equal, "Welririx.AssetManagement.Fleet.FleetEquipment"));
					break;
				default:
					wheres.Add(new IDOperativeByCommonID(Module, "Asset.AssetType.AssetType", ComparisonOperator.Equal, number));
					break;
			}
			return OpenLookup(null, wheres);
		}
	}

	/// <summary>
	/// The failure codes allowed for the asset type and unit type (those without asset failures
	/// allow every asset); the cells named Failure and Description are the code and its text.
	/// </summary>
	public class FailureCodePopupApplet : LookupStandIn
	{
		protected override string Module { get { return "AssetManagement"; } }
		protected override string Component { get { return "Failure"; } }
		protected override string[] Columns { get { return new[] { "Failure.Failure=Failure", "Failure.Description=Description" }; } }

		/// <summary>Opens on the failure codes of the asset type and unit type.</summary>
		public Result InitView(int assetType, string unitType)
		{
			SaveStateValue("FailureAssetType", assetType);
			SaveStateValue("FailureUnitType", (unitType ?? "").Trim());
			return OpenLookup(null, null);
		}

		/// <summary>A failure code without asset failures, or with one of the asset type (and unit type or none).</summary>
		protected override bool Shows(DataRow row)
		{
			IFailure failure = (IFailure)NewComponent("Welririx.AssetManagement.Failure");
			failure.Failure = Convert.ToString(row["Failure"]);
			if (!failure.LoadByID().IsSuccess || failure.AssetFailures.Count == 0)
			{
				return true;
			}
			int assetType = GetStateValue<int>("FailureAssetType");
			string unitType = GetStateValue<string>("FailureUnitType") ?? "";
			foreach (IAssetFailure link in failure.AssetFailures)
			{
				if (link.AssetType.AssetType == assetType && (link.UnitType.Trim().Length == 0 || link.UnitType.Trim() == unitType))
				{
					return true;
				}
			}
			return false;
		}
	}
}
