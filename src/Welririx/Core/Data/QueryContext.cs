using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Npgsql;
using Welririx.Core.Business;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Data
{
	/// <summary>A CommonID or property path that the mapping cannot resolve.</summary>
	[Serializable]
	public class MappingException : Exception
	{
		/// <summary>With a message.</summary>
		public MappingException(string message) : base(message) { }
	}

	/// <summary>A column reached by a CommonID: its SQL, its property and its value type.</summary>
	public sealed class ResolvedColumn
	{
		/// <summary>"alias"."column".</summary>
		public string Sql { get; internal set; }
		/// <summary>The property mapped to it (for a reference: the reference).</summary>
		public PropertyMap Property { get; internal set; }
		/// <summary>The CLR type of its values.</summary>
		public Type ValueType { get; internal set; }
		/// <summary>The alias of its table.</summary>
		public string Alias { get; internal set; }
		/// <summary>The column name, upper case.</summary>
		public string Column { get; internal set; }
	}

	/// <summary>
	/// One SELECT being built: the root table, the joins that CommonIDs reach (one per path,
	/// aliased by table name), and the parameters. It is the one resolver of CommonIDs and
	/// property paths for collections, where-ops, expressions, the schema loader and data source.
	/// </summary>
	public sealed class QueryContext
	{
		private readonly Dictionary<string, string> m_Joins = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, ComponentMap> m_JoinMaps = new Dictionary<string, ComponentMap>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> m_JoinSql = new List<string>();
		private readonly HashSet<string> m_Aliases;
		private readonly List<NpgsqlParameter> m_Params;
		private readonly Dictionary<string, KeyValuePair<string, ComponentMap>> m_Rooted = new Dictionary<string, KeyValuePair<string, ComponentMap>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>A query whose root is <paramref name="root"/> (null: set by the first CommonID).</summary>
		public QueryContext(ComponentMap root)
		{
			m_Aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			m_Params = new List<NpgsqlParameter>();
			if (root != null) SetRoot(root);
		}

		/// <summary>
		/// A query (root set by the first CommonID) whose parameters go into
		/// <paramref name="parameters"/>, shared with other queries of one statement (the parts of a UNION).
		/// </summary>
		internal static QueryContext SharingParameters(List<NpgsqlParameter> parameters)
		{
			return new QueryContext(parameters, null);
		}

		private QueryContext(List<NpgsqlParameter> parameters, ComponentMap root)
		{
			m_Aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			m_Params = parameters;
			if (root != null) SetRoot(root);
		}

		/// <summary>A sub-query of <paramref name="outer"/> (an EXISTS over a child collection): shares its parameters and aliases.</summary>
		private QueryContext(QueryContext outer, ComponentMap root)
		{
			m_Aliases = outer.m_Aliases;
			m_Params = outer.m_Params;
			SetRoot(root);
		}

		/// <summary>The root component's map.</summary>
		public ComponentMap Root { get; private set; }
		/// <summary>The root table's alias.</summary>
		public string RootAlias { get; private set; }
		/// <summary>The parameters added.</summary>
		public List<NpgsqlParameter> Parameters { get { return m_Params; } }

		/// <summary>Sets the root when none is set yet.</summary>
		public void EnsureRoot(ComponentMap root)
		{
			if (Root == null) SetRoot(root);
		}

		private void SetRoot(ComponentMap root)
		{
			if (!root.IsPersistent)
				throw new MappingException(root.Type.FullName + " has no table.");
			Root = root;
			RootAlias = NewAlias(root.Table);
		}

		private string NewAlias(string table)
		{
			string a = table.ToLowerInvariant();
			int n = 1;
			while (m_Aliases.Contains(a))
				a = table.ToLowerInvariant() + "_" + (++n);
			m_Aliases.Add(a);
			return a;
		}

		#region Parameters
		/// <summary>Adds a parameter and returns its name ("@p0").</summary>
		public string AddParameter(object value)
		{
			string name = "@p" + m_Params.Count;
			object v = value is DBNull || value == null ? DBNull.Value : DbValues.ToDb(value);
			if (v is DBNull && value is string) v = "";
			m_Params.Add(new NpgsqlParameter(name.Substring(1), v));
			return name;
		}

		private string AddTyped(object value, Type columnType)
		{
			string name = "@p" + m_Params.Count;
			m_Params.Add(new NpgsqlParameter(name.Substring(1), DbValues.ForColumn(value, columnType)));
			return name;
		}
		#endregion

		#region Resolution
		/// <summary>
		/// Resolves ("WorkManagement", "WorkOrder.ServiceRequest.ServiceRequestNumber"): the first
		/// part names the root component, each reference after it adds a LEFT JOIN, the last part
		/// is the column. A reference followed by its key resolves to the foreign key itself.
		/// </summary>
		public ResolvedColumn Resolve(string module, string commonId)
		{
			string[] segs;
			ComponentMap map;
			string alias, prefix;
			Locate(module, commonId, out segs, out map, out alias, out prefix);
			return ResolveFrom(map, alias, prefix, segs, 1);
		}

		/// <summary>
		/// The SQL of a CommonID compared with a value. A part of the CommonID that is a child
		/// collection of the component before it ("GroupProject.WorkOrders.IsCompleted") makes an
		/// EXISTS over the collection's rows of that component, with the rest of the CommonID
		/// compared inside it.
		/// </summary>
		public string Condition(string module, string commonId, ComparisonOperator op, object value)
		{
			string[] segs;
			ComponentMap map;
			string alias, prefix;
			Locate(module, commonId, out segs, out map, out alias, out prefix);
			return ConditionFrom(map, alias, prefix, segs, 1, op, value);
		}

		/// <summary>Where a CommonID starts: the root, or a component joined to it in reverse (<see cref="JoinReverse"/>).</summary>
		private void Locate(string module, string commonId, out string[] segs, out ComponentMap map, out string alias, out string prefix)
		{
			KeyValuePair<string, ComponentMap> rooted;
			string first = (commonId ?? "").Split('.')[0];
			if (Root != null && m_Rooted.TryGetValue(first, out rooted))
			{
				segs = commonId.Split('.');
				alias = rooted.Key;
				map = rooted.Value;
				prefix = first + ":";
				return;
			}
			segs = SplitCommonID(module, commonId);
			map = Root;
			alias = RootAlias;
			prefix = "";
		}

		private string ConditionFrom(ComponentMap map, string alias, string prefix, string[] segs, int start, ComparisonOperator op, object value)
		{
			ComponentMap m = map;
			for (int i = start; i < segs.Length - 1; i++)
			{
				PropertyMap pm = m.Find(segs[i]);
				if (pm != null)
				{
					if (!pm.IsReference || pm.RefMap == null) break;
					m = pm.RefMap;
					continue;
				}
				ChildCollection cc = ChildCollection.Of(m, segs[i]);
				if (cc == null) break;
				string ownerAlias = i == start ? alias : JoinPath(map, alias, prefix, segs, start, i);
				QueryContext sub = new QueryContext(this, cc.ItemMap);
				string link = SqlNames.Quote(sub.RootAlias) + "." + cc.ItemColumn.QuotedColumn + " = " + SqlNames.Quote(ownerAlias) + "." + cc.OwnerColumn(m).QuotedColumn;
				string inner = sub.ConditionFrom(sub.Root, sub.RootAlias, "", segs, i + 1, op, value);
				return "EXISTS (SELECT 1" + sub.From() + " WHERE " + link + " AND " + inner + ")";
			}
			return Compare(ResolveFrom(map, alias, prefix, segs, start), op, value);
		}

		/// <summary>Joins the references segs[start..end-1] from (map, alias) and gives the alias reached.</summary>
		private string JoinPath(ComponentMap map, string alias, string prefix, string[] segs, int start, int end)
		{
			string path = prefix;
			for (int i = start; i < end; i++)
			{
				PropertyMap pm = map.Find(segs[i]);
				if (pm == null || !pm.IsReference)
					throw new MappingException("'" + segs[i] + "' of " + map.Type.Name + " is no reference (" + string.Join(".", segs) + ")");
				path = path.Length == 0 || path.EndsWith(":") ? path + segs[i] : path + "." + segs[i];
				alias = Join(alias, path, pm);
				map = pm.RefMap;
			}
			return alias;
		}

		/// <summary>
		/// Joins a component that refers to the root ("ActivityDefinition.StandardWorkOrder" with
		/// root StandardWorkOrder): LEFT JOIN its table, aliased by its table name, on its foreign
		/// key. CommonIDs that start with that component then resolve from the join.
		/// </summary>
		public string JoinReverse(string module, string commonId)
		{
			string[] segs = (commonId ?? "").Split('.');
			KeyValuePair<string, ComponentMap> done;
			if (m_Rooted.TryGetValue(segs[0], out done)) return done.Key;
			ComponentMap m = MapRegistry.GetMap(MapRegistry.FindComponentClass(module, segs[0]));
			if (m == null || !m.IsPersistent)
				throw new MappingException("No component '" + segs[0] + "' in module " + module);
			PropertyMap pm = segs.Length == 2 ? m.Find(segs[1]) : null;
			if (pm == null || !pm.IsReference || pm.RefMap == null || pm.RefTarget == null || pm.RefMap.Table != Root.Table || pm.RefMap.Schema != Root.Schema)
				throw new MappingException(commonId + " is no reference of " + segs[0] + " to " + Root.Type.Name);
			string alias = NewAlias(m.Table);
			m_JoinSql.Add(" LEFT JOIN " + m.QuotedTable + " " + SqlNames.Quote(alias) + " ON " + SqlNames.Quote(alias) + "." + pm.QuotedColumn
				+ " = " + SqlNames.Quote(RootAlias) + "." + pm.RefTarget.QuotedColumn);
			m_Rooted[segs[0]] = new KeyValuePair<string, ComponentMap>(alias, m);
			return alias;
		}

		/// <summary>Resolves a CommonID that ends at a component to the alias of its table (joining it).</summary>
		public string ResolveTable(string module, string commonId, out ComponentMap map)
		{
			string[] segs = SplitCommonID(module, commonId);
			string alias = RootAlias;
			map = Root;
			string path = "";
			for (int i = 1; i < segs.Length; i++)
			{
				PropertyMap pm = map.Find(segs[i]);
				if (pm == null || !pm.IsReference)
					throw new MappingException("'" + segs[i] + "' is not a reference of " + map.Type.Name + " in " + commonId);
				path = path.Length == 0 ? segs[i] : path + "." + segs[i];
				alias = Join(alias, path, pm);
				map = m_JoinMaps[path];
			}
			return alias;
		}

		private string[] SplitCommonID(string module, string commonId)
		{
			if (string.IsNullOrEmpty(commonId))
				throw new MappingException("Empty CommonID");
			string[] segs = commonId.Split('.');
			Type t = MapRegistry.FindComponentClass(module, segs[0]);
			ComponentMap m = MapRegistry.GetMap(t);
			if (Root == null)
			{
				if (m == null)
					throw new MappingException("No component '" + segs[0] + "' in module " + module);
				SetRoot(m);
			}
			else if (m != Root && !string.Equals(segs[0], Root.Type.Name, StringComparison.OrdinalIgnoreCase))
			{
				bool sameTable = m != null && m.Table == Root.Table && m.Schema == Root.Schema;
				bool related = m != null && (m.Type.IsAssignableFrom(Root.Type) || Root.Type.IsAssignableFrom(m.Type));
				if (!sameTable && !related)
				{
					// A path from the root that starts with one of its references.
					if (Root.Find(segs[0]) != null)
					{
						string[] withRoot = new string[segs.Length + 1];
						withRoot[0] = Root.Type.Name;
						Array.Copy(segs, 0, withRoot, 1, segs.Length);
						return withRoot;
					}
					throw new MappingException("CommonID " + commonId + " does not start at " + Root.Type.Name);
				}
			}
			return segs;
		}

		/// <summary>Resolves a property path from the root ("Asset.AssetKey") starting at segs[start].</summary>
		public ResolvedColumn ResolvePath(string[] segs, int start)
		{
			return ResolveFrom(Root, RootAlias, "", segs, start);
		}

		private ResolvedColumn ResolveFrom(ComponentMap map, string alias, string prefix, string[] segs, int start)
		{
			string path = prefix;
			if (start >= segs.Length)
			{
				if (map.Key == null) throw new MappingException(map.Type.Name + " has no key");
				return Column(alias, map.Key);
			}
			for (int i = start; i < segs.Length; i++)
			{
				PropertyMap pm = map.Find(segs[i]);
				if (pm == null)
					throw new MappingException(map.Type.FullName + " has no mapped property '" + segs[i] + "' (" + string.Join(".", segs) + ")");
				if (i == segs.Length - 1)
					return Column(alias, pm);
				if (!pm.IsReference)
					throw new MappingException("'" + segs[i] + "' of " + map.Type.Name + " is no reference (" + string.Join(".", segs) + ")");
				ComponentMap rm = pm.RefMap;
				if (rm == null)
					throw new MappingException("No component class for " + pm.Property.PropertyType.FullName);
				if (i + 1 == segs.Length - 1 && rm.Find(segs[i + 1]) != null && rm.Find(segs[i + 1]) == pm.RefTarget)
				{
					ResolvedColumn fk = Column(alias, pm);
					return fk;
				}
				path = path.Length == 0 || path.EndsWith(":") ? path + segs[i] : path + "." + segs[i];
				alias = Join(alias, path, pm);
				map = rm;
			}
			throw new MappingException("Cannot resolve " + string.Join(".", segs));
		}

		private ResolvedColumn Column(string alias, PropertyMap pm)
		{
			ResolvedColumn rc = new ResolvedColumn();
			rc.Alias = alias;
			rc.Property = pm;
			rc.Column = pm.Column;
			rc.Sql = SqlNames.Quote(alias) + "." + pm.QuotedColumn;
			rc.ValueType = pm.ValueType;
			return rc;
		}

		private string Join(string fromAlias, string path, PropertyMap reference)
		{
			string alias;
			if (m_Joins.TryGetValue(path, out alias))
				return alias;
			ComponentMap rm = reference.RefMap;
			if (rm == null || !rm.IsPersistent)
				throw new MappingException("No table for " + reference.Property.PropertyType.FullName);
			PropertyMap target = reference.RefTarget;
			if (target == null)
				throw new MappingException(rm.Type.Name + " has no key or no property " + reference.RefProperty);
			alias = NewAlias(rm.Table);
			m_Joins[path] = alias;
			m_JoinMaps[path] = rm;
			m_JoinSql.Add(" LEFT JOIN " + rm.QuotedTable + " " + SqlNames.Quote(alias) + " ON " + SqlNames.Quote(alias) + "." + target.QuotedColumn
				+ " = " + SqlNames.Quote(fromAlias) + "." + reference.QuotedColumn);
			return alias;
		}

		/// <summary>FROM clause: the root table and the joins made so far.</summary>
		public string From()
		{
			StringBuilder sb = new StringBuilder(" FROM ");
			sb.Append(Root.QuotedTable).Append(' ').Append(SqlNames.Quote(RootAlias));
			foreach (string j in m_JoinSql) sb.Append(j);
			return sb.ToString();
		}
		#endregion

		#region Conditions
		/// <summary>The where-ops joined by their Concatinators ("" when none).</summary>
		public string Where(DBOperativeCollection ops, Concatinator defaultConcat)
		{
			StringBuilder sb = new StringBuilder();
			if (ops == null) return "";
			foreach (IDOperative op in ops)
			{
				DBOperative dbo = op as DBOperative;
				if (dbo == null) continue;
				IDOperativeByCommonID byId = dbo as IDOperativeByCommonID;
				if (byId != null && !byId.IsCondition) continue;
				string part = dbo.ToWhereSql(this);
				if (string.IsNullOrEmpty(part)) continue;
				if (sb.Length > 0)
				{
					Concatinator c = dbo.Concatinator;
					if (c == Concatinator.None || c == Concatinator.NotIn) c = defaultConcat;
					if (defaultConcat == Concatinator.Or && c == Concatinator.And && !(dbo is IDOpNestCollection)) c = Concatinator.Or;
					sb.Append(c == Concatinator.Or ? " OR " : " AND ");
				}
				sb.Append(part);
			}
			return sb.ToString();
		}

		/// <summary>The SQL comparing a column with a value.</summary>
		public string Compare(ResolvedColumn col, ComparisonOperator op, object value)
		{
			string c = col.Sql;
			Type vt = col.ValueType;
			bool isText = (Nullable.GetUnderlyingType(vt) ?? vt) == typeof(string);
			IDOpFreeForm ff = value as IDOpFreeForm;
			if (ff != null)
			{
				string sub = ff.ToWhereSql(this);
				bool isSelect = ff.IsSelect;
				switch (op)
				{
					case ComparisonOperator.Equal: return isSelect ? c + " = ANY " + sub : c + " = " + sub;
					case ComparisonOperator.NotEqual: return isSelect ? c + " <> ALL " + sub : c + " <> " + sub;
					case ComparisonOperator.Like:
					case ComparisonOperator.IncludingText: return "CAST(" + c + " AS text) ILIKE " + (isSelect ? "ANY " : "") + sub;
					case ComparisonOperator.In: return c + " IN " + sub;
					case ComparisonOperator.NotIn: return c + " NOT IN " + sub;
					default: return c + " " + SqlOp(op) + " " + sub;
				}
			}
			IDOperativeByCommonID other = value as IDOperativeByCommonID;
			if (other != null)
			{
				ResolvedColumn oc = Resolve(other.Module, other.CommonID);
				if (op == ComparisonOperator.NotEqual) return c + " IS DISTINCT FROM " + oc.Sql;
				return c + " " + SqlOp(op) + " " + oc.Sql;
			}
			bool isNullWord = value is string && string.Equals(((string)value).Trim(), "null", StringComparison.OrdinalIgnoreCase);
			switch (op)
			{
				case ComparisonOperator.IsNull:
					return c + " IS NULL";
				case ComparisonOperator.IsNotNull:
					return c + " IS NOT NULL";
				case ComparisonOperator.IsNullOrEmpty:
					return "(" + c + " IS NULL OR CAST(" + c + " AS text) = '')";
				case ComparisonOperator.NotEmpty:
					return "(" + c + " IS NOT NULL AND CAST(" + c + " AS text) <> '')";
				case ComparisonOperator.Equal:
					if (IsNullValue(value, col) || isNullWord)
						return isText ? "(" + c + " IS NULL OR " + c + " = '')" : c + " IS NULL";
					// key 1 of a reference is "none" (see ComponentEngine.NextKeySql): a null key is none too;
					// in a reference to its own table, the row with key 1 (the root) is not its own child
					if (IsNoneKey(value, col))
					{
						string none = "(" + c + " IS NULL OR " + c + " = " + AddTyped(value, vt) + ")";
						ComponentMap owner = col.Property.Owner;
						if (owner.Key == null || col.Property.RefMap != owner)
							return none;
						return "(" + none + " AND " + SqlNames.Quote(col.Alias) + "." + owner.Key.QuotedColumn + " <> " + AddTyped(value, vt) + ")";
					}
					return c + " = " + AddTyped(value, vt);
				case ComparisonOperator.NotEqual:
					if (IsNullValue(value, col) || isNullWord)
						return isText ? "(" + c + " IS NOT NULL AND " + c + " <> '')" : c + " IS NOT NULL";
					return c + " IS DISTINCT FROM " + AddTyped(value, vt);
				case ComparisonOperator.Like:
					return "CAST(" + c + " AS text) ILIKE " + AddParameter(Convert.ToString(value).Replace('*', '%'));
				case ComparisonOperator.IncludingText:
					return "CAST(" + c + " AS text) ILIKE " + AddParameter("%" + Convert.ToString(value) + "%");
				case ComparisonOperator.In:
				case ComparisonOperator.NotIn:
					{
						List<string> names = new List<string>();
						foreach (object o in Values(value))
							names.Add(AddTyped(o, vt));
						if (names.Count == 0)
							return op == ComparisonOperator.In ? "FALSE" : "TRUE";
						return c + (op == ComparisonOperator.In ? " IN (" : " NOT IN (") + string.Join(", ", names) + ")";
					}
				default:
					return c + " " + SqlOp(op) + " " + AddTyped(value, vt);
			}
		}

		/// <summary>True for the value 1 compared with a reference's key column: the key callers use for "none".</summary>
		private static bool IsNoneKey(object value, ResolvedColumn col)
		{
			return col.Property != null && col.Property.IsReference && !(value is string) && Converter.CastToDouble(value) == 1;
		}

		private static bool IsNullValue(object value, ResolvedColumn col)
		{
			if (value == null || value is DBNull) return true;
			if (value is DateTime && (DateTime)value == NullDefault.DateTimeDefault) return true;
			if (value is string && ((string)value).Length == 0) return true;
			if (col.Property != null && col.Property.IsReference && !(value is string) && Converter.CastToDouble(value) == 0) return true;
			return false;
		}

		private static IEnumerable Values(object value)
		{
			if (value == null) return new object[0];
			string s = value as string;
			if (s != null)
				return s.Split(',').Select(x => x.Trim().Trim('\'')).Where(x => x.Length > 0).Cast<object>().ToList();
			IEnumerable e = value as IEnumerable;
			if (e != null) return e;
			return new object[] { value };
		}

		/// <summary>The SQL operator of a plain comparison.</summary>
		public static string SqlOp(ComparisonOperator op)
		{
			switch (op)
			{
				case ComparisonOperator.Equal: return "=";
				case ComparisonOperator.NotEqual: return "<>";
				case ComparisonOperator.Greater: return ">";
				case ComparisonOperator.GreaterOrEqual: return ">=";
				case ComparisonOperator.Less: return "<";
				case ComparisonOperator.LessOrEqual: return "<=";
				case ComparisonOperator.Like: return "ILIKE";
				default: throw new MappingException("Operator " + op + " takes no plain value");
			}
		}
		#endregion

		#region Order
		/// <summary>ORDER BY clause of the sort list ("" when none).</summary>
		public string OrderBy(DBOperativeCollection order)
		{
			if (order == null || order.Count == 0) return "";
			List<string> parts = new List<string>();
			foreach (IDOperative op in order)
			{
				IDOperativeByCommonID o = op as IDOperativeByCommonID;
				if (o == null) continue;
				ResolvedColumn rc = Resolve(o.Module, o.CommonID);
				parts.Add(rc.Sql + (o.Direction == OrderByDirection.Descending ? " DESC" : " ASC"));
			}
			return parts.Count == 0 ? "" : " ORDER BY " + string.Join(", ", parts);
		}
		#endregion
	}
}
