/*
 * Drives the work order costs add screen the way the viewer opens it, then checks what the rules
 * stored and totalled. Every test makes its records through db, signs in the same access user,
 * opens the viewer for one work order, and runs AddResourceUsages to reach the add screen. Values
 * go onto the screen's components in CompList. A rule then runs on a page that carries only the
 * controls that rule reads. The first tests load the saved costs and compare their rates and
 * totals. The lookup tests check what a picked unit writes onto the cost. Each test ends by
 * signing out in its finally block, so the user does not outlast it.
 */
using System;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement.Tests.UI.Applets;
using Welririx.WorkManagement.Tests.WorkManagement;
using Xunit;

namespace Welririx.WorkManagement.Tests.Jobs
{
	/// <summary>
	/// Work order costs as the viewer opens the resource usage screen: a labor cost
	/// (employee, hours, rate) is added to the work order, the labor total and the work order's
	/// cost summary take it, and an unknown employee adds nothing; an extra item is charged at the
	/// rate of the code typed.
	/// </summary>
	public class WorkOrderCostsJobTests
	{
		/// <summary>
		/// Asserts that the taken navigation names the view, then returns the newest applet of type
		/// T, so a screen opened more than once is driven at its latest copy.
		/// </summary>
		private static T Launched<T>(TestSession session, string expectedView) where T : VisualApplet
		{
			Assert.Contains(expectedView, AppletStore.TakeNavigation(session));
			return AppletStore.All(session).OfType<T>().Last();
		}

		private static Page Serve(VisualApplet applet, params System.Web.UI.Control[] controls)
		{
			// Each call makes a new page around the same applet, as a new request would. The
			// applet's components keep the values set on them between calls.
			Page page = new Page();
			page.AttachApplet(applet);
			page.BeginServing();
			// The controls are added after serving begins. A rule run on the page reads their
			// values as if they had been posted.
			foreach (System.Web.UI.Control c in controls) { page.Controls.Add(c); }
			return page;
		}

		/// <summary>The asset lookup's result grid as its popup returns it: the unit of the key, selected.</summary>
		internal static GridState UnitLookup(int assetKey)
		{
			// Builds a one-row result: a single AssetKey column holding the key, and the same key
			// selected. The popup-close rules read the chosen unit from this selection.
			GridState lookup = new GridState("gdResults");
			lookup.Columns.Add(new GridColumn("gcAssetKey", "Asset", "AssetKey"));
			lookup.KeyColumn = "gcAssetKey";
			DataTable units = new DataTable();
			units.Columns.Add("AssetKey", typeof(int));
			units.Rows.Add(assetKey);
			// The row goes in through AddData as a DataTable, the same form a search fills the
			// popup with.
			WmDatabase.Ok(lookup.AddData(units));
			lookup.SelectedKey = assetKey;
			return lookup;
		}

		private static Page LaborPage(WorkOrderCostsAddApplet add, string activityCode, EditBox total)
		{
			// The cost-type drop-down decides which kind of cost RuleAddResource adds. This page
			// always selects Labor.
			DropDownBox costType = new DropDownBox { ID = "DropDownBoxCostType" };
			costType.AddItem("Labor", "Labor");
			costType.SelectedValue = "Labor";
			// The total box is passed in, so the test can read the total the rule writes into it.
			return Serve(add, costType, new EditBox { ID = "ebActivity", Text = activityCode }, total);
		}

		[Fact]
		public void LaborCostAddedAndTotalsUpdated()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("POTHOLE");
				// The work order needs an activity, and the rule is given that activity's code
				// through ebActivity.
				WorkOrder wo = db.Add(new WorkOrder { Activity = act, Location = db.Prefix + "Main St" });
				Welririx.Resources.Employee crew = db.Add(new Welririx.Resources.Employee { EmployeeID = db.Prefix + "CREW1", Name = "Crew one" });
				TestSession session = new TestSession();
				// Signs in a stored access user for the screens below. The finally block clears
				// the sign-in.
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					// The viewer's resource usage link opens the add screen on the work order.
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest(); // as the request that opened it ends
					// The add screen is bound to the work order whose number the viewer was
					// launched with.
					Assert.Equal(wo.WorkOrderNumber, ((IWorkOrder)add.CompList.GetByID("WorkOrder")).WorkOrderNumber);

