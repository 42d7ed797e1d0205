using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Base of the Work Management components: a <see cref="Component"/> that callers can also
	/// empty with <see cref="Clear"/> before reusing it for another row.
	/// </summary>
	[Serializable]
	public abstract class WorkManagementComponent : Component
	{
		/// <summary>
		/// Resets every mapped property to its null default (0, "", MinValue, false), drops the
		/// references (they read as new empty components) and marks the component not loaded.
		/// </summary>
		public virtual Result Clear()
		{
			try
			{
				foreach (PropertyMap pm in Map.Columns)
				{
					if (pm.IsReference)
					{
						SetReference(pm.Name, null);
						continue;
					}
					if (!pm.Property.CanWrite) continue;
					Type t = pm.Property.PropertyType;
					object v = t == typeof(string) ? (object)NullDefault.StringDefault
						: t == typeof(DateTime) ? (object)NullDefault.DateTimeDefault
						: (t.IsValueType ? Activator.CreateInstance(t) : null);
					pm.Property.SetValue(this, v, null);
				}
				SetLoaded(false);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 6000, ResultSeverity.Error, "Cannot clear " + GetType().Name + ": " + ex.Message, ex);
			}
		}

		/// <summary>A value read as a date (anything else: the null default date).</summary>
		protected static DateTime ToDate(object value)
		{
			if (value is DateTime) return (DateTime)value;
			DateTime d;
			if (value is string && DateTime.TryParse((string)value, out d)) return d;
			return NullDefault.DateTimeDefault;
		}

		/// <summary>A new collection of the given class for this component's user.</summary>
		protected T NewCollection<T>() where T : IReadOnlyComponent, new()
		{
			T c = new T();
			c.UserInfo = UserInfo;
			return c;
		}
	}
}
