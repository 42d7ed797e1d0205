using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Welririx.Core.Business;

namespace Welririx.Core.Data.Mapping
{
	/// <summary>
	/// How deep a mapping reaches. The engine reads references when they are first read
	/// whatever the scope, so every scope loads the same values.
	/// </summary>
	public enum MappingScope
	{
		/// <summary>Only the component's own table.</summary>
		Shallow,
		/// <summary>The component and the tables its references reach.</summary>
		Full,
		/// <summary>As the application's configuration says (same as Full).</summary>
		Application,
		/// <summary>Every mapped property and reference (same as Full).</summary>
		All,
		/// <summary>Every mapped property of the component's own table; references load when first read (same as Shallow).</summary>
		AllPropertyOnly,
		/// <summary>The component and its sub-entities, the components its references reach (same as Full).</summary>
		SubEntities
	}

	/// <summary>The mapping of one component property to a column.</summary>
	public sealed class PropertyMap
	{
		/// <summary>The property.</summary>
		public PropertyInfo Property { get; internal set; }
		/// <summary>The property name (for an explicit interface implementation, the interface's member name).</summary>
		public string Name { get; internal set; }
		/// <summary>The column name, upper case.</summary>
		public string Column { get; internal set; }
		/// <summary>True for a reference to another component (stored as a foreign key).</summary>
		public bool IsReference { get; internal set; }
		/// <summary>For a reference: the property of the referenced component kept in the column (null: its key).</summary>
		public string RefProperty { get; internal set; }
		/// <summary>True for the key.</summary>
		public bool IsKey { get; internal set; }
		/// <summary>True for an ID property (<see cref="IDAttribute"/>).</summary>
		public bool IsID { get; internal set; }
		/// <summary>The component map this property belongs to.</summary>
		public ComponentMap Owner { get; internal set; }

		/// <summary>For a reference: the map of the referenced component class.</summary>
		public ComponentMap RefMap
		{
			get { return IsReference ? MapRegistry.GetMap(MapRegistry.ResolveClass(Property.PropertyType)) : null; }
		}

		/// <summary>For a reference: the referenced property whose value the column holds.</summary>
		public PropertyMap RefTarget
		{
			get
			{
				ComponentMap m = RefMap;
				if (m == null) return null;
				return RefProperty == null ? m.Key : m.Find(RefProperty);
			}
		}

		/// <summary>The CLR type of the column's values (for a reference: that of the referenced property).</summary>
		public Type ValueType
		{
			get
			{
				if (!IsReference) return Property.PropertyType;
				PropertyMap t = RefTarget;
				return t == null ? typeof(int) : t.ValueType;
			}
		}

		/// <summary>The column name as PostgreSQL stores it (lower case, quoted).</summary>
		public string QuotedColumn { get { return SqlNames.Quote(Column); } }
	}

	/// <summary>
	/// The mapping of a component class to its table, made by convention and attributes:
	/// schema = namespace after "Welririx.", upper case, dots as underscores (or
	/// <see cref="TableAttribute"/>); table = class name upper case (or TableAttribute); key =
	/// the <see cref="KeyAttribute"/> property or the property &lt;ClassName&gt;Key; a column per
	/// public read/write property of a simple type (name upper case, or <see cref="ColumnAttribute"/>);
	/// a property whose type is a component interface is a reference stored as &lt;NAME&gt;KEY.
	/// </summary>
	public sealed class ComponentMap
	{
		private readonly Dictionary<string, PropertyMap> m_ByName = new Dictionary<string, PropertyMap>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The component class.</summary>
		public Type Type { get; private set; }
		/// <summary>The schema, upper case.</summary>
		public string Schema { get; private set; }
		/// <summary>The table, upper case.</summary>
		public string Table { get; private set; }
		/// <summary>The key property (null when the class has none).</summary>
		public PropertyMap Key { get; private set; }
		/// <summary>All mapped properties, key first.</summary>
		public List<PropertyMap> Columns { get; private set; }
		/// <summary>The ID properties (see <see cref="IDAttribute"/>).</summary>
		public List<PropertyMap> IDs { get; private set; }
		/// <summary>"schema"."table" as PostgreSQL stores it.</summary>
		public string QuotedTable { get { return SqlNames.Quote(Schema) + "." + SqlNames.Quote(Table); } }
		/// <summary>True when the class is mapped to a table.</summary>
		public bool IsPersistent { get; private set; }

