using System;
using System.Globalization;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
	/// <summary>
	/// Conversions between property values and database values: null defaults ("" , MinValue)
	/// are stored as NULL, bool as 'Y'/'N', enums as int.
	/// </summary>
	public static class DbValues
	{
		/// <summary>The PostgreSQL column type for a property type.</summary>
		public static string SqlType(Type t)
		{
			Type u = Nullable.GetUnderlyingType(t) ?? t;
			if (u == typeof(string) || u == typeof(char)) return "text";
			if (u == typeof(bool)) return "varchar(1)";
			if (u == typeof(int) || u.IsEnum || u == typeof(uint) || u == typeof(ushort)) return "integer";
			if (u == typeof(short) || u == typeof(byte) || u == typeof(sbyte)) return "smallint";
			if (u == typeof(long) || u == typeof(ulong)) return "bigint";
			if (u == typeof(double) || u == typeof(float)) return "double precision";
			if (u == typeof(decimal)) return "numeric";
			if (u == typeof(DateTime)) return "timestamp";
			if (u == typeof(Guid)) return "uuid";
			if (u == typeof(byte[])) return "bytea";
			return "text";
		}

		/// <summary>A property value as it is stored (DBNull for null defaults).</summary>
		public static object ToDb(object value)
		{
			if (value == null || value is DBNull) return DBNull.Value;
			if (value is string) return ((string)value).Length == 0 ? DBNull.Value : value;
			if (value is DateTime) return (DateTime)value == NullDefault.DateTimeDefault ? DBNull.Value : value;
			if (value is bool) return (bool)value ? "Y" : "N";
			if (value is System.Enum) return Convert.ToInt32(value, CultureInfo.InvariantCulture);
			if (value is char) return value.ToString();
			if (value is float) return (double)(float)value;
			if (value is uint) return (long)(uint)value;
			if (value is ushort) return (int)(ushort)value;
			if (value is byte) return (short)(byte)value;
			if (value is sbyte) return (short)(sbyte)value;
			if (value is ulong) return (long)(ulong)value;
			return value;
		}

		/// <summary>A stored value as a value of the property type (NULL gives the null default).</summary>
		public static object FromDb(object value, Type t)
		{
			Type u = Nullable.GetUnderlyingType(t);
			bool nullable = u != null || !t.IsValueType;
			if (u == null) u = t;
			if (value == null || value is DBNull)
			{
				if (u == typeof(string)) return NullDefault.StringDefault;
				if (nullable) return null;
				if (u == typeof(DateTime)) return NullDefault.DateTimeDefault;
				return Activator.CreateInstance(u);
			}
			return ChangeType(value, u);
		}

		/// <summary>Converts a value to a type leniently (text to number, 'Y' to bool, int to enum ...).</summary>
		public static object ChangeType(object value, Type t)
		{
			Type u = Nullable.GetUnderlyingType(t) ?? t;
			if (value == null || value is DBNull) return FromDb(null, t);
			if (u.IsInstanceOfType(value)) return value;
			if (u == typeof(string)) return value is DateTime ? ((DateTime)value).ToString("s") : Convert.ToString(value, CultureInfo.InvariantCulture);
			if (u == typeof(bool))
			{
				if (value is string) return Converter.StringToBoolean(value);
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			}
			if (u.IsEnum)
			{
				if (value is string)
				{
					int n;
					if (int.TryParse((string)value, out n)) return System.Enum.ToObject(u, n);
					return System.Enum.Parse(u, (string)value, true);
				}
				return System.Enum.ToObject(u, Convert.ToInt32(value, CultureInfo.InvariantCulture));
			}
			if (u == typeof(DateTime) && value is string)
			{
				DateTime d;
				if (DateTime.TryParse((string)value, CultureInfo.CurrentCulture, DateTimeStyles.None, out d)) return d;
				return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
			}
			if (u == typeof(Guid)) return value is Guid ? value : new Guid(value.ToString());
			if (u == typeof(char)) { string s = value.ToString(); return s.Length > 0 ? s[0] : '\0'; }
			if (value is string && ((string)value).Trim().Length == 0 && u.IsPrimitive) return Activator.CreateInstance(u);
			if (value is bool && u.IsPrimitive) return Convert.ChangeType((bool)value ? 1 : 0, u, CultureInfo.InvariantCulture);
			return Convert.ChangeType(value, u, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A value given by a caller for comparison with a column of type <paramref name="columnType"/>,
		/// as it is stored ('Y'/'N' for a bool column, a number for a numeric column given text, ...).
		/// </summary>
		public static object ForColumn(object value, Type columnType)
		{
			if (value == null || value is DBNull) return DBNull.Value;
			Type u = Nullable.GetUnderlyingType(columnType) ?? columnType;
			if (u == typeof(bool))
			{
				if (value is bool) return (bool)value ? "Y" : "N";
				string s = value.ToString().Trim();
				if (s.Length == 1) return s.ToUpperInvariant();
				return Converter.StringToBoolean(s) ? "Y" : "N";
			}
			try
			{
				return ToDb(ChangeType(value, u));
			}
			catch (Exception)
			{
				return ToDb(value);
			}
		}
	}
}
