using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IEmployeeScheduleCollection
	/// <summary>The employee bookings of a work order, a group project or an employee.</summary>
	public interface IEmployeeScheduleCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		int GroupProject { get; set; }
		/// <summary>Loads only the items whose Employee equals this value (unset: all).</summary>
		string Employee { get; set; }
		/// <summary>Loads the bookings matching the where-ops (and the filter properties when useFilterProperties), ordered by the order-ops (null: by key); see ComponentCollection.</summary>
		Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool useFilterProperties, MappingScope scope);
		/// <summary>Appends one row per booking to the first table of costingData (the schedule columns of the costs screens: gcOrdinal 'E', gcID employee, gcJobClass, gcTotalUsage hours, gcFromTime, gcToTime, gcIsCosted, gcScheduleKey).</summary>
		Result GetCostingData(ref DataSet costingData);
	}
	#endregion
}
