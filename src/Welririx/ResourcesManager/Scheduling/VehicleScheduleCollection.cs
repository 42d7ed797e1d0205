using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;

namespace Welririx.ResourcesManager.Scheduling
{
	#region VehicleScheduleCollection
	/// <summary>The vehicle bookings of a work order or group project.</summary>
	[Serializable]
	public class VehicleScheduleCollection : ComponentCollection<IVehicleSchedule>, IVehicleScheduleCollection
	{
		#region Properties
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		public int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		public int GroupProject { get; set; }
		#endregion

		#region GetCostingData
		/// <summary>
		/// Appends one row per loaded booking (vehicles, gcOrdinal 'V...') to the first table of
		/// <paramref name="costingData"/> (made when missing): the vehicle unit ID as gcID, its vehicle type as gcUnitType, the
		/// booked span as gcFromTime/gcToTime and its hours as gcTotalUsage.
		/// </summary>
		public Result GetCostingData(ref System.Data.DataSet costingData)
		{
			System.Data.DataTable t = CostingData.Table(ref costingData);
			foreach (IVehicleSchedule s in this)
			{
				CostingData.AddRow(t, 'V', s.TaskKey, "Vehicle", s.Vehicle.ID, s.WorkDescription, Convert.ToString(s.Vehicle.UnitType.Code), string.Empty,
					0, s.ScheduledStartDateTime, s.ScheduledCompletionDateTime, s.IsCosted, s.ScheduleKey);
			}
			return Result.Success;
		}
		#endregion
	}
	#endregion
}
