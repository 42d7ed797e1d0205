using System;
using System.Collections;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Forms of Load, Add and SetOrderBy that callers use on any collection interface; each
	/// hands the work to the collection's own members.
	/// </summary>
	public static class ComponentCollectionExtensions
	{
		/// <summary>Loads by the filter properties; with <paramref name="clear"/> false the rows found are added to the items held.</summary>
		public static Result Load(this IComponentCollection collection, bool clear)
		{
			ComponentCollection cc = collection as ComponentCollection;
			if (cc != null)
				return cc.Load(null, null, null, clear, true, MappingScope.Full);
			if (clear) collection.Clear();
			return collection.Load();
		}

		/// <summary>See <see cref="ComponentCollection.Load(DBOperativeCollection, DBOperativeCollection, DBOperativeCollection, bool, bool, MappingScope)"/>.</summary>
		public static Result Load(this IComponentCollection collection, DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool useFilterProperties, MappingScope scope)
		{
			ComponentCollection cc = collection as ComponentCollection;
			if (cc != null)
				return cc.Load(select, where, order, clear, useFilterProperties, scope);
			if (clear) collection.Clear();
			return collection.Load(select, where);
		}

		/// <summary>Adds every component of <paramref name="items"/> to the collection (not to the database).</summary>
		public static Result Add(this IComponentCollection collection, IEnumerable items)
		{
			Result r = Result.Success;
			if (items == null) return r;
			foreach (object o in items)
			{
				IComponent c = o as IComponent;
				if (c == null)
					return new Result(collection, 2057, ResultSeverity.Error, "Not a component: " + o);
				r += collection.Add(c);
				if (r.HasFailed) return r;
			}
			return r;
		}

		/// <summary>
		/// A property (or path "A.B") of a component as <typeparamref name="T"/>, converted
		/// leniently (text to number, 'Y' to true ...); the type's default when the property is
		/// missing or empty.
		/// </summary>
		public static T GetProperty<T>(this IReadOnlyComponent component, string propertyName)
		{
			object v = component.GetProperty(propertyName);
			if (v == null || v is DBNull) return default(T);
			if (v is T) return (T)v;
			return (T)DbValues.ChangeType(v, typeof(T));
		}

		/// <summary>Sets the order of the next loads with a grid's sort direction.</summary>
		public static Result SetOrderBy(this IComponentCollection collection, string propertyPath, System.Web.UI.WebControls.SortDirection direction)
		{
			return collection.SetOrderBy(propertyPath, direction == System.Web.UI.WebControls.SortDirection.Descending ? OrderByDirection.Descending : OrderByDirection.Ascending);
		}
	}
}
