namespace Welririx.UI.Web.Controls.TimeViewer
{
	/// <summary>What a row of a schedule viewer stands for.</summary>
	public enum FeatureRowType
	{
		/// <summary>A work order.</summary>
		WorkOrder,
		/// <summary>A resource (employee, equipment).</summary>
		Resource,
		/// <summary>A group of rows.</summary>
		Group
	}

	/// <summary>The state of a work order's schedule block (shown by its class).</summary>
	public enum WorkOrderProjectSchedule
	{
		/// <summary>Assigned to someone.</summary>
		Assigned,
		/// <summary>Not assigned.</summary>
		Unassigned,
		/// <summary>Past its finish date.</summary>
		Overdue
	}
}
