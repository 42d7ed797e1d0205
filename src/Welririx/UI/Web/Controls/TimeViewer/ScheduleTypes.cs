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
}
