namespace Welririx.Core
{
	/// <summary>
	/// Ids of the access items (rights) that applets check by name with HasRight. Each is an
	/// access item in CORE_ACCESSCONTROL.ACCESSITEM (App_Data/seed.sql), granted to users in
	/// CORE_ACCESSCONTROL.USERRIGHT.
	/// </summary>
	public static class Rights
	{
		/// <summary>Update a work order.</summary>
		public const int WMUpdateWorkOrder = 50001;
		/// <summary>Close a work order.</summary>
		public const int WMCloseWorkOrder = 50002;
		/// <summary>Duplicate a work order.</summary>
		public const int WMDuplicateWorkOrder = 50003;
		/// <summary>Create a work order type.</summary>
		public const int WMCreateWorkOrderType = 50004;
		/// <summary>Assign an activity.</summary>
		public const int WMAssignActivity = 50005;
		/// <summary>Add log entries to a work order.</summary>
		public const int WOLog = 50006;
		/// <summary>Create a use application.</summary>
		public const int URCreateUseApplication = 50007;
		/// <summary>Add a cost.</summary>
		public const int EMAddCost = 50008;
	}
}
