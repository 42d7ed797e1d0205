using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>The kinds of resource a task uses, for the estimated costs of planned tasks.</summary>
	public enum TaskResourceKind
	{
		/// <summary>Every kind.</summary>
		All = 0,
		/// <summary>Labor (job classes).</summary>
		Labor = 1,
		/// <summary>Materials (parts).</summary>
		Material = 2,
		/// <summary>Vehicles.</summary>
		Vehicle = 3,
		/// <summary>Fleet equipment.</summary>
		FleetEquipment = 4,
		/// <summary>Plant equipment.</summary>
		PlantEquipment = 5,
		/// <summary>Tools.</summary>
		Tool = 6,
		/// <summary>Extra items.</summary>
		ExtraItem = 7,
		/// <summary>Contractors.</summary>
		Contractor = 8
	}

	/// <summary>
	/// A planned task of a work order (table WORKMANAGEMENT.ESTTASK, key ESTKEY): a copy of a task
	/// definition of the work order's activity, with its estimated labor and contractors, and its
	/// completion. Its estimated cost is the task definition's resources at their rates, scaled
	/// by the planned quantity (not for a fixed-cost task) and by the probability of use.
	/// </summary>
	[Serializable]
	[Table("ESTTASK")]
	public class EstimatedTask : WorkManagementComponent, IEstimatedTask
	{
		#region Properties
		/// <summary>The key (ESTKEY).</summary>
		[Key, Column("ESTKEY")] public int EstimatedTaskKey { get; set; }

		/// <summary>The work order (HISTKEY).</summary>
		[Column("HISTKEY")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}

		/// <summary>The task definition copied (TASKKEY).</summary>
		[Column("TASKKEY")]
		public ITaskDefinition Task
		{
			get { return GetReference<ITaskDefinition>("Task"); }
			set { SetReference("Task", value); }
		}

		/// <summary>The task code.</summary>
		public string TaskCode { get; set; }
		/// <summary>The task description.</summary>
		public string TaskDescription { get; set; }
		/// <summary>Order among the tasks.</summary>
		public int TaskOrder { get; set; }
		/// <summary>Comments.</summary>
		public string Comments { get; set; }
		/// <summary>True for a fixed-cost task (its cost does not grow with the quantity).</summary>
		public bool IsFixedCost { get; set; }
		/// <summary>Probability of use as a fraction, as the task definition gives it (0.5: half the time; 0: always).</summary>
		public double ProbabilityOfUse { get; set; }
		/// <summary>Standard completion days.</summary>
		public int StandardCompletionDays { get; set; }
		/// <summary>Standard completion hours.</summary>
		public int StandardCompletionHours { get; set; }
		/// <summary>Standard completion minutes.</summary>
		public int StandardCompletionMinutes { get; set; }
		/// <summary>The planned quantity the resources were estimated for.</summary>
		public double PlannedQuantity { get; set; }
		/// <summary>Who completed the task (stored by employee ID).</summary>
		[Column("COMPLETEDBY", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee CompletedBy
		{
			get { return GetReference<Welririx.Resources.IEmployee>("CompletedBy"); }
			set { SetReference("CompletedBy", value); }
		}
		/// <summary>When completed.</summary>
		public DateTime CompletedDate { get; set; }
		/// <summary>Completion comments.</summary>
		public string CompletedComments { get; set; }

		/// <summary>The estimated labor lines.</summary>
		[NotMapped] public IEstimatedLaborCollection EstimatedLabors { get { return GetCollection<IEstimatedLaborCollection>("EstimatedLabors", "EstimatedTask"); } }
		/// <summary>The estimated contractor lines.</summary>
		[NotMapped] public IEstimatedContractorCollection EstimatedContractor { get { return GetCollection<IEstimatedContractorCollection>("EstimatedContractor", "EstimatedTask"); } }
		#endregion

		#region Rules
		/// <summary>
		/// False once the task is completed or the work order is closed, and while the work flow
		/// setting of "Tasks" at the work order's milestone (else for its activity) is display only
		/// or not present: a planned task can then not be changed.
		/// </summary>
		public bool CanUpdateTask()
		{
			if (CompletedDate != NullDefault.DateTimeDefault) return false;
			if (WorkOrder.WorkOrderNumber <= 0) return true;
			if (WorkOrder.IsCompleted) return false;
			// The work flow setting of "Tasks" at the work order's milestone, else for its activity.
			string edit = "";
			int milestone = WorkOrder.Milestone.MilestoneKey;
			if (milestone > 1)
			{
				ActivityWorkFlow flow = new ActivityWorkFlow();
				flow.UserInfo = UserInfo;
				flow.Milestone = milestone;
				flow.WorkFlowItem = "Tasks";
				if (flow.Inquire().IsSuccess && flow.LoadByKey().IsSuccess) edit = flow.EditOption ?? "";
			}
			if (edit.Length == 0 && WorkOrder.Activity.ActivityDefinitionKey > 0)
			{
				ActivityConstraintCollection constraints = NewCollection<ActivityConstraintCollection>();
				constraints.Activity = WorkOrder.Activity.ActivityDefinitionKey;
				constraints.WorkFlowItem = "Tasks";
				if (constraints.Load().IsSuccess && constraints.Count > 0) edit = constraints[0].EditOption ?? "";
			}
			string e = edit.Replace(" ", "").ToLowerInvariant();
			return !(e.Contains("displayonly") || e.Contains("notpresent"));
		}

		/// <summary>Saves the task; a completion date needs the one who completed it.</summary>
		public override Result Update()
		{
			if (CompletedDate != NullDefault.DateTimeDefault && string.IsNullOrEmpty(CompletedBy.EmployeeID))
				return new Result(this, 6141, ResultSeverity.UserError, "The completed task needs the employee who completed it");
			return base.Update();
		}

		/// <summary>
		/// Copies the task definition (key <paramref name="taskDefinitionKey"/>) into this planned
		/// task and adds its estimated labor and contractor lines for the planned quantity; the
		/// task is saved first when it is new.
		/// </summary>
		public Result AddEstimatedResources(int taskDefinitionKey, double plannedQuantity)
		{
			ITaskDefinition def = (ITaskDefinition)ServerApplication.NewComponent(typeof(ITaskDefinition), UserInfo);
			def.TaskDefinitionKey = taskDefinitionKey;
			Result r = def.LoadByKey();
			if (r.HasFailed) return r;
			if (r.IsNoDataFound)
				return new Result(this, 6142, ResultSeverity.UserError, "Task definition " + taskDefinitionKey + " not found");
			Task = def;
			PlannedQuantity = plannedQuantity;
			if (string.IsNullOrEmpty(TaskCode)) TaskCode = def.TaskCode;
			if (string.IsNullOrEmpty(TaskDescription)) TaskDescription = def.Description;
			r = IsLoaded ? Update() : Add();
			if (r.HasFailed) return r;
			r = DeleteEstimatedResources();
			if (r.HasFailed) return r;
			double scale = QuantityScale();
			foreach (ITaskLabor tl in def.LaborTasks)
			{
				EstimatedLabor el = new EstimatedLabor();
				el.UserInfo = UserInfo;
				el.EstimatedTask = this;
				el.JobClassification = tl.JobClassification;
				el.QuantityRequired = (int)Math.Ceiling(tl.RequiredQuantity);
				el.EstimatedHours = tl.StandardCompletionHours * scale;
				r += el.Add();
				if (r.HasFailed) return r;
			}
			foreach (ITaskContractor tc in def.TaskContractors)
			{
				EstimatedContractor ec = new EstimatedContractor();
				ec.UserInfo = UserInfo;
				ec.EstimatedTask = this;
				ec.ContractType.Code = Converter.CastToString(tc.ContractorType.GetProperty("Code"));
				ec.Rate = tc.Rate;
				ec.EstimatedHours = tc.StandardUsageHours * scale;
				r += ec.Add();
				if (r.HasFailed) return r;
			}
			EstimatedLabors.Load();
			EstimatedContractor.Load();
			return r;
		}

		/// <summary>Deletes the estimated labor and contractor lines of the task.</summary>
		public Result DeleteEstimatedResources()
		{
			if (EstimatedTaskKey <= 0) return Result.Success;
			Result r = Result.Success;
			foreach (IComponentCollection c in new IComponentCollection[] { EstimatedLabors, EstimatedContractor })
			{
				Result lr = c.Load();
				if (lr.HasFailed) return lr;
				foreach (object o in c)
				{
					r += ((IComponent)o).Delete();
					if (r.HasFailed) return r;
				}
				c.Clear();
			}
			return r;
		}

		/// <summary>Deletes the task with its estimated lines.</summary>
		public override Result Delete()
		{
			Result r = DeleteEstimatedResources();
			return r.HasFailed ? r : base.Delete();
		}

		private double QuantityScale()
		{
			double q = PlannedQuantity > 0 ? PlannedQuantity : (WorkOrder.PlannedQuantity > 0 ? WorkOrder.PlannedQuantity : 1);
			return IsFixedCost ? 1 : q;
		}

		private double Probability()
		{
			return ProbabilityOfUse > 0 ? ProbabilityOfUse : 1.0;
		}

		/// <summary>
		/// The estimated cost of one kind of resource (or all): the task definition's resources
		/// at their rates, times the planned quantity (fixed cost: once) and the probability of use.
		/// </summary>
		public Result GetEstimatedCost(TaskResourceKind kind, out double cost)
		{
			cost = 0;
			if (Task.TaskDefinitionKey <= 0) return Result.Success;
			foreach (TaskCostLine line in TaskCostLine.Of(Task))
				if (kind == TaskResourceKind.All || line.Kind == kind)
					cost += line.Total;
			cost *= QuantityScale() * Probability();
			return Result.Success;
		}

		/// <summary>
		/// Appends the task's standard resource usage to <paramref name="data"/> (made when null)
		/// with the columns gcOrdinal, gcTaskKey, gcUsageType, gcType, gcItem, gcDescription,
		/// gcUsage, gcUnits, gcComments, as the resource usage screen adds a line: gcOrdinal is the
		/// kind's letter (L, M, V, F, P, T, X, C) and the line's number; a tool or extra item is
		/// the item; a job class, part, vehicle or equipment type and contractor type is the type,
		/// the employee, stock area, unit or contractor to charge being the item (none yet).
		/// </summary>
		public Result SummarizeEstCost(ref DataSet data)
		{
			if (data == null) data = new DataSet();
			if (data.Tables.Count == 0)
			{
				DataTable nt = data.Tables.Add();
				nt.Columns.Add("gcOrdinal", typeof(string));
				nt.Columns.Add("gcTaskKey", typeof(int));
				nt.Columns.Add("gcUsageType", typeof(string));
				nt.Columns.Add("gcType", typeof(string));
				nt.Columns.Add("gcItem", typeof(string));
				nt.Columns.Add("gcDescription", typeof(string));
				nt.Columns.Add("gcUsage", typeof(double));
				nt.Columns.Add("gcUnits", typeof(string));
				nt.Columns.Add("gcComments", typeof(string));
			}
			DataTable t = data.Tables[0];
			double scale = QuantityScale();
			int n = t.Rows.Count;
			foreach (TaskCostLine line in TaskCostLine.Of(Task))
			{
				DataRow row = t.NewRow();
				bool itemIsCode = line.Kind == TaskResourceKind.Tool || line.Kind == TaskResourceKind.ExtraItem;
				row["gcOrdinal"] = KindLetter(line.Kind) + (++n).ToString();
				row["gcTaskKey"] = EstimatedTaskKey;
				row["gcUsageType"] = line.Kind.ToString();
				row["gcType"] = itemIsCode ? line.Type : line.Item;
				row["gcItem"] = itemIsCode ? line.Item : "";
				row["gcDescription"] = line.Description;
				row["gcUsage"] = line.Usage * scale;
				row["gcUnits"] = line.Units;
				row["gcComments"] = Comments ?? "";
				t.Rows.Add(row);
			}
			return t.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
		}

		/// <summary>The letter of a kind of resource in a usage line's ordinal.</summary>
		private static string KindLetter(TaskResourceKind kind)
		{
			switch (kind)
			{
				case TaskResourceKind.Labor: return "L";
				case TaskResourceKind.Material: return "M";
				case TaskResourceKind.Vehicle: return "V";
				case TaskResourceKind.FleetEquipment: return "F";
				case TaskResourceKind.PlantEquipment: return "P";
				case TaskResourceKind.Tool: return "T";
				case TaskResourceKind.ExtraItem: return "X";
				default: return "C";
			}
		}
		#endregion
	}

	/// <summary>One standard resource line of a task definition with its cost at the current rate.</summary>
	internal sealed class TaskCostLine
	{
		public TaskResourceKind Kind;
		public string Type = "";
		public string Item = "";
		public string Description = "";
		public double Usage;
		public string Units = "";
		public double Total;

		private static string Text(IReadOnlyComponent c, string property)
		{
			return c == null ? "" : Converter.CastToString(c.GetProperty(property));
		}

		private static double Num(IReadOnlyComponent c, string property)
		{
			return c == null ? 0 : Converter.CastToDouble(c.GetProperty(property));
		}

		private static TaskCostLine Line(TaskResourceKind kind, string type, IReadOnlyComponent item, string itemProp, double qty, double usage, double rate, string units)
		{
			TaskCostLine l = new TaskCostLine();
			l.Kind = kind;
			l.Type = type;
			l.Item = Text(item, itemProp);
			l.Description = Text(item, "Description");
			l.Usage = qty * (usage > 0 ? usage : 1);
			l.Units = units;
			l.Total = l.Usage * rate;
			return l;
		}

		/// <summary>The lines of a task definition (loading its resource collections).</summary>
		public static List<TaskCostLine> Of(ITaskDefinition def)
		{
			List<TaskCostLine> lines = new List<TaskCostLine>();
			foreach (ITaskLabor x in def.LaborTasks)
				lines.Add(Line(TaskResourceKind.Labor, "Labor", x.JobClassification, "Code", x.RequiredQuantity, x.StandardCompletionHours, Num(x.JobClassification, "HourlyRate"), "Hours"));
			foreach (ITaskMaterial x in def.TaskMaterials)
				lines.Add(Line(TaskResourceKind.Material, "Material", x.RequiredMaterial, "PartNumber", x.RequiredQuantity, 1, Num(x.RequiredMaterial, "BillCost"), "Units"));
			foreach (ITaskVehicle x in def.TaskVehicles)
				lines.Add(Line(TaskResourceKind.Vehicle, "Vehicle", x.RequiredVehicleType, "Code", x.QuantityRequired, x.StandardUsageTime, Num(x.RequiredVehicleType, "Rate"), "Hours"));
			foreach (ITaskFleetEquipment x in def.TaskFleetEquUnits)
				lines.Add(Line(TaskResourceKind.FleetEquipment, "Fleet Equipment", x.EquipmentType, "Code", x.QuantityRequired, x.StandardUsageTime, Num(x.EquipmentType, "Rate"), "Hours"));
			foreach (ITaskPlantEquipment x in def.TaskPlantEquUnits)
				lines.Add(Line(TaskResourceKind.PlantEquipment, "Plant Equipment", x.EquipmentType, "Code", x.QuantityRequired, x.StandardUsageTime, Num(x.EquipmentType, "Rate"), "Hours"));
			foreach (ITaskTool x in def.TaskTools)
				lines.Add(Line(TaskResourceKind.Tool, "Tool", x.Tool, "Code", x.QuantityRequired, x.StandardUsage, Num(x.Tool, "Rate"), "Hours"));
			foreach (ITaskExtraItem x in def.TaskExtraItems)
				lines.Add(Line(TaskResourceKind.ExtraItem, "Extra Item", x.ExtraItem, "Code", x.QuantityRequired, x.StandardUsageTime, Num(x.ExtraItem, "Rate"), "Units"));
			foreach (ITaskContractor x in def.TaskContractors)
				lines.Add(Line(TaskResourceKind.Contractor, "Contractor", x.ContractorType, "Code", 1, x.StandardUsageHours, Convert.ToDouble(x.Rate), "Hours"));
			return lines;
		}
	}

	/// <summary>The planned tasks of a work order.</summary>
	[Serializable]
	public class EstimatedTaskCollection : ComponentCollection<IEstimatedTask>, IEstimatedTaskCollection
	{
		/// <summary>Filter: the work order number.</summary>
		public int WorkOrder { get; set; }
	}

	/// <summary>An estimated labor line of a planned task (table WORKMANAGEMENT.ESTLABOR).</summary>
	[Serializable]
	public class EstimatedLabor : WorkManagementComponent, IEstimatedLabor
	{
		/// <summary>The key.</summary>
		[Key] public int EstimatedLaborKey { get; set; }
		/// <summary>The planned task.</summary>
		[Column("ESTKEY")]
		public IEstimatedTask EstimatedTask
		{
			get { return GetReference<IEstimatedTask>("EstimatedTask"); }
			set { SetReference("EstimatedTask", value); }
		}
		/// <summary>The job class.</summary>
		public Welririx.Resources.IJobClass JobClassification
		{
			get { return GetReference<Welririx.Resources.IJobClass>("JobClassification"); }
			set { SetReference("JobClassification", value); }
		}
		/// <summary>Hours per worker.</summary>
		public double EstimatedHours { get; set; }
		/// <summary>Number of workers.</summary>
		public int QuantityRequired { get; set; }
	}

	/// <summary>The estimated labor lines of a planned task.</summary>
	[Serializable]
	public class EstimatedLaborCollection : ComponentCollection<IEstimatedLabor>, IEstimatedLaborCollection
	{
		/// <summary>Filter: the planned task key.</summary>
		public int EstimatedTask { get; set; }
	}

	/// <summary>An estimated contractor line of a planned task (table WORKMANAGEMENT.ESTIMATEDCONTRACTOR).</summary>
	[Serializable]
	public class EstimatedContractor : WorkManagementComponent, IEstimatedContractor
	{
		/// <summary>The key.</summary>
		[Key] public int EstimatedContractorKey { get; set; }
		/// <summary>The planned task.</summary>
		[Column("ESTKEY")]
		public IEstimatedTask EstimatedTask
		{
			get { return GetReference<IEstimatedTask>("EstimatedTask"); }
			set { SetReference("EstimatedTask", value); }
		}
		/// <summary>The contract type (stored by code).</summary>
		[Column("CONTRACTTYPE", RefProperty = "Code")]
		public ContractType ContractType
		{
			get { return GetReference<ContractType>("ContractType"); }
			set { SetReference("ContractType", value); }
		}
		IComponentCode IEstimatedContractor.ContractType { get { return ContractType; } set { SetReference("ContractType", value); } }
		/// <summary>The hourly rate.</summary>
		public decimal Rate { get; set; }
		/// <summary>The estimated hours.</summary>
		public double EstimatedHours { get; set; }
	}

	/// <summary>The estimated contractor lines of a planned task.</summary>
	[Serializable]
	public class EstimatedContractorCollection : ComponentCollection<IEstimatedContractor>, IEstimatedContractorCollection
	{
		/// <summary>Filter: the planned task key.</summary>
		public int EstimatedTask { get; set; }
	}
}
