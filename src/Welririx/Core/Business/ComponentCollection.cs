using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Base of every component collection. Declare one per component:
	/// <code>
	/// public class WorkOrderCollection : ComponentCollection&lt;IWorkOrder&gt;, IWorkOrderCollection
	/// {
	///     public int Activity { get; set; }     // filter: rows whose ACTKEY (the item's Activity) = value
	///     public string WorkOrderLink { get; set; }
	/// }
	/// </code>
	/// Each public read/write property declared on the collection class is a filter on the
	/// item property (or column) of the same name, applied when its value is not the null
	/// default (0, "", MinValue, false). The items are of the class that implements T.
	/// </summary>
	[Serializable]
	public abstract class ComponentCollection : ICollection
	{
		/// <summary>Number of items.</summary>
		public abstract int Count { get; }

		/// <summary>Copies the items into the array from the index on.</summary>
		void ICollection.CopyTo(Array array, int index)
		{
			foreach (object item in this)
			{
				array.SetValue(item, index++);
			}
		}

		/// <summary>The collection itself.</summary>
		object ICollection.SyncRoot { get { return this; } }

		/// <summary>False: the collection is not thread safe.</summary>
		bool ICollection.IsSynchronized { get { return false; } }

		/// <summary>Adds an item (not to the database); it must be of the collection's item type.</summary>
		public abstract Result Add(IComponent item);

		/// <summary>
		/// Loads the items matching the where-ops, sorted by the sort list (null: by key). With
		/// <paramref name="clear"/> the items loaded replace those held, else they are added to
		/// them; with <paramref name="useFilterProperties"/> the collection's filter properties
		/// apply too. A select list marked IsDistinctSelection loads each distinct row of its
		/// columns once, filling only those properties. <paramref name="scope"/>: see MappingScope.
		/// </summary>
		public abstract Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool useFilterProperties, MappingScope scope);

		/// <summary>Enumerates the items.</summary>
		protected abstract IEnumerator Items();

		/// <summary>
		/// Takes out of the collection (not out of the database) the items that were read from the
		/// database and whose row is no longer there; items not stored yet stay.
		/// </summary>
		public abstract Result DropDeletedItems();

		IEnumerator IEnumerable.GetEnumerator() { return Items(); }

		/// <summary>
		/// For a child collection of a component: the filter property that holds the owner's key.
		/// While it has no value (the owner is not saved yet) a load finds no rows.
		/// </summary>
		internal string OwnerFilter { get; set; }

		/// <summary>
		/// Makes a new item belong to this child collection's owner: its OwnerFilter member gets
		/// the owner's key that the collection is filtered by (nothing while the owner has none).
		/// </summary>
		internal void Adopt(IComponent item)
		{
			Component c = item as Component;
			PropertyInfo p = OwnerFilter == null ? null : GetType().GetProperty(OwnerFilter, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			object key = p == null ? null : p.GetValue(this, null);
			if (c != null && !NullDefault.IsNullDefault(key))
				c.SetMember(OwnerFilter, key);
		}
	}

	/// <summary>The collection of items of interface <typeparamref name="T"/> (see <see cref="ComponentCollection"/>).</summary>
	[Serializable]
	public abstract class ComponentCollection<T> : ComponentCollection, IComponentCollection, IEnumerable<T> where T : class, IReadOnlyComponent
	{
		#region Fields
		private readonly List<T> m_Items = new List<T>();
		private IAccessUser m_User;
		private bool m_AutoLoad = true;
		private bool m_ProcessCollectionsRecursively;
		private bool m_IsLoaded;
		private int m_MaxRecords;
		private readonly List<KeyValuePair<string, OrderByDirection>> m_Order = new List<KeyValuePair<string, OrderByDirection>>();
		#endregion

		#region Properties
		/// <summary>The interface type of the items.</summary>
		public Type ItemType { get { return typeof(T); } }

		/// <summary>The mapping of the item class.</summary>
		protected ComponentMap ItemMap
		{
			get
			{
				ComponentMap m = MapRegistry.GetMap(MapRegistry.ResolveClass(typeof(T)));
				if (m == null) throw new MappingException("No component class implements " + typeof(T).FullName);
				return m;
			}
		}

		/// <summary>The user the collection works for (passed on to its items).</summary>
		public IAccessUser UserInfo
		{
			get { return m_User; }
			set { m_User = value; }
		}

		/// <summary>Passed on to the items loaded.</summary>
		public bool AutoLoad
		{
			get { return m_AutoLoad; }
			set { m_AutoLoad = value; }
		}

		/// <summary>Passed on to the items loaded.</summary>
		public bool ProcessCollectionsRecursively
		{
			get { return m_ProcessCollectionsRecursively; }
			set { m_ProcessCollectionsRecursively = value; }
		}

		/// <summary>True after a load.</summary>
		public bool IsLoaded { get { return m_IsLoaded; } }

		/// <summary>Always null: a collection has no key (setting one is refused).</summary>
		public object PrimaryKey
		{
			get { return null; }
			set { throw new InvalidOperationException(GetType().Name + " is a collection and has no key"); }
		}

		/// <summary>The most rows a load returns (0: no limit).</summary>
		public int MaxRecords
		{
			get { return m_MaxRecords; }
			set { m_MaxRecords = value; }
		}

		/// <summary>Number of items.</summary>
		public override int Count { get { return m_Items.Count; } }

		/// <summary>The name of the items' table.</summary>
		public string TableName { get { return ItemMap.Table; } }

		/// <summary>The module the schema of the items' table is named after.</summary>
		public string TablesProductFamily { get { return Component.ProductFamilyOf(ItemMap); } }

		/// <summary>The item at a position.</summary>
		public T this[int index]
		{
			get { return m_Items[index]; }
			set { m_Items[index] = value; }
		}
		#endregion

		#region Provider and transactions
		/// <summary>The user's provider, else the session's default provider.</summary>
		public CDBProvider GetProvider() { return m_User != null ? m_User.GetProvider() : CDBProvider.Default; }
		/// <summary>Begins a named transaction.</summary>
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

		#region Loading
		/// <summary>Loads the items matching the filter properties (NoDataFound when none).</summary>
		public virtual Result Load()
		{
			return LoadCore(null, null, null, true, true);
		}

		/// <summary>Loads the items matching the filter properties; with <paramref name="clear"/> false they are added to the items held.</summary>
		public virtual Result Load(bool clear)
		{
			return LoadCore(null, null, null, clear, true);
		}

		/// <summary>See <see cref="ComponentCollection.Load(DBOperativeCollection, DBOperativeCollection, DBOperativeCollection, bool, bool, MappingScope)"/>.</summary>
		public override Result Load(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool useFilterProperties, MappingScope scope)
		{
			return LoadCore(select, where, order, clear, useFilterProperties);
		}

		/// <summary>Same as <see cref="Load()"/>.</summary>
		public virtual Result LoadByKey() { return Load(); }

		/// <summary>Same as <see cref="Load()"/>.</summary>
		public virtual Result LoadByID() { return Load(); }

		/// <summary>Loads the items matching the filter properties and the where-ops.</summary>
		public virtual Result Load(DBOperativeCollection where)
		{
			return LoadCore(null, where, null, true, true);
		}

		/// <summary>Loads the items matching the where-ops; whole items are loaded unless the select list is marked IsDistinctSelection.</summary>
		public virtual Result Load(DBOperativeCollection select, DBOperativeCollection where)
		{
			return LoadCore(select, where, null, true, true);
		}

		/// <summary>Loads the items matching the filter properties and the expression.</summary>
		public virtual Result Load<TI>(Expression<Func<TI, bool>> where)
		{
			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(where);
			return LoadCore(null, ops, null, true, true);
		}

		/// <summary>Sets the order of the next loads (a property path of the item); replaces an order set before.</summary>
		public Result SetOrderBy(string propertyPath, OrderByDirection direction)
		{
			m_Order.Clear();
			return AddOrderBy(propertyPath, direction);
		}

		/// <summary>Adds a further sort to the order of the next loads.</summary>
		public Result AddOrderBy(string propertyPath, OrderByDirection direction)
		{
			try
			{
				new QueryContext(ItemMap).ResolvePath(propertyPath.Split('.'), 0);
			}
			catch (MappingException ex)
			{
				return new Result(this, 2050, ResultSeverity.Error, ex.Message, ex);
			}
			m_Order.Add(new KeyValuePair<string, OrderByDirection>(propertyPath, direction));
			return Result.Success;
		}

		/// <summary>Number of rows in the database matching the filter properties (without loading them); -1 on error.</summary>
		public int GetTotalCount()
		{
			try
			{
				QueryContext ctx = new QueryContext(ItemMap);
				string where = WhereSql(ctx, null, true);
				object n = GetProvider().Scalar("SELECT COUNT(*)" + ctx.From() + (where.Length > 0 ? " WHERE " + where : ""), ctx.Parameters);
				return Converter.CastToInt(n);
			}
			catch (Exception ex)
			{
				new Result(this, 2051, ResultSeverity.Error, "Count of " + GetType().Name + " failed: " + ex.Message, ex);
				return -1;
			}
		}

		private string WhereSql(QueryContext ctx, DBOperativeCollection where, bool useFilters)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<PropertyInfo, object> f in useFilters ? ActiveFilters() : new KeyValuePair<PropertyInfo, object>[0])
			{
				ResolvedColumn rc = ResolveFilter(ctx, f.Key.Name);
				parts.Add(ctx.Compare(rc, ComparisonOperator.Equal, f.Value));
			}
			string w = ctx.Where(where, Concatinator.And);
			if (w.Length > 0) parts.Add("(" + w + ")");
			return string.Join(" AND ", parts);
		}

		private ResolvedColumn ResolveFilter(QueryContext ctx, string name)
		{
			ComponentMap map = ItemMap;
			if (map.Find(name) != null)
				return ctx.ResolvePath(new[] { name }, 0);
			PropertyMap byColumn = map.FindColumn(name);
			if (byColumn != null)
				return ctx.ResolvePath(new[] { byColumn.Name }, 0);
			throw new MappingException(GetType().Name + ": filter " + name + " names no property or column of " + map.Type.Name);
		}

		/// <summary>The filter properties (declared on the collection class) that have a value.</summary>
		protected virtual IEnumerable<KeyValuePair<PropertyInfo, object>> ActiveFilters()
		{
			foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0) continue;
				Type d = p.DeclaringType;
				if (d == typeof(ComponentCollection) || (d.IsGenericType && d.GetGenericTypeDefinition() == typeof(ComponentCollection<>))) continue;
				if (p.IsDefined(typeof(NotMappedAttribute), true)) continue;
				if (!ComponentMap.IsSimpleType(p.PropertyType)) continue;
				object v = p.GetValue(this, null);
				if (NullDefault.IsNullDefault(v)) continue;
				yield return new KeyValuePair<PropertyInfo, object>(p, v);
			}
		}

		/// <summary>Loads with the where-ops (and the filter properties): see <see cref="Load(DBOperativeCollection, DBOperativeCollection, DBOperativeCollection, bool, bool, MappingScope)"/>.</summary>
		protected Result LoadCore(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, bool clear, bool useFilters)
		{
			if (clear) m_Items.Clear();
			if (useFilters && OwnerFilter != null && GetType().GetProperty(OwnerFilter, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null
				&& NullDefault.IsNullDefault(GetProperty(OwnerFilter)))
			{
				m_IsLoaded = true;
				return Result.NoDataFound;
			}
			try
			{
				ComponentMap map = ItemMap;
				QueryContext ctx = new QueryContext(map);
				string w = WhereSql(ctx, where, useFilters);
				bool distinct = select != null && select.IsDistinctSelection && select.Count > 0;
				List<PropertyMap> filled = new List<PropertyMap>();
				string sql;
				if (distinct)
				{
					List<string> cols = new List<string>();
					foreach (IDOperative op in select)
					{
						IDOperativeByCommonID c = op as IDOperativeByCommonID;
						if (c == null) continue;
						ResolvedColumn rc = ctx.Resolve(c.Module, c.CommonID);
						if (rc.Alias != ctx.RootAlias || filled.Contains(rc.Property))
							throw new MappingException(c.CommonID + " is no column of " + map.Type.Name + " to fill its items with");
						filled.Add(rc.Property);
						cols.Add(rc.Sql);
					}
					sql = "SELECT DISTINCT " + string.Join(", ", cols);
				}
				else
				{
					sql = ComponentEngine.SelectList(ctx);
				}
				string orderSql = order != null && order.Count > 0 ? ctx.OrderBy(order) : "";
				if (orderSql.Length == 0 && m_Order.Count > 0)
					orderSql = " ORDER BY " + string.Join(", ", m_Order.Select(o => ctx.ResolvePath(o.Key.Split('.'), 0).Sql + (o.Value == OrderByDirection.Descending ? " DESC" : " ASC")));
				else if (orderSql.Length == 0 && !distinct && map.Key != null)
					orderSql = " ORDER BY " + SqlNames.Quote(ctx.RootAlias) + "." + map.Key.QuotedColumn;
				sql += ctx.From() + (w.Length > 0 ? " WHERE " + w : "") + orderSql + (m_MaxRecords > 0 ? " LIMIT " + m_MaxRecords : "");
				DataTable dt = GetProvider().Select(sql, ctx.Parameters);
				Result r = Result.Success;
				foreach (DataRow row in dt.Rows)
				{
					Component item = (Component)CreateItem();
					if (distinct)
					{
						for (int i = 0; i < filled.Count; i++)
							item.SetMember(filled[i].Name, row[i] is DBNull ? null : row[i]);
					}
					else
					{
						ComponentEngine.Fill(item, map, row);
						if (m_ProcessCollectionsRecursively)
							r += item.LoadChildren();
					}
					m_Items.Add((T)(object)item);
				}
				m_IsLoaded = true;
				if (r.HasFailed) return r;
				return dt.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 2052, ResultSeverity.Error, "Load of " + GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>See <see cref="ComponentCollection.DropDeletedItems"/>; one query for all stored items.</summary>
		public override Result DropDeletedItems()
		{
			List<T> stored = m_Items.FindAll(i => i.IsLoaded && !NullDefault.IsNullDefault(i.PrimaryKey));
			if (stored.Count == 0) return Result.NoDataFound;
			try
			{
				ComponentMap map = ItemMap;
				Array keys = Array.CreateInstance(map.Key.Property.PropertyType, stored.Count);
				for (int i = 0; i < stored.Count; i++)
					keys.SetValue(stored[i].PrimaryKey, i);
				DataTable dt = GetProvider().Select("SELECT " + map.Key.QuotedColumn + " FROM " + map.QuotedTable + " WHERE " + map.Key.QuotedColumn + " = ANY(@k)",
					new[] { new Npgsql.NpgsqlParameter("k", keys) });
				HashSet<object> present = new HashSet<object>(dt.Rows.Cast<DataRow>().Select(r => DbValues.FromDb(r[0], map.Key.Property.PropertyType)));
				foreach (T item in stored)
				{
					if (!present.Contains(item.PrimaryKey)) m_Items.Remove(item);
				}
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 2058, ResultSeverity.Error, "Check of the stored items of " + GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>A new item of the class implementing T, for the collection's user.</summary>
		protected virtual IReadOnlyComponent CreateItem()
		{
			IReadOnlyComponent item = (IReadOnlyComponent)ServerApplication.NewComponent(typeof(T), m_User);
			item.AutoLoad = m_AutoLoad;
			item.ProcessCollectionsRecursively = m_ProcessCollectionsRecursively;
			return item;
		}
		#endregion

		#region Saving
		/// <summary>Adds every item to the database.</summary>
		public virtual Result Add()
		{
			Result r = Result.Success;
			foreach (T item in m_Items.ToList())
			{
				IComponent c = item as IComponent;
				if (c != null) r += c.Add();
				if (r.HasFailed) break;
			}
			return r;
		}

		/// <summary>Updates every item (new ones are added).</summary>
		public virtual Result Update()
		{
			Result r = Result.Success;
			foreach (T item in m_Items.ToList())
			{
				IComponent c = item as IComponent;
				if (c != null) r += c.Update();
				if (r.HasFailed) break;
			}
			return r;
		}

		/// <summary>Same as <see cref="Update"/>.</summary>
		public Result UpdateAll() { return Update(); }

		/// <summary>Deletes every item from the database and empties the collection.</summary>
		public virtual Result Delete()
		{
			Result r = Result.Success;
			foreach (T item in m_Items.ToList())
			{
				IComponent c = item as IComponent;
				if (c != null) r += c.Delete();
				if (r.HasFailed) return r;
			}
			m_Items.Clear();
			return r.IsNoDataFound ? Result.Success : r;
		}
		#endregion

		#region List
		/// <summary>Adds an item (not to the database).</summary>
		public Result Add(T item)
		{
			if (item == null) return new Result(this, 2053, ResultSeverity.Error, "Cannot add a null item");
			m_Items.Add(item);
			return Result.Success;
		}

		/// <summary>Adds an item (not to the database); it must implement T.</summary>
		public override Result Add(IComponent item)
		{
			T t = item as T;
			if (t == null) return new Result(this, 2054, ResultSeverity.Error, "Item is not a " + typeof(T).Name);
			return Add(t);
		}

		/// <summary>Inserts an item at a position.</summary>
		public void Insert(int index, T item) { m_Items.Insert(index, item); }

		/// <summary>Creates a new item for the collection's user and adds it.</summary>
		public T NewChild()
		{
			T item = (T)CreateItem();
			m_Items.Add(item);
			return item;
		}

		/// <summary>
		/// Removes an item from the collection (not from the database): that object, else the
		/// item with the same key (callers pass a copy they loaded themselves). NoDataFound when
		/// neither is held.
		/// </summary>
		public Result Remove(T item)
		{
			if (item == null) return Result.NoDataFound;
			if (m_Items.Remove(item)) return Result.Success;
			object key = item.PrimaryKey;
			if (NullDefault.IsNullDefault(key)) return Result.NoDataFound;
			int i = m_Items.FindIndex(x => x.GetType() == item.GetType() && Equals(x.PrimaryKey, key));
			if (i < 0) return Result.NoDataFound;
			m_Items.RemoveAt(i);
			return Result.Success;
		}

		/// <summary>Removes an item from the collection (not from the database).</summary>
		public Result Remove(IComponent item)
		{
			return Remove(item as T);
		}

		/// <summary>Empties the collection (not the database).</summary>
		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		/// <summary>True when the item is in the collection.</summary>
		public bool Contains(T item) { return m_Items.Contains(item); }

		/// <summary>The item at a position.</summary>
		public IComponent GetItem(int index) { return m_Items[index] as IComponent; }

		/// <summary>Finds an item by key; NoDataFound (and null) when none.</summary>
		public Result FindByKey(object key, out IComponent item)
		{
			T t;
			Result r = FindByKey(key, out t);
			item = t as IComponent;
			return r;
		}

		/// <summary>Finds an item by key; NoDataFound (and null) when none.</summary>
		public Result FindByKey(object key, out T item)
		{
			foreach (T t in m_Items)
			{
				object k = t.PrimaryKey;
				if (k != null && key != null && (Equals(k, key) || string.Equals(Convert.ToString(k), Convert.ToString(key), StringComparison.OrdinalIgnoreCase)))
				{
					item = t;
					return Result.Success;
				}
			}
			item = null;
			return Result.NoDataFound;
		}

		/// <summary>The items as a list.</summary>
		public List<T> ToList() { return new List<T>(m_Items); }

		/// <summary>Enumerates the items.</summary>
		public IEnumerator<T> GetEnumerator() { return m_Items.GetEnumerator(); }

		/// <summary>
		/// Enumerates the items as they are when the loop starts: a loop that reloads the collection
		/// (a lookup's search after each delete) goes on over the items it began with.
		/// </summary>
		protected override IEnumerator Items() { return new List<T>(m_Items).GetEnumerator(); }
		#endregion

		#region Properties by name
		/// <summary>A property of the collection by name (null when none).</summary>
		public object GetProperty(string propertyName)
		{
			PropertyInfo p = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			return p == null || p.GetIndexParameters().Length > 0 ? null : p.GetValue(this, null);
		}

		/// <summary>Sets a property of the collection (e.g. a filter) by name.</summary>
		public Result SetProperty(string propertyName, object value)
		{
			PropertyInfo p = GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (p == null || !p.CanWrite)
				return new Result(this, 2055, ResultSeverity.Error, GetType().Name + " has no writable property " + propertyName);
			p.SetValue(this, DbValues.ChangeType(value, p.PropertyType), null);
			return Result.Success;
		}

		/// <summary>Copies the items of another collection of the same kind.</summary>
		public Result CopyFrom(object source)
		{
			IEnumerable e = source as IEnumerable;
			if (e == null) return new Result(this, 2056, ResultSeverity.Error, "Nothing to copy from");
			m_Items.Clear();
			foreach (object o in e)
				if (o is T) m_Items.Add((T)o);
			return Result.Success;
		}

		/// <summary>As <see cref="CopyFrom(object)"/>: a collection has no key of its own to copy.</summary>
		public Result CopyFrom(object source, bool copyKey) { return CopyFrom(source); }
		#endregion
	}
}
