using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;
using Welririx.Core.Data;

namespace Welririx.Core
{
	/// <summary>
	/// Runs SQL that applets write themselves, unchanged, with their parameters, on a provider
	/// (inside its open named transaction, if any).
	/// </summary>
	public static class DataServices
	{
		/// <summary>
		/// Runs a SELECT; <paramref name="data"/> holds its rows in Tables[0]. NoDataFound when
		/// it returns no rows (the empty table is still given).
		/// </summary>
		public static Result ExecSQL(CDBProvider provider, string sql, DBParameterCollection parameters, out DataSet data)
		{
			data = new DataSet();
			try
			{
				DataTable dt = (provider ?? CDBProvider.Default).Select(sql, parameters == null ? null : parameters.ToNpgsql());
				data.Tables.Add(dt);
				return dt.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				data.Tables.Add(new DataTable());
				return new Result("DataServices", 3010, ResultSeverity.Error, "SQL failed: " + ex.Message + " [" + sql + "]", ex);
			}
		}

		/// <summary>Runs an INSERT, UPDATE, DELETE or DDL statement.</summary>
		public static Result ExecSQLNonSelect(CDBProvider provider, string sql, DBParameterCollection parameters)
		{
			int rows;
			return ExecSQLNonSelect(provider, sql, parameters, out rows);
		}

		/// <summary>Runs an INSERT, UPDATE, DELETE or DDL statement and gives the rows it affected.</summary>
		public static Result ExecSQLNonSelect(CDBProvider provider, string sql, DBParameterCollection parameters, out int rowsAffected)
		{
			rowsAffected = 0;
			try
			{
				rowsAffected = (provider ?? CDBProvider.Default).Execute(sql, parameters == null ? null : parameters.ToNpgsql());
				return Result.Success;
			}
			catch (Exception ex)
			{
				return new Result("DataServices", 3011, ResultSeverity.Error, "SQL failed: " + ex.Message + " [" + sql + "]", ex);
			}
		}
	}
}
