using System;
using System.Globalization;

namespace Welririx.UI.Web.Controls
{
	/// <summary>Turns bound values into display text as EditBox and GridColumn show them.</summary>
	public static class ValueFormatter
	{
		/// <summary>
		/// The display text of the value in the format: dates by the date format (or the culture's
		/// short date, with the time when it has one), numbers with the decimal places (negative: as
		/// they are), currency with the culture's symbol, null and DateTime.MinValue as "".
		/// </summary>
		public static string Format(object value, EditBox.TextFormats format, int decimalPlaces, string dateFormat)
		{
			if (value == null || value is DBNull)
				return "";
			CultureInfo culture = CultureInfo.CurrentCulture;
			if (value is DateTime)
			{
				DateTime date = (DateTime)value;
				if (date == DateTime.MinValue)
					return "";
				if (!string.IsNullOrEmpty(dateFormat))
					return date.ToString(dateFormat, culture);
				switch (format)
				{
					case EditBox.TextFormats.LongDate:
						return date.ToString("D", culture);
					case EditBox.TextFormats.Time:
						return date.ToString("t", culture);
					case EditBox.TextFormats.DateCompleteConsistentWithTime:
						return date.ToString("g", culture);
					case EditBox.TextFormats.Date:
					case EditBox.TextFormats.ShortDate:
					case EditBox.TextFormats.GenericDate:
						return date.ToString("d", culture);
					default:
						return date.TimeOfDay == TimeSpan.Zero ? date.ToString("d", culture) : date.ToString("g", culture);
				}
			}
			if (value is string || value is bool || value is char || value.GetType().IsEnum)
				return Convert.ToString(value, culture);
			if (value is IConvertible)
			{
				decimal number;
				try
				{
					number = Convert.ToDecimal(value, culture);
				}
				catch (FormatException)
				{
					return Convert.ToString(value, culture);
				}
				catch (InvalidCastException)
				{
					return Convert.ToString(value, culture);
				}
				switch (format)
				{
					case EditBox.TextFormats.Currency:
					case EditBox.TextFormats.Money:
					case EditBox.TextFormats.MoneyFormat:
						return number.ToString("C" + (decimalPlaces >= 0 ? decimalPlaces.ToString(CultureInfo.InvariantCulture) : ""), culture);
					case EditBox.TextFormats.Integer:
						return Math.Round(number, 0).ToString("0", culture);
					default:
						if (decimalPlaces >= 0)
							return number.ToString("F" + decimalPlaces.ToString(CultureInfo.InvariantCulture), culture);
						return Convert.ToString(value, culture);
				}
			}
			return value.ToString();
		}

		/// <summary>
		/// Parses entered date text: first by the display format, then by the culture.
		/// Returns false when it is not a date.
		/// </summary>
		public static bool TryParseDate(string text, string dateFormat, out DateTime date)
		{
			text = (text ?? "").Trim();
			if (!string.IsNullOrEmpty(dateFormat)
				&& DateTime.TryParseExact(text, dateFormat, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date))
				return true;
			return DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date);
		}
	}
}
