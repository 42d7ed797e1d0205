using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement.Fleet;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IVehicleSchedule
	/// <summary>A vehicle booked on a work order or group project for a time span.</summary>
	public interface IVehicleSchedule : IComponent
	{
		/// <summary>Key of the schedule.</summary>
		int ScheduleKey { get; set; }
		/// <summary>The vehicle booked.</summary>
		IVehicle Vehicle { get; set; }
		/// <summary>The planned task the booking is for (0: none).</summary>
		int TaskKey { get; set; }
		/// <summary>What the vehicle is used for.</summary>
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
