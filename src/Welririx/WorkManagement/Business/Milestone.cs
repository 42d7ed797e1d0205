using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>A milestone of an activity (table WORKMANAGEMENT.MILESTONE): a step of its work flow, in order, with the next step, an approval type, a progression formula and status checks.</summary>
	[Serializable]
	public class Milestone : WorkManagementComponent, IMilestone
	{
		#region Properties
		/// <summary>The approval type of the milestone.</summary>
		public IWOApprovalType ApprovalType
		{
			get { return GetReference<IWOApprovalType>("ApprovalType"); }
			set { SetReference("ApprovalType", value); }
		}
		/// <summary>The code of the milestone.</summary>
		[ID] public string Code { get; set; }
		/// <summary>The comments of the milestone.</summary>
		public string Comments { get; set; }
		/// <summary>The description of the milestone.</summary>
		public string Description { get; set; }
		/// <summary>The milestone key of the milestone.</summary>
		[Key] public int MilestoneKey { get; set; }
		/// <summary>The milestone order of the milestone.</summary>
		public int MilestoneOrder { get; set; }
		/// <summary>The next milestone of the milestone.</summary>
		public IMilestone NextMilestone
		{
			get { return GetReference<IMilestone>("NextMilestone"); }
			set { SetReference("NextMilestone", value); }
		}
		/// <summary>The parent activity of the milestone.</summary>
		[ID]
		public IActivityDefinition ParentActivity
		{
			get { return GetReference<IActivityDefinition>("ParentActivity"); }
			set { SetReference("ParentActivity", value); }
		}
		/// <summary>The progression formula of the milestone.</summary>
		public IEventHandler ProgressionFormula
		{
			get { return GetReference<IEventHandler>("ProgressionFormula"); }
			set { SetReference("ProgressionFormula", value); }
		}
		/// <summary>The status check milestone of the milestone.</summary>
		[NotMapped] public IStatusCheckCollection StatusCheckMilestone { get { return GetCollection<IStatusCheckCollection>("StatusCheckMilestone", "Milestone"); } }
		/// <summary>The tasks attached to the milestone.</summary>
		[NotMapped] public IMilestoneTaskCollection MilestoneTasks { get { return GetCollection<IMilestoneTaskCollection>("MilestoneTasks", "Milestone"); } }
		#endregion

		#region Methods

		/// <summary>
		/// Deletes the milestone. Refused with code 3966999 while work orders are at it, and with
		/// code 3966998 while it has status checks; else its tasks, detail links and work flow
		/// settings go with it.
		/// </summary>
		public Result DeleteMilestone()
		{
			if (MilestoneKey <= 0)
				return new Result(this, 6221, ResultSeverity.UserError, "No milestone to delete");
			int key = MilestoneKey;
			WorkOrderCollection wos = NewCollection<WorkOrderCollection>();
			wos.MaxRecords = 1;
			Result r = wos.Load<IWorkOrder>(w => w.Milestone.MilestoneKey == key);
			if (r.HasFailed) return r;
			if (wos.Count > 0)
				return new Result(this, 3966999, ResultSeverity.UserError, "Work orders are at this milestone");
			StatusCheckMilestone.Load();
			if (StatusCheckMilestone.Count > 0)
				return new Result(this, 3966998, ResultSeverity.UserError, "The milestone has status checks");
			return DeleteWithParts();
		}

		/// <summary>Deletes the milestone with its status checks, tasks, detail links and work flow settings; the milestone before it is linked to the one after it.</summary>
		internal Result DeleteWithParts()
		{
			int key = MilestoneKey;
			Result r = Result.Success;
			List<IComponentCollection> parts = new List<IComponentCollection>();
			parts.Add(StatusCheckMilestone);
			MilestoneTaskCollection tasks = NewCollection<MilestoneTaskCollection>();
			tasks.Milestone = key;
			parts.Add(tasks);
			MStoneDetailLinkCollection links = NewCollection<MStoneDetailLinkCollection>();
			links.MilestoneKey = key;
			parts.Add(links);
			ActivityWorkFlowCollection flows = NewCollection<ActivityWorkFlowCollection>();
			flows.Milestone = key;
			parts.Add(flows);
			foreach (IComponentCollection c in parts)
			{
				Result lr = c.Load();
				if (lr.HasFailed) return lr;
				foreach (object o in c)
				{
					r += ((IComponent)o).Delete();
					if (r.HasFailed) return r;
				}
			}
			MilestoneCollection before = NewCollection<MilestoneCollection>();
			r += before.Load<IMilestone>(m => m.NextMilestone.MilestoneKey == key);
			if (r.HasFailed) return r;
			foreach (IMilestone m in before)
			{
				m.NextMilestone = NextMilestone.MilestoneKey > 0 ? NextMilestone : null;
				r += m.Update();
				if (r.HasFailed) return r;
			}
			return r + Delete();
		}

		/// <summary>Adds the milestone: it needs a code that no other milestone of the activity has; an order of 0 becomes the next free one.</summary>
		public override Result Add()
		{
			Result r = CheckCode();
			if (r.HasFailed) return r;
			if (MilestoneOrder <= 0)
			{
				int max = 0;
				MilestoneCollection all = NewCollection<MilestoneCollection>();
				all.ParentActivity = ParentActivity.ActivityDefinitionKey;
				all.Load();
				foreach (IMilestone m in all) max = Math.Max(max, m.MilestoneOrder);
				MilestoneOrder = max + 1;
			}
			return base.Add();
		}

		/// <summary>
		/// Loads the milestone that its code and activity name when both are given (the screens
		/// reuse one milestone, so a key left from another milestone does not count), else as
		/// every component loads.
		/// </summary>
		public override Result Load()
		{
			if (string.IsNullOrEmpty(Code) || ParentActivity.ActivityDefinitionKey <= 0)
				return base.Load();
			MilestoneKey = 0;
			return LoadByID();
		}

		/// <summary>Saves the milestone: its code must stay unique within the activity.</summary>
		public override Result Update()
		{
			Result r = CheckCode();
			return r.HasFailed ? r : base.Update();
		}

		private Result CheckCode()
		{
			if (string.IsNullOrEmpty(Code) || Code.Trim().Length == 0)
				return new Result(this, 6222, ResultSeverity.UserError, "The milestone needs a code");
			int act = ParentActivity.ActivityDefinitionKey;
			if (act <= 0)
				return new Result(this, 6223, ResultSeverity.UserError, "The milestone needs an activity");
			string code = Code;
			int key = MilestoneKey;
			MilestoneCollection same = NewCollection<MilestoneCollection>();
			Result r = same.Load<IMilestone>(m => m.ParentActivity.ActivityDefinitionKey == act && m.Code == code && m.MilestoneKey != key);
			if (r.HasFailed) return r;
			if (same.Count > 0)
				return new Result(this, 6224, ResultSeverity.UserError, "The activity already has a milestone '" + code + "'");
			return ResolveNextMilestone(act);
		}

		/// <summary>
		/// A next milestone named only by its code (as the milestone form sets it) is looked up
		/// among the milestones of the same activity, so that the link is saved by its key.
		/// </summary>
		private Result ResolveNextMilestone(int act)
		{
			IMilestone next = NextMilestone;
			if (next == null || next.MilestoneKey > 0 || string.IsNullOrEmpty(next.Code))
				return Result.Success;
			string code = next.Code.Trim();
			MilestoneCollection named = NewCollection<MilestoneCollection>();
			Result r = named.Load<IMilestone>(m => m.ParentActivity.ActivityDefinitionKey == act && m.Code == code);
			if (r.HasFailed) return r;
			if (named.Count == 0)
				return new Result(this, 6225, ResultSeverity.UserError, "The activity has no milestone '" + code + "'");
			NextMilestone = named[0];
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The Milestone items, filtered by the properties below.</summary>
	[Serializable]
	public class MilestoneCollection : ComponentCollection<IMilestone>, IMilestoneCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int ParentActivity { get; set; }
		/// <summary>Loads in milestone order.</summary>
		public override Result Load()
		{
			SetOrderBy("MilestoneOrder", OrderByDirection.Ascending);
			return base.Load();
		}
	}

	/// <summary>A task attached to a milestone (table WORKMANAGEMENT.MILESTONETASK).</summary>
	[Serializable]
	public class MilestoneTask : WorkManagementComponent, IMilestoneTask
	{
		#region Properties
		/// <summary>The milestone of the milestone task.</summary>
		[ID]
		public IMilestone Milestone
		{
			get { return GetReference<IMilestone>("Milestone"); }
			set { SetReference("Milestone", value); }
		}
		/// <summary>The task of the milestone task.</summary>
		[ID]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int MilestoneTaskKey { get; set; }
		#endregion

		#region Methods

		/// <summary>Attaches the task to the milestone; both are needed and a task is attached once.</summary>
		public Result AddMilestoneTask()
		{
			int m = Milestone.MilestoneKey, t = Task.TaskDefinitionKey;
			if (m <= 0 || t <= 0)
				return new Result(this, 6231, ResultSeverity.UserError, "A milestone task needs a milestone and a task");
			MilestoneTaskCollection same = NewCollection<MilestoneTaskCollection>();
			same.Milestone = m;
			same.Task = t;
			Result r = same.Load();
			if (r.HasFailed) return r;
			if (same.Count > 0)
				return new Result(this, 6232, ResultSeverity.UserError, "The task is already attached to the milestone");
			return Add();
		}
		#endregion
	}

	/// <summary>The MilestoneTask items, filtered by the properties below.</summary>
	[Serializable]
	public class MilestoneTaskCollection : ComponentCollection<IMilestoneTask>, IMilestoneTaskCollection
	{
		/// <summary>Filter: the milestone key.</summary>
		public int Milestone { get; set; }
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>A status check of a milestone (table WORKMANAGEMENT.STATUSCHECK): a formula that must hold before a work order passes the milestone.</summary>
	[Serializable]
	public class StatusCheck : WorkManagementComponent, IStatusCheck
	{
		#region Properties
		/// <summary>The check formula of the status check.</summary>
		public IEventHandler CheckFormula
		{
			get { return GetReference<IEventHandler>("CheckFormula"); }
			set { SetReference("CheckFormula", value); }
		}
		/// <summary>The check title of the status check.</summary>
		public string CheckTitle { get; set; }
		/// <summary>The comments of the status check.</summary>
		public string Comments { get; set; }
		/// <summary>Whether the status check: is effective.</summary>
		public bool IsEffective { get; set; }
		/// <summary>The milestone of the status check.</summary>
		public IMilestone Milestone
		{
			get { return GetReference<IMilestone>("Milestone"); }
			set { SetReference("Milestone", value); }
		}
		/// <summary>The status check key of the status check.</summary>
		[Key] public int StatusCheckKey { get; set; }
		#endregion
	}

	/// <summary>The StatusCheck items, filtered by the properties below.</summary>
	[Serializable]
	public class StatusCheckCollection : ComponentCollection<IStatusCheck>, IStatusCheckCollection
	{
		/// <summary>Filter: the milestone key.</summary>
		public int Milestone { get; set; }
	}

	/// <summary>The create and edit options of one work flow item (a field or tab of the work order) at one milestone (table WORKMANAGEMENT.ACTIVITYWORKFLOW).</summary>
	[Serializable]
	public class ActivityWorkFlow : WorkManagementComponent, IActivityWorkFlow
	{
		#region Properties
		/// <summary>The create option of the activity work flow.</summary>
		public string CreateOption { get; set; }
		/// <summary>The edit option of the activity work flow.</summary>
		public string EditOption { get; set; }
		/// <summary>The milestone of the activity work flow.</summary>
		[ID] public int Milestone { get; set; }
		/// <summary>The work flow item of the activity work flow.</summary>
		[ID] public string WorkFlowItem { get; set; }
		/// <summary>The key.</summary>
		[Key] public int ActivityWorkFlowKey { get; set; }
		#endregion

		#region Methods

		/// <summary>Finds the setting of this milestone and work flow item: sets the key (Success) or NoDataFound.</summary>
		public Result Inquire()
		{
			ActivityWorkFlowCollection c = NewCollection<ActivityWorkFlowCollection>();
			c.Milestone = Milestone;
			c.WorkFlowItem = WorkFlowItem;
			Result r = c.Load();
			if (r.HasFailed) return r;
			if (c.Count == 0) return Result.NoDataFound;
			ActivityWorkFlowKey = ((ActivityWorkFlow)c[0]).ActivityWorkFlowKey;
			return Result.Success;
		}
		#endregion
	}

	/// <summary>The ActivityWorkFlow items, filtered by the properties below.</summary>
	[Serializable]
	public class ActivityWorkFlowCollection : ComponentCollection<IActivityWorkFlow>, IActivityWorkFlowCollection
	{
		/// <summary>Filter: the milestone key.</summary>
		public int Milestone { get; set; }
		/// <summary>Filter: the work flow item.</summary>
		public string WorkFlowItem { get; set; }
	}

	/// <summary>A detail type linked to a milestone (table WORKMANAGEMENT.MSTONEDETAILLINK).</summary>
	[Serializable]
	public class MStoneDetailLink : WorkManagementComponent, IMStoneDetailLink
	{
		#region Properties
		/// <summary>The detail key of the mstone detail link.</summary>
		[ID, Column("DETAILKEY")]
		public IActivityDetailType DetailKey
		{
			get { return GetReference<IActivityDetailType>("DetailKey"); }
			set { SetReference("DetailKey", value); }
		}
		/// <summary>The milestone key of the mstone detail link.</summary>
		[ID, Column("MILESTONEKEY")]
		public IMilestone MilestoneKey
		{
			get { return GetReference<IMilestone>("MilestoneKey"); }
			set { SetReference("MilestoneKey", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int MStoneDetailLinkKey { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Links the detail type to the milestone; both are needed and a link is made once. Each
		/// call adds a new row, so one component may link one detail type after another.
		/// </summary>
		public Result AddDetailLink()
		{
			if (DetailKey.ActivityDetailTypeKey <= 0 || MilestoneKey.MilestoneKey <= 0)
				return new Result(this, 6241, ResultSeverity.UserError, "A detail link needs a milestone and a detail type");
			int m = MilestoneKey.MilestoneKey, d = DetailKey.ActivityDetailTypeKey;
			MStoneDetailLinkCollection same = NewCollection<MStoneDetailLinkCollection>();
			Result r = same.Load<IMStoneDetailLink>(l => l.MilestoneKey.MilestoneKey == m && l.DetailKey.ActivityDetailTypeKey == d);
			if (r.HasFailed) return r;
			if (same.Count > 0) return Result.Success;
			MStoneDetailLinkKey = 0;
			return Add();
		}
		#endregion
	}

	/// <summary>The MStoneDetailLink items, filtered by the properties below.</summary>
	[Serializable]
	public class MStoneDetailLinkCollection : ComponentCollection<IMStoneDetailLink>, IMStoneDetailLinkCollection
	{
		/// <summary>Filter: the milestone key.</summary>
		public int MilestoneKey { get; set; }
	}
}
