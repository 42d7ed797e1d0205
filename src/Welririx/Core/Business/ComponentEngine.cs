using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Npgsql;
using Welririx.Core.Data;
using Welririx.Core.Data.Mapping;

namespace Welririx.Core.Business
{
	/// <summary>
	/// The one engine that loads, adds, updates and deletes every component from its mapping,
	/// with parameters.
	/// </summary>
	public static class ComponentEngine
	{
		#region Select
		/// <summary>"SELECT alias.col, ..." of every mapped column of the root.</summary>
		internal static string SelectList(QueryContext ctx)
		{
			StringBuilder sb = new StringBuilder("SELECT ");
			bool first = true;
			foreach (PropertyMap pm in ctx.Root.Columns)
			{
				if (!first) sb.Append(", ");
				sb.Append(SqlNames.Quote(ctx.RootAlias)).Append('.').Append(pm.QuotedColumn);
				first = false;
			}
			return sb.ToString();
		}

		/// <summary>Runs a select of the root's columns with a where clause and order; returns the rows.</summary>
		internal static DataTable Select(CDBProvider provider, QueryContext ctx, string where, string orderBy, int limit)
		{
			string sql = SelectList(ctx) + ctx.From() + (string.IsNullOrEmpty(where) ? "" : " WHERE " + where) + (orderBy ?? "")
				+ (limit > 0 ? " LIMIT " + limit : "");
			return provider.Select(sql, ctx.Parameters);
		}

		/// <summary>Sets a component's properties and foreign keys from a row of <see cref="SelectList"/>.</summary>
		internal static void Fill(Component comp, ComponentMap map, DataRow row)
		{
			for (int i = 0; i < map.Columns.Count; i++)
			{
				PropertyMap pm = map.Columns[i];
				object v = row[i];
				if (pm.IsReference)
					comp.SetReferenceKey(pm, v is DBNull ? null : v);
				else
					pm.Property.SetValue(comp, DbValues.FromDb(v, pm.Property.PropertyType), null);
			}
			comp.SetLoaded(true);
			comp.ForgetLoadedChildren();
		}

		private static Result LoadWhere(Component comp, QueryContext ctx, string where)
		{
			try
			{
				DataTable dt = Select(comp.GetProvider(), ctx, where, null, 1);
				if (dt.Rows.Count == 0)
				{
					comp.SetLoaded(false);
					return Result.NoDataFound;
				}
				Fill(comp, ctx.Root, dt.Rows[0]);
				if (comp.ProcessCollectionsRecursively)
					return comp.LoadChildren();
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Failure(comp, 2010, "Load of " + comp.GetType().Name + " failed: " + ex.Message, ex);
			}
		}
		#endregion

		#region Loads
		/// <summary>Loads the row with the component's key.</summary>
		public static Result LoadByKey(Component comp)
		{
			ComponentMap map = comp.Map;
			if (map.Key == null)
				return Failure(comp, 2011, comp.GetType().Name + " has no key", null);
			return LoadByProperties(comp, new[] { map.Key });
		}

