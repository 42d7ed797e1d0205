using System;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// Base of the Work Management components: a <see cref="Component"/> with the copy forms and
	/// helpers its callers and subclasses use.
	/// </summary>
	[Serializable]
	public abstract class WorkManagementComponent : Component
	{
		/// <summary>
		/// As <see cref="CopyFrom(object, bool)"/>; with <paramref name="copyCollections"/> the items
		/// of the source's child collections are copied too, as new items (no keys) of this one's.
		/// </summary>
		public virtual Result CopyFrom(object source, bool copyKey, bool copyCollections)
		{
			Result r = CopyFrom(source, copyKey);
			if (r.HasFailed || !copyCollections || source == null) return r;
			foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!typeof(IComponentCollection).IsAssignableFrom(p.PropertyType) || p.GetIndexParameters().Length > 0) continue;
				PropertyInfo sp = source.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
				if (sp == null) continue;
				IComponentCollection from = sp.GetValue(source, null) as IComponentCollection;
				IComponentCollection to = p.GetValue(this, null) as IComponentCollection;
				if (from == null || to == null || ReferenceEquals(from, to)) continue;
				foreach (object item in from)
				{
					Component copy = ServerApplication.NewComponent(item.GetType(), UserInfo) as Component;
					if (copy == null) continue;
					r += copy.CopyFrom(item, false);
					if (r.HasFailed) return r;
					r += to.Add(copy);
				}
			}
			return r;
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
