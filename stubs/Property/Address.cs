// STAND-INS for the Property module's address screens that the first commit names by moniker:
// Welririx.Property.AddressColumnsApplet, the source of the dashboards' Address column
// (GridColumn.SourceMoniker, SourceMode "Compact"), and AddressFullApplet, the full address of a
// work order (LoadPrimaryKey, OnAddrPopupClose). The real ones are the Property module's own.
// The column source reads the row's address from the database and gives its text
// (Address.AsString); the full address is the shared read-only view (stubs/StandIns/ViewerStandIn.cs).
#region Using
using System;
using System.Data;
using Welririx.Core;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Property
{
	/// <summary>The Address column of the dashboards: the text of the row's address.</summary>
	public class AddressColumnsApplet : IGridColumnSource
	{
		/// <summary>
		/// The address of the row: a data row's address key (the ADDRKEY or ADDRESSKEY column that the
		/// address's search columns add), or the address the column's path reaches on a component.
		/// </summary>
		public object ColumnValue(object item, GridColumn column)
		{
			object row = item is DataRowView ? ((DataRowView)item).Row : item;
			IAddress address = null;
			DataRow dr = row as DataRow;
			if (dr != null)
			{
				foreach (DataColumn c in dr.Table.Columns)
				{
					bool isKey = c.ColumnName.StartsWith("ADDRKEY", StringComparison.OrdinalIgnoreCase) || c.ColumnName.StartsWith("ADDRESSKEY", StringComparison.OrdinalIgnoreCase);
					int key = isKey ? Converter.CastToInt(dr[c]) : 0;
					if (key > 1)
					{
						Address found = new Address { AddressKey = key };
						address = found.LoadByKey().IsSuccess ? found : null;
						break;
					}
				}
			}
			else
			{
				address = DataPath.GetValue(row, column.DataField) as IAddress;
			}
			string text = "";
			if (address != null)
			{
				address.AsString(ref text);
			}
			return text;
		}
	}

	/// <summary>The full address of a work order, read-only, by its address key.</summary>
	public class AddressFullApplet : ViewerStandIn
	{
		protected override string Module { get { return "Property"; } }
		protected override string Component { get { return "Address"; } }
		protected override string[] Columns { get { return new[] { "Address.AddressKey", "Address.StreetNumber", "Address.StreetName", "Address.Unit", "Address.City", "Address.State", "Address.Zip" }; } }

		/// <summary>Opens on the address of the key.</summary>
		public override Result InitView(object addressKey)
		{
			return OpenRecord("Address.AddressKey", Converter.CastToInt(addressKey));
		}

		/// <summary>Shows the address of the key (the work order's address changed).</summary>
		public Result LoadPrimaryKey(int addressKey)
		{
			return ShowRecord("Address.AddressKey", addressKey);
		}

		/// <summary>Shows the address picked on the map.</summary>
		public Result OnAddrPopupClose(int addressKey)
		{
			return ShowRecord("Address.AddressKey", addressKey);
		}
	}
}
