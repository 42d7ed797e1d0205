using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A detail type linked to a milestone (table WORKMANAGEMENT.MSTONEDETAILLINK).</summary>
	public interface IMStoneDetailLink : IComponent
	{
		/// <summary>Links the detail type to the milestone; both are needed and a link is made once.</summary>
		Result AddDetailLink();
		/// <summary>The detail key of the mstone detail link.</summary>
		IActivityDetailType DetailKey { get; set; }
		/// <summary>The milestone key of the mstone detail link.</summary>
		IMilestone MilestoneKey { get; set; }
	}
}
