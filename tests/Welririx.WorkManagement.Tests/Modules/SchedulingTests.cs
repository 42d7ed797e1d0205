/*
 * Checks the costing rows that EmployeeScheduleCollection and UsageGroupType write into a DataSet
 * passed by ref. One test starts from an existing table so that the rows are seen to be appended.
 * The other passes null and reads the data set it gets back.
 */
using System;
using System.Data;
using Welririx.Core;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>The costing rows that the schedule collections and usage groups give the costs screens.</summary>
	public class SchedulingTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public SchedulingTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void EmployeeSchedulesAppendRowsWithTheirHours()
		{
			Employee emp = m_Db.Add(new Employee { EmployeeID = m_Db.Prefix + "E", Name = "Test" });
			DateTime start = new DateTime(2026, 3, 2, 8, 0, 0);
			EmployeeSchedule s = new EmployeeSchedule { JobClass = "OPER", ScheduledStartDateTime = start, ScheduledCompletionDateTime = start.AddHours(2.5) };
			s.Employee = emp;
			m_Db.Add(s);

			EmployeeScheduleCollection schedules = new EmployeeScheduleCollection { Employee = emp.EmployeeID };
			Assert.True(schedules.Load().IsSuccess);
			DataSet data = new DataSet();
			// A pre-existing row, X1, so the schedule's row must be appended at index 1.
			data.Tables.Add().Columns.Add("gcOrdinal", typeof(string));
			data.Tables[0].Rows.Add("X1");
			Assert.True(schedules.GetCostingData(ref data).IsSuccess);

			DataRow row = data.Tables[0].Rows[1];
			// The ordinal is E followed by the employee ID.
			Assert.Equal("E" + emp.EmployeeID, row["gcOrdinal"]);
			Assert.Equal(emp.EmployeeID, row["gcID"]);
			Assert.Equal("OPER", row["gcJobClass"]);
			// Hours from 08:00 to 10:30 give 2.5 of total usage.
			Assert.Equal(2.5, (double)row["gcTotalUsage"]);
			Assert.Equal(s.ScheduleKey, (int)row["gcScheduleKey"]);
		}

		[Fact]
		public void UsageGroupGivesItsResourcesWithDefaultUsage()
		{
			UsageGroupType group = m_Db.Add(new UsageGroupType { Code = m_Db.Prefix + "G" });
			UsageGroupItem truck = new UsageGroupItem { ResourceKind = "V", ID = "T-1", UnitType = "TRUCK", DefaultUsage = 3 };
			truck.UsageGroupKey = group;
			m_Db.Add(truck);

			UsageGroupType read = new UsageGroupType { UsageGroupKey = group.UsageGroupKey };
			Assert.True(read.LoadByKey().IsSuccess);
			DataSet data = null;
			// Null in, a filled data set out, whose first row is the truck.
			Assert.True(read.GetCostingData(ref data).IsSuccess);
			DataRow row = data.Tables[0].Rows[0];
			Assert.StartsWith("V", (string)row["gcOrdinal"]);
			Assert.Equal("TRUCK", row["gcUnitType"]);
			Assert.Equal(3.0, (double)row["gcTotalUsage"]);

			UsageGroupType empty = m_Db.Add(new UsageGroupType { Code = m_Db.Prefix + "H" });
			DataSet none = null;
			// A group with no items gives NoDataFound instead of an empty row set.
			Assert.True(empty.GetCostingData(ref none).IsNoDataFound);
		}
	}
}
