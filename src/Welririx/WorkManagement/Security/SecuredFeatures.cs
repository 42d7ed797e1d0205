using Welririx.Core.AccessControl;

namespace Welririx.WorkManagement.Security
{
	/// <summary>
	/// Ids of the Work Management features that are shown only to users holding their access
	/// item (CurrentUser.HasAccess(SecuredFeatures.X)).
	/// </summary>
	public static class SecuredFeatures
	{
		/// <summary>
		/// The resource usage (cost summary) tab of the work order viewer: the access item of
		/// seeing a work order's costs.
		/// </summary>
		public const int WorkOrderResourceUsage = AccessPrivileges.WorkOrder_View_Cost;
	}
}
