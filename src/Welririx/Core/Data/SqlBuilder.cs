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
			DataTablePager table = new DataTablePager();
			data.Tables.Add(table);
			try
			{
				QueryContext ctx = new QueryContext(null);
				foreach (string t in m_Tables)
				{
					// The first part sets the root; a longer CommonID joins its reference.
					ctx.Resolve(m_Module, t.IndexOf('.') > 0 ? t : t + "." + RootKeyOf(t));
					if (t.IndexOf('.') > 0)
					{
						ComponentMap m;
						ctx.ResolveTable(m_Module, t, out m);
					}
				}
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

		private string RootKeyOf(string componentId)
		{
			ComponentMap map = MapRegistry.GetMap(MapRegistry.FindComponentClass(m_Module, componentId));
			if (map == null || map.Key == null)
				throw new MappingException("No keyed component " + componentId + " in module " + m_Module);
			return map.Key.Name;
		}
	}
}
