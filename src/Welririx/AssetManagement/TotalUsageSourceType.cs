using System;

namespace Welririx.AssetManagement
{
	#region TotalUsageSourceType
	/// <summary>What last added usage to a vehicle or equipment unit.</summary>
	public enum TotalUsageSourceType
	{
		/// <summary>Nothing yet.</summary>
		None = 0,
		/// <summary>A work order.</summary>
		WorkOrder = 1,
		/// <summary>A cost of a work order.</summary>
		WorkOrderCost = 2,
		/// <summary>A cost of a group project.</summary>
		GroupProjectCost = 3,
		/// <summary>A group project (same as GroupProjectCost).</summary>
		GROUP_PROJECT = 3
	}
	#endregion
}
