using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for labor (an employee's or job class's hours) (table WORKMANAGEMENT.COSTLABR): the work order's actual labor total is the sum of these.</summary>
	public interface ILaborCost : IComponent
	{
		/// <summary>The benefit multiplier of the labor cost.</summary>
		double BenefitMultiplier { get; set; }
		/// <summary>
		/// The hours of one day of a charge spread over <paramref name="days"/> days: the usage
		/// divided by the days, times the percentage (a fraction; 0 counts as 1). An error when
		/// there are no days or a day would get more than 24 hours.
		/// </summary>
		Result CalculateHoursWorked(double usage, double days, double percentage, ref double hoursWorked);
		/// <summary>The charge date time of the labor cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the labor cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the labor cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the labor cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the labor cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The employee of the labor cost.</summary>
		Welririx.Resources.IEmployee Employee { get; set; }
		/// <summary>The hourly adjustment of the labor cost.</summary>
		double HourlyAdjustment { get; set; }
		/// <summary>The hours worked of the labor cost.</summary>
		double HoursWorked { get; set; }
		/// <summary>The job classification of the labor cost.</summary>
		Welririx.Resources.IJobClass JobClassification { get; set; }
		/// <summary>The pay type of the labor cost.</summary>
		Welririx.Resources.IPayType PayType { get; set; }
		/// <summary>The rate of the labor cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The rate additive of the labor cost.</summary>
		double RateAdditive { get; set; }
		/// <summary>The rate multiplier of the labor cost.</summary>
		double RateMultiplier { get; set; }
		/// <summary>The source budget key of the labor cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the labor cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the labor cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The work order of the labor cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
