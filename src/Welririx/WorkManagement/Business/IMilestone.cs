using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A milestone of an activity (table WORKMANAGEMENT.MILESTONE): a step of its work flow, in order, with the next step, an approval type, a progression formula and status checks.</summary>
	public interface IMilestone : IComponent
	{
		/// <summary>The approval type of the milestone.</summary>
		IWOApprovalType ApprovalType { get; set; }
		/// <summary>The code of the milestone.</summary>
		string Code { get; set; }
		/// <summary>The comments of the milestone.</summary>
		string Comments { get; set; }
		/// <summary>
		/// Deletes the milestone. Refused with code 3966999 while work orders are at it, and with
		/// code 3966998 while it has status checks; else its tasks, detail links and work flow
		/// settings go with it.
		/// </summary>
		Result DeleteMilestone();
		/// <summary>The description of the milestone.</summary>
		string Description { get; set; }
		/// <summary>The milestone key of the milestone.</summary>
		int MilestoneKey { get; set; }
		/// <summary>The milestone order of the milestone.</summary>
		int MilestoneOrder { get; set; }
		/// <summary>The next milestone of the milestone.</summary>
		IMilestone NextMilestone { get; set; }
		/// <summary>The parent activity of the milestone.</summary>
		IActivityDefinition ParentActivity { get; set; }
		/// <summary>The progression formula of the milestone.</summary>
		IEventHandler ProgressionFormula { get; set; }
		/// <summary>The status check milestone of the milestone.</summary>
		IStatusCheckCollection StatusCheckMilestone { get; }
	}
}