					ILaborCost entry = (ILaborCost)add.CompList.GetByID("LaborCost");
					ILaborCost charge = (ILaborCost)add.CompList.GetByID("persist");
					// The screen splits one labor cost across three components. LaborCost holds
					// the employee, hours and comments. "persist" holds the charge date and rate,
					// and "persist2" holds the start and end times.
					ILaborCost times = (ILaborCost)add.CompList.GetByID("persist2");
					charge.ChargeDateTime = new DateTime(2026, 12, 14);
					times.ChargeDateTime = new DateTime(2026, 12, 14, 8, 0, 0);
					times.ChargeDateTimeEnd = new DateTime(2026, 12, 14, 12, 0, 0);
					charge.Rate = 30m;
					entry.HoursWorked = 4;
					entry.Comments = "Patching";

					// An employee who does not exist is refused; nothing is added.
					entry.Employee.EmployeeID = db.Prefix + "NOBODY";
					EditBox total = new EditBox { ID = "ebLaborTotalCost" };
					// The rule result still passes Ok. The refusal shows up as a message and as an
					// empty cost list.
					WmDatabase.Ok(LaborPage(add, act.ActivityCode, total).RunRule("RuleAddResource"));
					LaborCostCollection costs = new LaborCostCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(costs.Load());
					Assert.Empty(costs);
					// The message quotes the employee id exactly as it was typed.
					Assert.Contains("Invalid employee: " + db.Prefix + "NOBODY", add.TakeMessages());

