using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for an extra item, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTEXTRAITEMCOST).</summary>
	public interface IGroupProjectExtraItemCost : IComponent
	{
		/// <summary>The charge date time of the group project extra item cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The comments of the group project extra item cost.</summary>
		string Comments { get; set; }
		/// <summary>The destination budget key of the group project extra item cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The extra item of the group project extra item cost.</summary>
		Welririx.Resources.IExtraItem ExtraItem { get; set; }
		/// <summary>The group project of the group project extra item cost.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The hours used of the group project extra item cost.</summary>
		double HoursUsed { get; set; }
		/// <summary>The rate of the group project extra item cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the group project extra item cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The total cost of the group project extra item cost.</summary>
		decimal TotalCost { get; set; }
	}
}
