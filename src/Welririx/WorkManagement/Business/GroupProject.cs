using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>A group project (table WORKMANAGEMENT.GROUPPROJECT): work orders done together, with costs recorded on the project and distributed over its work orders.</summary>
	[Serializable]
	public class GroupProject : WorkManagementComponent, IGroupProject
	{
		#region Properties
		/// <summary>The group project contractor costs of the group project.</summary>
		[NotMapped] public IGroupProjectContractorCostCollection GroupProjectContractorCosts { get { return GetCollection<IGroupProjectContractorCostCollection>("GroupProjectContractorCosts", "GroupProject"); } }
		/// <summary>The group project extra item costs of the group project.</summary>
		[NotMapped] public IGroupProjectExtraItemCostCollection GroupProjectExtraItemCosts { get { return GetCollection<IGroupProjectExtraItemCostCollection>("GroupProjectExtraItemCosts", "GroupProject"); } }
		/// <summary>The group project fleet equipment costs of the group project.</summary>
		[NotMapped] public IGroupProjectFleetEquipmentCostCollection GroupProjectFleetEquipmentCosts { get { return GetCollection<IGroupProjectFleetEquipmentCostCollection>("GroupProjectFleetEquipmentCosts", "GroupProject"); } }
		/// <summary>The group project key of the group project.</summary>
		[Key] public int GroupProjectKey { get; set; }
		/// <summary>The group project labor costs of the group project.</summary>
		[NotMapped] public IGroupProjectLaborCostCollection GroupProjectLaborCosts { get { return GetCollection<IGroupProjectLaborCostCollection>("GroupProjectLaborCosts", "GroupProject"); } }
		/// <summary>The group project part costs of the group project.</summary>
		[NotMapped] public IGroupProjectPartCostCollection GroupProjectPartCosts { get { return GetCollection<IGroupProjectPartCostCollection>("GroupProjectPartCosts", "GroupProject"); } }
		/// <summary>The group project plant equipment costs of the group project.</summary>
		[NotMapped] public IGroupProjectPlantEquipmentCostCollection GroupProjectPlantEquipmentCosts { get { return GetCollection<IGroupProjectPlantEquipmentCostCollection>("GroupProjectPlantEquipmentCosts", "GroupProject"); } }
		/// <summary>The group project tool costs of the group project.</summary>
		[NotMapped] public IGroupProjectToolCostCollection GroupProjectToolCosts { get { return GetCollection<IGroupProjectToolCostCollection>("GroupProjectToolCosts", "GroupProject"); } }
		/// <summary>The group project vehicle costs of the group project.</summary>
		[NotMapped] public IGroupProjectVehicleCostCollection GroupProjectVehicleCosts { get { return GetCollection<IGroupProjectVehicleCostCollection>("GroupProjectVehicleCosts", "GroupProject"); } }
		/// <summary>The description of the group project.</summary>
		public string ProjectDescription { get; set; }
		/// <summary>The comments of the group project.</summary>
		public string Comments { get; set; }
		/// <summary>The work orders of the group project.</summary>
		[NotMapped] public IWorkOrderCollection WorkOrders { get { return GetCollection<IWorkOrderCollection>("WorkOrders", "GroupProject"); } }
		#endregion

		#region Methods

		private IComponentCollection[] CostCollections()
		{
			return new IComponentCollection[] { GroupProjectLaborCosts, GroupProjectPartCosts, GroupProjectFleetEquipmentCosts, GroupProjectPlantEquipmentCosts,
				GroupProjectVehicleCosts, GroupProjectToolCosts, GroupProjectExtraItemCosts, GroupProjectContractorCosts };
		}

		/// <summary>Success when the group project is stored (it is loaded), NoDataFound when it is new.</summary>
		public Result Inquire()
		{
			if (GroupProjectKey <= 0) return Result.NoDataFound;
			GroupProject stored = new GroupProject();
			stored.UserInfo = UserInfo;
			stored.GroupProjectKey = GroupProjectKey;
			return stored.LoadByKey();
		}

		/// <summary>True when any cost is recorded on the group project.</summary>
		public bool HasResourceUsage()
		{
			if (GroupProjectKey <= 0) return false;
			foreach (IComponentCollection c in CostCollections())
			{
				c.Load();
				if (c.Count > 0) return true;
			}
			return false;
		}

		/// <summary>
		/// Deletes the group project with its costs. Its work orders stay: they are detached, and
		/// with mode "Close" also closed (completed now, by the user's employee when known).
		/// </summary>
		public Result Delete(string mode)
		{
			if (GroupProjectKey <= 0) return new Result(this, 6502, ResultSeverity.UserError, "No group project to delete");
			bool close = string.Equals(mode, "Close", StringComparison.OrdinalIgnoreCase);
			Result r = WorkOrders.Load();
			if (r.HasFailed) return r;
			r = Result.Success;
			foreach (IWorkOrder wo in WorkOrders)
			{
				wo.GroupProject = null;
				if (close && !wo.IsCompleted)
				{
					wo.CompletedDateTime = ServerApplication.GetDateNow();
					r += wo.ValidateAndUpdate();
				}
				else r += wo.Update();
				if (r.HasFailed) return r;
			}
			foreach (IComponentCollection c in CostCollections())
			{
				c.Load();
				foreach (object o in c)
				{
					r += ((IComponent)o).Delete();
					if (r.HasFailed) return r;
				}
			}
			return r + base.Delete();
		}

		/// <summary>Deletes the group project with its costs, detaching its work orders.</summary>
		public override Result Delete()
		{
			return Delete("Detach");
		}

		/// <summary>The total of all group project costs.</summary>
		private Result TotalCost(out double total)
		{
			total = 0;
			foreach (IComponentCollection c in CostCollections())
			{
				Result r = c.Load();
				if (r.HasFailed) return r;
				foreach (object o in c)
					total += Converter.CastToDouble(((IReadOnlyComponent)o).GetProperty("TotalCost"));
			}
			return Result.Success;
		}

		/// <summary>The shares of the rows: equal (Count) or in proportion to gcMeasure (Length, Area); length above 0 is the group's total measure.</summary>
		private static double[] Shares(DataTable distribution, DistributionType type, int length)
		{
			int n = distribution.Rows.Count;
			double[] shares = new double[n];
			double sum = 0;
			for (int i = 0; i < n; i++)
				sum += type == DistributionType.Count ? 1 : Converter.CastToDouble(distribution.Rows[i]["gcMeasure"]);
			if (type != DistributionType.Count && length > 0) sum = Math.Max(sum, length);
			for (int i = 0; i < n; i++)
			{
				double m = type == DistributionType.Count ? 1 : Converter.CastToDouble(distribution.Rows[i]["gcMeasure"]);
				shares[i] = sum > 0 ? m / sum : (n > 0 ? 1.0 / n : 0);
			}
			return shares;
		}

		/// <summary>Fills gcSummaryCost of each work order row with its share of the group project's costs.</summary>
		public Result DisplayCostDistribution(ref DataTable distribution, DistributionType type, string costing, int length)
		{
			if (distribution == null) return new Result(this, 6503, ResultSeverity.Error, "No work orders to distribute over");
			double total;
			Result r = TotalCost(out total);
			if (r.HasFailed) return r;
			double[] shares = Shares(distribution, type, length);
			if (!distribution.Columns.Contains("gcSummaryCost"))
				distribution.Columns.Add("gcSummaryCost", typeof(double));
			for (int i = 0; i < distribution.Rows.Count; i++)
				distribution.Rows[i]["gcSummaryCost"] = Convert.ChangeType(Math.Round(total * shares[i], 2), distribution.Columns["gcSummaryCost"].DataType);
			return Result.Success;
		}

		/// <summary>
		/// Moves the group project's costs onto the work orders of the rows (gcHistKey), each
		/// getting its share of every cost line, then deletes the group project's cost lines.
		/// </summary>
		public Result DistributeCosts(DataTable distribution, DistributionType type, string costing, int length)
		{
			if (distribution == null || distribution.Rows.Count == 0)
				return new Result(this, 6504, ResultSeverity.UserError, "No work orders to distribute over");
			double[] shares = Shares(distribution, type, length);
			string[][] map = new string[][]
			{
				new[] { "GroupProjectLaborCosts", "Welririx.WorkManagement.LaborCost" }, new[] { "GroupProjectPartCosts", "Welririx.WorkManagement.MaterialCost" },
				new[] { "GroupProjectFleetEquipmentCosts", "Welririx.WorkManagement.FleetEquipmentCost" }, new[] { "GroupProjectPlantEquipmentCosts", "Welririx.WorkManagement.PlantEquipmentCost" },
				new[] { "GroupProjectVehicleCosts", "Welririx.WorkManagement.VehicleCost" }, new[] { "GroupProjectToolCosts", "Welririx.WorkManagement.ToolCost" },
				new[] { "GroupProjectExtraItemCosts", "Welririx.WorkManagement.ExtraItemCost" }, new[] { "GroupProjectContractorCosts", "Welririx.WorkManagement.ContractorCost" }
			};
			Result r = Result.Success;
			foreach (string[] m in map)
			{
				IComponentCollection c = (IComponentCollection)GetProperty(m[0]);
				r += c.Load();
				if (r.HasFailed) return r;
				List<IComponent> lines = new List<IComponent>();
				foreach (object o in c) lines.Add((IComponent)o);
				foreach (IComponent line in lines)
				{
					for (int i = 0; i < distribution.Rows.Count; i++)
					{
						int wo = Converter.CastToInt(distribution.Rows[i]["gcHistKey"]);
						if (wo <= 0) continue;
						IComponent cost = ServerApplication.NewComponent(m[1], UserInfo);
						r += cost.CopyFrom(line);
						r += cost.SetProperty("WorkOrder.WorkOrderNumber", wo);
						foreach (string q in new[] { "TotalCost", "HoursWorked", "QuantityUsed", "Usage" })
						{
							object v = line.GetProperty(q);
							if (v != null && cost.GetProperty(q) != null)
								r += cost.SetProperty(q, Converter.CastToDouble(v) * shares[i]);
						}
						if (line.GetProperty("HoursUsed") != null && cost.GetProperty("QuantityUsed") != null)
							r += cost.SetProperty("QuantityUsed", Converter.CastToDouble(line.GetProperty("HoursUsed")) * shares[i]);
						if (r.HasFailed) return r;
						r += cost.Add();
						if (r.HasFailed) return r;
					}
					r += line.Delete();
					if (r.HasFailed) return r;
				}
			}
			return r;
		}

		/// <summary>Every group project cost line in one table (columns as the work order summary).</summary>
		public Result SummarizeCosts(out DataSet summary, string costingMethod)
		{
			return WorkOrder.Summarize(out summary, new object[][]
			{
				new object[] { "L", "Labor", GroupProjectLaborCosts, "Employee.EmployeeID", "HoursWorked" },
				new object[] { "M", "Material", GroupProjectPartCosts, "Part.PartNumber", "QuantityUsed" },
				new object[] { "F", "Fleet Equipment", GroupProjectFleetEquipmentCosts, "EquipmentUnit.ID", "QuantityUsed" },
				new object[] { "P", "Plant Equipment", GroupProjectPlantEquipmentCosts, "EquipmentUnit.ID", "QuantityUsed" },
				new object[] { "V", "Vehicle", GroupProjectVehicleCosts, "Vehicle.ID", "QuantityUsed" },
				new object[] { "T", "Tool", GroupProjectToolCosts, "Tool.Code", "HoursUsed" },
				new object[] { "X", "Extra Item", GroupProjectExtraItemCosts, "ExtraItem.Code", "HoursUsed" },
				new object[] { "C", "Contractor", GroupProjectContractorCosts, "Contract.Description", "HoursWorked" }
			});
		}
		#endregion
	}

	/// <summary>The GroupProject items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectCollection : ComponentCollection<IGroupProject>, IGroupProjectCollection
	{
	}
}
