using System;
using System.Collections.Generic;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.Core
{
	/// <summary>Date helpers for screens and costing; the null date shows as "".</summary>
	public static class DateUtils
	{
		/// <summary>The date in the culture's short date form; "" for the null date.</summary>
		public static string ToShortDateString(DateTime value)
		{
			return value == NullDefault.DateTimeDefault ? "" : value.ToShortDateString();
		}

		/// <summary>The time in the culture's short time form; "" for the null date.</summary>
		public static string ToShortTimeString(DateTime value)
		{
			return value == NullDefault.DateTimeDefault ? "" : value.ToShortTimeString();
		}

		/// <summary>Date and time in the culture's short forms; "" for the null date.</summary>
		public static string ToString(DateTime value)
		{
			return value == NullDefault.DateTimeDefault ? "" : value.ToShortDateString() + " " + value.ToShortTimeString();
		}

		/// <summary>
		/// The days of a range: <paramref name="count"/> days from <paramref name="start"/> +
		/// <paramref name="offset"/> days. With <paramref name="workDaysOnly"/> Saturdays and
		/// Sundays are left out; without <paramref name="includeFirst"/> / <paramref name="includeLast"/>
		/// the first / last day of the range is left out.
		/// </summary>
		public static Result GetDays(ref DateTime[] dates, DateTime start, int offset, int count, bool workDaysOnly, bool includeFirst, bool includeLast, IAccessUser user)
		{
			List<DateTime> list = new List<DateTime>();
			if (count < 0)
				return new Result("DateUtils", 9201, ResultSeverity.UserError, "The end date is before the start date");
			DateTime first = start.Date.AddDays(offset);
			for (int i = 0; i < count; i++)
			{
				if (i == 0 && !includeFirst) continue;
				if (i == count - 1 && !includeLast) continue;
				DateTime d = first.AddDays(i);
				if (workDaysOnly && (d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday)) continue;
				list.Add(d);
			}
			dates = list.ToArray();
			return Result.Success;
		}

		/// <summary>Same as the ref form (<paramref name="utcKind"/> true marks the dates as UTC).</summary>
		public static Result GetDays(out DateTime[] dates, DateTime start, int offset, int count, bool workDaysOnly, bool includeFirst, bool includeLast, IAccessUser user, bool utcKind = false)
		{
			dates = null;
			Result r = GetDays(ref dates, start, offset, count, workDaysOnly, includeFirst, includeLast, user);
			if (utcKind && dates != null)
				for (int i = 0; i < dates.Length; i++) dates[i] = DateTime.SpecifyKind(dates[i], DateTimeKind.Utc);
			return r;
		}
	}
}
