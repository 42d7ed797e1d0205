using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Npgsql;

namespace Welririx.Core.Data
{
	/// <summary>The database product behind a provider.</summary>
	public enum PlatformVendor
	{
		/// <summary>PostgreSQL (the only one used).</summary>
		PostgreSQL,
		/// <summary>Oracle.</summary>
		Oracle,
		/// <summary>SQL Server.</summary>
		SqlServer
	}

	/// <summary>
	/// The database connection of a user (one per session): runs commands, and holds named
	/// transactions. The first <see cref="BeginTransaction"/> opens a database transaction; a
	/// nested one with another name is a savepoint. Commit or Rollback of the outermost name
	/// ends the database transaction; of an inner name releases or rolls back to its savepoint.
	/// Outside a transaction each command opens and closes its own connection.
	/// </summary>
	[Serializable]
	public class CDBProvider
	{
		private const string DefaultConnectionString = "Host=127.0.0.1;Port=55432;Username=postgres;Database=welririx";

		[NonSerialized] private NpgsqlConnection m_Connection;
		[NonSerialized] private NpgsqlTransaction m_Transaction;
		[NonSerialized] private List<string> m_Names = new List<string>();
		private readonly string m_ConnectionString;
		[NonSerialized] private object m_LockObj;

		private object m_Lock
		{
			get
			{
				if (m_LockObj == null) System.Threading.Interlocked.CompareExchange(ref m_LockObj, new object(), null);
				return m_LockObj;
			}
		}

		#region Construction
		/// <summary>A provider on the application's connection string.</summary>
		public CDBProvider() : this(ConnectionString) { }

		/// <summary>A provider on a connection string.</summary>
		public CDBProvider(string connectionString)
		{
			m_ConnectionString = connectionString;
		}

		/// <summary>
		/// The application's connection string: connectionStrings["Welririx"] of the
		/// configuration, else the environment variable WELRIRIX_DB, else the local default;
		/// its port is the one start.sh started the database on (PGPORT) where that is set.
		/// </summary>
		public static string ConnectionString
		{
			get
			{
				string conn = null;
				try
				{
					ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["Welririx"];
					if (cs != null && !string.IsNullOrEmpty(cs.ConnectionString))
						conn = cs.ConnectionString;
				}
				catch (Exception)
				{
					// No readable configuration (e.g. a test host with a stand-in web context): the
					// environment variable or the local default below.
				}
				if (conn == null)
				{
					string env = Environment.GetEnvironmentVariable("WELRIRIX_DB");
					conn = string.IsNullOrEmpty(env) ? DefaultConnectionString : env;
				}
				string port = Environment.GetEnvironmentVariable("PGPORT");
				if (string.IsNullOrEmpty(port))
					return conn;
				NpgsqlConnectionStringBuilder b = new NpgsqlConnectionStringBuilder(conn);
				b.Port = int.Parse(port);
				return b.ConnectionString;
			}
		}

		[ThreadStatic] private static CDBProvider t_Default;

		/// <summary>
		/// The default provider: in a web request the one kept in the user's session, else one
		/// per thread.
		/// </summary>
		public static CDBProvider Default
		{
			get
			{
				System.Web.HttpContext http = System.Web.HttpContext.Current;
				if (http != null && http.Session != null)
				{
					CDBProvider p = http.Session["Welririx.CDBProvider"] as CDBProvider;
					if (p == null)
					{
						p = new CDBProvider();
						http.Session["Welririx.CDBProvider"] = p;
					}
					return p;
				}
				if (t_Default == null)
					t_Default = new CDBProvider();
				return t_Default;
			}
		}
		#endregion

		#region Properties
		/// <summary>The database product.</summary>
		public PlatformVendor PlatformVendor { get { return PlatformVendor.PostgreSQL; } }

		private List<string> Names
		{
			get
			{
				if (m_Names == null) m_Names = new List<string>();
				return m_Names;
			}
		}
		#endregion

		#region Transactions
		/// <summary>Begins a named transaction (a savepoint when one is open already).</summary>
		public Result BeginTransaction(string name)
		{
			lock (m_Lock)
			{
				try
				{
					name = string.IsNullOrEmpty(name) ? "T" + Names.Count : name;
					if (m_Transaction == null)
					{
						m_Connection = Open();
						m_Transaction = m_Connection.BeginTransaction();
						Names.Clear();
					}
					else
					{
						Exec("SAVEPOINT " + SavepointName(name));
					}
					Names.Add(name);
					return Result.Success;
				}
				catch (Exception ex)
				{
					Close();
					return new Result(this, 3001, ResultSeverity.Error, "Could not begin transaction " + name + ": " + ex.Message, ex);
				}
			}
		}

		/// <summary>Commits the named transaction (and any opened after it).</summary>
		public Result Commit(string name)
		{
			lock (m_Lock)
			{
				int i = IndexOf(name);
				if (i < 0)
					return new Result(this, 3002, ResultSeverity.Error, "No open transaction named " + name);
				try
				{
					if (i == 0)
					{
						m_Transaction.Commit();
						Close();
					}
					else
					{
						Exec("RELEASE SAVEPOINT " + SavepointName(Names[i]));
						Names.RemoveRange(i, Names.Count - i);
					}
					return Result.Success;
				}
				catch (Exception ex)
				{
					Close();
					return new Result(this, 3003, ResultSeverity.Error, "Could not commit transaction " + name + ": " + ex.Message, ex);
				}
			}
		}

		/// <summary>Commits the innermost open transaction.</summary>
		public Result Commit()
		{
			return Names.Count == 0 ? new Result(this, 3002, ResultSeverity.Error, "No open transaction") : Commit(Names[Names.Count - 1]);
		}

