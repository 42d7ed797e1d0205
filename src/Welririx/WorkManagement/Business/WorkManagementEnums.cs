namespace Welririx.WorkManagement
{
	#region Approvals
	/// <summary>
	/// The state of a work order approval log entry: waiting for a reviewer of its level
	/// (Pending; the viewer calls it Requested), approved or rejected. A new entry is Pending.
	/// </summary>
	public enum WOApprovalStatus
	{
		/// <summary>Waiting for a reviewer of its approval level.</summary>
		Pending = 1,
		/// <summary>Alias of Pending: the work order asks for approval and nobody has decided yet.</summary>
		Requested = 1,
		/// <summary>Approved by a reviewer.</summary>
		Approved = 2,
		/// <summary>Rejected by a reviewer.</summary>
		Rejected = 3
	}
	#endregion

	#region Spot inspections
	/// <summary>The kind of value a spot inspection type records.</summary>
	public enum SpotInspectionFormatType
	{
		/// <summary>Free text of a fixed length.</summary>
		Character = 0,
		/// <summary>A whole number.</summary>
		Integer = 1,
		/// <summary>A number with decimals.</summary>
		Decimal = 2,
		/// <summary>A code of the code component named by the type's moniker.</summary>
		Code = 3,
		/// <summary>A date.</summary>
		Date = 4,
		/// <summary>A time of day.</summary>
		Time = 5,
		/// <summary>Free text without a length limit.</summary>
		String = 6,
		/// <summary>One of a list of values.</summary>
		Selection = 7
	}
	#endregion

	#region Group projects
	/// <summary>How group project costs are spread over its work orders.</summary>
	public enum DistributionType
	{
		/// <summary>Equal shares per work order.</summary>
		Count = 0,
		/// <summary>In proportion to the assets' length.</summary>
		Length = 1,
		/// <summary>In proportion to the assets' area.</summary>
		Area = 2
	}
	#endregion

	#region Lookups and settings
	/// <summary>A three-way filter: only yes, only no, or both (the default: no filter).</summary>
	public enum YesNoBoth
	{
		/// <summary>All items (no filter).</summary>
		Both = 0,
		/// <summary>Only the items for which the condition holds.</summary>
		Yes = 1,
		/// <summary>Only the items for which it does not.</summary>
		No = 2
	}

	/// <summary>Whether an action is done always, after a confirmation, or never.</summary>
	public enum AlwaysConfirmNever
	{
		/// <summary>Done without asking.</summary>
		Always = 0,
		/// <summary>Done after the user confirms.</summary>
		Confirm = 1,
		/// <summary>Not done.</summary>
		Never = 2
	}

	/// <summary>The schedule state of work orders in the project viewer.</summary>
	public enum WorkOrderProjectSchedule
	{
		/// <summary>Work orders with an assigned employee.</summary>
		Assigned = 0,
		/// <summary>Work orders with no assigned employee.</summary>
		Unassigned = 1,
		/// <summary>Open work orders past their scheduled finish.</summary>
		Overdue = 2
	}
	#endregion
}
