using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The approval levels; <see cref="ApprovalType"/> limits Load to one type's levels.</summary>
	public interface IWOApprovalLevelCollection : IComponentCollection
	{
		/// <summary>The item at a position.</summary>
		IWOApprovalLevel this[int index] { get; }
	}
}
