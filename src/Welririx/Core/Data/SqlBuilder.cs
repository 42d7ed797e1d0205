using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
	/// <summary>
	/// Builds a query from CommonIDs: select columns, tables (joined references), where-ops and
	/// sorts, then runs it (<see cref="ExecuteSql"/>) or hands its lists to a collection's Load.
	/// </summary>
	public class SqlBuilder
	{
		private CDBProvider m_Provider;
		private string m_Module;
		private readonly List<string> m_Tables = new List<string>();

		/// <summary>A builder on the session's default provider.</summary>
		public SqlBuilder() : this(null) { }

		/// <summary>A builder on a provider.</summary>
		public SqlBuilder(CDBProvider provider)
		{
			m_Provider = provider;
			SelectOperatives = new DBOperativeCollection();
			WhereOperatives = new DBOperativeCollection();
			OrderOperatives = new DBOperativeCollection();
		}

		/// <summary>The select columns.</summary>
		public DBOperativeCollection SelectOperatives { get; private set; }
		/// <summary>The where-ops.</summary>
		public DBOperativeCollection WhereOperatives { get; private set; }
		/// <summary>The sorts.</summary>
		public DBOperativeCollection OrderOperatives { get; private set; }
		/// <summary>The most rows returned (0: no limit).</summary>
		public int MaxRecords { get; set; }

		/// <summary>Empties the query.</summary>
		public Result InitializeQuery()
		{
			SelectOperatives.Clear();
			WhereOperatives.Clear();
			OrderOperatives.Clear();
			m_Tables.Clear();
			m_Module = null;
			return Result.Success;
		}

		/// <summary>Adds a select column.</summary>
		public Result AddSelectColumn(string module, string commonId)
		{
			if (m_Module == null) m_Module = module;
			SelectOperatives.Add(new IDOperativeByCommonID(module, commonId));
			return Result.Success;
		}

		/// <summary>Selects every mapped column of a component ("CRM", "ServiceRequest").</summary>
		public Result SelectAllColumns(string module, string componentId)
		{
			Type t = MapRegistry.FindComponentClass(module, componentId);
			ComponentMap map = MapRegistry.GetMap(t);
			if (map == null)
				return new Result(this, 4020, ResultSeverity.Error, "No component " + componentId + " in module " + module);
			foreach (PropertyMap pm in map.Columns)
				AddSelectColumn(module, componentId + "." + pm.Name);
			return Result.Success;
		}

		/// <summary>Adds the table of a component or reference ("WorkManagement", "ActivityDetailType.ApplicationType").</summary>
		public Result AddTableToQuery(string module, string commonId)
		{
			if (m_Module == null) m_Module = module;
			if (!m_Tables.Contains(commonId)) m_Tables.Add(commonId);
			return Result.Success;
		}

		/// <summary>Adds a where-op.</summary>
		public Result AddWhereIDOperativeByCommonID(IDOperative op)
		{
			WhereOperatives.Add(op);
			return Result.Success;
		}

		/// <summary>Adds a nest of where-ops (a group in parentheses) to the where-ops.</summary>
		public Result AddWhereNestOperative(IDOpNestCollection nest)
		{
			if (nest == null)
				return new Result(this, 4022, ResultSeverity.Error, "No where-op nest to add");
			WhereOperatives.Add(nest);
			return Result.Success;
		}

		/// <summary>Replaces the where-ops.</summary>
		public Result SetAllWhereOperatives(DBOperativeCollection ops)
		{
			WhereOperatives = ops ?? new DBOperativeCollection();
			return Result.Success;
		}

		/// <summary>Adds an ascending sort.</summary>
		public Result AddOrderBy(string module, string commonId)
		{
			return AddOrderBy(module, commonId, OrderByDirection.Ascending);
		}

		/// <summary>Adds a sort.</summary>
		public Result AddOrderBy(string module, string commonId, OrderByDirection direction)
		{
			OrderOperatives.Add(new IDOperativeByCommonID(module, commonId, direction));
			return Result.Success;
		}

		/// <summary>Runs the query; Tables[0] of <paramref name="data"/> holds the rows (NoDataFound when none).</summary>
		public Result ExecuteSql(out DataSetPager data)
		{
			data = new DataSetPager();
			DataTablePager table = data.Tables.Add(new DataTablePager());
			try
			{
				QueryContext ctx = NewContext(new List<Npgsql.NpgsqlParameter>());
				string sql = DataSource.BuildSelect(ctx, SelectOperatives, WhereOperatives, OrderOperatives, MaxRecords);
				DataTable dt = (m_Provider ?? CDBProvider.Default).Select(sql, ctx.Parameters);
				table.Merge(dt);
				return dt.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 4021, ResultSeverity.Error, "Query failed: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Runs the query once per where list of <paramref name="unions"/> (each with the
		/// builder's select columns and tables, and its where-ops added to the builder's) and
		/// combines the rows with UNION ALL or UNION as each list says; the builder's sorts order
		/// the combined rows. Within one list a row is given once.
		/// </summary>
		public Result ExecuteSql(UnionList unions, out DataSetPager data)
		{
			data = new DataSetPager();
			DataTablePager table = data.Tables.Add(new DataTablePager());
			if (unions == null || unions.Count == 0)
				return ExecuteSql(out data);
			try
			{
				List<string> parts = new List<string>();
				List<Npgsql.NpgsqlParameter> ps = new List<Npgsql.NpgsqlParameter>();
				string order = "";
				for (int i = 0; i < unions.Count; i++)
				{
					// The parts share one parameter list, so parameter names do not repeat.
					QueryContext ctx = NewContext(ps);
					DBOperativeCollection where = new DBOperativeCollection();
					where.AddRange(WhereOperatives);
					where.AddRange(unions[i].Where);
					DBOperativeCollection select = new DBOperativeCollection();
					select.AddRange(SelectOperatives);
					select.IsDistinctSelection = true;
					parts.Add("(" + DataSource.BuildSelect(ctx, select, where, null, 0) + ")");
					if (i == 0) order = OutputOrder(ctx);
				}
				System.Text.StringBuilder sql = new System.Text.StringBuilder(parts[0]);
				for (int i = 1; i < parts.Count; i++)
					sql.Append(unions[i].Type == UnionType.Union ? " UNION " : " UNION ALL ").Append(parts[i]);
				sql.Append(order);
				if (MaxRecords > 0) sql.Append(" LIMIT ").Append(MaxRecords);
				DataTable dt = (m_Provider ?? CDBProvider.Default).Select(sql.ToString(), ps);
				table.Merge(dt);
				return dt.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 4023, ResultSeverity.Error, "Query failed: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// ORDER BY over the output columns for the sorts (after a UNION only selected columns can
		/// order the rows; a sort on a column that is not selected is left out).
		/// </summary>
		private string OutputOrder(QueryContext ctx)
		{
			Dictionary<string, string> outputName = new Dictionary<string, string>();
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (IDOperative sop in SelectOperatives)
			{
				IDOperativeByCommonID so = sop as IDOperativeByCommonID;
				if (so == null) continue;
				ResolvedColumn sc = ctx.Resolve(so.Module, so.CommonID);
				// Named as DataSource.BuildSelect names them: the column, then _2, _3 ...
				string name = sc.Column.ToUpperInvariant();
				int n = 1;
				while (names.Contains(name)) name = sc.Column.ToUpperInvariant() + "_" + (++n);
				names.Add(name);
				if (!outputName.ContainsKey(sc.Sql)) outputName[sc.Sql] = name;
			}
			List<string> parts = new List<string>();
			foreach (IDOperative op in OrderOperatives)
			{
				IDOperativeByCommonID o = op as IDOperativeByCommonID;
				if (o == null) continue;
				string name;
				if (outputName.TryGetValue(ctx.Resolve(o.Module, o.CommonID).Sql, out name))
					parts.Add("\"" + name + "\"" + (o.Direction == OrderByDirection.Descending ? " DESC" : " ASC"));
			}
			return parts.Count == 0 ? "" : " ORDER BY " + string.Join(", ", parts);
		}

		/// <summary>
		/// The query's tables: the root is the component of the first select column (else of the
		/// first table); a table under the root joins its references; a table of another
		/// component that refers to the root ("ActivityDefinition.StandardWorkOrder") is joined on
		/// that reference.
		/// </summary>
		private QueryContext NewContext(List<Npgsql.NpgsqlParameter> parameters)
		{
			QueryContext ctx = QueryContext.SharingParameters(parameters);
			foreach (IDOperative op in SelectOperatives)
			{
				IDOperativeByCommonID c = op as IDOperativeByCommonID;
				if (c == null) continue;
				if (m_Module == null) m_Module = c.Module;
				ctx.Resolve(c.Module, c.CommonID);
				break;
			}
			foreach (string t in m_Tables)
			{
				string first = t.Split('.')[0];
				if (ctx.Root == null)
					ctx.Resolve(m_Module, first + "." + RootKeyOf(first));
				ComponentMap m;
				bool underRoot = string.Equals(first, ctx.Root.Type.Name, StringComparison.OrdinalIgnoreCase)
					|| MapRegistry.GetMap(MapRegistry.FindComponentClass(m_Module, first)) == ctx.Root;
				if (underRoot)
				{
					if (t.IndexOf('.') > 0) ctx.ResolveTable(m_Module, t, out m);
				}
				else
				{
					ctx.JoinReverse(m_Module, t);
				}
			}
			return ctx;
		}

		private string RootKeyOf(string componentId)
		{
			ComponentMap map = MapRegistry.GetMap(MapRegistry.FindComponentClass(m_Module, componentId));
			if (map == null || map.Key == null)
				throw new MappingException("No keyed component " + componentId + " in module " + m_Module);
			return map.Key.Name;
		}
	}

	#region Unions
	/// <summary>How a where list of a <see cref="UnionList"/> joins the rows of the lists before it.</summary>
	public enum UnionType
	{
		/// <summary>UNION ALL: rows found by several lists are given once for each.</summary>
		UnionAll = 0,
		/// <summary>UNION: rows found by several lists are given once.</summary>
		Union = 1
	}

	/// <summary>One where list of a <see cref="UnionList"/>.</summary>
	[Serializable]
	public class UnionPart
	{
		/// <summary>A where list and how it joins the lists before it.</summary>
		public UnionPart(DBOperativeCollection where, UnionType type)
		{
			Where = where ?? new DBOperativeCollection();
			Type = type;
		}

		/// <summary>The where-ops of this part.</summary>
		public DBOperativeCollection Where { get; private set; }

		/// <summary>How its rows join those before.</summary>
		public UnionType Type { get; private set; }
	}

	/// <summary>
	/// Where lists whose searches are combined into one result (SqlBuilder.ExecuteSql(UnionList, ...)):
	/// each list is searched with the same columns and tables.
	/// </summary>
	[Serializable]
	public class UnionList : IEnumerable<UnionPart>
	{
		private readonly List<UnionPart> m_Parts = new List<UnionPart>();

		/// <summary>Adds a where list.</summary>
		public int Add(DBOperativeCollection where, UnionType type)
		{
			m_Parts.Add(new UnionPart(where, type));
			return m_Parts.Count - 1;
		}

		/// <summary>Number of lists.</summary>
		public int Count { get { return m_Parts.Count; } }

		/// <summary>The part at a position.</summary>
		public UnionPart this[int index] { get { return m_Parts[index]; } }

		/// <summary>Enumerates the parts.</summary>
		public IEnumerator<UnionPart> GetEnumerator() { return m_Parts.GetEnumerator(); }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_Parts.GetEnumerator(); }
	}
	#endregion
}
