using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A mstone detail link: the members its callers use.</summary>
	public interface IMStoneDetailLink : IComponent
	{
		/// <summary>Add Detail Link.</summary>
		Result AddDetailLink();
		/// <summary>The detail key of the mstone detail link.</summary>
		IActivityDetailType DetailKey { get; set; }
		/// <summary>The milestone key of the mstone detail link.</summary>
		IMilestone MilestoneKey { get; set; }
	}
}
