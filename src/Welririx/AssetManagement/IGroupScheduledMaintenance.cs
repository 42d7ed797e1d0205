using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	#region IGroupScheduledMaintenance
	/// <summary>Scheduled maintenance of a group of assets.</summary>
	public interface IGroupScheduledMaintenance : IComponent
	{
		/// <summary>Key of the schedule.</summary>
		int GroupScheduleKey { get; set; }
	}
	#endregion
}
