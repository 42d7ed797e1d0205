using System;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// Ids of the access items (rights) that applets check with HasAccess by name. Each is a row
	/// of CORE_ACCESSCONTROL.ACCESSITEM (App_Data/seed.sql), granted in CORE_ACCESSCONTROL.USERRIGHT.
	/// </summary>
	public static class AccessPrivileges
	{
		/// <summary>See the costs of a work order (the resource usage tab of the work order viewer).</summary>
		public const int WorkOrder_View_Cost = 50009;
	}
}
