/*
 * Brings the PostgreSQL database in line with the component mapping and fills it once.
 * EnsureCreated runs CreateMissing under a process-wide lock and, only when that succeeds,
 * LoadSeedIfEmpty; it remembers success so later calls return at once. CreateMissing opens a
 * "Schema" transaction and takes a PostgreSQL advisory lock. It then compares Wanted, built from
 * the MapRegistry maps, with information_schema, sends the needed DDL as one batch, and rewrites
 * the metadata table catalog in a nested "DBTableCatalog" transaction. Exceptions are caught and
 * returned as fatal Result values with codes 6001 to 6003.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Npgsql;
using Welririx.Core.Business;

namespace Welririx.Core.Data.Mapping
{
	/// <summary>
	/// Makes the database match the component mapping: creates the missing schemas, tables and
	/// columns of every mapped component class found by reflection, then loads
	/// App_Data/seed.sql when the database has no rows yet. Called when the application starts
	/// (Global.asax) and by the tests.
	/// </summary>
	public static class DatabaseSchema
	{
		/// <summary>
		/// Guards s_Done, so concurrent first calls in one process do the work once while the
		/// others wait for it.
		/// </summary>
		private static readonly object s_Lock = new object();
		/// <summary>
		/// Set only after a fully successful run; a failed run leaves it false, so the next call
		/// tries again.
		/// </summary>
		private static bool s_Done;

		/// <summary>Runs <see cref="CreateMissing"/> and <see cref="LoadSeedIfEmpty"/> once per process.</summary>
		public static Result EnsureCreated()
		{
			lock (s_Lock)
			{
				if (s_Done) return Result.Success;
				// Both steps use this one provider instance.
				CDBProvider provider = new CDBProvider();
				Result r = CreateMissing(provider);
				// The seed is skipped when schema creation fails, because its user count queries a
				// table that creation makes.
				if (r.IsSuccess)
					r += LoadSeedIfEmpty(provider, Path.Combine(ServerApplication.Path, "App_Data", "seed.sql"));
				s_Done = r.IsSuccess;
				return r;
			}
		}

		/// <summary>The tables the mapping asks for: table -> (column -> SQL type), key column first.</summary>
		public static Dictionary<string, List<KeyValuePair<string, string>>> Wanted(out Dictionary<string, string> keys)
		{
			// Keyed case-insensitively by "SCHEMA.TABLE", so classes mapped to the same table
			// merge their columns into one list.
			Dictionary<string, List<KeyValuePair<string, string>>> tables = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);
			keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Type t in MapRegistry.AllComponentTypes())
			{
				ComponentMap map = MapRegistry.GetMap(t);
				if (map == null || !map.IsPersistent || map.Columns.Count == 0) continue;
				string name = map.Schema + "." + map.Table;
				List<KeyValuePair<string, string>> cols;
				if (!tables.TryGetValue(name, out cols))
				{
					cols = new List<KeyValuePair<string, string>>();
					tables[name] = cols;
				}
				// The first class with a key decides the table's key column; later classes on the
				// same table can't change it.
				if (map.Key != null && !keys.ContainsKey(name))
					keys[name] = map.Key.Column;
				foreach (PropertyMap pm in map.Columns)
				{
					// A column name already listed keeps the SQL type of the first class that
					// mapped it.
					if (cols.Any(c => string.Equals(c.Key, pm.Column, StringComparison.OrdinalIgnoreCase))) continue;
					// A reference whose component class does not exist yet gets its column once it does.
					if (pm.IsReference && pm.RefTarget == null) continue;
					// For a reference, ValueType is the referenced property's type, so a reference
					// to an int key becomes an "integer" column.
					cols.Add(new KeyValuePair<string, string>(pm.Column, DbValues.SqlType(pm.ValueType)));
				}
			}
			return tables;
		}

		/// <summary>Creates the schemas, tables and columns that the mapping has and the database lacks.</summary>
		public static Result CreateMissing(CDBProvider provider)
		{
			// One process at a time changes the schema (others wait for the lock, then see its work).
			Result begun = provider.BeginTransaction("Schema");
			// A failed begin is returned as is, and no DDL runs.
			if (begun.HasFailed) return begun;
			Result r = CreateMissingLocked(provider);
			if (r.IsSuccess)
				return provider.Commit("Schema");
			// Any failure, including one in the catalog write, rolls the Schema transaction back.
			provider.Rollback("Schema");
			return r;
		}

		private static Result CreateMissingLocked(CDBProvider provider)
		{
			try
			{
				// A transaction-scoped advisory lock is released at commit or rollback, so a
				// second process blocks here until the first one's changes are committed.
				provider.Scalar("SELECT pg_advisory_xact_lock(727370)", null);
				Dictionary<string, string> keys;
				Dictionary<string, List<KeyValuePair<string, string>>> wanted = Wanted(out keys);
				// is_nullable is read so that the NOT NULL relaxation further down can find the
				// columns that refuse NULL.
				DataTable existing = provider.Select("SELECT table_schema, table_name, column_name, data_type, is_nullable FROM information_schema.columns WHERE table_schema NOT IN ('pg_catalog', 'information_schema')", null);
				HashSet<string> haveTables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				Dictionary<string, string> haveColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				List<string[]> notNull = new List<string[]>();
				foreach (DataRow r in existing.Rows)
				{
					// information_schema gives lower-case names and the mapping upper case; the
					// case-insensitive sets make "core_x.t" match "CORE_X.T".
					string table = r[0] + "." + r[1];
					haveTables.Add(table);
					haveColumns[table + "." + r[2]] = Convert.ToString(r[3]);
					if (Convert.ToString(r[4]) == "NO")
						notNull.Add(new[] { table, Convert.ToString(r[0]), Convert.ToString(r[1]), Convert.ToString(r[2]) });
				}
				HashSet<string> haveSchemas = new HashSet<string>(
					provider.Select("SELECT schema_name FROM information_schema.schemata", null).Rows.Cast<DataRow>().Select(r => (string)r[0]),
					StringComparer.OrdinalIgnoreCase);
				StringBuilder ddl = new StringBuilder();
				// Ordered by name so the DDL comes out in the same order on every run.
				foreach (KeyValuePair<string, List<KeyValuePair<string, string>>> t in wanted.OrderBy(x => x.Key))
				{
					// Wanted keys are "SCHEMA.TABLE", split here at the first dot.
					string schema = t.Key.Substring(0, t.Key.IndexOf('.'));
					string table = t.Key.Substring(t.Key.IndexOf('.') + 1);
					string qualified = SqlNames.Quote(schema) + "." + SqlNames.Quote(table);
					if (!haveSchemas.Contains(schema))
					{
						ddl.Append("CREATE SCHEMA IF NOT EXISTS ").Append(SqlNames.Quote(schema)).Append(";\n");
						haveSchemas.Add(schema);
					}
					string key;
					keys.TryGetValue(t.Key, out key);
					if (key != null)
					{
						// An integer-typed key gets a sequence, even on an existing table; for
						// table ACCESSUSER, Quote gives "accessuser_key_seq".
						string keyType = t.Value.First(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
						if (keyType == "integer" || keyType == "bigint" || keyType == "smallint")
							ddl.Append("CREATE SEQUENCE IF NOT EXISTS ").Append(SqlNames.Quote(schema)).Append('.').Append(SqlNames.Quote(table + "_KEY_SEQ")).Append(";\n");
					}
					// A new table gets all wanted columns at once, with the key as primary key; an
					// existing table only gets columns added or retyped.
					if (!haveTables.Contains(t.Key))
					{
						ddl.Append("CREATE TABLE IF NOT EXISTS ").Append(qualified).Append(" (");
						ddl.Append(string.Join(", ", t.Value.Select(c => SqlNames.Quote(c.Key) + " " + c.Value
							+ (key != null && string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase) ? " PRIMARY KEY" : ""))));
						ddl.Append(");\n");
					}
					else
					{
						// Example: a column stored as "integer" whose property is now bool, with
						// wanted type "varchar(1)", is altered USING NULLIF("x"::text,
						// '')::varchar(1).
						foreach (KeyValuePair<string, string> c in t.Value)
						{
							string have;
							if (!haveColumns.TryGetValue(t.Key + "." + c.Key, out have))
								ddl.Append("ALTER TABLE ").Append(qualified).Append(" ADD COLUMN IF NOT EXISTS ").Append(SqlNames.Quote(c.Key)).Append(' ').Append(c.Value).Append(";\n");
							else if (!SameType(have, c.Value))
								// The mapping changed the column's type: the values are converted through text.
								ddl.Append("ALTER TABLE ").Append(qualified).Append(" ALTER COLUMN ").Append(SqlNames.Quote(c.Key)).Append(" TYPE ").Append(c.Value)
									.Append(" USING NULLIF(").Append(SqlNames.Quote(c.Key)).Append("::text, '')::").Append(c.Value).Append(";\n");
						}
					}
				}
				// A column the mapping no longer has (a renamed key) must not refuse the rows added
				// without it: its primary key is dropped and it may be NULL.
				Dictionary<string, string> pkOf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (DataRow r in provider.Select("SELECT k.table_schema, k.table_name, k.column_name, k.constraint_name FROM information_schema.key_column_usage k"
					+ " JOIN information_schema.table_constraints c ON c.constraint_schema = k.constraint_schema AND c.constraint_name = k.constraint_name"
					+ " WHERE c.constraint_type = 'PRIMARY KEY'", null).Rows)
					pkOf[r[0] + "." + r[1] + "." + r[2]] = Convert.ToString(r[3]);
				// Only tables the mapping still wants are relaxed, and only in columns it no
				// longer lists.
				foreach (string[] c in notNull)
				{
					List<KeyValuePair<string, string>> cols;
					if (!wanted.TryGetValue(c[0], out cols) || cols.Any(x => string.Equals(x.Key, c[3], StringComparison.OrdinalIgnoreCase)))
						continue;
					string qualified = SqlNames.Quote(c[1]) + "." + SqlNames.Quote(c[2]);
					string pk;
					// The primary key is dropped first, since PostgreSQL refuses DROP NOT NULL on
					// a primary key column.
					if (pkOf.TryGetValue(c[0] + "." + c[3], out pk))
						ddl.Append("ALTER TABLE ").Append(qualified).Append(" DROP CONSTRAINT IF EXISTS \"").Append(pk.Replace("\"", "")).Append("\";\n");
					ddl.Append("ALTER TABLE ").Append(qualified).Append(" ALTER COLUMN ").Append(SqlNames.Quote(c[3])).Append(" DROP NOT NULL;\n");
				}
				// All DDL goes in one Execute inside the Schema transaction.
				if (ddl.Length > 0)
					provider.Execute(ddl.ToString(), null);
				// The catalog is rewritten on every run, even when no DDL was needed.
				return WriteTableCatalog(provider);
			}
			catch (Exception ex)
			{
				return new Result("DatabaseSchema", 6001, ResultSeverity.Fatal, "Could not create the database schema: " + ex.Message, ex);
			}
		}

		/// <summary>Rewrites METADATA.DBTABLE (CommonID -> table) from the mapping.</summary>
		private static Result WriteTableCatalog(CDBProvider provider)
		{
			Result r = provider.BeginTransaction("DBTableCatalog");
			if (r.HasFailed) return r;
			try
			{
				// Delete then insert, with keys 1..n in FullName order, so an unchanged set of
				// classes gets the same keys on every run.
				provider.Execute("DELETE FROM \"metadata\".\"dbtable\"", null);
				int key = 0;
				StringBuilder sql = new StringBuilder();
				List<NpgsqlParameter> ps = new List<NpgsqlParameter>();
				foreach (Type t in MapRegistry.AllComponentTypes().OrderBy(x => x.FullName))
				{
					ComponentMap map = MapRegistry.GetMap(t);
					if (map == null || !map.IsPersistent || map.Columns.Count == 0) continue;
					key++;
					// Parameter names keep counting across statements (p0..p3, then p4..p7)
					// because all inserts go in one batch.
					int n = ps.Count;
					sql.Append("INSERT INTO \"metadata\".\"dbtable\" (\"dbtablekey\", \"commonid\", \"name\", \"schemaname\", \"classname\") VALUES (")
						.Append(key).Append(", @p").Append(n).Append(", @p").Append(n + 1).Append(", @p").Append(n + 2).Append(", @p").Append(n + 3).Append(");\n");
					// commonid holds the bare class name, so equally named classes in different
					// namespaces get equal commonid values.
					ps.Add(new NpgsqlParameter("p" + n, t.Name));
					ps.Add(new NpgsqlParameter("p" + (n + 1), map.Table));
					ps.Add(new NpgsqlParameter("p" + (n + 2), map.Schema));
					ps.Add(new NpgsqlParameter("p" + (n + 3), t.FullName));
				}
				if (sql.Length > 0)
					provider.Execute(sql.ToString(), ps);
				return provider.Commit("DBTableCatalog");
			}
			catch (Exception ex)
			{
				provider.Rollback("DBTableCatalog");
				return new Result("DatabaseSchema", 6003, ResultSeverity.Fatal, "Could not write METADATA.DBTABLE: " + ex.Message, ex);
			}
		}

		/// <summary>True when PostgreSQL's data_type names the SQL type the mapping asks for.</summary>
		private static bool SameType(string dataType, string sqlType)
		{
			// information_schema spells types its own way; without these cases every varchar(1)
			// and timestamp column would differ from its wanted type on each start and be retyped.
			// The varchar length is not compared.
			switch (sqlType)
			{
				case "varchar(1)": return dataType == "character varying";
				case "timestamp": return dataType == "timestamp without time zone";
				default: return string.Equals(dataType, sqlType, StringComparison.OrdinalIgnoreCase);
			}
		}

		/// <summary>
		/// Runs the seed script when the database holds no user yet (table
		/// CORE_ACCESSCONTROL.ACCESSUSER is empty). No file: nothing to load.
		/// </summary>
		public static Result LoadSeedIfEmpty(CDBProvider provider, string seedFile)
		{
			try
			{
				if (!File.Exists(seedFile))
					return Result.Success;
				// Only the user table's row count decides whether the database is empty; rows in
				// other tables are not counted.
				object n = provider.Scalar("SELECT COUNT(*) FROM \"core_accesscontrol\".\"accessuser\"", null);
				if (Converter.CastToInt(n) > 0)
					return Result.Success;
				Result r = provider.BeginTransaction("Seed");
				if (r.HasFailed) return r;
				try
				{
					// The whole file runs as one command in the Seed transaction, so one failing
					// statement undoes all of it.
					provider.Execute(File.ReadAllText(seedFile), null);
				}
				catch (Exception)
				{
					// Rolled back before rethrowing, so the outer catch can turn the error into a
					// 6002 result.
					provider.Rollback("Seed");
					throw;
				}
				return provider.Commit("Seed");
			}
			catch (Exception ex)
			{
				return new Result("DatabaseSchema", 6002, ResultSeverity.Fatal, "Could not load " + seedFile + ": " + ex.Message, ex);
			}
		}
	}
}
