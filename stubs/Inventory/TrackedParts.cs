// STAND-INS for the Inventory module's entry of the serial and lot numbers of tracked parts that
// the material cost screens open by moniker when stock is not issued (rbIssue FALSE):
// Welririx.Inventory.Transactions.SerializedPartApplet, LotTrackedPartApplet and
// SerializedLotTrackedPartApplet (the quantity and the part's key are given). The real ones are
// the inventory module's unit entry screens; these are the shared form (stubs/StandIns/Form.ascx):
// Save keeps the units (one row per unit: serial number, lot number, quantity, as
// IssueTransaction.TrackedParts reads them) as a session value and returns its key, which the
// callers read back with SessionUtils.GetDatabaseSessionValue.
#region Using
using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.StandIns;
using Welririx.UI.Web;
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
				return fields.ToArray();
			}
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
				if (serials.Count != (int)Math.Round(quantity))
				{
					return OpenMessageBox("Enter " + quantity + " serial numbers.");
				}
			}
			string lot = LotTracked ? values[values.Length - 1] : "";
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
			string key = "TrackedParts:" + AppletID;
			SessionUtils.SetDatabaseSessionValue(Session, CurrentUser, key, units);
			return CloseModalView(key);
		}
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
