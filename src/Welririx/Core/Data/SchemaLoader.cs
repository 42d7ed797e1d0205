using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core.Business;
using Welririx.Core.Data.Mapping;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Data
{
	/// <summary>
	/// The tables a query reads: a root component and the references (CommonIDs) joined to it.
	/// Made by <see cref="SchemaLoader"/>, read by <see cref="DataSource"/>.
	/// </summary>
	[Serializable]
	public class CDBSchema
	{
		internal CDBSchema(string module, Type root)
		{
			Module = module;
			RootType = root;
			Paths = new List<string>();
		}

		/// <summary>The module of the CommonIDs.</summary>
		public string Module { get; private set; }
		/// <summary>The root component class.</summary>
		public Type RootType { get; private set; }
		/// <summary>The CommonIDs of the joined tables.</summary>
		public List<string> Paths { get; private set; }
	}

	/// <summary>Builds a <see cref="CDBSchema"/> from CommonIDs, checking each against the mapping.</summary>
	public class SchemaLoader
	{
		private readonly CDBProvider m_Provider;

		/// <summary>A loader on a provider.</summary>
		public SchemaLoader(CDBProvider provider)
		{
			m_Provider = provider;
		}

		/// <summary>The provider.</summary>
		public CDBProvider Provider { get { return m_Provider; } }

		/// <summary>
		/// A new schema rooted at the CommonID's first part; when the CommonID goes further
		/// ("WorkOrder.Priority") that reference is joined too.
		/// </summary>
		public Result GenerateSchemaByCommonID(string module, string commonId, ref CDBSchema schema)
		{
			try
			{
				string first = (commonId ?? "").Split('.')[0];
				Type root = MapRegistry.FindComponentClass(module, first);
				if (root == null || MapRegistry.GetMap(root) == null)
					return new Result(this, 4001, ResultSeverity.Error, "No component " + first + " in module " + module);
				schema = new CDBSchema(module, root);
				return AddToSchemaByCommonID(module, commonId, ref schema);
			}
			catch (MappingException ex)
			{
				return new Result(this, 4002, ResultSeverity.Error, ex.Message, ex);
			}
		}

		/// <summary>Same as the ref form (a new schema is always made; <paramref name="scope"/> is as the mapping gives it).</summary>
		public Result GenerateSchemaByCommonID(string module, string commonId, out CDBSchema schema, Welririx.Core.Data.Mapping.MappingScope scope = Welririx.Core.Data.Mapping.MappingScope.Full)
		{
			schema = null;
			return GenerateSchemaByCommonID(module, commonId, ref schema);
		}

		/// <summary>Joins the reference a CommonID ends at to the schema (error when it is no reference of the root).</summary>
		public Result AddToSchemaByCommonID(string module, string commonId, ref CDBSchema schema)
		{
			if (schema == null)
				return GenerateSchemaByCommonID(module, commonId, ref schema);
			try
			{
				QueryContext ctx = new QueryContext(MapRegistry.GetMap(schema.RootType));
				if (commonId.IndexOf('.') > 0)
				{
					ComponentMap map;
					ctx.ResolveTable(module, commonId, out map);
					if (!schema.Paths.Contains(commonId, StringComparer.OrdinalIgnoreCase))
						schema.Paths.Add(commonId);
				}
				return Result.Success;
			}
			catch (MappingException ex)
			{
				return new Result(this, 4003, ResultSeverity.Error, ex.Message, ex);
			}
		}
	}

	/// <summary>
	/// Reads rows of a schema as one DataTable: the select-ops are the columns (named by their
	/// column name, upper case: WorkOrder.Activity.ActivityCode -> ACTCODE; a repeated name gets
	/// _2, _3), the where-ops the conditions, the order-ops the sort.
	/// </summary>
	public class DataSource
	{
		private CDBSchema m_Schema;
		private CDBProvider m_Provider;

		/// <summary>The most rows returned (0: no limit).</summary>
		public int MaxRecords { get; set; }

		/// <summary>Binds the data source to a schema and a provider.</summary>
		public Result Init(CDBSchema schema, CDBProvider provider)
		{
			if (schema == null)
				return new Result(this, 4010, ResultSeverity.Error, "No schema");
			m_Schema = schema;
			m_Provider = provider ?? CDBProvider.Default;
			return Result.Success;
		}

		/// <summary>Selects the rows into Tables[0] of <paramref name="data"/> (NoDataFound when none).</summary>
		public Result Select_AsSingleTable(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, ref DataSetPager data)
		{
			DataTablePager table;
			Result r = Select(select, where, order, out table);
			data = new DataSetPager();
			data.Tables.Add(table);
			return r;
		}

		/// <summary>Same as the ref form; <paramref name="maxRecords"/> above 0 limits the rows for this call.</summary>
		public Result Select_AsSingleTable(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, out DataSetPager data, int maxRecords = 0)
		{
			data = null;
			int keep = MaxRecords;
			if (maxRecords > 0) MaxRecords = maxRecords;
			try
			{
				return Select_AsSingleTable(select, where, order, ref data);
			}
			finally
			{
				MaxRecords = keep;
			}
		}

		/// <summary>Selects the rows into a table (NoDataFound when none).</summary>
		public Result Select(DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, out DataTablePager table)
		{
			table = new DataTablePager();
			if (m_Schema == null)
				return new Result(this, 4011, ResultSeverity.Error, "Data source not initialised");
			try
			{
				QueryContext ctx = new QueryContext(MapRegistry.GetMap(m_Schema.RootType));
				foreach (string path in m_Schema.Paths)
				{
					ComponentMap m;
					ctx.ResolveTable(m_Schema.Module, path, out m);
				}
				string sql = BuildSelect(ctx, select, where, order, MaxRecords);
				DataTable dt = m_Provider.Select(sql, ctx.Parameters);
				CaptionByCommonID(dt, select);
				table.Merge(dt);
				return dt.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return new Result(this, 4012, ResultSeverity.Error, "Search failed: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Gives each selected column (named after its table column, HISTKEY) its CommonID as caption
		/// (WorkOrder.WorkOrderNumber), so that grids whose columns bind CommonIDs find it.
		/// </summary>
		private static void CaptionByCommonID(DataTable dt, DBOperativeCollection select)
		{
			if (select == null) return;
			int i = 0;
			foreach (IDOperative op in select)
			{
				IDOperativeByCommonID c = op as IDOperativeByCommonID;
				if (c == null) continue;
				if (i < dt.Columns.Count) dt.Columns[i].Caption = c.CommonID;
				i++;
			}
		}

		/// <summary>The SELECT statement of select-, where- and order-ops on a query.</summary>
		internal static string BuildSelect(QueryContext ctx, DBOperativeCollection select, DBOperativeCollection where, DBOperativeCollection order, int limit)
		{
			List<string> cols = new List<string>();
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			if (select != null)
			{
				foreach (IDOperative op in select)
				{
					IDOperativeByCommonID c = op as IDOperativeByCommonID;
					if (c == null) continue;
					ResolvedColumn rc = ctx.Resolve(c.Module, c.CommonID);
					string name = rc.Column.ToUpperInvariant();
					int n = 1;
					while (names.Contains(name)) name = rc.Column.ToUpperInvariant() + "_" + (++n);
					names.Add(name);
					cols.Add(rc.Sql + " AS \"" + name + "\"");
				}
			}
			if (cols.Count == 0)
				foreach (PropertyMap pm in ctx.Root.Columns)
					cols.Add(SqlNames.Quote(ctx.RootAlias) + "." + pm.QuotedColumn + " AS \"" + pm.Column + "\"");
			string w = ctx.Where(where, Concatinator.And);
			string o = ctx.OrderBy(order);
			return "SELECT " + (select != null && select.IsDistinctSelection ? "DISTINCT " : "") + string.Join(", ", cols) + ctx.From() + (w.Length > 0 ? " WHERE " + w : "") + o + (limit > 0 ? " LIMIT " + limit : "");
		}
	}
}