		/// <summary>
		/// Rolls the named transaction back (and any opened after it). A name that is not open
		/// has nothing to undo: success.
		/// </summary>
		public Result Rollback(string name)
		{
			lock (m_Lock)
			{
				int i = IndexOf(name);
				if (i < 0)
					return Result.Success;
				try
				{
					if (i == 0)
					{
						m_Transaction.Rollback();
						Close();
					}
					else
					{
						Exec("ROLLBACK TO SAVEPOINT " + SavepointName(Names[i]));
						Exec("RELEASE SAVEPOINT " + SavepointName(Names[i]));
						Names.RemoveRange(i, Names.Count - i);
					}
					return Result.Success;
				}
				catch (Exception ex)
				{
					Close();
					return new Result(this, 3004, ResultSeverity.Error, "Could not roll back transaction " + name + ": " + ex.Message, ex);
				}
			}
		}

		/// <summary>Rolls the innermost open transaction back.</summary>
		public Result Rollback()
		{
			return Names.Count == 0 ? Result.Success : Rollback(Names[Names.Count - 1]);
		}

		/// <summary>Alias of <see cref="Rollback(string)"/>.</summary>
		public Result RollBack(string name) { return Rollback(name); }

		private int IndexOf(string name)
		{
			if (m_Transaction == null) return -1;
			return Names.FindLastIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
		}

		private static string SavepointName(string name)
		{
			return "\"sp_" + name.Replace("\"", "") + "\"";
		}

		private void Close()
		{
			if (m_Transaction != null) { try { m_Transaction.Dispose(); } catch (Exception) { } }
			if (m_Connection != null) { try { m_Connection.Dispose(); } catch (Exception) { } }
			m_Transaction = null;
			m_Connection = null;
			Names.Clear();
		}

		private void Exec(string sql)
		{
			using (NpgsqlCommand cmd = new NpgsqlCommand(sql, m_Connection, m_Transaction))
				cmd.ExecuteNonQuery();
		}
		#endregion

		#region Commands
		private NpgsqlConnection Open()
		{
			NpgsqlConnection c = new NpgsqlConnection(m_ConnectionString);
			c.Open();
			return c;
		}

		/// <summary>
		/// Runs <paramref name="work"/> with a command on this provider's connection (inside the
		/// open transaction, if any). When a command fails inside an inner named transaction,
		/// the statement's effects are undone so the transaction stays usable.
		/// </summary>
		public T Run<T>(Func<NpgsqlCommand, T> work)
		{
			lock (m_Lock)
			{
				if (m_Transaction != null)
				{
					using (NpgsqlCommand cmd = m_Connection.CreateCommand())
					{
						cmd.Transaction = m_Transaction;
						Exec("SAVEPOINT welririx_stmt");
						try
						{
							T r = work(cmd);
							Exec("RELEASE SAVEPOINT welririx_stmt");
							return r;
						}
						catch (Exception)
						{
							try { Exec("ROLLBACK TO SAVEPOINT welririx_stmt"); } catch (Exception) { }
							throw;
						}
					}
				}
				using (NpgsqlConnection c = Open())
				using (NpgsqlCommand cmd = c.CreateCommand())
				{
					return work(cmd);
				}
			}
		}

		/// <summary>Runs a SELECT and returns its rows as a DataTable.</summary>
		public DataTable Select(string sql, IEnumerable<NpgsqlParameter> parameters)
		{
			return Run(cmd =>
			{
				cmd.CommandText = sql;
				if (parameters != null)
					foreach (NpgsqlParameter p in parameters) cmd.Parameters.Add(p.Clone());
				DataTable dt = new DataTable();
				using (NpgsqlDataReader r = cmd.ExecuteReader())
				{
					dt.Load(r);
				}
				return dt;
			});
		}

		/// <summary>Runs a statement and returns the rows it affected.</summary>
		public int Execute(string sql, IEnumerable<NpgsqlParameter> parameters)
		{
			return Run(cmd =>
			{
				cmd.CommandText = sql;
				if (parameters != null)
					foreach (NpgsqlParameter p in parameters) cmd.Parameters.Add(p.Clone());
				return cmd.ExecuteNonQuery();
			});
		}

		/// <summary>Runs a statement and returns the first column of the first row (null when none).</summary>
		public object Scalar(string sql, IEnumerable<NpgsqlParameter> parameters)
		{
			return Run(cmd =>
			{
				cmd.CommandText = sql;
				if (parameters != null)
					foreach (NpgsqlParameter p in parameters) cmd.Parameters.Add(p.Clone());
				object o = cmd.ExecuteScalar();
				return o is DBNull ? null : o;
			});
		}
		#endregion

		#region Name
		/// <summary>The provider's name: "PostgreSQL:host/database" (no credentials).</summary>
		public override string ToString()
		{
			try
			{
				NpgsqlConnectionStringBuilder b = new NpgsqlConnectionStringBuilder(m_ConnectionString);
				return "PostgreSQL:" + b.Host + "/" + b.Database;
			}
			catch (ArgumentException)
			{
				return "PostgreSQL";
			}
		}

		/// <summary>A provider where its name is wanted (see <see cref="ToString"/>).</summary>
		public static implicit operator string(CDBProvider provider)
		{
			return provider == null ? null : provider.ToString();
		}
		#endregion

		#region Value readers
		/// <summary>A database value as an int (NULL: 0).</summary>
		public int GetInt(object value) { return Converter.CastToInt(value); }

		#endregion
	}
}
