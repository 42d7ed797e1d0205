using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region GroupScheduledMaintenance
	/// <summary>Scheduled maintenance of a group of assets.</summary>
	[Serializable]
	[Table("ASSETMANAGEMENT.GROUPSCHEDMAINT")]
	public class GroupScheduledMaintenance : Component, IGroupScheduledMaintenance
	{
		#region Properties
		/// <summary>Key of the schedule.</summary>
		[Key]
		public int GroupScheduleKey { get; set; }
		/// <summary>Description.</summary>
		public string Description { get; set; } = string.Empty;
		#endregion
	}
	#endregion
}
