using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement.Plant;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager.Scheduling
{
	#region IPlantEquipmentSchedule
	/// <summary>A plant equipment unit booked on a work order or group project for a time span.</summary>
	public interface IPlantEquipmentSchedule : IComponent
	{
		/// <summary>Key of the schedule.</summary>
		int ScheduleKey { get; set; }
		/// <summary>The equipment booked.</summary>
		IPlantEquipment PlantEquipment { get; set; }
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
