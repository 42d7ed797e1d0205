using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for a tool, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTTOOLCOST).</summary>
	public interface IGroupProjectToolCost : IComponent
	{
		/// <summary>The charge date time of the group project tool cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project tool cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project tool cost.</summary>
		string Comments { get; set; }
		/// <summary>The destination budget key of the group project tool cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The group project of the group project tool cost.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The hours used of the group project tool cost.</summary>
		double HoursUsed { get; set; }
		/// <summary>The rate of the group project tool cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the group project tool cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The tool of the group project tool cost.</summary>
		Welririx.Resources.ITool Tool { get; set; }
		/// <summary>The total cost of the group project tool cost.</summary>
		decimal TotalCost { get; set; }
	}
}
