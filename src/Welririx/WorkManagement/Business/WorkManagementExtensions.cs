using System;
using Welririx.Core;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// The forms of Work Management members that some callers use with an out argument where the
	/// member itself takes ref (C# cannot overload on ref and out): they start from zero and call it.
	/// </summary>
	public static class WorkManagementExtensions
	{
		/// <summary>As ITaskDefinitionCollection.AddEstCosts, starting the cost at 0.</summary>
		public static Result AddEstCosts(this ITaskDefinitionCollection tasks, out double cost, IWorkOrder workOrder)
		{
			cost = 0;
			return tasks.AddEstCosts(ref cost, workOrder);
		}

		/// <summary>As ILaborCost.CalculateHoursWorked, starting the hours at 0.</summary>
		public static Result CalculateHoursWorked(this ILaborCost cost, double usage, double days, double percentage, out double hoursWorked)
		{
			hoursWorked = 0;
			return cost.CalculateHoursWorked(usage, days, percentage, ref hoursWorked);
		}
	}
}
