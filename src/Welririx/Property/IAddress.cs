using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Property
{
	#region IAddress
	/// <summary>An address.</summary>
	public interface IAddress : IComponent
	{
		/// <summary>Key of the address (1: no address).</summary>
		int AddressKey { get; set; }
		/// <summary>The address on one line: 'number street unit, city, state zip' (parts that are empty are left out).</summary>
		Result AsString(ref string address);
		/// <summary>Adds the address columns (under the CommonID prefix commonId) to the select list, and to the order list when addOrder.</summary>
		Result GetSearchParams(string module, string commonId, DBOperativeCollection selectList, DBOperativeCollection whereList, DBOperativeCollection orderList, bool addWhere, bool addOrder);
		/// <summary>Joins the address table reached by commonId into the schema.</summary>
		Result AddTablesToSchema(SchemaLoader loader, string module, string commonId, ref CDBSchema schema);
	}
	#endregion
}
