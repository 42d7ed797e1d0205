/*
 * Checks two loads: RoadwayHistoryCollection sorts by the order operatives passed to Load, and
 * adding a Plan whose key is 1 gets a new key.
 */
using System;
using Welririx.AssetManagement.Roadway;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Planning;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>Loads by order-ops, plan numbering.</summary>
	public class LookupTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public LookupTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void HistoryLoadsInTheOrderOfTheOrderOps()
		{
			Roadway road = m_Db.Add(new Roadway { ID = m_Db.Prefix + "R" });
			// Added out of order so that only the sort can produce 3, 2, 1.
			foreach (int day in new[] { 3, 1, 2 })
			{
				RoadwayHistory h = new RoadwayHistory { OperationType = "Adjust", OperationDate = new DateTime(2026, 2, day) };
				h.Roadway = road;
				m_Db.Add(h);
			}
			DBOperativeCollection order = new DBOperativeCollection();
			order.Add(new IDOperativeByCommonID("AssetManagement", "RoadwayHistory.OperationDate", OrderByDirection.Descending));
			RoadwayHistoryCollection history = new RoadwayHistoryCollection { Roadway = road.AssetKey };
			// The empty collections fill the other operative slots; only the third one, holding
			// the descending OperationDate order, is given.
			Assert.True(history.Load(new DBOperativeCollection(), new DBOperativeCollection(), order).IsSuccess);
			Assert.Equal(new[] { 3, 2, 1 }, new[] { history[0].OperationDate.Day, history[1].OperationDate.Day, history[2].OperationDate.Day });
		}

		[Fact]
		public void PlanKeyOfOneIsANewPlan()
		{
			Plan first = m_Db.Add(new Plan { Code = m_Db.Prefix + "1", PlanKey = 1 });
			// Two plans both added with key 1 end up with distinct keys, neither of which is 1.
			Plan copy = m_Db.Add(new Plan { Code = m_Db.Prefix + "2", PlanKey = 1 });
			Assert.NotEqual(first.PlanKey, copy.PlanKey);
			Assert.NotEqual(1, copy.PlanKey);
		}
	}
}
