using System;
using System.Data;
using Welririx.Core;

namespace Welririx.ResourcesManager.Scheduling
{
	#region CostingData
	/// <summary>
	/// The rows that the schedule and usage group collections give the costs screens: one table
	/// whose columns are the cells those screens read back (gcOrdinal, gcID, gcUnitType,
	/// gcJobClass, gcTotalUsage, gcFromTime, gcToTime, gcScheduleKey, ...). The first character
	/// of gcOrdinal is the kind of resource: E employee, V vehicle, F fleet equipment, P plant equipment.
	/// </summary>
	internal static class CostingData
	{
		#region Columns
		private static readonly string[] s_Columns = { "gcOrdinal", "gcTaskKey", "gcUsageType", "gcID", "gcDescription", "gcUnitType", "gcJobClass", "gcTotalUsage", "gcFromTime", "gcToTime", "gcIsCosted", "gcScheduleKey" };
		private static readonly Type[] s_Types = { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(double), typeof(DateTime), typeof(DateTime), typeof(bool), typeof(int) };

		/// <summary>
		/// The first table of <paramref name="data"/>, made (with the data set when it is null)
		/// when missing; any of the columns it lacks are added.
		/// </summary>
		public static DataTable Table(ref DataSet data)
		{
			if (data == null) data = new DataSet();
			if (data.Tables.Count == 0) data.Tables.Add();
			DataTable t = data.Tables[0];
			for (int i = 0; i < s_Columns.Length; i++)
				if (!t.Columns.Contains(s_Columns[i]))
					t.Columns.Add(s_Columns[i], s_Types[i]);
			return t;
		}
		#endregion

		#region Rows
		/// <summary>
		/// Appends one row. The ordinal is the kind followed by the row's position in the table
		/// (V2, ...); an employee's row is named by the employee (E + employee ID: the costs
		/// screens ask for the job classes of the employee their row key names), by its position
		/// when the employee has a row already. The usage is the hours between from and to when
		/// both are set, else <paramref name="usage"/>.
		/// </summary>
		public static void AddRow(DataTable t, char kind, int taskKey, string usageType, string id, string description,
			string unitType, string jobClass, double usage, DateTime from, DateTime to, bool isCosted, int scheduleKey)
		{
			DataRow row = t.NewRow();
			string ordinal = kind.ToString() + (kind == 'E' && !string.IsNullOrEmpty(id) ? id : (t.Rows.Count + 1).ToString());
			foreach (DataRow other in t.Rows)
			{
				if (ordinal.Equals(other["gcOrdinal"]))
				{
					ordinal = kind.ToString() + (t.Rows.Count + 1).ToString();
					break;
				}
			}
			row["gcOrdinal"] = ordinal;
			row["gcTaskKey"] = taskKey > 0 ? taskKey.ToString() : string.Empty;
			row["gcUsageType"] = usageType ?? string.Empty;
			row["gcID"] = id ?? string.Empty;
			row["gcDescription"] = description ?? string.Empty;
			row["gcUnitType"] = unitType ?? string.Empty;
			row["gcJobClass"] = jobClass ?? string.Empty;
			if (from != DateTime.MinValue && to != DateTime.MinValue && to > from)
				usage = Math.Round((to - from).TotalHours, 2);
			row["gcTotalUsage"] = usage;
			row["gcFromTime"] = from == DateTime.MinValue ? (object)DBNull.Value : from;
			row["gcToTime"] = to == DateTime.MinValue ? (object)DBNull.Value : to;
			row["gcIsCosted"] = isCosted;
			row["gcScheduleKey"] = scheduleKey;
			t.Rows.Add(row);
		}
		#endregion
	}
	#endregion
}
