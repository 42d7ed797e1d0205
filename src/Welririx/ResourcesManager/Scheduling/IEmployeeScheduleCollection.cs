using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;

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
		/// <summary>Appends one row per booking to the first table of costingData (the schedule columns of the costs screens: gcOrdinal 'E', gcID employee, gcJobClass, gcTotalUsage hours, gcFromTime, gcToTime, gcIsCosted, gcScheduleKey).</summary>
		Result GetCostingData(ref DataSet costingData);
	}
	#endregion
}
