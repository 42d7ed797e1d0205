using System;

namespace Welririx.Core.Business
{
	/// <summary>
	/// The values that stand for "no value" in component properties. The engine stores them as
	/// NULL and reads NULL back as them.
	/// </summary>
	public static class NullDefault
	{
		/// <summary>No date: DateTime.MinValue.</summary>
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
		/// <summary>No text: "".</summary>
		public const string StringDefault = "";
		/// <summary>No number: 0.</summary>
		public const int IntDefault = 0;
		/// <summary>No number: 0.</summary>
		public const double DoubleDefault = 0.0;
		/// <summary>No flag: false.</summary>
		public const bool BoolDefault = false;

		/// <summary>True when <paramref name="value"/> is null, DBNull or the null default of its type.</summary>
		public static bool IsNullDefault(object value)
		{
			if (value == null || value is DBNull) return true;
			if (value is string) return ((string)value).Length == 0;
			if (value is DateTime) return (DateTime)value == DateTimeDefault;
			if (value is int) return (int)value == 0;
			if (value is long) return (long)value == 0;
			if (value is short) return (short)value == 0;
			if (value is double) return (double)value == 0;
			if (value is float) return (float)value == 0;
			if (value is decimal) return (decimal)value == 0;
			if (value is bool) return !(bool)value;
			return false;
		}
	}
}
