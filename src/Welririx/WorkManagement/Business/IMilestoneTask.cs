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
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
