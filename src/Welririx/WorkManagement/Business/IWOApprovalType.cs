using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// A work order approval type: a named set of approval levels that activity
	/// definitions and milestones name. Table WORKMANAGEMENT.WOAPPROVALTYPE.
	/// </summary>
	public interface IWOApprovalType : IComponent
	{
		#region Properties
		/// <summary>The key.</summary>
		int WOApprovalTypeKey { get; set; }
		/// <summary>The name, unique among the approval types; LoadByID loads by it.</summary>
		string Name { get; set; }
		/// <summary>The levels of this type, loaded on first read (and reloaded by LoadByKey).</summary>
		IWOApprovalLevelCollection WOApprovalLevels { get; }
		#endregion

		#region Methods
		/// <summary>Adds the type after checking that its name is filled in.</summary>
		Result AddWOApprovalType();
		/// <summary>Saves the type after checking that its name is filled in.</summary>
		Result UpdateWOApprovalType();
		#endregion
	}
}
