using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Property
{
	#region Address
	/// <summary>An address.</summary>
	[Serializable]
	[Table("PROPERTY.ADDRESS")]
	public class Address : Component, IAddress
	{
		#region Properties
		/// <summary>Key of the address (1: no address).</summary>
		[Key, Column("ADDRKEY")]
		public int AddressKey { get; set; }
		/// <summary>Street number.</summary>
		[Column("STNO")]
		public string StreetNumber { get; set; } = string.Empty;
		/// <summary>Street name.</summary>
		[Column("STNAME")]
		public string StreetName { get; set; } = string.Empty;
		/// <summary>Apartment or suite.</summary>
		public string Unit { get; set; } = string.Empty;
		/// <summary>City.</summary>
		public string City { get; set; } = string.Empty;
		/// <summary>State.</summary>
		public string State { get; set; } = string.Empty;
		/// <summary>Postal code.</summary>
		public string Zip { get; set; } = string.Empty;
		/// <summary>Area the address lies in.</summary>
		[Column("AREA", RefProperty = "Code")]
		public IArea Area
		{
			get { return GetReference<IArea>("Area"); }
			set { SetReference("Area", value); }
		}
		/// <summary>Sub-area the address lies in.</summary>
		[Column("SUBAREA", RefProperty = "Code")]
		public ISubArea SubArea
		{
			get { return GetReference<ISubArea>("SubArea"); }
			set { SetReference("SubArea", value); }
		}
		/// <summary>Who added it.</summary>
		public string AddedBy { get; set; } = string.Empty;
		#endregion

		#region Text
		/// <summary>The address on one line: "number street unit, city, state zip", parts that are empty left out.</summary>
		public Result AsString(ref string address)
		{
			List<string> parts = new List<string>();
			string street = Join(" ", StreetNumber, StreetName, Unit);
			if (street.Length > 0) parts.Add(street);
			if (!string.IsNullOrEmpty(City) && City.Trim().Length > 0) parts.Add(City.Trim());
			string stateZip = Join(" ", State, Zip);
			if (stateZip.Length > 0) parts.Add(stateZip);
			address = string.Join(", ", parts);
			return Result.Success;
		}

		private static string Join(string sep, params string[] values)
		{
			List<string> list = new List<string>();
			foreach (string v in values)
				if (!string.IsNullOrEmpty(v) && v.Trim().Length > 0) list.Add(v.Trim());
			return string.Join(sep, list);
		}
		#endregion

		#region Search
		/// <summary>The address properties a search grid shows, in order.</summary>
		private static readonly string[] s_SearchColumns = { "AddressKey", "StreetNumber", "StreetName", "Unit", "City", "State", "Zip" };

		/// <summary>
		/// Adds the address columns, as CommonIDs under <paramref name="commonId"/> (e.g.
		/// "WorkOrder.Address.StreetName"), to <paramref name="selectList"/>, and when
		/// <paramref name="addOrder"/> to <paramref name="orderList"/> (street name, then number).
		/// The where list is left as it is (addWhere: no address filter is known here).
		/// </summary>
		public Result GetSearchParams(string module, string commonId, DBOperativeCollection selectList, DBOperativeCollection whereList, DBOperativeCollection orderList, bool addWhere, bool addOrder)
		{
			if (selectList == null)
				return new Result(this, 7060, ResultSeverity.Error, "No select list to add the address columns to");
			foreach (string c in s_SearchColumns)
				selectList.Add(new IDOperativeByCommonID(module, commonId + "." + c));
			if (addOrder && orderList != null)
			{
				orderList.Add(new IDOperativeByCommonID(module, commonId + ".StreetName", OrderByDirection.Ascending));
				orderList.Add(new IDOperativeByCommonID(module, commonId + ".StreetNumber", OrderByDirection.Ascending));
			}
			return Result.Success;
		}

		/// <summary>Joins the address table reached by <paramref name="commonId"/> into the schema.</summary>
		public Result AddTablesToSchema(SchemaLoader loader, string module, string commonId, ref CDBSchema schema)
		{
			if (loader == null)
				return new Result(this, 7061, ResultSeverity.Error, "No schema loader");
			return loader.AddToSchemaByCommonID(module, commonId, ref schema);
		}
		#endregion
	}
	#endregion
}
