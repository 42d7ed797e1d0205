using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A task attached to a milestone (table WORKMANAGEMENT.MILESTONETASK).</summary>
	public interface IMilestoneTask : IComponent
	{
		/// <summary>Attaches the task to the milestone; both are needed and a task is attached once.</summary>
		Result AddMilestoneTask();
		/// <summary>The milestone of the milestone task.</summary>
		IMilestone Milestone { get; set; }
		/// <summary>The task of the milestone task.</summary>
		ITaskDefinition Task { get; set; }
	}
}
