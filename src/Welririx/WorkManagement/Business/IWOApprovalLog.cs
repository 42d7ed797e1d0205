using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// One approval request of a work order at one level of an approval type, with its review.
	/// Table WORKMANAGEMENT.WOAPPROVALLOG.
	/// </summary>
	public interface IWOApprovalLog : IComponent
	{
		#region Properties
		/// <summary>The key.</summary>
		int WOApprovalLogKey { get; set; }
		/// <summary>The work order that asks for approval.</summary>
		IWorkOrder WorkOrder { get; set; }
		/// <summary>The approval type.</summary>
		IWOApprovalType ApprovalType { get; set; }
		/// <summary>The level whose reviewers decide.</summary>
		IWOApprovalLevel ApprovalLevel { get; set; }
		/// <summary>Requested, pending, approved or rejected.</summary>
		WOApprovalStatus Status { get; set; }
		/// <summary>When the request was submitted.</summary>
		DateTime SubmittedDateTime { get; set; }
		/// <summary>The reviewer (stored by employee ID).</summary>
		Welririx.Resources.IEmployee ReviewedBy { get; set; }
		/// <summary>When it was reviewed (NullDefault.DateTimeDefault: not yet).</summary>
		DateTime ReviewDate { get; set; }
		/// <summary>The reviewer's comments.</summary>
		string Comments { get; set; }
		/// <summary>True once the submitter has seen the review; it then leaves the reviewed list.</summary>
		bool Acknowledged { get; set; }
		#endregion

		#region Methods
		/// <summary>Adds the entry; an empty submitted time becomes now.</summary>
		Result AddWOApprovalLog();
		/// <summary>Saves the entry after checking that a review date and a reviewer go together.</summary>
		Result UpdateWOApprovalLog();
		/// <summary>
		/// The pending entries of the work orders the employee is assigned to (unassigned: also
		/// those of work orders nobody is assigned to), as a grid page with the columns
		/// WOApprovalLog.WOApprovalLogKey, .WorkOrder.WorkOrderNumber, .WorkOrder.Activity.ActivityCode,
		/// .WorkOrder.Milestone.Code, .ApprovalType.Name, .ApprovalLevel.Name, .WorkOrder.EstimatedCost,
		/// .SubmittedDateTime.
		/// </summary>
		Result LoadPendingApprovalsDataTable(string employeeID, bool unassigned, out Welririx.Core.Data.Paging.DataTablePager pager);
		/// <summary>The pending entries of the given levels (comma-separated keys), same columns.</summary>
		Result LoadApprovalsForReviewDataTable(string approvalLevelKeys, out Welririx.Core.Data.Paging.DataTablePager pager);
		/// <summary>
		/// The reviewed, not yet acknowledged entries of the employee's work orders (unassigned:
		/// also those of work orders nobody is assigned to), same columns plus .Status.
		/// </summary>
		Result LoadReviewedApprovalsDataTable(string employeeID, bool unassigned, out Welririx.Core.Data.Paging.DataTablePager pager);
		#endregion
	}
}
