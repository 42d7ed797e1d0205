using System;
using Welririx.AssetManagement.Roadway;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Planning;
using Welririx.Property;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>Loads by expression and by order-ops, plan numbering, address text.</summary>
	public class LookupTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public LookupTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		[Fact]
		public void StockLocationLoadsTheFirstMatchOfAnExpression()
		{
			StockArea area = m_Db.Add(new StockArea { StockArea = m_Db.Prefix + "A" });
			StockLocation deleted = new StockLocation { LocationName = "BIN1", IsDeleted = 1 };
			deleted.StockArea = area;
			m_Db.Add(deleted);
			StockLocation live = new StockLocation { LocationName = "BIN1" };
			live.StockArea = area;
			m_Db.Add(live);

			int areaKey = area.StockAreaKey;
			StockLocation found = new StockLocation();
			Assert.True(found.Load(l => l.StockArea.StockAreaKey == areaKey && l.LocationName == "BIN1" && l.IsDeleted == 0).IsSuccess);
			Assert.Equal(live.StockLocationKey, found.StockLocationKey);
			Assert.True(found.IsLoaded);
			Assert.True(new StockLocation().Load(l => l.StockArea.StockAreaKey == areaKey && l.LocationName == "NONE").IsNoDataFound);
		}

		[Fact]
		public void HistoryLoadsInTheOrderOfTheOrderOps()
		{
			Roadway road = m_Db.Add(new Roadway { ID = m_Db.Prefix + "R" });
			foreach (int day in new[] { 3, 1, 2 })
			{
				RoadwayHistory h = new RoadwayHistory { OperationType = "Adjust", OperationDate = new DateTime(2026, 2, day) };
				h.Roadway = road;
				m_Db.Add(h);
			}
			DBOperativeCollection order = new DBOperativeCollection();
			order.Add(new IDOperativeByCommonID("AssetManagement", "RoadwayHistory.OperationDate", OrderByDirection.Descending));
			RoadwayHistoryCollection history = new RoadwayHistoryCollection { Roadway = road.AssetKey };
			Assert.True(history.Load(new DBOperativeCollection(), new DBOperativeCollection(), order).IsSuccess);
			Assert.Equal(new[] { 3, 2, 1 }, new[] { history[0].OperationDate.Day, history[1].OperationDate.Day, history[2].OperationDate.Day });
		}

		[Fact]
		public void PlanKeyOfOneIsANewPlan()
		{
			Plan first = m_Db.Add(new Plan { Code = m_Db.Prefix + "1", PlanKey = 1 });
			Plan copy = m_Db.Add(new Plan { Code = m_Db.Prefix + "2", PlanKey = 1 });
			Assert.NotEqual(first.PlanKey, copy.PlanKey);
			Assert.NotEqual(1, copy.PlanKey);
		}

		[Fact]
		public void PlanResourceTypeLoadsTheFirstRowOfTheWhereOps()
		{
			Plan plan = m_Db.Add(new Plan { Code = m_Db.Prefix + "W" });
			PlanResourceType labor = new PlanResourceType { ResourceType = "LABORER", Need = 8 };
			labor.PlanKey = plan;
			((IPlanResourceType)labor).Category = ResourceCategory.Labor;
			m_Db.Add(labor);

			DBOperativeCollection ops = new DBOperativeCollection();
			ops.Add(new IDOperativeByCommonID("Planning", "PlanResourceType.PlanKey", ComparisonOperator.Equal, plan.PlanKey));
			ops.Add(new IDOperativeByCommonID("Planning", "PlanResourceType.ResourceType", ComparisonOperator.Equal, "LABORER"));
			PlanResourceType found = new PlanResourceType();
			Assert.True(found.Load(ops).IsSuccess);
			Assert.Equal(labor.PlanResourceTypeKey, found.PlanResourceTypeKey);
			Assert.Equal(ResourceCategory.Labor, ((IPlanResourceType)found).Category);

			ops.Add(new IDOperativeByCommonID("Planning", "PlanResourceType.Need", ComparisonOperator.Equal, 9));
			Assert.True(new PlanResourceType().Load(ops).IsNoDataFound);
		}

		[Fact]
		public void ResourceCategoriesShowTheirMainNameAndCode()
		{
			Assert.Equal("Labor", ResourceCategory.JobClass.ToString());
			Assert.Equal("Vehicle", ResourceCategory.VehicleType.ToString());
			Assert.Equal("PlantEquipment", ResourceCategory.Equipment.ToString());
			Assert.Equal("F", ResourceCategories.ToCode(ResourceCategory.Fleet));
			Assert.Equal(ResourceCategory.PlantEquipment, ResourceCategories.FromCode("p"));
			Assert.Equal(ResourceCategory.None, ResourceCategories.FromCode("X"));
		}

		[Fact]
		public void AddressTextLeavesEmptyPartsOut()
		{
			string text = null;
			Assert.True(new Address { StreetNumber = "12", StreetName = "Main St", City = "Springfield", Zip = "01101" }.AsString(ref text).IsSuccess);
			Assert.Equal("12 Main St, Springfield, 01101", text);
		}
	}
}
