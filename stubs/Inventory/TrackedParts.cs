// STAND-INS for the Inventory module's entry of the serial and lot numbers of tracked parts that
// the material cost screens open by moniker. When stock is not issued (rbIssue FALSE):
// Welririx.Inventory.Transactions.SerializedPartApplet, LotTrackedPartApplet and
// SerializedLotTrackedPartApplet (the quantity and the part's key are given); when it is issued:
// SerializedPartPopupApplet, LotTrackedPartPopupApplet and SerializedLotTrackedPopupApplet (the
// stock record's key is given). The real ones list and take the units of the inventory module's
// own records; these are the shared form (stubs/StandIns/Form.ascx) where the units are named.
// Save keeps them as a session value (one row per unit: serial number, lot number, quantity, as
// IssueTransaction.TrackedParts reads them) and returns its key, or, for the issue popups, returns
// them as the selected rows of a GridState whose cells are in the order the callers read them
// (serialized: unit, serial, expiry; lot: unit, lot, part, quantity, expiry; both: unit, serial,
// lot, expiry); the caller's IssueTransaction.AddIssue then records them.
#region Using
using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.StandIns;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Inventory.Transactions
{
	/// <summary>The shared entry of the units of a tracked part.</summary>
	public abstract class TrackedPartEntry : FormStandIn
	{
		/// <summary>True when each unit has a serial number.</summary>
		protected abstract bool Serialized { get; }

		/// <summary>True when the units have a lot number.</summary>
		protected abstract bool LotTracked { get; }

		/// <summary>The form's fields.</summary>
		protected override string[] Fields
		{
			get
			{
				List<string> fields = new List<string>();
				if (Serialized) fields.Add("Serial numbers (comma separated)");
				if (LotTracked) fields.Add("Lot number");
				if (LotTracked && !Serialized && AsRows) fields.Add("Quantity");
				return fields.ToArray();
			}
		}

		/// <summary>The issue popups: the units are returned as picked rows of a GridState.</summary>
		protected virtual bool AsRows
		{
			get { return false; }
		}

		/// <summary>Opens the entry for the units issued from the stock record (its key).</summary>
		public override Result InitView(object stockInformationKey)
		{
			IStockInformation stock = (IStockInformation)NewComponent("Welririx.Inventory.StockInformation");
			stock.StockInformationKey = Converter.CastToInt(stockInformationKey);
			Result loaded = stock.LoadByKey();
			if (!loaded.IsSuccess || loaded.IsNoDataFound)
			{
				return Result.Failure("No stock record " + stockInformationKey + " to name the units of");
			}
			SaveStateValue("TrackedPart", stock.Part.PartNumber);
			return OpenForm("Units of part " + stock.Part.PartNumber + " issued from " + stock.StockArea.StockArea);
		}

		/// <summary>Opens the entry for the quantity of the part (its key).</summary>
		public Result InitView(double quantity, int partKey)
		{
			IPartCatalog part = (IPartCatalog)NewComponent("Welririx.Inventory.PartCatalog");
			part.PartKey = partKey;
			Result loaded = part.LoadByKey();
			if (!loaded.IsSuccess || loaded.IsNoDataFound)
			{
				return Result.Failure("No part " + partKey + " to name the units of");
			}
			SaveStateValue("TrackedQuantity", quantity);
			return OpenForm(quantity + " of part " + part.PartNumber);
		}

		/// <summary>Keeps the units as a session value; the caller gets its key.</summary>
		protected override Result Saved(string[] values)
		{
			double quantity = GetStateValue<double>("TrackedQuantity");
			List<string> serials = new List<string>();
			if (Serialized)
			{
				foreach (string serial in values[0].Split(','))
				{
					if (serial.Trim().Length > 0)
					{
						serials.Add(serial.Trim());
					}
				}
				if (AsRows ? serials.Count == 0 : serials.Count != (int)Math.Round(quantity))
				{
					return OpenMessageBox(AsRows ? "Enter the serial numbers." : "Enter " + quantity + " serial numbers.");
				}
			}
			if (LotTracked && !Serialized && AsRows && !Double.TryParse(values[1], out quantity))
			{
				return OpenMessageBox("'" + values[1] + "' is not a valid quantity.");
			}
			string lot = LotTracked ? values[Serialized ? 1 : 0] : "";
			if (LotTracked && lot.Length == 0)
			{
				return OpenMessageBox("Enter the lot number.");
			}
			object[,] units = new object[Serialized ? serials.Count : 1, 3];
			for (int i = 0; i < units.GetLength(0); i++)
			{
				units[i, 0] = Serialized ? serials[i] : "";
				units[i, 1] = lot;
				units[i, 2] = Serialized ? 1.0 : quantity;
			}
			if (AsRows)
			{
				return CloseModalView(Rows(units));
			}
			string key = "TrackedParts:" + AppletID;
			SessionUtils.SetDatabaseSessionValue(Session, CurrentUser, key, units);
			return CloseModalView(key);
		}

		/// <summary>A GridState whose rows (all picked) are the units.</summary>
		protected GridState Rows(object[,] units)
		{
			string[] columns = Serialized && LotTracked ? new[] { "Unit", "SerialNumber", "LotNumber", "ExpireDate" }
				: Serialized ? new[] { "Unit", "SerialNumber", "ExpireDate" }
				: new[] { "Unit", "LotNumber", "PartNumber", "Quantity", "ExpireDate" };
			DataTable table = new DataTable("Units");
			GridState state = new GridState("gdUnits");
			foreach (string column in columns)
			{
				table.Columns.Add(column, typeof(object));
				state.Columns.Add(new GridColumn(column, column, column));
			}
			for (int i = 0; i < units.GetLength(0); i++)
			{
				DataRow row = table.NewRow();
				row["Unit"] = i + 1;
				if (Serialized) row["SerialNumber"] = units[i, 0];
				if (LotTracked) row["LotNumber"] = units[i, 1];
				if (!Serialized)
				{
					row["PartNumber"] = GetStateValue<string>("TrackedPart");
					row["Quantity"] = units[i, 2];
				}
				row["ExpireDate"] = "";
				table.Rows.Add(row);
			}
			state.KeyColumn = "Unit";
			state.MultiSelect = true;
			state.AddData(table);
			foreach (DataRow row in table.Rows)
			{
				state.SelectRowByKey(row["Unit"], true);
			}
			return state;
		}
	}

	/// <summary>The units as the picked rows of a GridState, in the cell order of the issue popups' callers.</summary>
	public abstract class TrackedPartPick : TrackedPartEntry
	{
		/// <summary>The units come back as rows.</summary>
		protected override bool AsRows
		{
			get { return true; }
		}
	}

	/// <summary>The serial numbers of the units of a serialized part issued.</summary>
	public class SerializedPartPopupApplet : TrackedPartPick
	{
		protected override bool Serialized { get { return true; } }
		protected override bool LotTracked { get { return false; } }
	}

	/// <summary>The lot number and quantity of the units of a lot-tracked part issued.</summary>
	public class LotTrackedPartPopupApplet : TrackedPartPick
	{
		protected override bool Serialized { get { return false; } }
		protected override bool LotTracked { get { return true; } }
	}

	/// <summary>The serial numbers and lot number of the units of a serialized, lot-tracked part issued.</summary>
	public class SerializedLotTrackedPopupApplet : TrackedPartPick
	{
		protected override bool Serialized { get { return true; } }
		protected override bool LotTracked { get { return true; } }
	}

	/// <summary>The serial numbers of the units of a serialized part.</summary>
	public class SerializedPartApplet : TrackedPartEntry
	{
		protected override bool Serialized { get { return true; } }
		protected override bool LotTracked { get { return false; } }
	}

	/// <summary>The lot number of the units of a lot-tracked part.</summary>
	public class LotTrackedPartApplet : TrackedPartEntry
	{
		protected override bool Serialized { get { return false; } }
		protected override bool LotTracked { get { return true; } }
	}

	/// <summary>The serial numbers and the lot number of the units of a serialized, lot-tracked part.</summary>
	public class SerializedLotTrackedPartApplet : TrackedPartEntry
	{
		protected override bool Serialized { get { return true; } }
		protected override bool LotTracked { get { return true; } }
	}
}
