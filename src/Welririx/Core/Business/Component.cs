using System;
using System.Collections.Generic;
using System.Reflection;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Base of every business component. Declare a component as a class in its module's
	/// namespace implementing its interface:
	/// <code>
	/// [Table("HISTORY")]                       // optional: else the class name
	/// public class WorkOrder : Component, IWorkOrder
	/// {
	///     [Key, Column("HISTKEY")] public int WorkOrderNumber { get; set; }
	///     [Column("TOTCOST")] public double TotalCost { get; set; }
	///     public string Description { get; set; }          // column DESCRIPTION
	///     [Column("ACTKEY")]                               // else ACTIVITYKEY
	///     public IActivityDefinition Activity
	///     {
	///         get { return GetReference&lt;IActivityDefinition&gt;("Activity"); }
	///         set { SetReference("Activity", value); }
	///     }
	///     [NotMapped] public ILaborCostCollection LaborCosts
	///     {
	///         get { return GetCollection&lt;ILaborCostCollection&gt;("LaborCosts", "WorkOrder"); }
	///     }
	/// }
	/// </code>
	/// Plain read/write properties of simple types are columns; a reference property returns a
	/// component that is never null, loaded from its foreign key when first read; a child
	/// collection is filtered on this component's key. The engine does Load, LoadByKey,
	/// LoadByID, Add, Update and Delete from that mapping; override them (and call base) only
	/// for behaviour beyond it.
	/// </summary>
	[Serializable]
	public abstract class Component : IComponent
	{
		#region Fields
		private IAccessUser m_User;
		private bool m_AutoLoad = true;
		private bool m_ProcessCollectionsRecursively;
		private bool m_IsLoaded;
		private bool m_KeyCopied;
		private readonly Dictionary<string, ReferenceSlot> m_Refs = new Dictionary<string, ReferenceSlot>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, ChildSlot> m_Children = new Dictionary<string, ChildSlot>(StringComparer.OrdinalIgnoreCase);

		[Serializable]
		private sealed class ReferenceSlot
		{
			public object Key;
			public IReadOnlyComponent Value;
			/// <summary>The identifying value a held, unloaded reference was last loaded for.</summary>
			public object TriedFor;
		}

		[Serializable]
		private sealed class ChildSlot
		{
			public string FilterProperty;
			public IComponentCollection Collection;
			public bool Loaded;
			public object LoadedFor;
		}
		#endregion

		#region Construction
		/// <summary>
		/// A new, empty component: its mapped text properties are "" (the null default of text,
		/// as a loaded row gives them), so callers can read them (Code.Trim()) before any load.
		/// </summary>
		protected Component()
		{
			ComponentMap map = Map;
			if (map == null) return;
			foreach (PropertyMap pm in map.Columns)
			{
				if (pm.IsReference || pm.Property.PropertyType != typeof(string)) continue;
				if (pm.Property.GetValue(this, null) == null)
					pm.Property.SetValue(this, NullDefault.StringDefault, null);
			}
		}
		#endregion

		#region Properties
		/// <summary>The mapping of this class.</summary>
		protected internal ComponentMap Map { get { return MapRegistry.GetMap(GetType()); } }

		/// <summary>The user the component works for.</summary>
		public IAccessUser UserInfo
		{
			get { return m_User; }
			set { m_User = value; }
		}

		/// <summary>
		/// When true (default) the screens load the component themselves once a control sets its
		/// key or ID; when false it stays unloaded until the applet loads it. (References and
		/// child collections load when first read either way.)
		/// </summary>
		public bool AutoLoad
		{
			get { return m_AutoLoad; }
			set { m_AutoLoad = value; }
		}

		/// <summary>When true, Load loads the child collections and Add/Update/Delete cascade to them.</summary>
		public bool ProcessCollectionsRecursively
		{
			get { return m_ProcessCollectionsRecursively; }
			set { m_ProcessCollectionsRecursively = value; }
		}

		/// <summary>True after a successful load or add.</summary>
		public bool IsLoaded
		{
			get { return m_IsLoaded; }
		}

		/// <summary>The key's value; set converts the value to the key's type (a component without a key refuses it).</summary>
		public object PrimaryKey
		{
			get
			{
				ComponentMap m = Map;
				return m.Key == null ? null : m.Key.Property.GetValue(this, null);
			}
			set
			{
				ComponentMap m = Map;
				if (m.Key == null)
					throw new InvalidOperationException(GetType().Name + " has no key");
				m.Key.Property.SetValue(this, DbValues.ChangeType(value, m.Key.Property.PropertyType), null);
			}
		}

		/// <summary>
		/// A fresh read of the row: the child collections read so far load again from the database
		/// the next time they are read (rows added or removed since show).
		/// </summary>
		internal void ForgetLoadedChildren()
		{
			foreach (ChildSlot slot in m_Children.Values)
				slot.LoadedFor = null;
		}

		/// <summary>Sets IsLoaded (used by the engine and by components that load themselves).</summary>
		protected internal void SetLoaded(bool loaded)
		{
			m_IsLoaded = loaded;
			if (loaded) m_KeyCopied = false;
		}
		#endregion

		#region Provider and transactions
		/// <summary>The user's provider, else the session's default provider.</summary>
		public CDBProvider GetProvider()
		{
			return m_User != null ? m_User.GetProvider() : CDBProvider.Default;
		}

		/// <summary>Begins a named transaction on the provider.</summary>
		public Result BeginTransaction(string name) { return GetProvider().BeginTransaction(name); }
		/// <summary>Begins a transaction named by the provider.</summary>
		public Result BeginTransaction() { return GetProvider().BeginTransaction(null); }
		/// <summary>Commits the named transaction.</summary>
		public Result CommitTransaction(string name) { return GetProvider().Commit(name); }
		/// <summary>Commits the innermost transaction.</summary>
		public Result CommitTransaction() { return GetProvider().Commit(); }
		/// <summary>Rolls the named transaction back.</summary>
		public Result RollBackTransaction(string name) { return GetProvider().Rollback(name); }
		/// <summary>Rolls the innermost transaction back.</summary>
		public Result RollBackTransaction() { return GetProvider().Rollback(); }
		#endregion

		#region References
		/// <summary>
		/// The referenced component held in property <paramref name="property"/>: created on
		/// first read (never null) and, when its foreign key is set, loaded.
		/// </summary>
		protected T GetReference<T>(string property) where T : class
		{
			ReferenceSlot slot = Slot(property);
			if (slot.Value == null)
			{
				IReadOnlyComponent comp = ServerApplication.NewComponent(typeof(T), m_User) as IReadOnlyComponent;
				slot.Value = comp;
				if (comp != null && !NullDefault.IsNullDefault(slot.Key))
				{
					PropertyMap pm = Map.Find(property);
					PropertyMap target = pm != null ? pm.RefTarget : null;
					if (target != null)
					{
						target.Property.SetValue(comp, DbValues.ChangeType(slot.Key, target.Property.PropertyType), null);
						if (target.IsKey) comp.LoadByKey();
						else ComponentEngine.LoadByProperties(comp, new[] { target });
					}
				}
			}
			else if (NullDefault.IsNullDefault(slot.Key))
			{
				// a reference made (or copied) empty whose identifying value or key was set afterwards, as a
				// page's binding writes ExtraItem.Code or an applet Milestone.ParentActivity's key:
				// loaded once for that value
				Component held = slot.Value as Component;
				PropertyMap pm = Map.Find(property);
				PropertyMap target = pm != null ? pm.RefTarget : null;
				if (held != null && !held.IsLoaded && target != null)
				{
					object value = target.Property.GetValue(held, null);
					if (!NullDefault.IsNullDefault(value) && !Equals(value, slot.TriedFor))
					{
						slot.TriedFor = value;
						if (target.IsKey) held.LoadByKey();
						else ComponentEngine.LoadByProperties(held, new[] { target });
					}
					else if (NullDefault.IsNullDefault(value) && target.IsKey && held.Map.IDs.Count == 1)
					{
						// stored by key but named by its ID (a page's binding writes Code.Code): loaded by that ID
						object id = held.Map.IDs[0].Property.GetValue(held, null);
						if (!NullDefault.IsNullDefault(id) && !(id is string && ((string)id).Length == 0) && !Equals(id, slot.TriedFor))
						{
							slot.TriedFor = id;
							held.LoadByID();
						}
					}
				}
			}
			return slot.Value as T;
		}

		/// <summary>Sets the referenced component held in property <paramref name="property"/>.</summary>
		protected void SetReference(string property, object value)
		{
			ReferenceSlot slot = Slot(property);
			slot.Value = value as IReadOnlyComponent;
			slot.Key = null;
			if (slot.Value != null)
			{
				PropertyMap pm = Map.Find(property);
				PropertyMap target = pm != null ? pm.RefTarget : null;
				if (target != null) slot.Key = target.Property.GetValue(slot.Value, null);
			}
		}

		private ReferenceSlot Slot(string property)
		{
			ReferenceSlot slot;
			if (!m_Refs.TryGetValue(property, out slot))
			{
				slot = new ReferenceSlot();
				m_Refs[property] = slot;
			}
			return slot;
		}

		/// <summary>The foreign key value of a reference: the referenced component's key if it was read, else the stored one.</summary>
		internal object GetReferenceKey(PropertyMap pm)
		{
			ReferenceSlot slot = Slot(pm.Name);
			if (slot.Value != null)
			{
				PropertyMap target = pm.RefTarget;
				if (target != null) return target.Property.GetValue(slot.Value, null);
			}
			return slot.Key;
		}

		/// <summary>Sets the foreign key of a reference read from the database; the component is loaded again when next read.</summary>
		internal void SetReferenceKey(PropertyMap pm, object key)
		{
			ReferenceSlot slot = Slot(pm.Name);
			if (slot.Value != null)
			{
				object current = GetReferenceKey(pm);
				if (Equals(current, key) || (NullDefault.IsNullDefault(current) && NullDefault.IsNullDefault(key))) { slot.Key = key; return; }
			}
			slot.Value = null;
			slot.Key = key;
		}
		#endregion

		#region Child collections
		/// <summary>
		/// The child collection held in property <paramref name="property"/>: created on first
		/// read, its filter property <paramref name="filterProperty"/> set to this component's
		/// key, and loaded when first read once the key is set (again after the key changes).
		/// </summary>
		protected T GetCollection<T>(string property, string filterProperty) where T : class
		{
			ChildSlot slot;
			if (!m_Children.TryGetValue(property, out slot))
			{
				slot = new ChildSlot();
				slot.FilterProperty = filterProperty;
				slot.Collection = ServerApplication.NewComponent(typeof(T), m_User) as IComponentCollection;
				ComponentCollection owned = slot.Collection as ComponentCollection;
				if (owned != null) owned.OwnerFilter = filterProperty;
				m_Children[property] = slot;
			}
			object key = PrimaryKey;
			if (slot.Collection != null && !NullDefault.IsNullDefault(key))
			{
				if (!Equals(slot.LoadedFor, key))
				{
					SetFilter(slot);
					slot.Collection.Load();
					slot.Loaded = true;
					slot.LoadedFor = key;
				}
			}
			return slot.Collection as T;
		}

		/// <summary>
		/// The filter property that the getter of child collection <paramref name="property"/>
		/// passes to GetCollection (read from a new, unloaded instance); null when it uses none.
		/// </summary>
		internal static string ChildFilterProperty(Type componentClass, PropertyInfo property)
		{
			Component c = Activator.CreateInstance(componentClass) as Component;
			if (c == null) return null;
			property.GetValue(c, null);
			ChildSlot slot;
			if (c.m_Children.TryGetValue(property.Name, out slot)) return slot.FilterProperty;
			return c.m_Children.Count == 1 ? new List<ChildSlot>(c.m_Children.Values)[0].FilterProperty : null;
		}

		private void SetFilter(ChildSlot slot)
		{
			PropertyInfo p = slot.Collection.GetType().GetProperty(slot.FilterProperty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (p != null && p.CanWrite)
				p.SetValue(slot.Collection, DbValues.ChangeType(PrimaryKey, p.PropertyType), null);
		}

		/// <summary>Loads every child collection declared with GetCollection (for ProcessCollectionsRecursively).</summary>
		internal Result LoadChildren()
		{
			Result r = Result.Success;
			foreach (PropertyInfo p in ChildProperties())
				p.GetValue(this, null);
			foreach (ChildSlot slot in m_Children.Values)
			{
				if (slot.Collection == null || Equals(slot.LoadedFor, PrimaryKey)) continue;
				SetFilter(slot);
				r += slot.Collection.Load();
				slot.LoadedFor = PrimaryKey;
			}
			return r.IsNoDataFound ? Result.Success : r;
		}

		/// <summary>Saves every child collection read so far: items get this component's key in their filter property, then are added or updated.</summary>
		internal Result SaveChildren()
		{
			Result r = Result.Success;
			object key = PrimaryKey;
			foreach (ChildSlot slot in m_Children.Values)
			{
				if (slot.Collection == null) continue;
				SetFilter(slot);
				foreach (object o in slot.Collection)
				{
					Component item = o as Component;
					if (item == null) continue;
					item.SetMember(slot.FilterProperty, key);
					if (!item.UsesProvider(GetProvider())) item.UserInfo = m_User;
					r += item.IsLoaded ? item.Update() : item.Add();
					if (r.HasFailed) return r;
				}
				slot.LoadedFor = key;
			}
			return r;
		}

		/// <summary>Deletes the items of every child collection (loading them first).</summary>
		internal Result DeleteChildren()
		{
			Result r = LoadChildren();
			foreach (ChildSlot slot in m_Children.Values)
			{
				if (slot.Collection == null) continue;
				foreach (object o in slot.Collection)
				{
					IComponent item = o as IComponent;
					if (item != null) r += item.Delete();
					if (r.HasFailed) return r;
				}
				slot.Collection.Clear();
			}
			return r;
		}

		private bool UsesProvider(CDBProvider p)
		{
			return GetProvider() == p;
		}

		private IEnumerable<PropertyInfo> ChildProperties()
		{
			foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.GetIndexParameters().Length == 0 && typeof(IComponentCollection).IsAssignableFrom(p.PropertyType) && p.CanRead)
					yield return p;
		}

		/// <summary>Sets a mapped member: a reference's foreign key, or a property's value.</summary>
		internal void SetMember(string name, object value)
		{
			PropertyMap pm = Map.Find(name);
			if (pm == null) return;
			if (pm.IsReference)
			{
				ReferenceSlot slot = Slot(pm.Name);
				PropertyMap target = pm.RefTarget;
				if (slot.Value != null && target != null)
					target.Property.SetValue(slot.Value, DbValues.ChangeType(value, target.Property.PropertyType), null);
				slot.Key = value;
			}
			else
			{
				pm.Property.SetValue(this, DbValues.ChangeType(value, pm.Property.PropertyType), null);
			}
		}
		#endregion

		#region Persistence
		/// <summary>Loads by key when the key is set, else by the properties given a value.</summary>
		public virtual Result Load()
		{
			if (Map.Key != null && !NullDefault.IsNullDefault(PrimaryKey))
				return LoadByKey();
			return ComponentEngine.LoadBySetProperties(this);
		}

		/// <summary>Loads the first row (in key order) matching the where-ops. NoDataFound when none.</summary>
		public virtual Result Load(DBOperativeCollection where)
		{
			return ComponentEngine.LoadByOperatives(this, where);
		}

		/// <summary>As <see cref="Load(DBOperativeCollection)"/> (the whole component is loaded, whatever the select list).</summary>
		public virtual Result Load(DBOperativeCollection select, DBOperativeCollection where)
		{
			return ComponentEngine.LoadByOperatives(this, where);
		}

		/// <summary>Loads the row with this key. NoDataFound when none.</summary>
		public virtual Result LoadByKey()
		{
			return ComponentEngine.LoadByKey(this);
		}

		/// <summary>Loads the row whose ID properties equal this component's (no ID declared: as Load). NoDataFound when none.</summary>
		public virtual Result LoadByID()
		{
			if (Map.IDs.Count == 0)
				return ComponentEngine.LoadBySetProperties(this);
			return ComponentEngine.LoadByProperties(this, Map.IDs);
		}

		/// <summary>Inserts the row (an int key that is 0 gets the next number); with ProcessCollectionsRecursively also the child collections.</summary>
		public virtual Result Add()
		{
			Result r = ComponentEngine.Insert(this);
			if (r.IsSuccess && m_ProcessCollectionsRecursively)
				r += SaveChildren();
			return r;
		}

		/// <summary>Updates the row (adds it when the key is not set or no row has it); with ProcessCollectionsRecursively also the child collections.</summary>
		public virtual Result Update()
		{
			Result r = ComponentEngine.Update(this);
			if (r.IsSuccess && m_ProcessCollectionsRecursively)
				r += SaveChildren();
			return r;
		}

		/// <summary>Deletes the row; with ProcessCollectionsRecursively first the child collections' rows.</summary>
		public virtual Result Delete()
		{
			Result r = Result.Success;
			if (m_ProcessCollectionsRecursively)
				r += DeleteChildren();
			if (r.HasFailed) return r;
			return r + ComponentEngine.Delete(this);
		}
		#endregion

		#region Clear and table
		/// <summary>
		/// Empties the component for reuse: every mapped property back to its null default (0, "",
		/// MinValue, false), every reference to no component, the child collections dropped (they
		/// are made again when next read) and the component no longer loaded. The database is not
		/// touched.
		/// </summary>
		public virtual Result Clear()
		{
			try
			{
				foreach (PropertyMap pm in Map.Columns)
				{
					if (pm.IsReference)
					{
						ReferenceSlot slot = Slot(pm.Name);
						slot.Value = null;
						slot.Key = null;
						continue;
					}
					pm.Property.SetValue(this, DbValues.FromDb(null, pm.Property.PropertyType), null);
				}
				m_Children.Clear();
				m_IsLoaded = false;
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 2004, ResultSeverity.Error, "Cannot clear " + GetType().Name + ": " + ex.Message, ex);
			}
		}

		/// <summary>The name of the component's table.</summary>
		public string TableName { get { return Map.Table; } }

		/// <summary>The module the schema of the component's table is named after ("AssetManagement.Roadway").</summary>
		public string TablesProductFamily { get { return ProductFamilyOf(Map); } }

		/// <summary>The namespace after "Welririx." when the schema is named after it, else the schema.</summary>
		internal static string ProductFamilyOf(ComponentMap map)
		{
			string ns = map.Type.Namespace ?? "";
			if (ComponentMap.SchemaOfNamespace(ns) != map.Schema) return map.Schema;
			return ns.StartsWith("Welririx.", StringComparison.Ordinal) ? ns.Substring("Welririx.".Length) : ns;
		}
		#endregion

		#region Values
		/// <summary>True when a value is null, DBNull or its type's null default ("", 0, MinValue, false).</summary>
		public static bool IsEmptyValue(object value)
		{
			return NullDefault.IsNullDefault(value);
		}
		#endregion

		#region Properties by name
		/// <summary>A property by name or path ("Asset.AssetKey"); null when there is none.</summary>
		public virtual object GetProperty(string propertyName)
		{
			object target = this;
			foreach (string part in (propertyName ?? "").Split('.', '#'))
			{
				if (target == null) return null;
				PropertyInfo p = FindProperty(target.GetType(), part);
				if (p == null || p.GetIndexParameters().Length > 0) return null;
				target = p.GetValue(target, null);
			}
			return target;
		}

		/// <summary>Sets a property by name or path, converting the value. Error when there is no such writable property.</summary>
		public virtual Result SetProperty(string propertyName, object value)
		{
			string[] parts = (propertyName ?? "").Split('.', '#');
			object target = this;
			for (int i = 0; i < parts.Length - 1 && target != null; i++)
			{
				PropertyInfo pp = FindProperty(target.GetType(), parts[i]);
				target = pp == null ? null : pp.GetValue(target, null);
			}
			PropertyInfo p = target == null ? null : FindProperty(target.GetType(), parts[parts.Length - 1]);
			if (p == null || !p.CanWrite)
				return new Result(this, 2001, ResultSeverity.Error, GetType().Name + " has no writable property " + propertyName);
			try
			{
				p.SetValue(target, DbValues.ChangeType(value, p.PropertyType), null);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 2002, ResultSeverity.Error, "Cannot set " + propertyName + " to '" + value + "': " + ex.Message, ex);
			}
		}

		/// <summary>A public property by name (any case), else a mapped one (an explicit interface implementation).</summary>
		private static PropertyInfo FindProperty(Type t, string name)
		{
			PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (p != null) return p;
			ComponentMap m = MapRegistry.GetMap(t);
			PropertyMap pm = m == null ? null : m.Find(name);
			return pm == null ? null : pm.Property;
		}

		/// <summary>
		/// Copies the mapped properties (values and references) that the source has too, the key
		/// among them: the copy names the source's row (a reference copied so points at it). Add of
		/// a copy whose key came so inserts a new row with the next number.
		/// </summary>
		public virtual Result CopyFrom(object source)
		{
			return CopyFrom(source, true);
		}

		/// <summary>Copies as <see cref="CopyFrom(object)"/>; the key only when <paramref name="copyKey"/>.</summary>
		public virtual Result CopyFrom(object source, bool copyKey)
		{
			if (source == null)
				return new Result(this, 2003, ResultSeverity.Error, "Nothing to copy from");
			Component sc = source as Component;
			foreach (PropertyMap pm in Map.Columns)
			{
				if (pm.IsKey && !copyKey) continue;
				if (pm.IsReference)
				{
					if (sc != null && sc.Map.Find(pm.Name) != null && sc.Map.Find(pm.Name).IsReference)
					{
						object key = sc.GetReferenceKey(sc.Map.Find(pm.Name));
						SetReferenceKey(pm, key);
					}
					continue;
				}
				PropertyInfo p = source.GetType().GetProperty(pm.Name, BindingFlags.Public | BindingFlags.Instance);
				if (p == null || !p.CanRead || p.GetIndexParameters().Length > 0) continue;
				try
				{
					object value = DbValues.ChangeType(p.GetValue(source, null), pm.Property.PropertyType);
					pm.Property.SetValue(this, value, null);
					if (pm.IsKey && !ReferenceEquals(source, this))
						m_KeyCopied = !NullDefault.IsNullDefault(value);
				}
				catch (Exception) { /* a property of another type with the same name is not copied */ }
			}
			return Result.Success;
		}

		/// <summary>True when the key was copied from another component (CopyFrom) and no load or add has made it this one's since.</summary>
		internal bool KeyCopied
		{
			get { return m_KeyCopied; }
		}
		#endregion
	}
}
