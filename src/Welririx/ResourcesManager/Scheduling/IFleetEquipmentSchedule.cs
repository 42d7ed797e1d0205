using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement.Fleet;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IFleetEquipmentSchedule
	/// <summary>A fleet equipment unit booked on a work order or group project for a time span.</summary>
	public interface IFleetEquipmentSchedule : IComponent
	{
		/// <summary>Key of the schedule.</summary>
		int ScheduleKey { get; set; }
		/// <summary>The equipment booked.</summary>
		IFleetEquipment FleetEquipment { get; set; }
		/// <summary>The planned task the booking is for (0: none).</summary>
		int TaskKey { get; set; }
		/// <summary>What the equipment is used for.</summary>
		string WorkDescription { get; set; }
		/// <summary>Start of the booking.</summary>
		DateTime ScheduledStartDateTime { get; set; }
		/// <summary>End of the booking.</summary>
		DateTime ScheduledCompletionDateTime { get; set; }
		/// <summary>True once the booking was turned into a cost.</summary>
		bool IsCosted { get; set; }
	}
	#endregion
}
