/*
 * Checks actual cost lines of a work order, the cost summary and its totals, the spreading of
 * hours over days, and the validation of spot inspection values, using the shared WmDatabase
 * fixture. Each test saves its work order through NewWorkOrder and its cost lines through
 * m_Db.Add, so the fixture deletes them, newest first, after the class. The expected amounts are
 * simple products of hours or quantity and rate, which makes each total traceable.
 */
using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Xunit;

namespace Welririx.WorkManagement.Tests.WorkManagement
{
	/// <summary>Work order and group project costs.</summary>
	public class CostTests : IClassFixture<WmDatabase>
	{
		private readonly WmDatabase m_Db;

		public CostTests(WmDatabase db)
		{
			m_Db = db;
		}

		/// <summary>
		/// Saves and tracks a work order for the activity, since ValidateAndAdd does not track it.
		/// </summary>
		private WorkOrder NewWorkOrder(ActivityDefinition act)
		{
			WorkOrder wo = new WorkOrder { Activity = act };
			WmDatabase.Ok(wo.ValidateAndAdd());
			m_Db.Track(wo);
			return wo;
		}

		[Fact]
		public void ActualCostsAddUpOnTheWorkOrder()
		{
			WorkOrder wo = NewWorkOrder(m_Db.Activity("COST"));
			// With no cost lines yet, the work order reports no resource usage.
			Assert.False(wo.HasResourceUsage());
			LaborCost labor = new LaborCost { WorkOrder = wo, HoursWorked = 4, Rate = 25m };
			m_Db.Add(labor);
			// With no total given, it becomes 4 hours × 25 = 100.
			Assert.Equal(100m, labor.TotalCost);
			// Tool lines: 2 × 7.5 = 15, plus a line carrying only a total of 10, which gives the
			// 25 asserted below.
			m_Db.Add(new ToolCost { WorkOrder = wo, QuantityUsed = 2, Rate = 7.5m });
			m_Db.Add(new ToolCost { WorkOrder = wo, TotalCost = 10m });

			double total;
			WmDatabase.Ok(wo.GetActualLaborCosts(out total));
			Assert.Equal(100.0, total, 3);
			WmDatabase.Ok(wo.GetActualToolCosts(out total));
			Assert.Equal(25.0, total, 3);
			Assert.True(wo.HasResourceUsage());

			DataSet ds;
			WmDatabase.Ok(wo.SummarizeWorkManagementCosts(out ds, "No Checks"));
			// One summary row per cost line. Labor rows are identified by "L" followed by the cost
			// key.
			Assert.Equal(3, ds.Tables[0].Rows.Count);
			Assert.Contains(ds.Tables[0].Select(), r => (string)r["gcSummaryOrdinal"] == "L" + labor.CostKey);
		}