		/// <summary>Loads the first row whose columns equal the given properties (NULL where the value is its null default).</summary>
		public static Result LoadByProperties(IReadOnlyComponent component, IEnumerable<PropertyMap> props)
		{
			Component comp = component as Component;
			if (comp == null)
				return component.Load();
			try
			{
				QueryContext ctx = new QueryContext(comp.Map);
				string where = Conditions(comp, ctx, props, true);
				return LoadWhere(comp, ctx, where);
			}
			catch (Exception ex)
			{
				return Failure(comp, 2012, "Load of " + comp.GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>Loads the first row (in key order) matching the where-ops; with none, as <see cref="LoadBySetProperties"/>.</summary>
		public static Result LoadByOperatives(Component comp, DBOperativeCollection where)
		{
			if (where == null || where.Count == 0)
				return LoadBySetProperties(comp);
			try
			{
				QueryContext ctx = new QueryContext(comp.Map);
				string w = ctx.Where(where, Concatinator.And);
				string order = comp.Map.Key == null ? "" : " ORDER BY " + SqlNames.Quote(ctx.RootAlias) + "." + comp.Map.Key.QuotedColumn;
				DataTable dt = Select(comp.GetProvider(), ctx, w, order, 1);
				if (dt.Rows.Count == 0)
				{
					comp.SetLoaded(false);
					return Result.NoDataFound;
				}
				Fill(comp, ctx.Root, dt.Rows[0]);
				return comp.ProcessCollectionsRecursively ? comp.LoadChildren() : Result.Success;
			}
			catch (Exception ex)
			{
				return Failure(comp, 2013, "Load of " + comp.GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>Loads the first row matching the properties that have a value other than their null default.</summary>
		public static Result LoadBySetProperties(Component comp)
		{
			List<PropertyMap> set = comp.Map.Columns.Where(pm => !NullDefault.IsNullDefault(Value(comp, pm))).ToList();
			if (set.Count == 0)
				return Result.NoDataFound;
			return LoadByProperties(comp, set);
		}

		/// <summary>"col = @p AND ..." for the properties' current values.</summary>
		internal static string Conditions(Component comp, QueryContext ctx, IEnumerable<PropertyMap> props, bool nullMatchesNull)
		{
			List<string> parts = new List<string>();
			foreach (PropertyMap pm in props)
			{
				ResolvedColumn rc = ctx.ResolvePath(new[] { pm.Name }, 0);
				object v = Value(comp, pm);
				parts.Add(ctx.Compare(rc, ComparisonOperator.Equal, NullDefault.IsNullDefault(v) && nullMatchesNull ? null : v));
			}
			return string.Join(" AND ", parts);
		}

		/// <summary>A mapped member's value as stored: a property's value, a reference's key.</summary>
		internal static object Value(Component comp, PropertyMap pm)
		{
			return pm.IsReference ? comp.GetReferenceKey(pm) : pm.Property.GetValue(comp, null);
		}

		private static object DbValue(Component comp, PropertyMap pm)
		{
			object v = Value(comp, pm);
			if (pm.IsReference && v != null && !(v is string) && NullDefault.IsNullDefault(v)) return DBNull.Value;
			if (pm.IsReference && v != null) v = DbValues.ChangeType(v, pm.ValueType);
			return DbValues.ToDb(v);
		}
		#endregion

		#region Add, Update, Delete
		/// <summary>Inserts the component's row. An int/long key that is 0, or that was copied from another component, gets the next number.</summary>
		public static Result Insert(Component comp)
		{
			ComponentMap map = comp.Map;
			if (!map.IsPersistent)
				return Failure(comp, 2020, comp.GetType().Name + " has no table", null);
			try
			{
				List<NpgsqlParameter> ps = new List<NpgsqlParameter>();
				List<string> cols = new List<string>();
				List<string> vals = new List<string>();
				bool generateKey = false;
				if (map.Key != null)
				{
					Type kt = map.Key.Property.PropertyType;
					generateKey = (kt == typeof(int) || kt == typeof(long) || kt == typeof(short)) && (NullDefault.IsNullDefault(map.Key.Property.GetValue(comp, null)) || comp.KeyCopied);
				}
				foreach (PropertyMap pm in map.Columns)
				{
					cols.Add(pm.QuotedColumn);
					if (pm.IsKey && generateKey)
					{
						vals.Add(NextKeySql(map));
						continue;
					}
					string n = "p" + ps.Count;
					ps.Add(new NpgsqlParameter(n, DbValue(comp, pm)));
					vals.Add("@" + n);
				}
				string sql = "INSERT INTO " + map.QuotedTable + " (" + string.Join(", ", cols) + ") VALUES (" + string.Join(", ", vals) + ")";
				if (map.Key != null)
				{
					sql += " RETURNING " + map.Key.QuotedColumn;
					object key = comp.GetProvider().Scalar(sql, ps);
					map.Key.Property.SetValue(comp, DbValues.FromDb(key, map.Key.Property.PropertyType), null);
				}
				else
				{
					comp.GetProvider().Execute(sql, ps);
				}
				comp.SetLoaded(true);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Failure(comp, 2021, "Add of " + comp.GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// The SQL of the next key of a table: its sequence (made by the schema step), moved past
		/// the highest key present (rows loaded by seed.sql do not use the sequence). Key 1 is
		/// never given: callers use it for "none" (a reference set to 1 points at no row, or at
		/// the table's seeded placeholder or root row).
		/// </summary>
		internal static string NextKeySql(ComponentMap map)
		{
			string seq = "'" + KeySequence(map).Replace("'", "''") + "'";
			return "(SELECT setval(" + seq + ", GREATEST(nextval(" + seq + "), (SELECT COALESCE(MAX(" + map.Key.QuotedColumn + "), 0) + 1 FROM " + map.QuotedTable + "), 2)))";
		}

		/// <summary>The name of the key sequence of a table: "schema"."table_key_seq".</summary>
		public static string KeySequence(ComponentMap map)
		{
			return SqlNames.Quote(map.Schema) + "." + SqlNames.Quote(map.Table + "_KEY_SEQ");
		}

		/// <summary>Updates the row with the component's key; adds it when the key is not set or no row has it.</summary>
		public static Result Update(Component comp)
		{
			ComponentMap map = comp.Map;
			if (map.Key == null)
				return Failure(comp, 2030, comp.GetType().Name + " has no key to update by", null);
			object key = map.Key.Property.GetValue(comp, null);
			if (NullDefault.IsNullDefault(key))
				return Insert(comp);
			try
			{
				List<NpgsqlParameter> ps = new List<NpgsqlParameter>();
				List<string> sets = new List<string>();
				foreach (PropertyMap pm in map.Columns)
				{
					if (pm.IsKey) continue;
					string n = "p" + ps.Count;
					ps.Add(new NpgsqlParameter(n, DbValue(comp, pm)));
					sets.Add(pm.QuotedColumn + " = @" + n);
				}
				ps.Add(new NpgsqlParameter("k", DbValues.ToDb(key)));
				int rows = sets.Count == 0 ? 0 : comp.GetProvider().Execute("UPDATE " + map.QuotedTable + " SET " + string.Join(", ", sets) + " WHERE " + map.Key.QuotedColumn + " = @k", ps);
				if (rows == 0)
				{
					object exists = comp.GetProvider().Scalar("SELECT 1 FROM " + map.QuotedTable + " WHERE " + map.Key.QuotedColumn + " = @k", new[] { new NpgsqlParameter("k", DbValues.ToDb(key)) });
					if (exists == null)
						return Insert(comp);
				}
				comp.SetLoaded(true);
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Failure(comp, 2031, "Update of " + comp.GetType().Name + " failed: " + ex.Message, ex);
			}
		}

		/// <summary>Deletes the row with the component's key. NoDataFound when there was none.</summary>
		public static Result Delete(Component comp)
		{
			ComponentMap map = comp.Map;
			if (map.Key == null)
				return Failure(comp, 2040, comp.GetType().Name + " has no key to delete by", null);
			try
			{
				object key = map.Key.Property.GetValue(comp, null);
				int rows = comp.GetProvider().Execute("DELETE FROM " + map.QuotedTable + " WHERE " + map.Key.QuotedColumn + " = @k",
					new[] { new NpgsqlParameter("k", DbValues.ToDb(key)) });
				comp.SetLoaded(false);
				return rows == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return Failure(comp, 2041, "Delete of " + comp.GetType().Name + " failed: " + ex.Message, ex);
			}
		}
		#endregion

		/// <summary>
		/// A failure; one that PostgreSQL raised for an integrity constraint (SQLSTATE class 23:
		/// a duplicate key, a row still referenced ...) gets code BusinessMap.ERROR_CODE.ConstraintViolation.
		/// </summary>
		private static Result Failure(object source, long code, string message, Exception ex)
		{
			PostgresException pg = ex as PostgresException;
			if (pg != null && pg.SqlState != null && pg.SqlState.StartsWith("23", StringComparison.Ordinal))
				code = (long)BusinessMap.ERROR_CODE.ConstraintViolation;
			return new Result(source, code, ResultSeverity.Error, message, ex);
		}
	}
}
