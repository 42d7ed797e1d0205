using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// One approval request of a work order at one level of an approval type, with its review.
	/// Table WORKMANAGEMENT.WOAPPROVALLOG. A new entry is Pending; a reviewer approves or
	/// rejects it; the submitter acknowledges the review, after which it leaves the reviewed list.
	/// </summary>
	[Serializable]
	public class WOApprovalLog : WorkManagementComponent, IWOApprovalLog
	{
		#region Constants
		private static readonly string[] s_GridPaths = new string[]
		{
			"WOApprovalLogKey", "WorkOrder.WorkOrderNumber", "WorkOrder.Activity.ActivityCode",
			"WorkOrder.Milestone.Code", "ApprovalType.Name", "ApprovalLevel.Name",
			"WorkOrder.EstimatedCost", "SubmittedDateTime"
		};
		#endregion

		#region Properties
		/// <summary>The key.</summary>
		[Key]
		public int WOApprovalLogKey { get; set; }

		/// <summary>The work order that asks for approval (column HISTKEY).</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}

		/// <summary>The approval type.</summary>
		public IWOApprovalType ApprovalType
		{
			get { return GetReference<IWOApprovalType>("ApprovalType"); }
			set { SetReference("ApprovalType", value); }
		}

		/// <summary>The level whose reviewers decide.</summary>
		public IWOApprovalLevel ApprovalLevel
		{
			get { return GetReference<IWOApprovalLevel>("ApprovalLevel"); }
			set { SetReference("ApprovalLevel", value); }
		}

		/// <summary>Pending (Requested), approved or rejected.</summary>
		public WOApprovalStatus Status { get; set; }

		/// <summary>When the request was submitted.</summary>
		public DateTime SubmittedDateTime { get; set; }

		/// <summary>The reviewer, stored by employee ID (column REVIEWEDBY).</summary>
		[Column("REVIEWEDBY", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee ReviewedBy
		{
			get { return GetReference<Welririx.Resources.IEmployee>("ReviewedBy"); }
			set { SetReference("ReviewedBy", value); }
		}

		/// <summary>When it was reviewed (NullDefault.DateTimeDefault: not yet).</summary>
		public DateTime ReviewDate { get; set; }

		/// <summary>The reviewer's comments.</summary>
		public string Comments { get; set; }

		/// <summary>True once the submitter has seen the review.</summary>
		public bool Acknowledged { get; set; }
		#endregion

		#region Methods
		/// <summary>Empties the entry: key, references, dates, comments and flag; the status becomes Pending.</summary>
		public override Result Clear()
		{
			Result r = base.Clear();
			Status = WOApprovalStatus.Pending;
			return r;
		}

		/// <summary>Adds the entry: it needs a work order and a level; an unset status becomes Pending and an empty submitted time now.</summary>
		public Result AddWOApprovalLog()
		{
			if (WorkOrder.WorkOrderNumber <= 0)
				return new Result(this, 6021, ResultSeverity.UserError, "The approval log needs a work order");
			if (ApprovalLevel.WOApprovalLevelKey <= 0)
				return new Result(this, 6022, ResultSeverity.UserError, "The approval log needs an approval level");
			if (ApprovalType.WOApprovalTypeKey <= 0)
				ApprovalType = ApprovalLevel.ApprovalType;
			if (!Enum.IsDefined(typeof(WOApprovalStatus), Status))
				Status = WOApprovalStatus.Pending;
			if (SubmittedDateTime == NullDefault.DateTimeDefault)
				SubmittedDateTime = ServerApplication.GetDateNow();
			return Add();
		}

		/// <summary>
		/// Saves the entry. A review date and a reviewer go together; an approved or rejected
		/// entry needs both, and a pending one has none.
		/// </summary>
		public Result UpdateWOApprovalLog()
		{
			bool hasDate = ReviewDate != NullDefault.DateTimeDefault;
			bool hasReviewer = !string.IsNullOrEmpty(ReviewedBy.EmployeeID);
			if (hasDate != hasReviewer)
				return new Result(this, 6023, ResultSeverity.UserError, hasDate ? "The reviewer is required with a review date" : "The review date is required with a reviewer");
			if (Status != WOApprovalStatus.Pending && !hasDate)
				return new Result(this, 6024, ResultSeverity.UserError, "An approved or rejected entry needs a reviewer and a review date");
			if (!Enum.IsDefined(typeof(WOApprovalStatus), Status))
				Status = WOApprovalStatus.Pending;
			return Update();
		}

		/// <summary>
		/// The pending entries of the work orders assigned to the employee (unassigned: also those
		/// of work orders nobody is assigned to), as a grid table.
		/// </summary>
		public Result LoadPendingApprovalsDataTable(string employeeID, bool unassigned, out DataTablePager pager)
		{
			return LoadForEmployee(employeeID, unassigned, false, out pager);
		}

		/// <summary>The pending entries of the given levels (comma-separated keys), as a grid table.</summary>
		public Result LoadApprovalsForReviewDataTable(string approvalLevelKeys, out DataTablePager pager)
		{
			List<int> keys = new List<int>();
			foreach (string k in (approvalLevelKeys ?? "").Split(','))
			{
				int n;
				if (int.TryParse(k.Trim(), out n) && n > 0 && !keys.Contains(n)) keys.Add(n);
			}
			WOApprovalLogCollection logs = NewLogs();
			Result r = Result.NoDataFound;
			if (keys.Count > 0)
			{
				WOApprovalStatus pending = WOApprovalStatus.Pending;
				r = logs.Load<IWOApprovalLog>(l => l.Status == pending && keys.Contains(l.ApprovalLevel.WOApprovalLevelKey));
			}
			return ToTable(logs, r, false, out pager);
		}

		/// <summary>
		/// The reviewed, not yet acknowledged entries of the work orders assigned to the employee
		/// (unassigned: also those nobody is assigned to), as a grid table with the status.
		/// </summary>
		public Result LoadReviewedApprovalsDataTable(string employeeID, bool unassigned, out DataTablePager pager)
		{
			return LoadForEmployee(employeeID, unassigned, true, out pager);
		}

		private Result LoadForEmployee(string employeeID, bool unassigned, bool reviewed, out DataTablePager pager)
		{
			WOApprovalLogCollection logs = NewLogs();
			string id = employeeID ?? "";
			WOApprovalStatus pending = WOApprovalStatus.Pending;
			Result r;
			if (id.Length == 0)
			{
				// A user who is no employee has no work orders of his own: only the unassigned ones count.
				if (!unassigned)
					r = Result.NoDataFound;
				else if (reviewed)
					r = logs.Load<IWOApprovalLog>(l => l.Status != pending && l.Acknowledged == false && l.WorkOrder.IsAssigned == false);
				else
					r = logs.Load<IWOApprovalLog>(l => l.Status == pending && l.WorkOrder.IsAssigned == false);
			}
			else if (reviewed)
			{
				if (unassigned)
					r = logs.Load<IWOApprovalLog>(l => l.Status != pending && l.Acknowledged == false
						&& (l.WorkOrder.AssignedTo.EmployeeID == id || l.WorkOrder.IsAssigned == false));
				else
					r = logs.Load<IWOApprovalLog>(l => l.Status != pending && l.Acknowledged == false && l.WorkOrder.AssignedTo.EmployeeID == id);
			}
			else
			{
				if (unassigned)
					r = logs.Load<IWOApprovalLog>(l => l.Status == pending
						&& (l.WorkOrder.AssignedTo.EmployeeID == id || l.WorkOrder.IsAssigned == false));
				else
					r = logs.Load<IWOApprovalLog>(l => l.Status == pending && l.WorkOrder.AssignedTo.EmployeeID == id);
			}
			return ToTable(logs, r, reviewed, out pager);
		}

		private WOApprovalLogCollection NewLogs()
		{
			WOApprovalLogCollection logs = new WOApprovalLogCollection();
			logs.UserInfo = UserInfo;
			logs.SetOrderBy("SubmittedDateTime", OrderByDirection.Ascending);
			return logs;
		}

		/// <summary>
		/// The entries as a grid table whose columns are named by the grids' bind paths
		/// (WOApprovalLog.WorkOrder.WorkOrderNumber, ...).
		/// </summary>
		private static Result ToTable(WOApprovalLogCollection logs, Result loaded, bool withStatus, out DataTablePager pager)
		{
			pager = new DataTablePager("WOApprovalLog");
			List<string> paths = new List<string>(s_GridPaths);
			if (withStatus) paths.Add("Status");
			foreach (string p in paths)
				pager.Columns.Add("WOApprovalLog." + p, p == "Status" ? typeof(string) : typeof(object));
			if (loaded.HasFailed && !loaded.IsNoDataFound) return loaded;
			foreach (IWOApprovalLog log in logs)
			{
				DataRow row = pager.NewRow();
				foreach (string p in paths)
				{
					object v = log.GetProperty(p);
					row["WOApprovalLog." + p] = v == null ? DBNull.Value : (p == "Status" ? v.ToString() : v);
				}
				pager.Rows.Add(row);
			}
			return pager.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
		}
		#endregion
	}

	/// <summary>Approval log entries, filtered by work order.</summary>
	[Serializable]
	public class WOApprovalLogCollection : ComponentCollection<IWOApprovalLog>, IWOApprovalLogCollection
	{
		/// <summary>Filter: the number of the work order (0: all work orders).</summary>
		public int WorkOrder { get; set; }
	}
}