		[Fact]
		public void CostLinesAreNamedByTheirUnitElseTheirTypeAndTotalled()
		{
			WorkOrder wo = NewWorkOrder(m_Db.Activity("ITEMS"));
			string p = m_Db.Prefix;
			// Resource codes carry the prefix so that the summary below can be keyed by them
			// without meeting rows of other runs.
			Welririx.Resources.JobClass laborer = m_Db.Add(new Welririx.Resources.JobClass { Code = p + "JC", HourlyRate = 20m });
			Welririx.Resources.Employee crew = m_Db.Add(new Welririx.Resources.Employee { EmployeeID = p + "EMP", Name = "Crew", HourlyRate = 30m });
			Welririx.Resources.PayType overtime = m_Db.Add(new Welririx.Resources.PayType { Code = p + "OT", RateMultiplier = 1.5 });
			Welririx.Resources.ContactIdentity contractor = m_Db.Add(new Welririx.Resources.ContactIdentity { ContractorId = p + "CON", Name = "Contractor" });

			// Labor without a rate: the employee's rate with the pay type's multiplier (2 h x 30 x 1.5),
			// and the job class's rate for a line of a job class alone (3 h x 20).
			LaborCost byEmployee = new LaborCost { WorkOrder = wo, HoursWorked = 2 };
			byEmployee.Employee.EmployeeID = crew.EmployeeID;
			byEmployee.PayType.Code = overtime.Code;
			m_Db.Add(byEmployee);
			Assert.Equal(90m, byEmployee.TotalCost);
			LaborCost byClass = new LaborCost { WorkOrder = wo, HoursWorked = 3 };
			byClass.JobClassification.Code = laborer.Code;
			m_Db.Add(byClass);
			Assert.Equal(60m, byClass.TotalCost);

			// Vehicle 10 × 15 = 150, fleet 2 × 10 = 20, plant 2 × 12 = 24. The contractor line is
			// given its total, 195, which equals 3 × 65.
			VehicleCost vehicle = new VehicleCost { WorkOrder = wo, QuantityUsed = 10, Rate = 15m };
			vehicle.VehicleType.Code = p + "VT";
			m_Db.Add(vehicle);
			FleetEquipmentCost fleet = new FleetEquipmentCost { WorkOrder = wo, QuantityUsed = 2, Rate = 10m };
			fleet.EquipmentType.Code = p + "FT";
			m_Db.Add(fleet);
			PlantEquipmentCost plant = new PlantEquipmentCost { WorkOrder = wo, QuantityUsed = 2, Rate = 12m };
			plant.EquipmentType.Code = p + "PT";
			m_Db.Add(plant);
			m_Db.Add(new ContractorCost { WorkOrder = wo, ContractorContact = contractor, Usage = 3, Rate = 65m, TotalCost = 195m });

			// The costs tab names each line by its unit, else by its type or class, and its
			// totals add up to the work order's actual costs.
			DataSet ds;
			WmDatabase.Ok(wo.SummarizeWorkManagementCosts(out ds, "No Checks"));
			System.Collections.Generic.Dictionary<string, decimal> byItem = new System.Collections.Generic.Dictionary<string, decimal>();
			// Rows are keyed by gcItem, so a repeated item name would overwrite an earlier row.
			// Every line here has a distinct name.
			foreach (DataRow r in ds.Tables[0].Rows) { byItem[(string)r["gcItem"]] = (decimal)r["gcTotalCost"]; }
			Assert.Equal(90m, byItem[crew.EmployeeID]);
			Assert.Equal(60m, byItem[laborer.Code]);
			Assert.Equal(150m, byItem[p + "VT"]);
			Assert.Equal(20m, byItem[p + "FT"]);
			Assert.Equal(24m, byItem[p + "PT"]);
			Assert.Equal(195m, byItem[contractor.ContractorId]);
			double labor, vehicles, fleets, plants, contractors;
			WmDatabase.Ok(wo.GetActualLaborCosts(out labor));
			WmDatabase.Ok(wo.GetActualVehicleCosts(out vehicles));
			WmDatabase.Ok(wo.GetActualFleetEquipmentCosts(out fleets));
			WmDatabase.Ok(wo.GetActualPlantEquipmentCosts(out plants));
			WmDatabase.Ok(wo.GetActualContractorCosts(out contractors));
			double actual = labor + vehicles + fleets + plants + contractors;
			// 90 + 60 + 150 + 20 + 24 + 195 = 539, which must match both the actual cost methods
			// and the summary's sum.
			Assert.Equal(539.0, actual, 3);
			Assert.Equal(539m, ds.Tables[0].Select().Sum(r => (decimal)r["gcTotalCost"]));
		}

		[Fact]
		public void HoursAreSpreadOverTheDays()
		{
			LaborCost labor = new LaborCost();
			double hours = 0;
			// 30 over 5 days with factor 0.5 yields 3, the same as 30 ÷ 5 × 0.5.
			WmDatabase.Ok(labor.CalculateHoursWorked(30, 5, 0.5, ref hours));
			Assert.Equal(3.0, hours, 3);
			// 80 over 2 days with factor 1 is refused.
			Assert.True(labor.CalculateHoursWorked(80, 2, 1, ref hours).HasFailed);
			// a charge within one day (no days) keeps the whole usage
			WmDatabase.Ok(labor.CalculateHoursWorked(8, 0, 1, ref hours));
			Assert.Equal(8.0, hours, 3);
		}

		[Fact]
		public void SpotInspectionValuesMustFitTheirType()
		{
			WorkOrder wo = NewWorkOrder(m_Db.Activity("SPOT"));
			// An integer type of length 3. A second type with the same code is refused.
			SpotInspectionType depth = new SpotInspectionType { Code = m_Db.Prefix + "DEPTH", FormatType = SpotInspectionFormatType.Integer, Length = 3 };
			m_Db.Add(depth);
			Assert.True(new SpotInspectionType { Code = depth.Code }.Add().HasFailed);

			HistoricalSpotInspectionDetail value = new HistoricalSpotInspectionDetail { WorkOrder = wo, Code = depth, Value = "12a" };
			// "12a" is not an integer and "1234" is longer than 3, so both are refused. "120"
			// fits, and adding it sets the observed date.
			Assert.True(value.Add().HasFailed);
			value.Value = "1234";
			Assert.True(value.Add().HasFailed);
			value.Value = "120";
			m_Db.Add(value);
			Assert.NotEqual(DateTime.MinValue, value.Observed);
		}
	}
}
