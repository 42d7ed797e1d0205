using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;

namespace Welririx.ResourcesManager.Scheduling
{
	#region FleetEquipmentScheduleCollection
	/// <summary>The fleet equipment bookings of a work order or group project.</summary>
	[Serializable]
	public class FleetEquipmentScheduleCollection : ComponentCollection<IFleetEquipmentSchedule>, IFleetEquipmentScheduleCollection
	{
		#region Properties
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		public int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		public int GroupProject { get; set; }
		#endregion

		#region GetCostingData
		/// <summary>
		/// Appends one row per loaded booking (fleet equipment, gcOrdinal 'F...') to the first table of
		/// <paramref name="costingData"/> (made when missing): the equipment unit ID as gcID, its equipment type as gcUnitType, the
		/// booked span as gcFromTime/gcToTime and its hours as gcTotalUsage.
		/// </summary>
		public Result GetCostingData(ref System.Data.DataSet costingData)
		{
			System.Data.DataTable t = CostingData.Table(ref costingData);
			foreach (IFleetEquipmentSchedule s in this)
			{
				CostingData.AddRow(t, 'F', s.TaskKey, "FleetEquipment", s.FleetEquipment.ID, s.WorkDescription, Convert.ToString(s.FleetEquipment.UnitType.Code), string.Empty,
					0, s.ScheduledStartDateTime, s.ScheduledCompletionDateTime, s.IsCosted, s.ScheduleKey);
			}
			return Result.Success;
		}
		#endregion
	}
	#endregion
}
