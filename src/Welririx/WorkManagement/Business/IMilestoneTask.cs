using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A milestone task: the members its callers use.</summary>
	public interface IMilestoneTask : IComponent
	{
		/// <summary>Add Milestone Task.</summary>
		Result AddMilestoneTask();
		/// <summary>The milestone of the milestone task.</summary>
		IMilestone Milestone { get; set; }
		/// <summary>The task of the milestone task.</summary>
		ITaskDefinition Task { get; set; }
	}
}
