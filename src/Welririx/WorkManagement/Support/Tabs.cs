namespace Welririx.WorkManagement
{
	/// <summary>
	/// The tabs of the work order viewer, each by its slot in the viewer's list of loaded tabs
	/// (m_TabLoaded, 30 slots). The values match the slots that the viewer also marks by number
	/// and the quick links of <see cref="WorkOrderSummaryPreferences.QuickLinks"/>.
	/// </summary>
	public enum Tabs
	{
		/// <summary>Applications (use permits).</summary>
		GroupPermits = 0,
		/// <summary>Attachments.</summary>
		GroupInformation = 1,
		/// <summary>Comments.</summary>
		Comments = 2,
		/// <summary>Failures.</summary>
		Failures = 3,
		/// <summary>Linked work orders.</summary>
		LinkedWorkOrders = 4,
		/// <summary>Address and location.</summary>
		AddressAndLocation = 5,
		/// <summary>Log entries.</summary>
		Log = 6,
		/// <summary>Planned (estimated) tasks.</summary>
		PlannedTasks = 7,
		/// <summary>Resource usage.</summary>
		ResourceUsage = 8,
		/// <summary>Approvals.</summary>
		GroupApprovals = 9,
		/// <summary>Employee schedules.</summary>
		Schedule = 10,
		/// <summary>Status checks.</summary>
		StatusChecks = 11,
		/// <summary>Performance indicators.</summary>
		PerformanceInformation = 12,
		/// <summary>Estimated costs.</summary>
		EstimatedCosts = 13,
		/// <summary>Usage of the group (linked work orders).</summary>
		GroupCosts = 14,
		/// <summary>Information.</summary>
		Information = 15,
		/// <summary>Roadway history.</summary>
		RoadwayHistory = 16,
		/// <summary>Safety messages.</summary>
		SafetyMessages = 17,
		/// <summary>Warranty.</summary>
		Warranty = 18,
		/// <summary>Summary.</summary>
		Summary = 19,
		/// <summary>Spot inspections.</summary>
		SpotInspections = 21,
		/// <summary>Usage readings.</summary>
		UsageReadings = 22
	}
}
