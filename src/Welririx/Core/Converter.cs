using System;
using System.Globalization;

namespace Welririx.Core
{
	/// <summary>
	/// Lenient conversions of values read from the database, grids, state and request: null,
	/// DBNull and text that does not parse give the type's null default (0, "" ...).
	/// </summary>
	public static class Converter
	{
		#region Casts
		/// <summary>The value as text; null and DBNull give "".</summary>
		public static string CastToString(object value)
		{
			if (value == null || value is DBNull)
				return Welririx.Core.Business.NullDefault.StringDefault;
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				return dt == Welririx.Core.Business.NullDefault.DateTimeDefault ? "" : dt.ToString(CultureInfo.CurrentCulture);
			}
			return Convert.ToString(value, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// The value as an int; null, DBNull and text that is no number give 0. A decimal text is
		/// truncated. Also an extension: <c>keys[0].CastToInt()</c>.
		/// </summary>
		public static int CastToInt(this object value)
		{
			if (value == null || value is DBNull)
				return Welririx.Core.Business.NullDefault.IntDefault;
			if (value is int)
				return (int)value;
			if (value is bool)
				return (bool)value ? 1 : 0;
			if (value is System.Enum)
				return Convert.ToInt32(value, CultureInfo.InvariantCulture);
			if (value is IConvertible && !(value is string))
			{
				try { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
				catch (Exception) { return Welririx.Core.Business.NullDefault.IntDefault; }
			}
			string s = value.ToString().Trim();
			int i;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				return i;
			double d;
			if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) && d >= int.MinValue && d <= int.MaxValue)
				return (int)d;
			return Welririx.Core.Business.NullDefault.IntDefault;
		}

		/// <summary>The value as a double; null, DBNull and text that is no number give 0.</summary>
		public static double CastToDouble(object value)
		{
			if (value == null || value is DBNull)
				return Welririx.Core.Business.NullDefault.DoubleDefault;
			if (value is double)
				return (double)value;
			if (value is IConvertible && !(value is string))
			{
				try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
				catch (Exception) { return Welririx.Core.Business.NullDefault.DoubleDefault; }
			}
			string s = value.ToString().Trim();
			double d;
			if (double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
				return d;
			if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
				return d;
			return Welririx.Core.Business.NullDefault.DoubleDefault;
		}
		#endregion

		#region Converts
		/// <summary>The value as a decimal; null, DBNull and text that is no number give 0.</summary>
		public static decimal ConvertToDecimal(object value)
		{
			if (value == null || value is DBNull)
				return 0m;
			if (value is decimal)
				return (decimal)value;
			if (value is IConvertible && !(value is string))
			{
				try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
				catch (Exception) { return 0m; }
			}
			decimal d;
			string s = value.ToString().Trim();
			if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
				return d;
			if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
				return d;
			return 0m;
		}

		/// <summary>Same as <see cref="CastToInt"/>.</summary>
		public static int ConvertToInt(object value)
		{
			return CastToInt(value);
		}

		/// <summary>Same as <see cref="CastToInt"/>.</summary>
		public static int ConvertToInt32(object value)
		{
			return CastToInt(value);
		}

		/// <summary>
		/// "Y", "YES", "TRUE", "T", "1" and "ON" (any case) are true; anything else is false.
		/// </summary>
		public static bool StringToBoolean(object value)
		{
			if (value == null || value is DBNull)
				return false;
			if (value is bool)
				return (bool)value;
			switch (value.ToString().Trim().ToUpperInvariant())
			{
				case "Y":
				case "YES":
				case "TRUE":
				case "T":
				case "1":
				case "ON":
					return true;
				default:
					return false;
			}
		}
		#endregion
	}
}
