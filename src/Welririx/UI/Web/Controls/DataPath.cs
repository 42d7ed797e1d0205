using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Reflection;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Reads and writes property paths on bound objects by reflection. A path is a dotted list of
	/// property names; a leading '#' (or a '#' on any step) marks a step through a referenced
	/// component and is ignored for the lookup ("#ActivityType.Description").
	/// DataRow and DataRowView items are read by column name (the whole path first, then its last step).
	/// </summary>
	public static class DataPath
	{
		#region Reading

		/// <summary>Splits a path into its property names, dropping the '#' markers.</summary>
		public static string[] Split(string path)
		{
			if (path == null)
				return new string[0];
			string clean = path.Replace("#", "").Trim();
			if (clean.Length == 0)
				return new string[0];
			return clean.Split('.');
		}

		/// <summary>
		/// The value at the path below the object; null when a step is null or missing.
		/// </summary>
		public static object GetValue(object source, string path)
		{
			if (source == null)
				return null;
			string clean = path == null ? "" : path.Replace("#", "").Trim();
			if (clean.Length == 0)
				return source;

			if (source is DataRowView)
				source = ((DataRowView)source).Row;
			if (source is DataRow)
				return GetRowValue((DataRow)source, clean);
			if (source is IDictionary)
			{
				IDictionary dict = (IDictionary)source;
				if (dict.Contains(clean))
					return dict[clean];
			}

			object current = source;
			bool first = true;
			foreach (string step in clean.Split('.'))
			{
				if (current == null)
					return null;
				if (current is DataRowView)
					current = ((DataRowView)current).Row;
				if (current is DataRow)
				{
					current = GetRowValue((DataRow)current, step);
					continue;
				}
				PropertyInfo prop = FindProperty(current.GetType(), step);
				// a path in CommonID form starts with the component's class name ("WorkOrder.WorkOrderNumber")
				if (prop == null && first && clean.IndexOf('.') > 0 && String.Equals(step, current.GetType().Name, StringComparison.OrdinalIgnoreCase))
				{
					first = false;
					continue;
				}
				first = false;
				if (prop == null)
					return null;
				current = prop.GetValue(current, null);
			}
			return current is DBNull ? null : current;
		}

		private static object GetRowValue(DataRow row, string name)
		{
			DataColumnCollection cols = row.Table.Columns;
			object value = null;
			if (cols.Contains(name))
				value = row[name];
			else if (cols.Contains(name.Replace('.', '_')))
				value = row[name.Replace('.', '_')];
			else
			{
				// A column captioned with the name (a data source's column named after its table
				// column, captioned with its CommonID), else the last step of the name.
				DataColumn captioned = null;
				foreach (DataColumn c in cols)
					if (c.Caption == name) { captioned = c; break; }
				int dot = name.LastIndexOf('.');
				if (captioned != null)
					value = row[captioned];
				else if (dot >= 0 && cols.Contains(name.Substring(dot + 1)))
					value = row[name.Substring(dot + 1)];
			}
			return value is DBNull ? null : value;
		}

		/// <summary>The public instance property of that name (case-insensitive), searching interfaces too.</summary>
		public static PropertyInfo FindProperty(Type type, string name)
		{
			PropertyInfo prop = null;
			try
			{
				prop = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			}
			catch (AmbiguousMatchException)
			{
				foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
					if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0)
					{
						prop = p;
						if (p.DeclaringType == type)
							break;
					}
			}
			if (prop == null && type.IsInterface)
				foreach (Type it in type.GetInterfaces())
				{
					prop = FindProperty(it, name);
					if (prop != null)
						break;
				}
			return prop;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Writes the value at the path below the object, converting it to the property's type.
		/// Returns false when the path does not lead to a writable property.
		/// </summary>
		public static bool SetValue(object source, string path, object value)
		{
			string[] steps = Split(path);
			if (source == null || steps.Length == 0)
				return false;

			object current = source;
			for (int i = 0; i < steps.Length - 1; i++)
			{
				PropertyInfo step = FindProperty(current.GetType(), steps[i]);
				if (step == null)
					return false;
				current = step.GetValue(current, null);
				if (current == null)
					return false;
			}
			if (current is DataRowView)
				current = ((DataRowView)current).Row;
			if (current is DataRow)
			{
				DataRow row = (DataRow)current;
				string col = steps[steps.Length - 1];
				if (!row.Table.Columns.Contains(col))
					return false;
				row[col] = value == null ? DBNull.Value : ChangeType(value, row.Table.Columns[col].DataType);
				return true;
			}

			PropertyInfo prop = FindProperty(current.GetType(), steps[steps.Length - 1]);
			if (prop == null || !prop.CanWrite)
				return false;
			prop.SetValue(current, ChangeType(value, prop.PropertyType), null);
			return true;
		}

		/// <summary>
		/// Converts a posted or entered value to the type. Empty text gives the type's default
		/// (null for reference and nullable types). Throws FormatException on text that does not convert.
		/// </summary>
		public static object ChangeType(object value, Type type)
		{
			Type target = Nullable.GetUnderlyingType(type) ?? type;
			if (value == null || value is DBNull || (value is string && ((string)value).Trim().Length == 0 && target != typeof(string)))
			{
				if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
					return Activator.CreateInstance(type);
				return null;
			}
			if (target.IsInstanceOfType(value))
				return value;

			string text = value as string;
			if (target == typeof(string))
				return Convert.ToString(value, CultureInfo.CurrentCulture);
			if (target == typeof(bool) && text != null)
			{
				string t = text.Trim();
				return t == "1" || string.Equals(t, "true", StringComparison.OrdinalIgnoreCase)
					|| string.Equals(t, "on", StringComparison.OrdinalIgnoreCase) || string.Equals(t, "Y", StringComparison.OrdinalIgnoreCase);
			}
			if (target.IsEnum)
			{
				if (text != null)
					return Enum.Parse(target, text.Trim(), true);
				return Enum.ToObject(target, value);
			}
			if (target == typeof(DateTime) && text != null)
				return DateTime.Parse(text.Trim(), CultureInfo.CurrentCulture);
			if (text != null && (target == typeof(int) || target == typeof(long) || target == typeof(short) || target == typeof(decimal) || target == typeof(double) || target == typeof(float)))
				return Convert.ChangeType(decimal.Parse(text.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture), target, CultureInfo.InvariantCulture);
			if (value is IConvertible)
				return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
			TypeConverter conv = TypeDescriptor.GetConverter(target);
			if (conv != null && conv.CanConvertFrom(value.GetType()))
				return conv.ConvertFrom(value);
			throw new FormatException("Cannot convert '" + value + "' to " + target.Name);
		}

		#endregion
	}
}
