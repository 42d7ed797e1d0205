using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for labor (an employee's or job class's hours) (table WORKMANAGEMENT.COSTLABR): the work order's actual labor total is the sum of these.</summary>
	[Serializable]
	[Table("COSTLABR")]
	public class LaborCost : WorkManagementComponent, ILaborCost
	{
		#region Properties
		/// <summary>The benefit multiplier of the labor cost.</summary>
		public double BenefitMultiplier { get; set; }
		/// <summary>The charge date time of the labor cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the labor cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the labor cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the labor cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the labor cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The employee of the labor cost.</summary>
		[Column("EMPLOYEE", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Employee
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Employee"); }
			set { SetReference("Employee", value); }
		}
		/// <summary>The hourly adjustment of the labor cost.</summary>
		public double HourlyAdjustment { get; set; }
		/// <summary>The hours worked of the labor cost.</summary>
		public double HoursWorked { get; set; }
		/// <summary>The job classification of the labor cost.</summary>
		[Column("JOBCLASS", RefProperty = "Code")]
		public Welririx.Resources.IJobClass JobClassification
		{
			get { return GetReference<Welririx.Resources.IJobClass>("JobClassification"); }
			set { SetReference("JobClassification", value); }
		}
		/// <summary>The pay type of the labor cost.</summary>
		[Column("PAYTYPE", RefProperty = "Code")]
		public Welririx.Resources.IPayType PayType
		{
			get { return GetReference<Welririx.Resources.IPayType>("PayType"); }
			set { SetReference("PayType", value); }
		}
		/// <summary>The rate of the labor cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The rate additive of the labor cost.</summary>
		public double RateAdditive { get; set; }
		/// <summary>The rate multiplier of the labor cost.</summary>
		public double RateMultiplier { get; set; }
		/// <summary>The source budget key of the labor cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the labor cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the labor cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The work order of the labor cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>
		/// The hours of one day of a charge spread over <paramref name="days"/> days: the usage
		/// divided by the days, times the percentage (a fraction; 0 counts as 1); a charge within
		/// one day (no days, as ResourceUsageDateAndTimeCosting passes it) keeps the whole usage.
		/// An error when the hours are negative or a day of several would get more than 24 hours.
		/// </summary>
		public Result CalculateHoursWorked(double usage, double days, double percentage, ref double hoursWorked)
		{
			if (usage < 0)
				return new Result(this, 6402, ResultSeverity.UserError, "The hours cannot be negative");
			if (days <= 0)
			{
				hoursWorked = usage;
				return Result.Success;
			}
			double perDay = usage / days * (percentage > 0 ? percentage : 1);
			if (perDay > 24)
				return new Result(this, 6403, ResultSeverity.UserError, "More than 24 hours a day (" + Math.Round(perDay, 2) + ")");
			hoursWorked = perDay;
			return Result.Success;
		}

		/// <summary>
		/// Adds the cost. A cost whose caller left the total at 0 gets its payroll information
		/// first (a rate left at 0 becomes the employee's hourly rate, else the job class's; the
		/// multiplier, additive and adjustment, when all are 0, the pay type's), then the total
		/// hours x (rate x multiplier + additive + adjustment).
		/// </summary>
		public override Result Add()
		{
			if (TotalCost == 0 && Rate == 0)
				Rate = Employee.EmployeeID.Length > 0 && Employee.HourlyRate != 0 ? Employee.HourlyRate : JobClassification.HourlyRate;
			if (TotalCost == 0 && RateMultiplier == 0 && RateAdditive == 0 && HourlyAdjustment == 0 && PayType.Code.Length > 0)
			{
				RateMultiplier = PayType.RateMultiplier;
				RateAdditive = PayType.RateAdditive;
				HourlyAdjustment = PayType.HourlyAdjustment;
				BenefitMultiplier = PayType.BenefitMultiplier;
			}
			if (TotalCost == 0)
				TotalCost = Convert.ToDecimal(HoursWorked * ((double)Rate * (RateMultiplier > 0 ? RateMultiplier : 1) + RateAdditive + HourlyAdjustment));
			return base.Add();
		}
		#endregion
	}

	/// <summary>The LaborCost items, filtered by the properties below.</summary>
	[Serializable]
	public class LaborCostCollection : ComponentCollection<ILaborCost>, ILaborCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>An actual cost of a work order for material (parts used) (table WORKMANAGEMENT.COSTPART): the work order's actual material total is the sum of these.</summary>
	[Serializable]
	[Table("COSTPART")]
	public class MaterialCost : WorkManagementComponent, IMaterialCost
	{
		#region Properties
		/// <summary>The charge date time of the material cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The comments of the material cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the material cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the material cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The direct shipment transaction of the material cost.</summary>
		public Welririx.Inventory.IReceiptTransaction DirectShipmentTransaction
		{
			get { return GetReference<Welririx.Inventory.IReceiptTransaction>("DirectShipmentTransaction"); }
			set { SetReference("DirectShipmentTransaction", value); }
		}
		/// <summary>The part of the material cost.</summary>
		public Welririx.Inventory.IPartCatalog Part
		{
			get { return GetReference<Welririx.Inventory.IPartCatalog>("Part"); }
			set { SetReference("Part", value); }
		}
		/// <summary>The quantity used of the material cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the material cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source of the material cost.</summary>
		public string Source { get; set; }
		/// <summary>The source budget key of the material cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The stock information of the material cost.</summary>
		public Welririx.Inventory.IStockInformation StockInformation
		{
			get { return GetReference<Welririx.Inventory.IStockInformation>("StockInformation"); }
			set { SetReference("StockInformation", value); }
		}
		/// <summary>The task of the material cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the material cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The transaction number of the material cost.</summary>
		public Welririx.Inventory.IIssueTransaction TransactionNumber
		{
			get { return GetReference<Welririx.Inventory.IIssueTransaction>("TransactionNumber"); }
			set { SetReference("TransactionNumber", value); }
		}
		/// <summary>The work order of the material cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>
		/// The rate of a material issued from stock: the unit cost of its issue transaction, else
		/// the stock's average cost, else the part's bill cost.
		/// </summary>
		public Result SetRateForCheckIssues()
		{
			decimal rate = 0;
			if (Converter.CastToInt(TransactionNumber.PrimaryKey) > 0 || TransactionNumber.IsLoaded)
				rate = Convert.ToDecimal(Converter.CastToDouble(TransactionNumber.GetProperty("UnitCost")));
			if (rate == 0 && StockInformation.IsLoaded)
				rate = Convert.ToDecimal(Converter.CastToDouble(StockInformation.GetProperty("AverageCost")));
			if (rate == 0)
				rate = Convert.ToDecimal(Converter.CastToDouble(Part.GetProperty("BillCost")));
			Rate = rate;
			return Result.Success;
		}

		/// <summary>
		/// Adds the cost; a total left at 0 becomes the rate times the QuantityUsed. The part is
		/// the one named by its number; a cost taken from a stock row with no part named is for
		/// that row's part.
		/// </summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			if (Part.PartKey <= 0 && StockInformation.StockInformationKey > 0)
				Part = StockInformation.Part;
			return base.Add();
		}
		#endregion
	}

	/// <summary>The MaterialCost items, filtered by the properties below.</summary>
	[Serializable]
	public class MaterialCostCollection : ComponentCollection<IMaterialCost>, IMaterialCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
		/// <summary>Filter: the part key.</summary>
		public int Part { get; set; }
		/// <summary>Filter: the stock key.</summary>
		public int StockInformation { get; set; }
		/// <summary>Filter: the direct shipment receipt.</summary>
		public int DirectShipmentTransaction { get; set; }

		/// <summary>Finds an item by key, with its position (-1 and NoDataFound when none).</summary>
		public Result FindByKey(object key, ref IComponent item, ref int index)
		{
			for (int i = 0; i < Count; i++)
			{
				IComponent c = GetItem(i);
				if (c != null && Converter.CastToString(c.PrimaryKey) == Converter.CastToString(key))
				{
					item = c;
					index = i;
					return Result.Success;
				}
			}
			item = null;
			index = -1;
			return Result.NoDataFound;
		}
	}

	/// <summary>An actual cost of a work order for a contractor or contracted service (table WORKMANAGEMENT.COSTCONT): the work order's actual contractor total is the sum of these.</summary>
	[Serializable]
	[Table("COSTCONT")]
	public class ContractorCost : WorkManagementComponent, IContractorCost
	{
		#region Properties
		/// <summary>The charge date time of the contractor cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the contractor cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the contractor cost.</summary>
		public string Comments { get; set; }
		/// <summary>The contract of the contractor cost.</summary>
		public Welririx.Contract.IServiceContract Contract
		{
			get { return GetReference<Welririx.Contract.IServiceContract>("Contract"); }
			set { SetReference("Contract", value); }
		}
		/// <summary>The contract line item of the contractor cost.</summary>
		public Welririx.Contract.IServiceContractLineItem ContractLineItem
		{
			get { return GetReference<Welririx.Contract.IServiceContractLineItem>("ContractLineItem"); }
			set { SetReference("ContractLineItem", value); }
		}
		/// <summary>The contract rate of the contractor cost.</summary>
		public Welririx.Contract.IServiceContractRate ContractRate
		{
			get { return GetReference<Welririx.Contract.IServiceContractRate>("ContractRate"); }
			set { SetReference("ContractRate", value); }
		}
		/// <summary>The contractor contact of the contractor cost.</summary>
		public Welririx.Resources.IContactIdentity ContractorContact
		{
			get { return GetReference<Welririx.Resources.IContactIdentity>("ContractorContact"); }
			set { SetReference("ContractorContact", value); }
		}
		/// <summary>The cost key of the contractor cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the contractor cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The rate of the contractor cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the contractor cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the contractor cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the contractor cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The usage of the contractor cost.</summary>
		public double Usage { get; set; }
		/// <summary>The work order of the contractor cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the Usage.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(Usage);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The ContractorCost items, filtered by the properties below.</summary>
	[Serializable]
	public class ContractorCostCollection : ComponentCollection<IContractorCost>, IContractorCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>An actual cost of a work order for an extra item (table WORKMANAGEMENT.COSTXTRA): the work order's actual extraitem total is the sum of these.</summary>
	[Serializable]
	[Table("COSTXTRA")]
	public class ExtraItemCost : WorkManagementComponent, IExtraItemCost
	{
		#region Properties
		/// <summary>The charge date time of the extra item cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the extra item cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the extra item cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the extra item cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the extra item cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The extra item of the extra item cost.</summary>
		[Column("XTRACODE", RefProperty = "Code")]
		public Welririx.Resources.IExtraItem ExtraItem
		{
			get { return GetReference<Welririx.Resources.IExtraItem>("ExtraItem"); }
			set { SetReference("ExtraItem", value); }
		}
		/// <summary>The quantity used of the extra item cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the extra item cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the extra item cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the extra item cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the extra item cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The work order of the extra item cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the QuantityUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The ExtraItemCost items, filtered by the properties below.</summary>
	[Serializable]
	public class ExtraItemCostCollection : ComponentCollection<IExtraItemCost>, IExtraItemCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>An actual cost of a work order for fleet equipment (table WORKMANAGEMENT.COSTFEQ): the work order's actual fleetequipment total is the sum of these.</summary>
	[Serializable]
	[Table("COSTFEQ")]
	public class FleetEquipmentCost : WorkManagementComponent, IFleetEquipmentCost
	{
		#region Properties
		/// <summary>The charge date time of the fleet equipment cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the fleet equipment cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the fleet equipment cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the fleet equipment cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the fleet equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The equipment type of the fleet equipment cost.</summary>
		[Column("EQTYPE", RefProperty = "Code")]
		public Welririx.AssetManagement.Fleet.IFleetEquipmentType EquipmentType
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IFleetEquipmentType>("EquipmentType"); }
			set { SetReference("EquipmentType", value); }
		}
		/// <summary>The equipment unit of the fleet equipment cost.</summary>
		public Welririx.AssetManagement.Fleet.IFleetEquipment EquipmentUnit
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IFleetEquipment>("EquipmentUnit"); }
			set { SetReference("EquipmentUnit", value); }
		}
		/// <summary>The operator of the fleet equipment cost.</summary>
		[Column("OPERATOR", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Operator
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Operator"); }
			set { SetReference("Operator", value); }
		}
		/// <summary>The quantity used of the fleet equipment cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the fleet equipment cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the fleet equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the fleet equipment cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the fleet equipment cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The work order of the fleet equipment cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the QuantityUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The FleetEquipmentCost items, filtered by the properties below.</summary>
	[Serializable]
	public class FleetEquipmentCostCollection : ComponentCollection<IFleetEquipmentCost>, IFleetEquipmentCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }

		/// <summary>Finds an item by key, with its position (-1 and NoDataFound when none).</summary>
		public Result FindByKey(object key, ref IComponent item, ref int index)
		{
			for (int i = 0; i < Count; i++)
			{
				IComponent c = GetItem(i);
				if (c != null && Converter.CastToString(c.PrimaryKey) == Converter.CastToString(key))
				{
					item = c;
					index = i;
					return Result.Success;
				}
			}
			item = null;
			index = -1;
			return Result.NoDataFound;
		}
	}

	/// <summary>An actual cost of a work order for plant equipment (table WORKMANAGEMENT.COSTPEQ): the work order's actual plantequipment total is the sum of these.</summary>
	[Serializable]
	[Table("COSTPEQ")]
	public class PlantEquipmentCost : WorkManagementComponent, IPlantEquipmentCost
	{
		#region Properties
		/// <summary>The charge date time of the plant equipment cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the plant equipment cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the plant equipment cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the plant equipment cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the plant equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The equipment type of the plant equipment cost.</summary>
		[Column("EQTYPE", RefProperty = "Code")]
		public Welririx.AssetManagement.Plant.IPlantEquipmentType EquipmentType
		{
			get { return GetReference<Welririx.AssetManagement.Plant.IPlantEquipmentType>("EquipmentType"); }
			set { SetReference("EquipmentType", value); }
		}
		/// <summary>The equipment unit of the plant equipment cost.</summary>
		public Welririx.AssetManagement.Plant.IPlantEquipment EquipmentUnit
		{
			get { return GetReference<Welririx.AssetManagement.Plant.IPlantEquipment>("EquipmentUnit"); }
			set { SetReference("EquipmentUnit", value); }
		}
		/// <summary>The operator of the plant equipment cost.</summary>
		[Column("OPERATOR", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Operator
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Operator"); }
			set { SetReference("Operator", value); }
		}
		/// <summary>The quantity used of the plant equipment cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the plant equipment cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the plant equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the plant equipment cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the plant equipment cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The work order of the plant equipment cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the QuantityUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The PlantEquipmentCost items, filtered by the properties below.</summary>
	[Serializable]
	public class PlantEquipmentCostCollection : ComponentCollection<IPlantEquipmentCost>, IPlantEquipmentCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }

		/// <summary>Finds an item by key, with its position (-1 and NoDataFound when none).</summary>
		public Result FindByKey(object key, ref IComponent item, ref int index)
		{
			for (int i = 0; i < Count; i++)
			{
				IComponent c = GetItem(i);
				if (c != null && Converter.CastToString(c.PrimaryKey) == Converter.CastToString(key))
				{
					item = c;
					index = i;
					return Result.Success;
				}
			}
			item = null;
			index = -1;
			return Result.NoDataFound;
		}
	}

	/// <summary>An actual cost of a work order for a tool (table WORKMANAGEMENT.COSTTOOL): the work order's actual tool total is the sum of these.</summary>
	[Serializable]
	[Table("COSTTOOL")]
	public class ToolCost : WorkManagementComponent, IToolCost
	{
		#region Properties
		/// <summary>The charge date time of the tool cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the tool cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the tool cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the tool cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the tool cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The quantity used of the tool cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the tool cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the tool cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the tool cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The tool of the tool cost.</summary>
		[Column("TOOLCODE", RefProperty = "Code")]
		public Welririx.Resources.ITool Tool
		{
			get { return GetReference<Welririx.Resources.ITool>("Tool"); }
			set { SetReference("Tool", value); }
		}
		/// <summary>The total cost of the tool cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The work order of the tool cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the QuantityUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The ToolCost items, filtered by the properties below.</summary>
	[Serializable]
	public class ToolCostCollection : ComponentCollection<IToolCost>, IToolCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>An actual cost of a work order for a vehicle (table WORKMANAGEMENT.COSTVEH): the work order's actual vehicle total is the sum of these.</summary>
	[Serializable]
	[Table("COSTVEH")]
	public class VehicleCost : WorkManagementComponent, IVehicleCost
	{
		#region Properties
		/// <summary>The charge date time of the vehicle cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the vehicle cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the vehicle cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the vehicle cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the vehicle cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The operator of the vehicle cost.</summary>
		[Column("OPERATOR", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Operator
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Operator"); }
			set { SetReference("Operator", value); }
		}
		/// <summary>The quantity used of the vehicle cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the vehicle cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the vehicle cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The task of the vehicle cost.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The total cost of the vehicle cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The vehicle of the vehicle cost.</summary>
		public Welririx.AssetManagement.Fleet.IVehicle Vehicle
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IVehicle>("Vehicle"); }
			set { SetReference("Vehicle", value); }
		}
		/// <summary>The vehicle type of the vehicle cost.</summary>
		[Column("VEHTYPE", RefProperty = "Code")]
		public Welririx.AssetManagement.Fleet.IVehicleType VehicleType
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IVehicleType>("VehicleType"); }
			set { SetReference("VehicleType", value); }
		}
		/// <summary>The work order of the vehicle cost.</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the QuantityUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The VehicleCost items, filtered by the properties below.</summary>
	[Serializable]
	public class VehicleCostCollection : ComponentCollection<IVehicleCost>, IVehicleCostCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }

		/// <summary>Finds an item by key, with its position (-1 and NoDataFound when none).</summary>
		public Result FindByKey(object key, ref IComponent item, ref int index)
		{
			for (int i = 0; i < Count; i++)
			{
				IComponent c = GetItem(i);
				if (c != null && Converter.CastToString(c.PrimaryKey) == Converter.CastToString(key))
				{
					item = c;
					index = i;
					return Result.Success;
				}
			}
			item = null;
			index = -1;
			return Result.NoDataFound;
		}
	}
}
