using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A status check of a milestone (table WORKMANAGEMENT.STATUSCHECK): a formula that must hold before a work order passes the milestone.</summary>
	public interface IStatusCheck : IComponent
	{
		/// <summary>The check formula of the status check.</summary>
		IEventHandler CheckFormula { get; set; }
		/// <summary>The check title of the status check.</summary>
		string CheckTitle { get; set; }
		/// <summary>The comments of the status check.</summary>
		string Comments { get; set; }
		/// <summary>Whether the status check: is effective.</summary>
		bool IsEffective { get; set; }
		/// <summary>The milestone of the status check.</summary>
		IMilestone Milestone { get; set; }
		/// <summary>The status check key of the status check.</summary>
		int StatusCheckKey { get; set; }
	}
}
