using System;
using System.Collections.Concurrent;
using System.Reflection;
using Welririx.Core.Business;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Data
{
	/// <summary>
	/// A child collection property of a component class as the resolver sees it: the items'
	/// mapping and the item column that holds the owner's key (the collection's filter property,
	/// the one the component's getter passes to GetCollection).
	/// </summary>
	internal sealed class ChildCollection
	{
		private static readonly ConcurrentDictionary<string, ChildCollection> s_Cache = new ConcurrentDictionary<string, ChildCollection>();

		/// <summary>The items' mapping.</summary>
		public ComponentMap ItemMap { get; private set; }

		/// <summary>The item column that holds the owner's key.</summary>
		public PropertyMap ItemColumn { get; private set; }

		/// <summary>The owner column the item column holds: the owner's key, or the property a reference names.</summary>
		public PropertyMap OwnerColumn(ComponentMap owner)
		{
			if (ItemColumn.IsReference && ItemColumn.RefTarget != null && ItemColumn.RefTarget.Owner.Table == owner.Table)
				return owner.Find(ItemColumn.RefTarget.Name) ?? owner.Key;
			if (owner.Key == null)
				throw new MappingException(owner.Type.Name + " has no key for its child collections");
			return owner.Key;
		}

		/// <summary>The child collection property <paramref name="name"/> of <paramref name="owner"/>; null when it is none.</summary>
		public static ChildCollection Of(ComponentMap owner, string name)
		{
			string cacheKey = owner.Type.FullName + "|" + name.ToUpperInvariant();
			ChildCollection cc;
			if (s_Cache.TryGetValue(cacheKey, out cc)) return cc;
			PropertyInfo p = owner.Type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (p == null || p.GetIndexParameters().Length > 0 || !typeof(IComponentCollection).IsAssignableFrom(p.PropertyType))
				return null;
			string filter = Component.ChildFilterProperty(owner.Type, p);
			IComponentCollection col = ServerApplication.NewComponent(p.PropertyType, null) as IComponentCollection;
			ComponentMap items = col == null ? null : MapRegistry.GetMap(MapRegistry.ResolveClass(col.ItemType));
			if (filter == null || items == null)
				throw new MappingException(owner.Type.Name + "." + p.Name + " is no child collection the mapping can join");
			PropertyMap column = items.Find(filter) ?? items.FindColumn(filter);
			if (column == null)
				throw new MappingException(owner.Type.Name + "." + p.Name + ": the items have no property " + filter);
			cc = new ChildCollection();
			cc.ItemMap = items;
			cc.ItemColumn = column;
			s_Cache[cacheKey] = cc;
			return cc;
		}
	}
}
