using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using System.Data;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IFleetEquipmentScheduleCollection
	/// <summary>The fleet equipment bookings of a work order or group project.</summary>
	public interface IFleetEquipmentScheduleCollection : IComponentCollection
	{
		/// <summary>Loads only the items whose WorkOrder equals this value (unset: all).</summary>
		int WorkOrder { get; set; }
		/// <summary>Loads only the items whose GroupProject equals this value (unset: all).</summary>
		int GroupProject { get; set; }
		/// <summary>Appends one row per booking (gcOrdinal 'F') to the first table of costingData.</summary>
		Result GetCostingData(ref DataSet costingData);
	}
	#endregion
}