					// The start user's employee record: 4 h x 30 is added and totalled.
					entry.Employee.EmployeeID = crew.EmployeeID;
					// The result is held back until the stored costs have been loaded and tracked.
					// A failing check below then still leaves any cost that was stored tracked by
					// db.
					Result added = LaborPage(add, act.ActivityCode, total).RunRule("RuleAddResource");
					costs = new LaborCostCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(costs.Load());
					foreach (ILaborCost c in costs) { db.Track(c); }
					WmDatabase.Ok(added);
					// On failure, the messages of the add screen are put into the assertion text.
					Assert.True(costs.Count == 1, "no cost added: " + string.Join(" / ", add.TakeMessages()));
					ILaborCost cost = costs.Cast<ILaborCost>().Single();
					Assert.Equal(crew.EmployeeID, cost.Employee.EmployeeID);
					Assert.Equal(4.0, cost.HoursWorked, 3);
					// 4 hours at the rate of 30 gives 120.
					Assert.Equal(120m, cost.TotalCost);
					// The stored charge time is the 8:00 start from "persist2", not the midnight
					// date set on "persist".
					Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0), cost.ChargeDateTime);
					// The total box shows 120 as plain text, with no decimals.
					Assert.Equal("120", total.Text);

					// The work order's cost summary (the costs tab and the add screen's list) has the line.
					DataSet summary;
					// Summarizes the work order's costs into a DataSet, with "No Checks" as the
					// rule's option. Only the one labor line should be in its first table.
					WmDatabase.Ok(wo.SummarizeWorkManagementCosts(out summary, "No Checks"));
					DataRow line = summary.Tables[0].Rows.Cast<DataRow>().Single();
					Assert.Equal("Labor", line["gcType"]);
					Assert.Equal(120m, (decimal)line["gcTotalCost"]);

					// Close shows the viewer again.
					WmDatabase.Ok(Serve(add).RunRule("DefaultCloseRule"));
					// Closing the add screen navigates back to the viewer.
					Assert.Contains("WorkOrderViewer.aspx", AppletStore.TakeNavigation(session));
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ExtraItemTakesTheRateOfTheCodeTyped()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("CONES");
				WorkOrder wo = db.Add(new WorkOrder { Activity = act });
				// The extra item's rate is 1.5. The cost should take that rate from the code
				// alone, since no rate is typed on the screen.
				Welririx.Resources.ExtraItem cone = db.Add(new Welririx.Resources.ExtraItem { Code = db.Prefix + "CONE", Rate = 1.5m });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest();

					// The page shows the cost's (still empty) extra item, then its binding writes the code.
					IExtraItemCost entry = (IExtraItemCost)add.CompList.GetByID("ExtraItemCost");
					// Before a code is written, the cost's extra item is present but has an empty
					// description.
					Assert.Equal("", entry.ExtraItem.Description);
					entry.ExtraItem.Code = cone.Code;
					// The times are set on "persist2" for this cost type as well.
					ILaborCost times = (ILaborCost)add.CompList.GetByID("persist2");
					times.ChargeDateTime = new DateTime(2026, 12, 14, 8, 0, 0);
					times.ChargeDateTimeEnd = new DateTime(2026, 12, 14, 10, 0, 0);
					entry.QuantityUsed = 10;
					DropDownBox costType = new DropDownBox { ID = "DropDownBoxCostType" };
					costType.AddItem("Extra Items", "ExtraItem");
					// Selecting ExtraItem makes RuleAddResource add an extra item cost instead of
					// labor.
					costType.SelectedValue = "ExtraItem";
					Result added = Serve(add, costType, new EditBox { ID = "ebActivity", Text = act.ActivityCode }).RunRule("RuleAddResource");
					ExtraItemCostCollection costs = new ExtraItemCostCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(costs.Load());
					// The costs are tracked before the rule result is checked, the same as in the
					// labor test.
					foreach (IExtraItemCost c in costs) { db.Track(c); }
					WmDatabase.Ok(added);
					IExtraItemCost cost = costs.Cast<IExtraItemCost>().Single();
					Assert.Equal(1.5m, cost.Rate);
					// 10 used at 1.5 gives 15.
					Assert.Equal(15m, cost.TotalCost);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void AVehiclePickedInTheLookupAfterATypeWasTypedTakesItsOwnType()
		{
			using (WmDatabase db = new WmDatabase())
			{
				WorkOrder wo = db.Add(new WorkOrder { Activity = db.Activity("HAUL") });
				Welririx.AssetManagement.Fleet.VehicleType van = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "VAN", Rate = 20m });
				Welririx.AssetManagement.Fleet.VehicleType dump = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "DUMP", Rate = 70m });
				// The truck's own type is the dump type, with a rate of 70.
				Welririx.AssetManagement.Fleet.Vehicle truck = db.Add(new Welririx.AssetManagement.Fleet.Vehicle { ID = db.Prefix + "V1", UnitType = dump });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest();

					// The van type typed and shown, then a dump truck picked in the lookup: the cost takes the truck's type.
					IVehicleCost cost = (IVehicleCost)add.CompList.GetByID("VehicleCost");
					cost.VehicleType.Code = van.Code;
					// Writing the van's code onto the cost's type fills in the van's rate of 20
					// straight away.
					Assert.Equal(20m, cost.VehicleType.Rate);
					// Closing the vehicle lookup on the truck's asset key overwrites the typed
					// type with the truck's own type and rate.
					WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupCloseVeh", UnitLookup(truck.AssetKey)));
					Assert.Equal(dump.Code, cost.VehicleType.Code);
					Assert.Equal(70m, cost.VehicleType.Rate);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void APlantOrFleetUnitPickedInTheLookupTakesItsOwnType()
		{
			using (WmDatabase db = new WmDatabase())
			{
				WorkOrder wo = db.Add(new WorkOrder { Activity = db.Activity("HAUL") });
				Welririx.AssetManagement.Plant.PlantEquipmentType saw = db.Add(new Welririx.AssetManagement.Plant.PlantEquipmentType { Code = db.Prefix + "SAW", Rate = 5m });
				Welririx.AssetManagement.Plant.PlantEquipmentType mixer = db.Add(new Welririx.AssetManagement.Plant.PlantEquipmentType { Code = db.Prefix + "MIX", Rate = 15m });
				// Each unit's type differs from the type typed on its cost. That way the rate
				// after the lookup shows which type won: for example, 5 becomes 15 for plant and
				// 35 becomes 55 for fleet.
				Welririx.AssetManagement.Plant.PlantEquipment plant = db.Add(new Welririx.AssetManagement.Plant.PlantEquipment { ID = db.Prefix + "P1", UnitType = mixer });
				Welririx.AssetManagement.Fleet.FleetEquipmentType sweeper = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipmentType { Code = db.Prefix + "SWEEP", Rate = 35m });
				Welririx.AssetManagement.Fleet.FleetEquipmentType loader = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipmentType { Code = db.Prefix + "LOAD", Rate = 55m });
				Welririx.AssetManagement.Fleet.FleetEquipment fleet = db.Add(new Welririx.AssetManagement.Fleet.FleetEquipment { ID = db.Prefix + "F1", UnitType = loader });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest();

					// Another type typed and shown on each cost, then a unit picked in the lookup: each cost takes its unit's type.
					IPlantEquipmentCost plantCost = (IPlantEquipmentCost)add.CompList.GetByID("PlantEquipmentCost");
					plantCost.EquipmentType.Code = saw.Code;
					Assert.Equal(5m, plantCost.EquipmentType.Rate);
					IFleetEquipmentCost fleetCost = (IFleetEquipmentCost)add.CompList.GetByID("FleetEquipmentCost");
					fleetCost.EquipmentType.Code = sweeper.Code;
					Assert.Equal(35m, fleetCost.EquipmentType.Rate);
					// Plant and fleet units close through separate rules, and each rule changes
					// only its own cost.
					WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupClosePlantEQ", UnitLookup(plant.AssetKey)));
					Assert.Equal(mixer.Code, plantCost.EquipmentType.Code);
					Assert.Equal(15m, plantCost.EquipmentType.Rate);
					WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupCloseFleetEQ", UnitLookup(fleet.AssetKey)));
					Assert.Equal(loader.Code, fleetCost.EquipmentType.Code);
					Assert.Equal(55m, fleetCost.EquipmentType.Rate);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void ASecondVehiclePickedInTheLookupTakesItsOwnTypeAndUsage()
		{
			using (WmDatabase db = new WmDatabase())
			{
				WorkOrder wo = db.Add(new WorkOrder { Activity = db.Activity("HAUL") });
				Welririx.AssetManagement.Fleet.VehicleType van = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "VAN", Rate = 20m });
				Welririx.AssetManagement.Fleet.VehicleType dump = db.Add(new Welririx.AssetManagement.Fleet.VehicleType { Code = db.Prefix + "DUMP", Rate = 70m });
				// The two vehicles differ in both type and total usage. The value left afterwards
				// shows which pick was applied last.
				Welririx.AssetManagement.Fleet.Vehicle first = db.Add(new Welririx.AssetManagement.Fleet.Vehicle { ID = db.Prefix + "V1", UnitType = van, TotalUsage = 100 });
				Welririx.AssetManagement.Fleet.Vehicle second = db.Add(new Welririx.AssetManagement.Fleet.Vehicle { ID = db.Prefix + "V2", UnitType = dump, TotalUsage = 250 });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest();

					// The van picked in the lookup, then the dump truck: the cost takes the truck's type and usage.
					IVehicleCost cost = (IVehicleCost)add.CompList.GetByID("VehicleCost");
					foreach (Welririx.AssetManagement.Fleet.Vehicle unit in new[] { first, second })
					{
						// Both picks close through the same rule, first the van and then the dump
						// truck.
						WmDatabase.Ok(Serve(add).RunRule("OnAssocPopupCloseVeh", UnitLookup(unit.AssetKey)));
					}
					Assert.Equal(dump.Code, cost.VehicleType.Code);
					Assert.Equal(70m, cost.VehicleType.Rate);
					// The second pick's usage of 250 replaces the first pick's 100 as the hours on
					// "persist".
					Assert.Equal(250d, ((ILaborCost)add.CompList.GetByID("persist")).HoursWorked);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void AProfessionalUsageRowWhoseChargeToIsEmptiedIsRefusedAtThatCell()
		{
			using (WmDatabase db = new WmDatabase())
			{
				WorkOrder wo = db.Add(new WorkOrder { Activity = db.Activity("SURVEY") });
				// The stored contractor cost has a usage of 2 and its charge-to set. The page then
				// blanks that cell.
				ContractorCost saved = db.Add(new ContractorCost { WorkOrder = wo, Usage = 2, ChargeDateTime = new DateTime(2026, 12, 14), ChargeDateTimeEnd = new DateTime(2026, 12, 14) });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest();

					// The row's charge-to cell emptied on the page.
					GridState grid = new GridState("gridProfessionalUsage");
					// Each pair gives a column id and the bound property. The id is also used as
					// the caption.
					foreach (string[] c in new[] { new[] { "gcCostKey", "CostKey" }, new[] { "gcUsage", "Usage" }, new[] { "gcChargeFrom", "ChargeDateTime" }, new[] { "gcChargeTo", "ChargeDateTimeEnd" }, new[] { "gcRate", "Rate" } })
					{
						grid.Columns.Add(new GridColumn(c[0], c[0], c[1]));
					}
					grid.KeyColumn = "gcCostKey";
					grid.BindSource(wo.ContractorCosts);
					// The posted value of the charge-to cell of the saved row is set to an empty
					// string, found by the row's CostKey.
					WmDatabase.Ok(grid.SetPostedCellValue(saved.CostKey, grid.Columns["gcChargeTo"], ""));
					// The grid is posted as a field, and the rule reads the edited cell from it.
					Result updated = Serve(add, new TestField { ID = "gridProfessionalUsage", Value = grid }).RunRule("OnUpdateServiceContract");
					Assert.False(updated.IsSuccess);
					// The validation message is aimed at the cell itself, named as the grid id,
					// "!", and the column id.
					Assert.Contains(add.TakeCommands().OfType<CmdSetValidationMsg>(), m => m.ControlName.EndsWith("gridProfessionalUsage!gcChargeTo"));
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}

		[Fact]
		public void JobClassLaborKeepsThePayTypesBenefitMultiplier()
		{
			using (WmDatabase db = new WmDatabase())
			{
				ActivityDefinition act = db.Activity("JCLASS");
				WorkOrder wo = db.Add(new WorkOrder { Activity = act });
				// The job class has an hourly rate of 20 and a benefit rate of 3. The pay type
				// multiplies the rate by 1.5 and the benefit by 1.
				Welririx.Resources.JobClass laborer = db.Add(new Welririx.Resources.JobClass { Code = db.Prefix + "JC", HourlyRate = 20m, BenefitRate = 3m });
				Welririx.Resources.PayType overtime = db.Add(new Welririx.Resources.PayType { Code = db.Prefix + "OT", RateMultiplier = 1.5, BenefitMultiplier = 1 });
				TestSession session = new TestSession();
				Welririx.Stubs.SignIn.SignInStandIn.SignIn(Welririx.Core.AccessControl.AccessUser.Load("wmadmin"));
				try
				{
					WmDatabase.Ok(LaunchPage.Launch(session, "Welririx.WorkManagement.WorkOrderViewerApplet", wo.WorkOrderNumber.ToString()));
					WorkOrderViewerApplet viewer = Launched<WorkOrderViewerApplet>(session, "WorkOrderViewer.aspx");
					WmDatabase.Ok(Serve(viewer).RunRule("AddResourceUsages"));
					WorkOrderCostsAddApplet add = Launched<WorkOrderCostsAddApplet>(session, "CostsAdd.aspx");
					add.EndRequest();

					// 8 h of the job class at overtime: (20 x 8 x 1.5) + (3 x 1 x 8) = 264.
					ILaborCost entry = (ILaborCost)add.CompList.GetByID("LaborCost");
					ILaborCost charge = (ILaborCost)add.CompList.GetByID("persist");
					ILaborCost times = (ILaborCost)add.CompList.GetByID("persist2");
					charge.ChargeDateTime = new DateTime(2026, 12, 14);
					times.ChargeDateTime = new DateTime(2026, 12, 14, 8, 0, 0);
					times.ChargeDateTimeEnd = new DateTime(2026, 12, 14, 16, 0, 0);
					charge.Rate = 20m;
					// The job class and pay type are named by code on the "persist" component. The
					// rule looks up their rates and multipliers from these codes.
					charge.JobClassification.Code = laborer.Code;
					charge.PayType.Code = overtime.Code;
					entry.HoursWorked = 8;
					DropDownBox costType = new DropDownBox { ID = "DropDownBoxCostType" };
					costType.AddItem("Labor Job Class", "LaborJobClass");
					// LaborJobClass makes the rule price the labor through the job class and pay
					// type, not through an employee.
					costType.SelectedValue = "LaborJobClass";
					Result added = Serve(add, costType, new EditBox { ID = "ebActivity", Text = act.ActivityCode }).RunRule("RuleAddResource");
					LaborCostCollection costs = new LaborCostCollection { WorkOrder = wo.WorkOrderNumber };
					WmDatabase.Ok(costs.Load());
					foreach (ILaborCost c in costs) { db.Track(c); }
					WmDatabase.Ok(added);
					ILaborCost cost = costs.Cast<ILaborCost>().Single();
					Assert.Equal(264m, cost.TotalCost);
					// The stored cost keeps both multipliers it took from the pay type.
					Assert.Equal(1.5, cost.RateMultiplier, 3);
					Assert.Equal(1.0, cost.BenefitMultiplier, 3);
				}
				finally
				{
					Welririx.Stubs.SignIn.SignInStandIn.SignIn(null);
				}
			}
		}
	}
}
