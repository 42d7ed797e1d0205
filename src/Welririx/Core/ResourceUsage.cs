using System;
using Welririx.Core.AccessControl;

namespace Welririx.Core
{
	/// <summary>The values of one resource usage (a cost) that the costing utility passes to each record it adds.</summary>
	[Serializable]
	public class ResourceUsageParams
	{
		/// <summary>The usage entered (hours, quantity, ...), for the whole charged period.</summary>
		public double Usage { get; set; }
		/// <summary>The total usage (odometer, hours meter) of the equipment.</summary>
		public double TotalUsage { get; set; }
		/// <summary>Comments of the cost.</summary>
		public string Comments { get; set; }
		/// <summary>The work order.</summary>
		public int WorkOrderNumber { get; set; }
		/// <summary>The task.</summary>
		public int TaskDefinitionKey { get; set; }
		/// <summary>The employee.</summary>
		public string EmployeeID { get; set; }
		/// <summary>The job class.</summary>
		public string JobClass { get; set; }
		/// <summary>The equipment (fleet or plant unit, vehicle).</summary>
		public string EquipmentAssetID { get; set; }
		/// <summary>The equipment type.</summary>
		public string EquipmentType { get; set; }
		/// <summary>The operator (an employee).</summary>
		public string OperatorID { get; set; }
		/// <summary>The contractor.</summary>
		public string ContractorID { get; set; }
		/// <summary>The contractor type.</summary>
		public string ContractorType { get; set; }
		/// <summary>The tool.</summary>
		public string ToolCode { get; set; }
		/// <summary>The extra item.</summary>
		public string ExtraItemCode { get; set; }
		/// <summary>The contract.</summary>
		public int ContractKey { get; set; }
		/// <summary>The contract line item.</summary>
		public int LineItemKey { get; set; }
		/// <summary>The contract rate.</summary>
		public int RateKey { get; set; }
		/// <summary>True when the rate varies (entered per record).</summary>
		public bool VariableRate { get; set; }
		/// <summary>True when the task's rate is used.</summary>
		public bool UseTaskRate { get; set; }
	}

	/// <summary>Splits a charged period into one usage record per day.</summary>
	public static class ResourceUsageUtils
	{
		/// <summary>
		/// Adds one usage record for a slice of the charged period: its start and end, the
		/// number of days of the whole period (0 when it is one day) and the slice's share of it.
		/// </summary>
		public delegate Result AddUsageRecord(DateTime chargeStart, DateTime chargeEnd, double days, double percentageHours, ResourceUsageParams usage);

		/// <summary>
		/// Calls <paramref name="addRecord"/> for the charged period. A period within one day
		/// (no end date, or the same date) is one record with days = 0 and the full usage. A
		/// period over several days is one record per day, each from the start time to the end
		/// time of that day (the whole day when no times are given), with days = the number of
		/// days and percentageHours = that day's share (1 / days). Stops at the first failure.
		/// </summary>
		public static Result ResourceUsageDateAndTimeCosting(DateTime chargeDate, DateTime chargeDateEnd, DateTime chargeTime, DateTime chargeTimeEnd,
			ResourceUsageParams usage, AddUsageRecord addRecord, IAccessUser user)
		{
			if (addRecord == null)
				return new Result("ResourceUsageUtils", 8001, ResultSeverity.Error, "No record to add the usage with");
			DateTime none = Welririx.Core.Business.NullDefault.DateTimeDefault;
			if (chargeDate == none)
				chargeDate = ServerApplication.GetDateToday();
			TimeSpan startOfDay = chargeTime == none ? TimeSpan.Zero : chargeTime.TimeOfDay;
			TimeSpan endOfDay = chargeTimeEnd == none ? TimeSpan.Zero : chargeTimeEnd.TimeOfDay;
			bool hasStartTime = chargeTime != none || chargeDate.TimeOfDay != TimeSpan.Zero;
			if (chargeTime == none) startOfDay = chargeDate.TimeOfDay;
			DateTime first = chargeDate.Date;
			DateTime last = chargeDateEnd == none ? first : chargeDateEnd.Date;
			if (last < first)
				return new Result("ResourceUsageUtils", 8002, ResultSeverity.UserError, "The charge end date is before the charge start date");

			if (last == first)
			{
				DateTime start = first + startOfDay;
				DateTime end = chargeTimeEnd != none ? first + endOfDay : (chargeDateEnd == none ? none : chargeDateEnd);
				return addRecord(start, end, 0, 1.0, usage);
			}

			int days = (int)(last - first).TotalDays + 1;
			Result r = Result.Success;
			for (DateTime day = first; day <= last; day = day.AddDays(1))
			{
				DateTime start = day + (hasStartTime ? startOfDay : TimeSpan.Zero);
				DateTime end = chargeTimeEnd != none ? day + endOfDay : day.AddDays(1).AddSeconds(-1);
				r += addRecord(start, end, days, 1.0 / days, usage);
				if (r.HasFailed) break;
			}
			return r;
		}

		/// <summary>
		/// The usage of one slice: the period's usage times the slice's share
		/// (<paramref name="percentageHours"/>), or divided by the days when no share is given.
		/// </summary>
		public static Result CalculateUsagePercentage(double usage, double days, double percentageHours, ref double calculatedUsage)
		{
			if (days <= 0)
			{
				calculatedUsage = usage;
				return Result.Success;
			}
			calculatedUsage = percentageHours > 0 ? usage * percentageHours : usage / days;
			calculatedUsage = Math.Round(calculatedUsage, 4);
			return Result.Success;
		}
	}
}
