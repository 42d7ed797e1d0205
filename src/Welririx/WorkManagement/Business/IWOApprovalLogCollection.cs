using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>Approval log entries, loaded by where-ops (e.g. WOApprovalLog.ApprovalLevel = key).</summary>
	public interface IWOApprovalLogCollection : IComponentCollection
	{
	}
}
