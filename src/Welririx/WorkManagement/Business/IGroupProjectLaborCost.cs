using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for labor, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTLABORCOST).</summary>
	public interface IGroupProjectLaborCost : IComponent
	{
		/// <summary>
		/// The hours of one day of a charge spread over <paramref name="days"/> days: the usage
		/// divided by the days, times the percentage (a fraction; 0 counts as 1). An error when
		/// there are no days or a day would get more than 24 hours.
		/// </summary>
		Result CalculateHoursWorked(double usage, double days, double percentage, ref double hoursWorked);
		/// <summary>The charge date time of the group project labor cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project labor cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project labor cost.</summary>
		string Comments { get; set; }
		/// <summary>The destination budget key of the group project labor cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The employee of the group project labor cost.</summary>
		Welririx.Resources.IEmployee Employee { get; set; }
		/// <summary>The group project of the group project labor cost.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The hours worked of the group project labor cost.</summary>
		double HoursWorked { get; set; }
		/// <summary>The job classification of the group project labor cost.</summary>
		Welririx.Resources.IJobClass JobClassification { get; set; }
		/// <summary>The pay type of the group project labor cost.</summary>
		Welririx.Resources.IPayType PayType { get; set; }
		/// <summary>The rate of the group project labor cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the group project labor cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
	}
}
