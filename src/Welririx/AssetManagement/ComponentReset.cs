using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.AssetManagement
{
	#region ComponentReset
	/// <summary>
	/// What the components' Clear() does: every mapped property back to its null default
	/// (0, "", DateTime.MinValue, false; a reference to no component) and the component no
	/// longer loaded, so that it can be filled and loaded again.
	/// </summary>
	internal static class ComponentReset
	{
		/// <summary>Resets the mapped properties of <paramref name="component"/>.</summary>
		public static Result Clear(Component component)
		{
			if (component == null)
				return new Result(null, 7001, ResultSeverity.Error, "Nothing to clear");
			ComponentMap map = MapRegistry.GetMap(component.GetType());
			foreach (PropertyMap pm in map.Columns)
			{
				if (pm.IsReference)
				{
					component.SetReferenceKey(pm, null);
					continue;
				}
				Type t = pm.Property.PropertyType;
				object value;
				if (t == typeof(string)) value = NullDefault.StringDefault;
				else if (t == typeof(DateTime)) value = NullDefault.DateTimeDefault;
				else if (t.IsValueType && Nullable.GetUnderlyingType(t) == null) value = Activator.CreateInstance(t);
				else value = null;
				pm.Property.SetValue(component, value, null);
			}
			component.SetLoaded(false);
			return Result.Success;
		}
	}
	#endregion
}
