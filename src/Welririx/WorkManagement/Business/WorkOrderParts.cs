using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A log entry of a work order (table WORKMANAGEMENT.HISTLOG).</summary>
	[Serializable]
	[Table("HISTLOG")]
	public class WorkOrderLog : WorkManagementComponent, IWorkOrderLog
	{
		/// <summary>The key (HISTLOGKEY).</summary>
		[Key, Column("HISTLOGKEY")]
		public int HistoryLogKey { get; set; }

		/// <summary>The work order (HISTKEY).</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}

		/// <summary>The kind of entry (stored by code).</summary>
		[Column("LOGTYPE", RefProperty = "Code")]
		public WOLogType LogType
		{
			get { return GetReference<WOLogType>("LogType"); }
			set { SetReference("LogType", value); }
		}
		IComponentCode IWorkOrderLog.LogType { get { return LogType; } set { SetReference("LogType", value); } }

		/// <summary>When the entry was made.</summary>
		public DateTime LogDateTime { get; set; }

		/// <summary>Who made it (user name).</summary>
		public string LoggedBy { get; set; }

		/// <summary>The text.</summary>
		public string Comments { get; set; }

		/// <summary>Adds the entry; it needs a work order; an empty time becomes now.</summary>
		public override Result Add()
		{
			if (WorkOrder.WorkOrderNumber <= 0)
				return new Result(this, 6121, ResultSeverity.UserError, "The log entry needs a work order");
			if (LogDateTime == NullDefault.DateTimeDefault)
				LogDateTime = ServerApplication.GetDateNow();
			if (string.IsNullOrEmpty(LoggedBy) && UserInfo != null)
				LoggedBy = UserInfo.UserName;
			return base.Add();
		}
	}

	/// <summary>The log entries of a work order.</summary>
	[Serializable]
	public class WorkOrderLogCollection : ComponentCollection<IWorkOrderLog>, IWorkOrderLogCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>A failure recorded on a work order (table WORKMANAGEMENT.HISTFAIL).</summary>
	[Serializable]
	[Table("HISTFAIL")]
	public class WorkOrderFailure : WorkManagementComponent, IWorkOrderFailure
	{
		/// <summary>The key (HSTFAILKEY).</summary>
		[Key, Column("HSTFAILKEY")]
		public int HistoryFailureKey { get; set; }

		/// <summary>The work order (HISTKEY).</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}

		/// <summary>The failure code's definition (the column FAILURE holds its code).</summary>
		[Column("FAILURE", RefProperty = "Failure")]
		public Welririx.AssetManagement.IFailure FailureDefinition
		{
			get { return GetReference<Welririx.AssetManagement.IFailure>("FailureDefinition"); }
			set { SetReference("FailureDefinition", value); }
		}

		/// <summary>The failure code (that of FailureDefinition).</summary>
		[NotMapped]
		public string Failure
		{
			get { return FailureDefinition.Failure; }
			set { FailureDefinition.Failure = value; }
		}

		/// <summary>The failure's description.</summary>
		public string Description { get; set; }
	}

	/// <summary>The failures of a work order.</summary>
	[Serializable]
	public class WorkOrderFailureCollection : ComponentCollection<IWorkOrderFailure>, IWorkOrderFailureCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>A document attached to a work order (table WORKMANAGEMENT.ATTCHMTHIST).</summary>
	[Serializable]
	[Table("ATTCHMTHIST")]
	public class WorkOrderAttachment : WorkManagementComponent, IWorkOrderAttachment
	{
		/// <summary>The key (ATTCHMTKEY).</summary>
		[Key, Column("ATTCHMTKEY")]
		public int AttachmentKey { get; set; }

		/// <summary>The work order (HISTKEY).</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}

		/// <summary>The file or link.</summary>
		public string FileName { get; set; }

		/// <summary>The description.</summary>
		public string Description { get; set; }
	}

	/// <summary>The attachments of a work order.</summary>
	[Serializable]
	public class WorkOrderAttachmentCollection : ComponentCollection<IWorkOrderAttachment>, IWorkOrderAttachmentCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>A use application recorded on a work order (table WORKMANAGEMENT.WORKAPP).</summary>
	[Serializable]
	[Table("WORKAPP")]
	public class WorkApplication : WorkManagementComponent, IWorkApplication
	{
		/// <summary>The key (APUSEKEY).</summary>
		[Key, Column("APUSEKEY")]
		public int WorkApplicationKey { get; set; }

		/// <summary>The work order (HISTKEY).</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}

		/// <summary>The application.</summary>
		public Welririx.CDR.Use.IUseApplication UseApplication
		{
			get { return GetReference<Welririx.CDR.Use.IUseApplication>("UseApplication"); }
			set { SetReference("UseApplication", value); }
		}
	}

	/// <summary>The use applications of a work order.</summary>
	[Serializable]
	public class WorkApplicationCollection : ComponentCollection<IWorkApplication>, IWorkApplicationCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>
	/// A named work order status (table WORKMANAGEMENT.WORKORDERSTATUS): for each of assigned,
	/// initiated, scheduled, started, overdue and closed whether a work order must be so (Yes),
	/// must not be (No) or either (Both). The lookups filter by it.
	/// </summary>
	[Serializable]
	public class WorkOrderStatus : WorkManagementComponent, IWorkOrderStatus, IWorkOrderStatusBase
	{
		/// <summary>The key.</summary>
		[Key] public int WorkOrderStatusKey { get; set; }
		/// <summary>The name, unique.</summary>
		[ID] public string Name { get; set; }
		/// <summary>Assigned filter.</summary>
		public YesNoBoth Assigned { get; set; }
		/// <summary>Initiated filter.</summary>
		public YesNoBoth Initiated { get; set; }
		/// <summary>Scheduled filter.</summary>
		public YesNoBoth Scheduled { get; set; }
		/// <summary>Started filter.</summary>
		public YesNoBoth Started { get; set; }
		/// <summary>Overdue filter.</summary>
		public YesNoBoth Overdue { get; set; }
		/// <summary>Closed filter.</summary>
		public YesNoBoth Closed { get; set; }

		/// <summary>Adds the status: the name must be filled in and new.</summary>
		public Result AddWorkOrderStatus()
		{
			Result r = CheckName();
			return r.HasFailed ? r : Add();
		}

		/// <summary>Saves the status: the name must be filled in and used by no other status.</summary>
		public Result UpdateWorkOrderStatus()
		{
			Result r = CheckName();
			return r.HasFailed ? r : Update();
		}

		/// <summary>Empties the status; every filter becomes Both.</summary>
		public override Result Clear()
		{
			Result r = base.Clear();
			Assigned = Initiated = Scheduled = Started = Overdue = Closed = YesNoBoth.Both;
			return r;
		}

		private Result CheckName()
		{
			if (string.IsNullOrEmpty(Name) || Name.Trim().Length == 0)
				return new Result(this, 6131, ResultSeverity.UserError, "The status needs a name");
			WorkOrderStatusCollection all = NewCollection<WorkOrderStatusCollection>();
			Result r = all.Load();
			if (r.HasFailed) return r;
			foreach (IWorkOrderStatus s in all)
				if (s.WorkOrderStatusKey != WorkOrderStatusKey && string.Equals(s.Name.Trim(), Name.Trim(), StringComparison.OrdinalIgnoreCase))
					return new Result(this, 6132, ResultSeverity.UserError, "A status named '" + Name + "' already exists");
			return Result.Success;
		}
	}

	/// <summary>All work order statuses.</summary>
	[Serializable]
	public class WorkOrderStatusCollection : ComponentCollection<IWorkOrderStatus>, IWorkOrderStatusCollection
	{
	}
}
