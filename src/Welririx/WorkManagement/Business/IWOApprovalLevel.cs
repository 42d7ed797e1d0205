using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// One level of an approval type: a name, a description and the amount up to which a
	/// reviewer of this level may approve. Table WORKMANAGEMENT.WOAPPROVALLEVEL.
	/// </summary>
	public interface IWOApprovalLevel : IComponent
	{
		#region Properties
		/// <summary>The key.</summary>
		int WOApprovalLevelKey { get; set; }
		/// <summary>The approval type the level belongs to.</summary>
		IWOApprovalType ApprovalType { get; set; }
		/// <summary>The level name, unique within its type; also the name of its access item.</summary>
		string Name { get; set; }
		/// <summary>The description.</summary>
		string Description { get; set; }
		/// <summary>The amount up to which this level approves.</summary>
		decimal Amount { get; set; }
		#endregion

		#region Methods
		/// <summary>Adds the level after checking that it has a name and a type.</summary>
		Result AddWOApprovalLevel();
		/// <summary>Saves the level after checking that it has a name and a type.</summary>
		Result UpdateWOApprovalLevel();
		/// <summary>
		/// True when the current user holds the access item of this level
		/// ("Work Management/Setup/Work Order Approval Types/Approval Types/&lt;type&gt;/Approval Levels/&lt;level&gt;").
		/// </summary>
		bool CheckApprovalLevelPermission();
		#endregion
	}
}