		internal ComponentMap(Type type)
		{
			Type = type;
			Columns = new List<PropertyMap>();
			IDs = new List<PropertyMap>();
			TableAttribute ta = (TableAttribute)System.Attribute.GetCustomAttribute(type, typeof(TableAttribute), true);
			Schema = (ta != null && ta.Schema != null) ? ta.Schema.ToUpperInvariant() : SchemaOfNamespace(type.Namespace);
			Table = (ta != null ? ta.Name : type.Name).ToUpperInvariant();
			IsPersistent = !type.IsDefined(typeof(NotPersistentAttribute), false);

			// Public properties, and explicit interface implementations (needed when a member has
			// the class's own name, e.g. IStockArea.StockArea on class StockArea).
			List<PropertyInfo> props = new List<PropertyInfo>(type.GetProperties(BindingFlags.Public | BindingFlags.Instance));
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				props.AddRange(t.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(x => x.Name.IndexOf('.') > 0));
			// Most derived declaration wins when a property is hidden with "new".
			Dictionary<string, PropertyInfo> chosen = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (PropertyInfo p in props)
			{
				PropertyInfo prev;
				string shortName = ShortName(p);
				if (chosen.TryGetValue(shortName, out prev) && (prev.DeclaringType.IsSubclassOf(p.DeclaringType) || (prev.Name.IndexOf('.') < 0 && p.Name.IndexOf('.') > 0)))
					continue;
				chosen[shortName] = p;
			}
			foreach (PropertyInfo p in chosen.Values.OrderBy(x => x.MetadataToken))
			{
				if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0) continue;
				if (p.GetSetMethod(true) == null || p.GetGetMethod(true) == null) continue;
				if (p.Name.IndexOf('.') < 0 && (p.GetSetMethod() == null || p.GetGetMethod() == null)) continue;
				if (p.IsDefined(typeof(NotMappedAttribute), true)) continue;
				if (IsFrameworkType(p.DeclaringType)) continue;
				bool isRef = IsReferenceType(p.PropertyType);
				if (!isRef && !IsSimpleType(p.PropertyType)) continue;
				ColumnAttribute ca = (ColumnAttribute)System.Attribute.GetCustomAttribute(p, typeof(ColumnAttribute), true);
				PropertyMap pm = new PropertyMap();
				pm.Property = p;
				pm.Name = ShortName(p);
				pm.Owner = this;
				pm.IsReference = isRef;
				pm.RefProperty = ca != null ? ca.RefProperty : null;
				pm.Column = (ca != null ? ca.Name : (isRef ? pm.Name + "KEY" : pm.Name)).ToUpperInvariant();
				pm.IsID = p.IsDefined(typeof(IDAttribute), true);
				if (p.IsDefined(typeof(KeyAttribute), true))
					pm.IsKey = true;
				Columns.Add(pm);
				m_ByName[pm.Name] = pm;
			}
			Key = Columns.FirstOrDefault(c => c.IsKey);
			if (Key == null)
			{
				PropertyMap k;
				if (m_ByName.TryGetValue(type.Name + "Key", out k) && !k.IsReference)
				{
					k.IsKey = true;
					Key = k;
				}
			}
			if (Key != null)
			{
				Columns.Remove(Key);
				Columns.Insert(0, Key);
			}
			IDs.AddRange(Columns.Where(c => c.IsID));
		}

		/// <summary>"Welririx.X.IStockArea.StockArea" -> "StockArea".</summary>
		public static string ShortName(PropertyInfo p)
		{
			int dot = p.Name.LastIndexOf('.');
			return dot < 0 ? p.Name : p.Name.Substring(dot + 1);
		}

		/// <summary>True for the framework's base classes, whose properties are not columns.</summary>
		private static bool IsFrameworkType(Type t)
		{
			if (t == typeof(Component)) return true;
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ComponentCollection<>);
		}

		/// <summary>The mapped property of that name (case-insensitive), or null.</summary>
		public PropertyMap Find(string propertyName)
		{
			PropertyMap pm;
			return propertyName != null && m_ByName.TryGetValue(propertyName, out pm) ? pm : null;
		}

		/// <summary>The mapped property whose column has that name (case-insensitive), or null.</summary>
		public PropertyMap FindColumn(string column)
		{
			return Columns.FirstOrDefault(c => string.Equals(c.Column, column, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>"Welririx.AssetManagement.Fleet" -> "ASSETMANAGEMENT_FLEET".</summary>
		public static string SchemaOfNamespace(string ns)
		{
			if (string.IsNullOrEmpty(ns)) return "PUBLIC";
			if (ns.StartsWith("Welririx.", StringComparison.Ordinal))
				ns = ns.Substring("Welririx.".Length);
			return ns.Replace('.', '_').ToUpperInvariant();
		}

		/// <summary>True for a property type kept in one column.</summary>
		public static bool IsSimpleType(Type t)
		{
			Type u = Nullable.GetUnderlyingType(t) ?? t;
			return u.IsPrimitive || u.IsEnum || u == typeof(string) || u == typeof(decimal) || u == typeof(DateTime) || u == typeof(Guid) || u == typeof(byte[]);
		}

		/// <summary>True for a component interface or class that is not a collection.</summary>
		public static bool IsReferenceType(Type t)
		{
			return typeof(IReadOnlyComponent).IsAssignableFrom(t) && !typeof(IComponentCollection).IsAssignableFrom(t)
				&& t != typeof(IReadOnlyComponent) && t != typeof(IComponent);
		}
	}

	/// <summary>Identifier quoting: names are kept upper case in code and lower case (quoted) in PostgreSQL, as unquoted SQL folds them.</summary>
	public static class SqlNames
	{
		/// <summary>"NAME" -> "\"name\"".</summary>
		public static string Quote(string name)
		{
			return "\"" + name.ToLowerInvariant().Replace("\"", "") + "\"";
		}
	}
}
