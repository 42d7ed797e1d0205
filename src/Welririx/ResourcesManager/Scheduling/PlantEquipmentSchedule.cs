using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.AssetManagement.Plant;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager.Scheduling
{
	#region PlantEquipmentSchedule
	/// <summary>A plant equipment unit booked on a work order or group project for a time span.</summary>
	[Serializable]
	[Table("RESOURCESMANAGER_SCHEDULING.PEQSCHEDULE")]
	public class PlantEquipmentSchedule : Component, IPlantEquipmentSchedule
	{
		#region Properties
		/// <summary>Key of the schedule.</summary>
		[Key, Column("SCHEDKEY")]
		public int ScheduleKey { get; set; }
		/// <summary>The equipment booked.</summary>
		[Column("PLANTEQUIPMENT")]
		public IPlantEquipment PlantEquipment
		{
			get { return GetReference<IPlantEquipment>("PlantEquipment"); }
			set { SetReference("PlantEquipment", value); }
		}
		/// <summary>The work order (unset for a group project).</summary>
		[Column("HISTKEY", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>The group project (unset for a work order).</summary>
		[Column("GROUPPROJECT", RefProperty = "GroupProjectKey")]
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The planned task the booking is for (0: none).</summary>
		public int TaskKey { get; set; }
		/// <summary>What the equipment is used for.</summary>
		public string WorkDescription { get; set; } = string.Empty;
		/// <summary>Start of the booking.</summary>
		[Column("SCHEDSTARTDTTM")]
		public DateTime ScheduledStartDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>End of the booking.</summary>
		[Column("SCHEDCOMPDTTM")]
		public DateTime ScheduledCompletionDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>True once the booking was turned into a cost.</summary>
		public bool IsCosted { get; set; }
		#endregion
	}
	#endregion
}
