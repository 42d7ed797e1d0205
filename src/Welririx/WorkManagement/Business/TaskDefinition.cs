using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>A task of an activity definition (table WORKMANAGEMENT.TASKDEFN, key TASKKEY): its standard resources (labor, materials, vehicles, equipment, tools, extra items, contractors), completion time, probability of use and expiry.</summary>
	[Serializable]
	[Table("TASKDEFN")]
	public class TaskDefinition : WorkManagementComponent, ITaskDefinition
	{
		#region Properties
		/// <summary>The comments of the task definition.</summary>
		public string Comments { get; set; }
		/// <summary>The description of the task definition.</summary>
		public string Description { get; set; }
		/// <summary>The expire date of the task definition.</summary>
		public DateTime ExpireDate { get; set; }
		/// <summary>Whether the task definition: is fixed cost.</summary>
		[Column("FIXEDCOSTFLAG")] public bool IsFixedCost { get; set; }
		/// <summary>The labor tasks of the task definition.</summary>
		[NotMapped] public ITaskLaborCollection LaborTasks { get { return GetCollection<ITaskLaborCollection>("LaborTasks", "Task"); } }
		/// <summary>The parent activity of the task definition.</summary>
		[ID, Column("PARENTACTIVITY")]
		public IActivityDefinition ParentActivity
		{
			get { return GetReference<IActivityDefinition>("ParentActivity"); }
			set { SetReference("ParentActivity", value); }
		}
		/// <summary>The probability of use of the task definition.</summary>
		[Column("PROBABILITYOFUSE")] public double ProbabilityOfUse { get; set; }
		/// <summary>The safety messages task def of the task definition.</summary>
		[NotMapped] public IActivitySafetyMessageCollection SafetyMessagesTaskDef { get { return GetCollection<IActivitySafetyMessageCollection>("SafetyMessagesTaskDef", "Task"); } }
		/// <summary>The standard completion days of the task definition.</summary>
		public int StandardCompletionDays { get; set; }
		/// <summary>The standard completion hours of the task definition.</summary>
		public int StandardCompletionHours { get; set; }
		/// <summary>The standard completion minutes of the task definition.</summary>
		public int StandardCompletionMinutes { get; set; }
		/// <summary>The task code of the task definition.</summary>
		[ID] public string TaskCode { get; set; }
		/// <summary>The task contractors of the task definition.</summary>
		[NotMapped] public ITaskContractorCollection TaskContractors { get { return GetCollection<ITaskContractorCollection>("TaskContractors", "Task"); } }
		/// <summary>The task definition key of the task definition.</summary>
		[Key, Column("TASKKEY")] public int TaskDefinitionKey { get; set; }
		/// <summary>The task extra items of the task definition.</summary>
		[NotMapped] public ITaskExtraItemCollection TaskExtraItems { get { return GetCollection<ITaskExtraItemCollection>("TaskExtraItems", "Task"); } }
		/// <summary>The task fleet equ units of the task definition.</summary>
		[NotMapped] public ITaskFleetEquipmentCollection TaskFleetEquUnits { get { return GetCollection<ITaskFleetEquipmentCollection>("TaskFleetEquUnits", "Task"); } }
		/// <summary>The task materials of the task definition.</summary>
		[NotMapped] public ITaskMaterialCollection TaskMaterials { get { return GetCollection<ITaskMaterialCollection>("TaskMaterials", "Task"); } }
		/// <summary>The task order of the task definition.</summary>
		public int TaskOrder { get; set; }
		/// <summary>The task plant equ units of the task definition.</summary>
		[NotMapped] public ITaskPlantEquipmentCollection TaskPlantEquUnits { get { return GetCollection<ITaskPlantEquipmentCollection>("TaskPlantEquUnits", "Task"); } }
		/// <summary>The task tools of the task definition.</summary>
		[NotMapped] public ITaskToolCollection TaskTools { get { return GetCollection<ITaskToolCollection>("TaskTools", "Task"); } }
		/// <summary>The task vehicles of the task definition.</summary>
		[NotMapped] public ITaskVehicleCollection TaskVehicles { get { return GetCollection<ITaskVehicleCollection>("TaskVehicles", "Task"); } }
		#endregion

		#region Methods

		/// <summary>True while the task has not expired (no expire date, or one after now).</summary>
		[NotMapped]
		public bool IsEffective
		{
			get { return ExpireDate == NullDefault.DateTimeDefault || ExpireDate > ServerApplication.GetDateNow(); }
		}

		private IComponentCollection[] Resources()
		{
			return new IComponentCollection[] { LaborTasks, TaskMaterials, TaskVehicles, TaskFleetEquUnits, TaskPlantEquUnits, TaskTools, TaskExtraItems, TaskContractors, SafetyMessagesTaskDef };
		}

		/// <summary>Adds the task: it needs a code that no other task of the activity has.</summary>
		public override Result Add()
		{
			Result r = CheckCode();
			return r.HasFailed ? r : base.Add();
		}

		/// <summary>
		/// Saves the task: its code must stay unique within the activity. The resource lines and
		/// safety messages edited with it are saved too, and a line or message in force taken out of
		/// its list is deleted.
		/// </summary>
		public override Result Update()
		{
			Result r = CheckCode();
			if (r.HasFailed) return r;
			r = base.Update();
			if (r.HasFailed) return r;
			if (!ProcessCollectionsRecursively) r += SaveChildren();
			foreach (IComponentCollection kept in Resources())
			{
				if (r.HasFailed) break;
				IComponentCollection stored = (IComponentCollection)ServerApplication.NewComponent(kept.GetType(), UserInfo);
				stored.GetType().GetProperty("Task").SetValue(stored, TaskDefinitionKey, null);
				r += stored.Load();
				foreach (object o in stored)
				{
					// the task screen lists only the safety messages in force: an expired one stays
					ActivitySafetyMessage message = o as ActivitySafetyMessage;
					if (message != null && !(InForce(message.ExpireDate) && InForce(message.Code.ExpireDate))) continue;
					IComponent item;
					if (!kept.FindByKey(((IComponent)o).PrimaryKey, out item).IsSuccess || item == null)
						r += ((IComponent)o).Delete();
				}
			}
			return r.IsNoDataFound ? Result.Success : r;
		}

		private static bool InForce(DateTime expireDate)
		{
			return expireDate == NullDefault.DateTimeDefault || expireDate > ServerApplication.GetDateToday();
		}

		/// <summary>Deletes the task with its resource lines, safety messages and milestone attachments.</summary>
		public override Result Delete()
		{
			Result r = Result.Success;
			MilestoneTaskCollection ms = NewCollection<MilestoneTaskCollection>();
			ms.Task = TaskDefinitionKey;
			List<IComponentCollection> all = new List<IComponentCollection>(Resources());
			all.Add(ms);
			foreach (IComponentCollection c in all)
			{
				Result lr = c.Load();
				if (lr.HasFailed) return lr;
				foreach (object o in c)
				{
					r += ((IComponent)o).Delete();
					if (r.HasFailed) return r;
				}
			}
			return r + base.Delete();
		}

		private Result CheckCode()
		{
			if (string.IsNullOrEmpty(TaskCode) || TaskCode.Trim().Length == 0)
				return new Result(this, 6251, ResultSeverity.UserError, "The task needs a code");
			int act = ParentActivity.ActivityDefinitionKey;
			string code = TaskCode;
			int key = TaskDefinitionKey;
			TaskDefinitionCollection same = NewCollection<TaskDefinitionCollection>();
			Result r = same.Load<ITaskDefinition>(t => t.ParentActivity.ActivityDefinitionKey == act && t.TaskCode == code && t.TaskDefinitionKey != key);
			if (r.HasFailed) return r;
			if (same.Count > 0)
				return new Result(this, 6252, ResultSeverity.UserError, "The activity already has a task '" + code + "'");
			return Result.Success;
		}

		/// <summary>
		/// The task's standard resource usage (labor, material, equipment, vehicles, tools, extra
		/// items, contractors) as a table with the columns gcOrdinal, gcTaskKey, gcUsageType,
		/// gcType, gcItem, gcDescription, gcUsage, gcUnits, gcComments.
		/// </summary>
		public Result SummarizeCostStandards(ref DataSet data)
		{
			EstimatedTask standard = new EstimatedTask();
			standard.UserInfo = UserInfo;
			standard.Task = this;
			standard.PlannedQuantity = 1;
			standard.Comments = Comments;
			return standard.SummarizeEstCost(ref data);
		}
		#endregion
	}

	/// <summary>The TaskDefinition items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskDefinitionCollection : ComponentCollection<ITaskDefinition>, ITaskDefinitionCollection
	{
		/// <summary>Filter: the activity key.</summary>
		public int ParentActivity { get; set; }

		/// <summary>
		/// Makes (or renews) the planned task of each task definition in the collection on the
		/// work order, with its estimated resources for the work order's planned quantity, and
		/// adds their estimated cost to <paramref name="cost"/>.
		/// </summary>
		public Result AddEstCosts(ref double cost, IWorkOrder workOrder)
		{
			if (workOrder == null || workOrder.WorkOrderNumber <= 0)
				return new Result(this, 6253, ResultSeverity.UserError, "The work order must be saved before its tasks are planned");
			Result r = workOrder.EstimatedTasks.Load();
			if (r.HasFailed) return r;
			r = Result.Success;
			foreach (ITaskDefinition def in this)
			{
				EstimatedTask planned = null;
				foreach (object o in workOrder.EstimatedTasks)
				{
					EstimatedTask et = o as EstimatedTask;
					if (et != null && string.Equals(et.TaskCode, def.TaskCode, StringComparison.OrdinalIgnoreCase)) { planned = et; break; }
				}
				if (planned == null)
				{
					planned = new EstimatedTask();
					planned.UserInfo = UserInfo;
					planned.WorkOrder = workOrder;
				}
				planned.TaskCode = def.TaskCode;
				planned.TaskDescription = def.Description;
				planned.TaskOrder = def.TaskOrder;
				planned.Comments = def.Comments;
				planned.IsFixedCost = def.IsFixedCost;
				planned.ProbabilityOfUse = def.ProbabilityOfUse;
				planned.StandardCompletionDays = def.StandardCompletionDays;
				planned.StandardCompletionHours = def.StandardCompletionHours;
				planned.StandardCompletionMinutes = def.StandardCompletionMinutes;
				r += planned.AddEstimatedResources(def.TaskDefinitionKey, workOrder.PlannedQuantity);
				if (r.HasFailed) return r;
				double c;
				r += planned.GetEstimatedCost(TaskResourceKind.All, out c);
				if (r.HasFailed) return r;
				cost += c;
			}
			workOrder.EstimatedTasks.Load();
			return r;
		}
	}

	/// <summary>One line of a task's standard resources: a job class needed by a task (table WORKMANAGEMENT.TASKLABR).</summary>
	[Serializable]
	[Table("TASKLABR")]
	public class TaskLabor : WorkManagementComponent, ITaskLabor
	{
		#region Properties
		/// <summary>The crew type of the task labor.</summary>
		[Column("CREWTYPE", RefProperty = "Code")]
		public Welririx.Resources.ICrewType CrewType
		{
			get { return GetReference<Welririx.Resources.ICrewType>("CrewType"); }
			set { SetReference("CrewType", value); }
		}
		/// <summary>The job classification of the task labor.</summary>
		[Column("JOBCLASS", RefProperty = "Code")]
		public Welririx.Resources.IJobClass JobClassification
		{
			get { return GetReference<Welririx.Resources.IJobClass>("JobClassification"); }
			set { SetReference("JobClassification", value); }
		}
		/// <summary>The required quantity of the task labor.</summary>
		[Column("QTYREQD")] public double RequiredQuantity { get; set; }
		/// <summary>The standard completion hours of the task labor.</summary>
		[Column("STDHRS")] public double StandardCompletionHours { get; set; }
		/// <summary>The task of the task labor.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The task labor key of the task labor.</summary>
		[Key] public int TaskLaborKey { get; set; }
		#endregion
	}

	/// <summary>The TaskLabor items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskLaborCollection : ComponentCollection<ITaskLabor>, ITaskLaborCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: a part needed by a task (table WORKMANAGEMENT.TASKMATL).</summary>
	[Serializable]
	[Table("TASKMATL")]
	public class TaskMaterial : WorkManagementComponent, ITaskMaterial
	{
		#region Properties
		/// <summary>The required material of the task material.</summary>
		[Column("PARTKEY")]
		public Welririx.Inventory.IPartCatalog RequiredMaterial
		{
			get { return GetReference<Welririx.Inventory.IPartCatalog>("RequiredMaterial"); }
			set { SetReference("RequiredMaterial", value); }
		}
		/// <summary>The required quantity of the task material.</summary>
		[Column("QTYREQD")] public double RequiredQuantity { get; set; }
		/// <summary>The task of the task material.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskMaterialKey { get; set; }
		#endregion
	}

	/// <summary>The TaskMaterial items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskMaterialCollection : ComponentCollection<ITaskMaterial>, ITaskMaterialCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: a vehicle type needed by a task (table WORKMANAGEMENT.TASKVEH).</summary>
	[Serializable]
	[Table("TASKVEH")]
	public class TaskVehicle : WorkManagementComponent, ITaskVehicle
	{
		#region Properties
		/// <summary>The quantity required of the task vehicle.</summary>
		[Column("QTYREQD")] public double QuantityRequired { get; set; }
		/// <summary>The required vehicle type of the task vehicle.</summary>
		[Column("VEHCODE", RefProperty = "Code")]
		public Welririx.AssetManagement.Fleet.IVehicleType RequiredVehicleType
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IVehicleType>("RequiredVehicleType"); }
			set { SetReference("RequiredVehicleType", value); }
		}
		/// <summary>The standard usage time of the task vehicle.</summary>
		[Column("STDUSG")] public double StandardUsageTime { get; set; }
		/// <summary>The task of the task vehicle.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskVehicleKey { get; set; }
		#endregion
	}

	/// <summary>The TaskVehicle items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskVehicleCollection : ComponentCollection<ITaskVehicle>, ITaskVehicleCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: a fleet equipment type needed by a task (table WORKMANAGEMENT.TASKFEQ).</summary>
	[Serializable]
	[Table("TASKFEQ")]
	public class TaskFleetEquipment : WorkManagementComponent, ITaskFleetEquipment
	{
		#region Properties
		/// <summary>The equipment type of the task fleet equipment.</summary>
		[Column("EQCODE", RefProperty = "Code")]
		public Welririx.AssetManagement.Fleet.IFleetEquipmentType EquipmentType
		{
			get { return GetReference<Welririx.AssetManagement.Fleet.IFleetEquipmentType>("EquipmentType"); }
			set { SetReference("EquipmentType", value); }
		}
		/// <summary>The quantity required of the task fleet equipment.</summary>
		[Column("QTYREQD")] public double QuantityRequired { get; set; }
		/// <summary>The standard usage time of the task fleet equipment.</summary>
		[Column("STDUSG")] public double StandardUsageTime { get; set; }
		/// <summary>The task of the task fleet equipment.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskFleetEquipmentKey { get; set; }
		#endregion
	}

	/// <summary>The TaskFleetEquipment items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskFleetEquipmentCollection : ComponentCollection<ITaskFleetEquipment>, ITaskFleetEquipmentCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: a plant equipment type needed by a task (table WORKMANAGEMENT.TASKPEQ).</summary>
	[Serializable]
	[Table("TASKPEQ")]
	public class TaskPlantEquipment : WorkManagementComponent, ITaskPlantEquipment
	{
		#region Properties
		/// <summary>The equipment type of the task plant equipment.</summary>
		[Column("EQCODE", RefProperty = "Code")]
		public Welririx.AssetManagement.Plant.IPlantEquipmentType EquipmentType
		{
			get { return GetReference<Welririx.AssetManagement.Plant.IPlantEquipmentType>("EquipmentType"); }
			set { SetReference("EquipmentType", value); }
		}
		/// <summary>The quantity required of the task plant equipment.</summary>
		[Column("QTYREQD")] public double QuantityRequired { get; set; }
		/// <summary>The standard usage time of the task plant equipment.</summary>
		[Column("STDUSG")] public double StandardUsageTime { get; set; }
		/// <summary>The task of the task plant equipment.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskPlantEquipmentKey { get; set; }
		#endregion
	}

	/// <summary>The TaskPlantEquipment items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskPlantEquipmentCollection : ComponentCollection<ITaskPlantEquipment>, ITaskPlantEquipmentCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: a tool needed by a task (table WORKMANAGEMENT.TASKTOOL).</summary>
	[Serializable]
	[Table("TASKTOOL")]
	public class TaskTool : WorkManagementComponent, ITaskTool
	{
		#region Properties
		/// <summary>The quantity required of the task tool.</summary>
		[Column("QTYREQD")] public double QuantityRequired { get; set; }
		/// <summary>The standard usage of the task tool.</summary>
		[Column("STDUSG")] public double StandardUsage { get; set; }
		/// <summary>The task of the task tool.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The tool of the task tool.</summary>
		[Column("TOOLCODE", RefProperty = "Code")]
		public Welririx.Resources.ITool Tool
		{
			get { return GetReference<Welririx.Resources.ITool>("Tool"); }
			set { SetReference("Tool", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskToolKey { get; set; }
		#endregion
	}

	/// <summary>The TaskTool items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskToolCollection : ComponentCollection<ITaskTool>, ITaskToolCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: an extra item needed by a task (table WORKMANAGEMENT.TASKXTRA).</summary>
	[Serializable]
	[Table("TASKXTRA")]
	public class TaskExtraItem : WorkManagementComponent, ITaskExtraItem
	{
		#region Properties
		/// <summary>The extra item of the task extra item.</summary>
		[Column("XTRACODE", RefProperty = "Code")]
		public Welririx.Resources.IExtraItem ExtraItem
		{
			get { return GetReference<Welririx.Resources.IExtraItem>("ExtraItem"); }
			set { SetReference("ExtraItem", value); }
		}
		/// <summary>The quantity required of the task extra item.</summary>
		[Column("QTYREQD")] public double QuantityRequired { get; set; }
		/// <summary>The standard usage time of the task extra item.</summary>
		[Column("STDUSG")] public double StandardUsageTime { get; set; }
		/// <summary>The task of the task extra item.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskExtraItemKey { get; set; }
		#endregion
	}

	/// <summary>The TaskExtraItem items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskExtraItemCollection : ComponentCollection<ITaskExtraItem>, ITaskExtraItemCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}

	/// <summary>One line of a task's standard resources: a contractor type needed by a task (table WORKMANAGEMENT.TASKCONT).</summary>
	[Serializable]
	[Table("TASKCONT")]
	public class TaskContractor : WorkManagementComponent, ITaskContractor
	{
		#region Properties
		/// <summary>The contractor type of the task contractor.</summary>
		[Column("CONTRACTORTYPE", RefProperty = "Code")]
		public Welririx.Resources.IContractorType ContractorType
		{
			get { return GetReference<Welririx.Resources.IContractorType>("ContractorType"); }
			set { SetReference("ContractorType", value); }
		}
		/// <summary>The rate of the task contractor.</summary>
		public decimal Rate { get; set; }
		/// <summary>The standard usage hours of the task contractor.</summary>
		[Column("STDHRS")] public double StandardUsageHours { get; set; }
		/// <summary>The task of the task contractor.</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}
		/// <summary>The key.</summary>
		[Key] public int TaskContractorKey { get; set; }
		#endregion
	}

	/// <summary>The TaskContractor items, filtered by the properties below.</summary>
	[Serializable]
	public class TaskContractorCollection : ComponentCollection<ITaskContractor>, ITaskContractorCollection
	{
		/// <summary>Filter: the task definition key.</summary>
		public int Task { get; set; }
	}
}
