using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.ResourcesManager.Scheduling
{
	#region EmployeeScheduleCollection
	/// <summary>The employee bookings of a work order, a group project or an employee.</summary>
	[Serializable]
	public class EmployeeScheduleCollection : ComponentCollection<IEmployeeSchedule>, IEmployeeScheduleCollection
	{
		#region Properties
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		public int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		public int GroupProject { get; set; }
		/// <summary>Loads only the items whose Employee equals this value (unset: all).</summary>
		public string Employee { get; set; } = string.Empty;
		#endregion

		#region GetCostingData
		/// <summary>
		/// Appends one row per loaded booking (employees, gcOrdinal 'E...') to the first table of
		/// <paramref name="costingData"/> (made when missing): the employee ID as gcID, the
		/// booked span as gcFromTime/gcToTime and its hours as gcTotalUsage.
		/// </summary>
		public Result GetCostingData(ref System.Data.DataSet costingData)
		{
			System.Data.DataTable t = CostingData.Table(ref costingData);
			foreach (IEmployeeSchedule s in this)
			{
				CostingData.AddRow(t, 'E', s.TaskKey, "Labor", s.Employee.EmployeeID, s.WorkDescription, string.Empty, s.JobClass,
					0, s.ScheduledStartDateTime, s.ScheduledCompletionDateTime, s.IsCosted, s.ScheduleKey);
			}
			return Result.Success;
		}
		#endregion
	}
	#endregion
}
