using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for labor, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTLABORCOST).</summary>
	[Serializable]
	public class GroupProjectLaborCost : WorkManagementComponent, IGroupProjectLaborCost, IGroupProjectLaborCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project labor cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project labor cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project labor cost.</summary>
		public string Comments { get; set; }
		/// <summary>The destination budget key of the group project labor cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The employee of the group project labor cost.</summary>
		[Column("EMPLOYEE", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Employee
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Employee"); }
			set { SetReference("Employee", value); }
		}
		/// <summary>The group project of the group project labor cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The hours worked of the group project labor cost.</summary>
		public double HoursWorked { get; set; }
		/// <summary>The job classification of the group project labor cost.</summary>
		[Column("JOBCLASS", RefProperty = "Code")]
		public Welririx.Resources.IJobClass JobClassification
		{
			get { return GetReference<Welririx.Resources.IJobClass>("JobClassification"); }
			set { SetReference("JobClassification", value); }
		}
		/// <summary>The pay type of the group project labor cost.</summary>
		[Column("PAYTYPE", RefProperty = "Code")]
		public Welririx.Resources.IPayType PayType
		{
			get { return GetReference<Welririx.Resources.IPayType>("PayType"); }
			set { SetReference("PayType", value); }
		}
		/// <summary>The rate of the group project labor cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project labor cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The cost key of the group project labor cost base.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The total.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// The hours of one day of a charge spread over <paramref name="days"/> days: the usage
		/// divided by the days, times the percentage (a fraction; 0 counts as 1). An error when
		/// there are no days or a day would get more than 24 hours.
		/// </summary>
		public Result CalculateHoursWorked(double usage, double days, double percentage, ref double hoursWorked)
		{
			if (days <= 0)
				return new Result(this, 6401, ResultSeverity.UserError, "The charge covers no working day");
			if (usage < 0)
				return new Result(this, 6402, ResultSeverity.UserError, "The hours cannot be negative");
			double perDay = usage / days * (percentage > 0 ? percentage : 1);
			if (perDay > 24)
				return new Result(this, 6403, ResultSeverity.UserError, "More than 24 hours a day (" + Math.Round(perDay, 2) + ")");
			hoursWorked = perDay;
			return Result.Success;
		}

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the hours.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(HoursWorked);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The GroupProjectLaborCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectLaborCostCollection : ComponentCollection<IGroupProjectLaborCost>, IGroupProjectLaborCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }
	}

	/// <summary>A cost of a group project for material (parts), to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTPARTCOST).</summary>
	[Serializable]
	public class GroupProjectPartCost : WorkManagementComponent, IGroupProjectPartCost, IGroupProjectPartCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project part cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The comments of the group project part cost.</summary>
		public string Comments { get; set; }
		/// <summary>The cost key of the group project part cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the group project part cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The direct shipment transaction of the group project part cost.</summary>
		public Welririx.Inventory.IReceiptTransaction DirectShipmentTransaction
		{
			get { return GetReference<Welririx.Inventory.IReceiptTransaction>("DirectShipmentTransaction"); }
			set { SetReference("DirectShipmentTransaction", value); }
		}
		/// <summary>The group project of the group project part cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The part of the group project part cost.</summary>
		public Welririx.Inventory.IPartCatalog Part
		{
			get { return GetReference<Welririx.Inventory.IPartCatalog>("Part"); }
			set { SetReference("Part", value); }
		}
		/// <summary>The quantity used of the group project part cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the group project part cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project part cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The stock information of the group project part cost.</summary>
		public Welririx.Inventory.IStockInformation StockInformation
		{
			get { return GetReference<Welririx.Inventory.IStockInformation>("StockInformation"); }
			set { SetReference("StockInformation", value); }
		}
		/// <summary>The total cost of the group project part cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The transaction number of the group project part cost.</summary>
		public Welririx.Inventory.IIssueTransaction TransactionNumber
		{
			get { return GetReference<Welririx.Inventory.IIssueTransaction>("TransactionNumber"); }
			set { SetReference("TransactionNumber", value); }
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

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the QuantityUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(QuantityUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The GroupProjectPartCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectPartCostCollection : ComponentCollection<IGroupProjectPartCost>, IGroupProjectPartCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }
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

	/// <summary>A cost of a group project for a contractor or contracted service, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTCONTRACTORCOST).</summary>
	[Serializable]
	public class GroupProjectContractorCost : WorkManagementComponent, IGroupProjectContractorCost, IGroupProjectContractorCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project contractor cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project contractor cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project contractor cost.</summary>
		public string Comments { get; set; }
		/// <summary>The contract of the group project contractor cost.</summary>
		public Welririx.Contract.IServiceContract Contract
		{
			get { return GetReference<Welririx.Contract.IServiceContract>("Contract"); }
			set { SetReference("Contract", value); }
		}
		/// <summary>The contract line item of the group project contractor cost.</summary>
		public Welririx.Contract.IServiceContractLineItem ContractLineItem
		{
			get { return GetReference<Welririx.Contract.IServiceContractLineItem>("ContractLineItem"); }
			set { SetReference("ContractLineItem", value); }
		}
		/// <summary>The contract rate of the group project contractor cost.</summary>
		public Welririx.Contract.IServiceContractRate ContractRate
		{
			get { return GetReference<Welririx.Contract.IServiceContractRate>("ContractRate"); }
			set { SetReference("ContractRate", value); }
		}
		/// <summary>The contractor contact of the group project contractor cost.</summary>
		public Welririx.Resources.IContactIdentity ContractorContact
		{
			get { return GetReference<Welririx.Resources.IContactIdentity>("ContractorContact"); }
			set { SetReference("ContractorContact", value); }
		}
		/// <summary>The cost key of the group project contractor cost.</summary>
		[Key] public int CostKey { get; set; }
		/// <summary>The destination budget key of the group project contractor cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The group project of the group project contractor cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The hours worked of the group project contractor cost.</summary>
		public double HoursWorked { get; set; }
		/// <summary>The rate of the group project contractor cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project contractor cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The total cost of the group project contractor cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the HoursWorked.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(HoursWorked);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The GroupProjectContractorCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectContractorCostCollection : ComponentCollection<IGroupProjectContractorCost>, IGroupProjectContractorCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }
	}

	/// <summary>A cost of a group project for an extra item, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTEXTRAITEMCOST).</summary>
	[Serializable]
	public class GroupProjectExtraItemCost : WorkManagementComponent, IGroupProjectExtraItemCost, IGroupProjectExtraItemCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project extra item cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The comments of the group project extra item cost.</summary>
		public string Comments { get; set; }
		/// <summary>The destination budget key of the group project extra item cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The extra item of the group project extra item cost.</summary>
		[Column("XTRACODE", RefProperty = "Code")]
		public Welririx.Resources.IExtraItem ExtraItem
		{
			get { return GetReference<Welririx.Resources.IExtraItem>("ExtraItem"); }
			set { SetReference("ExtraItem", value); }
		}
		/// <summary>The group project of the group project extra item cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The hours used of the group project extra item cost.</summary>
		public double HoursUsed { get; set; }
		/// <summary>The rate of the group project extra item cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project extra item cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The total cost of the group project extra item cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The cost key of the group project extra item cost base.</summary>
		[Key] public int CostKey { get; set; }
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the HoursUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(HoursUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The GroupProjectExtraItemCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectExtraItemCostCollection : ComponentCollection<IGroupProjectExtraItemCost>, IGroupProjectExtraItemCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }
	}

	/// <summary>A cost of a group project for fleet equipment, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTFLEETEQUIPMENTCOST).</summary>
	[Serializable]
	public class GroupProjectFleetEquipmentCost : WorkManagementComponent, IGroupProjectFleetEquipmentCost, IGroupProjectFleetEquipmentCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project fleet equipment cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project fleet equipment cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project fleet equipment cost.</summary>
		public string Comments { get; set; }
		/// <summary>The destination budget key of the group project fleet equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The equipment type of the group project fleet equipment cost.</summary>
		[Column("EQTYPE", RefProperty = "Code")]
		public Welririx.AssetManagement.Fleet.IFleetEquipmentType EquipmentType
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IFleetEquipmentType>("EquipmentType"); }
			set { SetReference("EquipmentType", value); }
		}
		/// <summary>The equipment unit of the group project fleet equipment cost.</summary>
		public Welririx.AssetManagement.Fleet.IFleetEquipment EquipmentUnit
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IFleetEquipment>("EquipmentUnit"); }
			set { SetReference("EquipmentUnit", value); }
		}
		/// <summary>The group project of the group project fleet equipment cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The operator of the group project fleet equipment cost.</summary>
		[Column("OPERATOR", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Operator
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Operator"); }
			set { SetReference("Operator", value); }
		}
		/// <summary>The quantity used of the group project fleet equipment cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the group project fleet equipment cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project fleet equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The total cost of the group project fleet equipment cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The cost key of the group project fleet equipment cost base.</summary>
		[Key] public int CostKey { get; set; }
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

	/// <summary>The GroupProjectFleetEquipmentCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectFleetEquipmentCostCollection : ComponentCollection<IGroupProjectFleetEquipmentCost>, IGroupProjectFleetEquipmentCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }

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

	/// <summary>A cost of a group project for plant equipment, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTPLANTEQUIPMENTCOST).</summary>
	[Serializable]
	public class GroupProjectPlantEquipmentCost : WorkManagementComponent, IGroupProjectPlantEquipmentCost, IGroupProjectPlantEquipmentCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project plant equipment cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project plant equipment cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project plant equipment cost.</summary>
		public string Comments { get; set; }
		/// <summary>The destination budget key of the group project plant equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The equipment type of the group project plant equipment cost.</summary>
		[Column("EQTYPE", RefProperty = "Code")]
		public Welririx.AssetManagement.Plant.IPlantEquipmentType EquipmentType
		{
			get { return GetReference<Welririx.AssetManagement.Plant.IPlantEquipmentType>("EquipmentType"); }
			set { SetReference("EquipmentType", value); }
		}
		/// <summary>The equipment unit of the group project plant equipment cost.</summary>
		public Welririx.AssetManagement.Plant.IPlantEquipment EquipmentUnit
		{
			get { return GetReference<Welririx.AssetManagement.Plant.IPlantEquipment>("EquipmentUnit"); }
			set { SetReference("EquipmentUnit", value); }
		}
		/// <summary>The group project of the group project plant equipment cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The operator of the group project plant equipment cost.</summary>
		[Column("OPERATOR", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Operator
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Operator"); }
			set { SetReference("Operator", value); }
		}
		/// <summary>The quantity used of the group project plant equipment cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the group project plant equipment cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project plant equipment cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The total cost of the group project plant equipment cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The cost key of the group project plant equipment cost base.</summary>
		[Key] public int CostKey { get; set; }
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

	/// <summary>The GroupProjectPlantEquipmentCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectPlantEquipmentCostCollection : ComponentCollection<IGroupProjectPlantEquipmentCost>, IGroupProjectPlantEquipmentCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }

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

	/// <summary>A cost of a group project for a tool, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTTOOLCOST).</summary>
	[Serializable]
	public class GroupProjectToolCost : WorkManagementComponent, IGroupProjectToolCost, IGroupProjectToolCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project tool cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project tool cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project tool cost.</summary>
		public string Comments { get; set; }
		/// <summary>The destination budget key of the group project tool cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The group project of the group project tool cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The hours used of the group project tool cost.</summary>
		public double HoursUsed { get; set; }
		/// <summary>The rate of the group project tool cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project tool cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The tool of the group project tool cost.</summary>
		[Column("TOOLCODE", RefProperty = "Code")]
		public Welririx.Resources.ITool Tool
		{
			get { return GetReference<Welririx.Resources.ITool>("Tool"); }
			set { SetReference("Tool", value); }
		}
		/// <summary>The total cost of the group project tool cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The cost key of the group project tool cost base.</summary>
		[Key] public int CostKey { get; set; }
		#endregion

		#region Methods

		/// <summary>Adds the cost; a total left at 0 becomes the rate times the HoursUsed.</summary>
		public override Result Add()
		{
			if (TotalCost == 0) TotalCost = Rate * Convert.ToDecimal(HoursUsed);
			return base.Add();
		}
		#endregion
	}

	/// <summary>The GroupProjectToolCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectToolCostCollection : ComponentCollection<IGroupProjectToolCost>, IGroupProjectToolCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }
	}

	/// <summary>A cost of a group project for a vehicle, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTVEHICLECOST).</summary>
	[Serializable]
	public class GroupProjectVehicleCost : WorkManagementComponent, IGroupProjectVehicleCost, IGroupProjectVehicleCostBase
	{
		#region Properties
		/// <summary>The charge date time of the group project vehicle cost.</summary>
		[Column("CHRGDTTM")] public DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project vehicle cost.</summary>
		[Column("CHRGDTTMTO")] public DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project vehicle cost.</summary>
		public string Comments { get; set; }
		/// <summary>The destination budget key of the group project vehicle cost.</summary>
		public Welririx.Resources.IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The group project of the group project vehicle cost.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The operator of the group project vehicle cost.</summary>
		[Column("OPERATOR", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee Operator
		{
			get { return GetReference<Welririx.Resources.IEmployee>("Operator"); }
			set { SetReference("Operator", value); }
		}
		/// <summary>The quantity used of the group project vehicle cost.</summary>
		public double QuantityUsed { get; set; }
		/// <summary>The rate of the group project vehicle cost.</summary>
		public decimal Rate { get; set; }
		/// <summary>The source budget key of the group project vehicle cost.</summary>
		public Welririx.Resources.IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>The total cost of the group project vehicle cost.</summary>
		[Column("TOTCOST")] public decimal TotalCost { get; set; }
		/// <summary>The vehicle of the group project vehicle cost.</summary>
		public Welririx.AssetManagement.Fleet.IVehicle Vehicle
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IVehicle>("Vehicle"); }
			set { SetReference("Vehicle", value); }
		}
		/// <summary>The vehicle type of the group project vehicle cost.</summary>
		[Column("VEHTYPE", RefProperty = "Code")]
		public Welririx.AssetManagement.Fleet.IVehicleType VehicleType
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IVehicleType>("VehicleType"); }
			set { SetReference("VehicleType", value); }
		}
		/// <summary>The cost key of the group project vehicle cost base.</summary>
		[Key] public int CostKey { get; set; }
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

	/// <summary>The GroupProjectVehicleCost items, filtered by the properties below.</summary>
	[Serializable]
	public class GroupProjectVehicleCostCollection : ComponentCollection<IGroupProjectVehicleCost>, IGroupProjectVehicleCostCollection
	{
		/// <summary>Filter: the group project key.</summary>
		public int GroupProject { get; set; }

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
