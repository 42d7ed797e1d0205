using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// A work order (table WORKMANAGEMENT.HISTORY). The number is the key (HISTKEY) and is
	/// given on add. Saving keeps the status flags in step with the dates and the assignee,
	/// checks the completion rules and asks for approval when the activity or milestone has
	/// an approval type; deleting removes the rows that belong to it.
	/// </summary>
	[Serializable]
	[Table("HISTORY")]
	public class WorkOrder : WorkManagementComponent, IWorkOrder, IWorkOrderBase, Welririx.Builder.IWorkOrder
	{
		#region Fields
		private IActivityDetailTypeCollection m_ActivityDetails;
		#endregion

		#region Key and identity
		/// <summary>The work order number (key, HISTKEY).</summary>
		[Key, Column("HISTKEY")]
		public int WorkOrderNumber { get; set; }

		#endregion

		#region References
		/// <summary>The activity done (ACTKEY).</summary>
		[Column("ACTKEY")]
		public IActivityDefinition Activity
		{
			get { return GetReference<IActivityDefinition>("Activity"); }
			set { SetReference("Activity", value); }
		}

		/// <summary>The milestone reached (MILESTONEKEY).</summary>
		public IMilestone Milestone
		{
			get { return GetReference<IMilestone>("Milestone"); }
			set { SetReference("Milestone", value); }
		}

		/// <summary>The asset worked on (COMPKEY).</summary>
		[Column("COMPKEY")]
		public Welririx.AssetManagement.IAsset Asset
		{
			get { return GetReference<Welririx.AssetManagement.IAsset>("Asset"); }
			set { SetReference("Asset", value); }
		}

		/// <summary>The asset type (COMPTYPE, as the work order searches of CreateWorkOrderApplet read it).</summary>
		[Column("COMPTYPE")]
		public Welririx.AssetManagement.IAssetType AssetType
		{
			get { return GetReference<Welririx.AssetManagement.IAssetType>("AssetType"); }
			set { SetReference("AssetType", value); }
		}

		/// <summary>The address worked at.</summary>
		public Welririx.Property.IAddress Address
		{
			get { return GetReference<Welririx.Property.IAddress>("Address"); }
			set { SetReference("Address", value); }
		}

		/// <summary>The parcel.</summary>
		public Welririx.Property.IParcel Parcel
		{
			get { return GetReference<Welririx.Property.IParcel>("Parcel"); }
			set { SetReference("Parcel", value); }
		}

		/// <summary>The employee the work order is assigned to (stored by employee ID).</summary>
		[Column("ASSIGNEDTO", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee AssignedTo
		{
			get { return GetReference<Welririx.Resources.IEmployee>("AssignedTo"); }
			set { SetReference("AssignedTo", value); }
		}

		/// <summary>The employee who completed it (stored by employee ID).</summary>
		[Column("COMPLETEDBY", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee CompletedBy
		{
			get { return GetReference<Welririx.Resources.IEmployee>("CompletedBy"); }
			set { SetReference("CompletedBy", value); }
		}

		/// <summary>The employee the work order is checked out to on a mobile device (stored by employee ID).</summary>
		[Column("MOBILEEMPLOYEE", RefProperty = "EmployeeID")]
		public Welririx.Resources.IEmployee MobileEmployee
		{
			get { return GetReference<Welririx.Resources.IEmployee>("MobileEmployee"); }
			set { SetReference("MobileEmployee", value); }
		}

		/// <summary>The budget number charged.</summary>
		public Welririx.Resources.IBudgetNumber Budget
		{
			get { return GetReference<Welririx.Resources.IBudgetNumber>("Budget"); }
			set { SetReference("Budget", value); }
		}

		/// <summary>The group maintenance schedule that generated it.</summary>
		[Column("GROUPSCHEDULEKEY")]
		public Welririx.AssetManagement.IGroupScheduledMaintenance GeneratingGroupMaintenanceSchedule
		{
			get { return GetReference<Welririx.AssetManagement.IGroupScheduledMaintenance>("GeneratingGroupMaintenanceSchedule"); }
			set { SetReference("GeneratingGroupMaintenanceSchedule", value); }
		}

		/// <summary>The group project it belongs to.</summary>
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}

		/// <summary>The incident it answers.</summary>
		public Welririx.CRM.IIncident Incident
		{
			get { return GetReference<Welririx.CRM.IIncident>("Incident"); }
			set { SetReference("Incident", value); }
		}

		/// <summary>The service request it answers.</summary>
		public Welririx.CRM.IServiceRequest ServiceRequest
		{
			get { return GetReference<Welririx.CRM.IServiceRequest>("ServiceRequest"); }
			set { SetReference("ServiceRequest", value); }
		}

		/// <summary>The resource plan (PLANKEY).</summary>
		[Column("PLANKEY")]
		public Welririx.Planning.IPlan PlanKey
		{
			get { return GetReference<Welririx.Planning.IPlan>("PlanKey"); }
			set { SetReference("PlanKey", value); }
		}

		/// <summary>The first work order of the linked group (WORKORDERLINK).</summary>
		[Column("WORKORDERLINK")]
		public IWorkOrder WorkOrderLink
		{
			get { return GetReference<IWorkOrder>("WorkOrderLink"); }
			set { SetReference("WorkOrderLink", value); }
		}
		#endregion

		#region Codes (stored by code)
		/// <summary>The priority code.</summary>
		[Column("PRIORITY", RefProperty = "Code")]
		public WOPriority Priority
		{
			get { return GetReference<WOPriority>("Priority"); }
			set { SetReference("Priority", value); }
		}
		IComponentCode IWorkOrder.Priority { get { return Priority; } set { SetReference("Priority", value); } }

		/// <summary>The problem code.</summary>
		[Column("PROBLEM", RefProperty = "Code")]
		public WOProblem Problem
		{
			get { return GetReference<WOProblem>("Problem"); }
			set { SetReference("Problem", value); }
		}
		IComponentCode IWorkOrder.Problem { get { return Problem; } set { SetReference("Problem", value); } }

		/// <summary>The maintenance type code.</summary>
		[Column("MAINTENANCETYPE", RefProperty = "Code")]
		public WOMaintenanceType MaintenanceType
		{
			get { return GetReference<WOMaintenanceType>("MaintenanceType"); }
			set { SetReference("MaintenanceType", value); }
		}
		IComponentCode IWorkOrder.MaintenanceType { get { return MaintenanceType; } set { SetReference("MaintenanceType", value); } }

		/// <summary>The responsibility code.</summary>
		[Column("RESPONSIBILITY", RefProperty = "Code")]
		public WOResponsibility Responsibility
		{
			get { return GetReference<WOResponsibility>("Responsibility"); }
			set { SetReference("Responsibility", value); }
		}
		IComponentCode IWorkOrder.Responsibility { get { return Responsibility; } set { SetReference("Responsibility", value); } }

		/// <summary>The project code.</summary>
		[Column("PROJECT", RefProperty = "Code")]
		public WOProject Project
		{
			get { return GetReference<WOProject>("Project"); }
			set { SetReference("Project", value); }
		}
		IComponentCode IWorkOrder.Project { get { return Project; } set { SetReference("Project", value); } }

		/// <summary>The authorization source code.</summary>
		[Column("AUTHORIZATIONSOURCE", RefProperty = "Code")]
		public WOAuthorizationSource AuthorizationSource
		{
			get { return GetReference<WOAuthorizationSource>("AuthorizationSource"); }
			set { SetReference("AuthorizationSource", value); }
		}
		IComponentCode IWorkOrder.AuthorizationSource { get { return AuthorizationSource; } set { SetReference("AuthorizationSource", value); } }

		/// <summary>The condition code recorded at completion.</summary>
		[Column("CONDITION", RefProperty = "Code")]
		public WOCondition Condition
		{
			get { return GetReference<WOCondition>("Condition"); }
			set { SetReference("Condition", value); }
		}
		IComponentCode IWorkOrder.Condition { get { return Condition; } set { SetReference("Condition", value); } }

		/// <summary>The result code recorded at completion.</summary>
		[Column("HISTRESULT", RefProperty = "Code")]
		public WOResult HistResult
		{
			get { return GetReference<WOResult>("HistResult"); }
			set { SetReference("HistResult", value); }
		}
		IComponentCode IWorkOrder.HistResult { get { return HistResult; } set { SetReference("HistResult", value); } }

		/// <summary>The unit of the planned and actual quantities.</summary>
		[Column("UNITOFMEASURE", RefProperty = "Code")]
		public UnitOfMeasure UnitOfMeasure
		{
			get { return GetReference<UnitOfMeasure>("UnitOfMeasure"); }
			set { SetReference("UnitOfMeasure", value); }
		}
		IComponentCode IWorkOrder.UnitOfMeasure { get { return UnitOfMeasure; } set { SetReference("UnitOfMeasure", value); } }
		#endregion

		#region Values
		/// <summary>The actual quantity (ACTUALQTY).</summary>
		[Column("ACTUALQTY")] public double ActualQuantity { get; set; }
		/// <summary>The planned quantity.</summary>
		public int PlannedQuantity { get; set; }
		/// <summary>Hours the asset was down.</summary>
		public double AssetDownTime { get; set; }
		/// <summary>Building floor.</summary>
		public string BuildingFloor { get; set; }
		/// <summary>Building room.</summary>
		public string BuildingRoom { get; set; }
		/// <summary>True when cancelled.</summary>
		public bool CancelWorkOrder { get; set; }
		/// <summary>True when the work causes an outage.</summary>
		public bool CausesOutage { get; set; }
		/// <summary>Comments.</summary>
		public string Comments { get; set; }
		/// <summary>When completed (COMPDTTM).</summary>
		[Column("COMPDTTM")] public DateTime CompletedDateTime { get; set; }
		/// <summary>Hours to complete.</summary>
		public double CompletionHours { get; set; }
		/// <summary>When due.</summary>
		public DateTime DueDateTime { get; set; }
		/// <summary>The estimated cost.</summary>
		public decimal EstimatedCost { get; set; }
		/// <summary>When initiated.</summary>
		public DateTime InitiatedDateTime { get; set; }
		/// <summary>True when the work order records an asset failure.</summary>
		public bool IsAssetFailure { get; set; }
		/// <summary>True once closed.</summary>
		public bool IsCompleted { get; set; }
		/// <summary>"Y" while checked out to mobile.</summary>
		public string IsMobile { get; set; }
		/// <summary>True when an employee is assigned.</summary>
		public bool IsAssigned { get; set; }
		/// <summary>True when scheduled.</summary>
		public bool IsScheduled { get; set; }
		/// <summary>True when work has started.</summary>
		public bool IsWorkStarted { get; set; }
		/// <summary>When last saved.</summary>
		public DateTime LastModifiedDateTime { get; set; }
		/// <summary>Linear position from (feet).</summary>
		public double LinearFromFeet { get; set; }
		/// <summary>Linear position from (meters).</summary>
		public double LinearFromMeters { get; set; }
		/// <summary>Linear position to (feet).</summary>
		public double LinearToFeet { get; set; }
		/// <summary>Linear position to (meters).</summary>
		public double LinearToMeters { get; set; }
		/// <summary>Location text.</summary>
		public string Location { get; set; }
		/// <summary>True when a service request may follow.</summary>
		public bool PotentialServiceRequest { get; set; }
		/// <summary>Roadway attribute key.</summary>
		public int RoadwayAttribute { get; set; }
		/// <summary>Roadway attribute type.</summary>
		public string RoadwayAttributeType { get; set; }
		/// <summary>When scheduled to start.</summary>
		public DateTime ScheduledDateTime { get; set; }
		/// <summary>When scheduled to finish.</summary>
		public DateTime ScheduledFinish { get; set; }
		/// <summary>When work started.</summary>
		public DateTime StartDateTime { get; set; }
		/// <summary>X coordinate.</summary>
		public double XCoordinate { get; set; }
		/// <summary>Y coordinate.</summary>
		public double YCoordinate { get; set; }
		#endregion

		#region Child collections
		/// <summary>The milestone detail values entered with the work order (kept in memory).</summary>
		[NotMapped]
		public IActivityDetailTypeCollection ActivityDetails
		{
			get
			{
				if (m_ActivityDetails == null)
					m_ActivityDetails = (IActivityDetailTypeCollection)ServerApplication.NewComponent(typeof(IActivityDetailTypeCollection), UserInfo);
				return m_ActivityDetails;
			}
		}
		/// <summary>Planned tasks.</summary>
		[NotMapped] public IEstimatedTaskCollection EstimatedTasks { get { return GetCollection<IEstimatedTaskCollection>("EstimatedTasks", "WorkOrder"); } }
		/// <summary>Labor costs.</summary>
		[NotMapped] public ILaborCostCollection LaborCosts { get { return GetCollection<ILaborCostCollection>("LaborCosts", "WorkOrder"); } }
		/// <summary>Material costs.</summary>
		[NotMapped] public IMaterialCostCollection MaterialCosts { get { return GetCollection<IMaterialCostCollection>("MaterialCosts", "WorkOrder"); } }
		/// <summary>Contractor costs.</summary>
		[NotMapped] public IContractorCostCollection ContractorCosts { get { return GetCollection<IContractorCostCollection>("ContractorCosts", "WorkOrder"); } }
		/// <summary>Extra item costs.</summary>
		[NotMapped] public IExtraItemCostCollection ExtraItemCosts { get { return GetCollection<IExtraItemCostCollection>("ExtraItemCosts", "WorkOrder"); } }
		/// <summary>Fleet equipment costs.</summary>
		[NotMapped] public IFleetEquipmentCostCollection FleetEquipmentCosts { get { return GetCollection<IFleetEquipmentCostCollection>("FleetEquipmentCosts", "WorkOrder"); } }
		/// <summary>Plant equipment costs.</summary>
		[NotMapped] public IPlantEquipmentCostCollection PlantEquipmentCosts { get { return GetCollection<IPlantEquipmentCostCollection>("PlantEquipmentCosts", "WorkOrder"); } }
		/// <summary>Tool costs.</summary>
		[NotMapped] public IToolCostCollection ToolCosts { get { return GetCollection<IToolCostCollection>("ToolCosts", "WorkOrder"); } }
		/// <summary>Vehicle costs.</summary>
		[NotMapped] public IVehicleCostCollection VehicleCosts { get { return GetCollection<IVehicleCostCollection>("VehicleCosts", "WorkOrder"); } }
		/// <summary>Failures recorded.</summary>
		[NotMapped] public IWorkOrderFailureCollection Failures { get { return GetCollection<IWorkOrderFailureCollection>("Failures", "WorkOrder"); } }
		/// <summary>Approval log entries.</summary>
		[NotMapped] public IWOApprovalLogCollection WOApprovalLogs { get { return GetCollection<IWOApprovalLogCollection>("WOApprovalLogs", "WorkOrder"); } }
		/// <summary>Work applications.</summary>
		[NotMapped] public IWorkApplicationCollection WorkApplications { get { return GetCollection<IWorkApplicationCollection>("WorkApplications", "WorkOrder"); } }
		/// <summary>Attachments.</summary>
		[NotMapped] public IWorkOrderAttachmentCollection WorkOrderAttachments { get { return GetCollection<IWorkOrderAttachmentCollection>("WorkOrderAttachments", "WorkOrder"); } }
		/// <summary>Performance readings taken with the work order.</summary>
		[NotMapped] public Welririx.AssetManagement.IHistoricalPerformanceIndicatorCollection HistoricalPerformanceIndicators { get { return GetCollection<Welririx.AssetManagement.IHistoricalPerformanceIndicatorCollection>("HistoricalPerformanceIndicators", "WorkOrder"); } }
		#endregion

		#region Validation and saving
		/// <summary>
		/// Keeps the derived values in step before every save: the initiated date (now when empty),
		/// IsCompleted with the completion date (a work order is closed when it has one), IsAssigned with the
		/// assignee, IsScheduled with the scheduled date, IsWorkStarted with the start date, the
		/// mobile flag ("N" when empty) and the last modified time. An activity given by its code
		/// only (no key yet) is read by that code, so that its key is saved.
		/// </summary>
		protected virtual void KeepInStep()
		{
			DateTime now = ServerApplication.GetDateNow();
			if (Activity.ActivityDefinitionKey <= 0 && !string.IsNullOrEmpty(Activity.ActivityCode))
				Activity.LoadByID();
			if (InitiatedDateTime == NullDefault.DateTimeDefault)
				InitiatedDateTime = now;
			IsCompleted = CompletedDateTime != NullDefault.DateTimeDefault;
			IsAssigned = !string.IsNullOrEmpty(AssignedTo.EmployeeID);
			IsScheduled = ScheduledDateTime != NullDefault.DateTimeDefault;
			IsWorkStarted = StartDateTime != NullDefault.DateTimeDefault;
			if (string.IsNullOrEmpty(IsMobile)) IsMobile = "N";
			LastModifiedDateTime = now;
		}

		/// <summary>Adds the work order (numbered by the engine) with its derived values in step, then asks for approval when needed.</summary>
		public override Result Add()
		{
			KeepInStep();
			Result r = base.Add();
			return r.HasFailed ? r : r + RequestApproval();
		}

		/// <summary>Saves the work order with its derived values in step.</summary>
		public override Result Update()
		{
			KeepInStep();
			return base.Update();
		}

		/// <summary>Checks the rules a saved work order must keep (activity, dates, approval before completion).</summary>
		protected virtual Result Validate()
		{
			if (Activity.ActivityDefinitionKey <= 0)
				return new Result(this, 6101, ResultSeverity.UserError, "The work order needs an activity");
			// An activity or milestone given by key only is read, so that its rules (approval type) apply.
			if (!Activity.IsLoaded && Activity.LoadByKey().IsNoDataFound)
				return new Result(this, 6107, ResultSeverity.UserError, "Activity " + Activity.ActivityDefinitionKey + " does not exist");
			if (Milestone.MilestoneKey > 1 && !Milestone.IsLoaded)
				Milestone.LoadByKey();
			if (InitiatedDateTime == NullDefault.DateTimeDefault)
				InitiatedDateTime = ServerApplication.GetDateNow();
			if (CompletedDateTime != NullDefault.DateTimeDefault)
			{
				if (CompletedDateTime < InitiatedDateTime.Date)
					return new Result(this, 6102, ResultSeverity.UserError, "The completion date cannot be before the initiated date");
				if (NeedsApproval() && !IsApproved())
					return new Result(this, 6103, ResultSeverity.UserError, "The work order cannot be completed before it is approved");
			}
			if (ScheduledFinish != NullDefault.DateTimeDefault && ScheduledDateTime != NullDefault.DateTimeDefault && ScheduledFinish < ScheduledDateTime)
				return new Result(this, 6104, ResultSeverity.UserError, "The scheduled finish cannot be before the scheduled start");
			KeepInStep();
			return Result.Success;
		}

		/// <summary>Fills the values of the standard work order (key above 1), then validates and adds the work order.</summary>
		public Result Add(int standardWorkOrderKey)
		{
			if (standardWorkOrderKey > 1)
			{
				Result r = FillFromStandardWorkOrder(standardWorkOrderKey);
				if (r.HasFailed) return r;
			}
			return ValidateAndAdd();
		}

		/// <summary>Validates, numbers and adds the work order (asking for approval when needed) with the estimated tasks put in it.</summary>
		public Result ValidateAndAdd()
		{
			Result r = Validate();
			if (r.HasFailed) return r;
			List<IEstimatedTask> tasks = new List<IEstimatedTask>();
			foreach (IEstimatedTask t in EstimatedTasks) tasks.Add(t);
			r = Add();
			if (r.HasFailed) return r;
			foreach (IEstimatedTask t in tasks)
			{
				t.WorkOrder = this;
				r += t.Update();
				if (r.HasFailed) return r;
			}
			return r;
		}

		/// <summary>Validates and saves the work order, then asks for approval when needed.</summary>
		public Result ValidateAndUpdate()
		{
			Result r = Validate();
			if (r.HasFailed) return r;
			r = Update();
			if (r.HasFailed) return r;
			return r + RequestApproval();
		}

		/// <summary>The approval type the work order needs: the milestone's, else the activity's (key above 1); null when none.</summary>
		private IWOApprovalType RequiredApprovalType()
		{
			if (Milestone.MilestoneKey > 1 && Milestone.ApprovalType.WOApprovalTypeKey > 1)
				return Milestone.ApprovalType;
			if (Activity.ApprovalType.WOApprovalTypeKey > 1)
				return Activity.ApprovalType;
			return null;
		}

		private bool NeedsApproval()
		{
			return RequiredApprovalType() != null;
		}

		/// <summary>True when an entry of the required approval type is approved.</summary>
		private bool IsApproved()
		{
			IWOApprovalType type = RequiredApprovalType();
			if (type == null || WorkOrderNumber <= 0) return true;
			WOApprovalLogCollection logs = NewCollection<WOApprovalLogCollection>();
			logs.WorkOrder = WorkOrderNumber;
			logs.Load();
			foreach (IWOApprovalLog l in logs)
				if (l.ApprovalType.WOApprovalTypeKey == type.WOApprovalTypeKey && l.Status == WOApprovalStatus.Approved)
					return true;
			return false;
		}

		/// <summary>
		/// Adds a pending approval log entry when the work order needs approval and has no entry of
		/// that type yet: at the lowest level whose amount covers the estimated cost (else the highest level).
		/// An entry of that type still pending moves to that level.
		/// </summary>
		private Result RequestApproval()
		{
			IWOApprovalType type = RequiredApprovalType();
			if (type == null) return Result.Success;
			WOApprovalLogCollection logs = NewCollection<WOApprovalLogCollection>();
			logs.WorkOrder = WorkOrderNumber;
			Result r = logs.Load();
			if (r.HasFailed) return r;
			IWOApprovalLog entry = null;
			foreach (IWOApprovalLog l in logs)
				if (l.ApprovalType.WOApprovalTypeKey == type.WOApprovalTypeKey) { entry = l; break; }
			WOApprovalLevelCollection levels = NewCollection<WOApprovalLevelCollection>();
			levels.ApprovalType = type.WOApprovalTypeKey;
			levels.SetOrderBy("Amount", OrderByDirection.Ascending);
			r = levels.Load();
			if (r.HasFailed) return r;
			if (levels.Count == 0) return Result.Success;
			IWOApprovalLevel chosen = null;
			foreach (IWOApprovalLevel lv in levels)
				if (lv.Amount >= EstimatedCost) { chosen = lv; break; }
			if (chosen == null) chosen = levels[levels.Count - 1];
			if (entry != null)
			{
				if (entry.Status != WOApprovalStatus.Pending || entry.ApprovalLevel.WOApprovalLevelKey == chosen.WOApprovalLevelKey) return Result.Success;
				entry.ApprovalLevel = chosen;
				return entry.UpdateWOApprovalLog();
			}
			WOApprovalLog log = new WOApprovalLog();
			log.UserInfo = UserInfo;
			log.WorkOrder = this;
			log.ApprovalType = type;
			log.ApprovalLevel = chosen;
			log.Status = WOApprovalStatus.Pending;
			r = log.AddWOApprovalLog();
			if (r.IsSuccess) WOApprovalLogs.Load();
			return r;
		}

		/// <summary>Deletes the work order and every row that belongs to it (planned tasks, costs, failures, approvals, attachments, applications, log entries, spot inspections), and takes it out of its linked group.</summary>
		public Result DeleteWorkOrder()
		{
			if (WorkOrderNumber <= 0)
				return new Result(this, 6105, ResultSeverity.UserError, "No work order to delete");
			Result r = RemoveFromLinkedWorkOrderGroup();
			if (r.HasFailed) return r;
			foreach (IComponentCollection c in new IComponentCollection[] { EstimatedTasks, LaborCosts, MaterialCosts, ContractorCosts, ExtraItemCosts,
				FleetEquipmentCosts, PlantEquipmentCosts, ToolCosts, VehicleCosts, Failures, WOApprovalLogs, WorkOrderAttachments, WorkApplications })
			{
				if (c == null) continue;
				Result lr = c.Load();
				if (lr.HasFailed) return lr;
				foreach (object o in c)
				{
					IEstimatedTask et = o as IEstimatedTask;
					if (et != null) { r += et.DeleteEstimatedResources(); if (r.HasFailed) return r; }
					IComponent item = o as IComponent;
					if (item != null) r += item.Delete();
					if (r.HasFailed) return r;
				}
			}
			WorkOrderLogCollection log = NewCollection<WorkOrderLogCollection>();
			log.WorkOrder = WorkOrderNumber;
			Result ll = log.Load();
			if (ll.HasFailed) return ll;
			r += log.Delete();
			if (r.HasFailed) return r;
			HistoricalSpotInspectionDetailCollection spots = NewCollection<HistoricalSpotInspectionDetailCollection>();
			spots.WorkOrder = WorkOrderNumber;
			ll = spots.Load();
			if (ll.HasFailed) return ll;
			r += spots.Delete();
			if (r.HasFailed) return r;
			return r + base.Delete();
		}

		/// <summary>Deletes the work order as <see cref="DeleteWorkOrder"/> does: with every row that belongs to it.</summary>
		public override Result Delete()
		{
			return DeleteWorkOrder();
		}

		#endregion

		#region Copying
		/// <summary>Copies another work order's values, except its number, completion and cost totals.</summary>
		public Result DuplicateFrom(IWorkOrder source)
		{
			if (source == null) return new Result(this, 6106, ResultSeverity.Error, "No work order to copy");
			Result r = CopyFrom(source, false);
			CompletedDateTime = NullDefault.DateTimeDefault;
			CompletedBy = null;
			IsCompleted = false;
			StartDateTime = NullDefault.DateTimeDefault;
			InitiatedDateTime = NullDefault.DateTimeDefault;
			ActualQuantity = 0;
			EstimatedCost = 0;
			IsMobile = "N";
			SetLoaded(false);
			return r;
		}

		/// <summary>Sets each value the standard work order gives (its details: property name and value) on this work order.</summary>
		public Result FillFromStandardWorkOrder(int standardWorkOrderKey)
		{
			IStandardWorkOrder swo = (IStandardWorkOrder)ServerApplication.NewComponent(typeof(IStandardWorkOrder), UserInfo);
			swo.StandardWorkOrderKey = standardWorkOrderKey;
			Result r = swo.LoadByKey();
			if (r.HasFailed || r.IsNoDataFound)
				return r.HasFailed ? r : new Result(this, 6110, ResultSeverity.UserError, "Standard work order " + standardWorkOrderKey + " not found");
			StandardWorkOrder template = swo as StandardWorkOrder;
			if (template != null && template.LinearFromFeet > 0) LinearFromFeet = template.LinearFromFeet;
			if (template != null && template.LinearToFeet > 0) LinearToFeet = template.LinearToFeet;
			foreach (IStandardWorkOrderDetail d in swo.StandardWorkOrderDetails)
			{
				if (string.IsNullOrEmpty(d.PropertyName)) continue;
				r += SetProperty(d.PropertyName, d.PropertyValue);
				if (r.HasFailed) return r;
			}
			return r;
		}
		#endregion

		#region Linked groups
		/// <summary>Puts another work order into this one's linked group and saves both.</summary>
		public Result AddToLinkedWorkOrderGroup(IWorkOrder other)
		{
			if (other == null || other.WorkOrderNumber <= 0)
				return new Result(this, 6108, ResultSeverity.UserError, "No work order to link");
			if (other.WorkOrderNumber == WorkOrderNumber)
				return new Result(this, 6109, ResultSeverity.UserError, "A work order cannot be linked to itself");
			int head = WorkOrderLink.WorkOrderNumber > 0 ? WorkOrderLink.WorkOrderNumber : WorkOrderNumber;
			Result r = Result.Success;
			if (WorkOrderLink.WorkOrderNumber != head)
			{
				WorkOrderLink.WorkOrderNumber = head;
				r += Update();
				if (r.HasFailed) return r;
			}
			// A work order that heads another group brings its members along.
			int otherHead = other.WorkOrderLink.WorkOrderNumber;
			if (otherHead > 0 && otherHead != head)
			{
				WorkOrderCollection members = NewCollection<WorkOrderCollection>();
				members.WorkOrderLink = otherHead;
				r += members.Load();
				if (r.HasFailed) return r;
				foreach (IWorkOrder m in members)
				{
					m.WorkOrderLink.WorkOrderNumber = head;
					r += m.Update();
					if (r.HasFailed) return r;
				}
			}
			other.WorkOrderLink.WorkOrderNumber = head;
			return r + other.Update();
		}

		/// <summary>Takes the work order out of its linked group; the remaining members keep a group of their own.</summary>
		public Result RemoveFromLinkedWorkOrderGroup()
		{
			int head = WorkOrderLink.WorkOrderNumber;
			if (head <= 0 || WorkOrderNumber <= 0) return Result.Success;
			WorkOrderCollection members = NewCollection<WorkOrderCollection>();
			members.WorkOrderLink = head;
			Result r = members.Load();
			if (r.HasFailed) return r;
			List<IWorkOrder> others = new List<IWorkOrder>();
			foreach (IWorkOrder m in members)
				if (m.WorkOrderNumber != WorkOrderNumber) others.Add(m);
			r = Result.Success;
			if (others.Count == 1)
			{
				// A group of one is no group.
				others[0].WorkOrderLink = null;
				r += others[0].Update();
			}
			else if (head == WorkOrderNumber && others.Count > 1)
			{
				int newHead = others[0].WorkOrderNumber;
				foreach (IWorkOrder m in others)
				{
					m.WorkOrderLink.WorkOrderNumber = newHead;
					r += m.Update();
					if (r.HasFailed) return r;
				}
			}
			if (r.HasFailed) return r;
			WorkOrderLink = null;
			return r + Update();
		}
		#endregion

		#region Mobile, usage, schedules
		/// <summary>Checks the work order in from mobile and saves it.</summary>
		public Result SetWorkOrderNotMobile()
		{
			IsMobile = "N";
			return Update();
		}

		/// <summary>True when any actual cost row exists.</summary>
		public bool HasResourceUsage()
		{
			if (WorkOrderNumber <= 0) return false;
			foreach (IComponentCollection c in CostCollections())
			{
				if (c == null) continue;
				c.Load();
				if (c.Count > 0) return true;
			}
			return false;
		}

		private IComponentCollection[] CostCollections()
		{
			return new IComponentCollection[] { LaborCosts, MaterialCosts, FleetEquipmentCosts, PlantEquipmentCosts, VehicleCosts, ToolCosts, ExtraItemCosts, ContractorCosts };
		}

		/// <summary>True when an employee schedule of this work order lies outside start..end.</summary>
		public bool CheckEmpSchedule(DateTime start, DateTime end)
		{
			return ScheduleOutside("Welririx.ResourcesManager.Scheduling.EmployeeScheduleCollection", start, end);
		}

		/// <summary>True when a fleet equipment schedule of this work order lies outside start..end.</summary>
		public bool CheckFleetSchedule(DateTime start, DateTime end)
		{
			return ScheduleOutside("Welririx.ResourcesManager.Scheduling.FleetEquipmentScheduleCollection", start, end);
		}

		/// <summary>True when a plant equipment schedule of this work order lies outside start..end.</summary>
		public bool CheckPlantEquipSchedule(DateTime start, DateTime end)
		{
			return ScheduleOutside("Welririx.ResourcesManager.Scheduling.PlantEquipmentScheduleCollection", start, end);
		}

		/// <summary>True when a vehicle schedule of this work order lies outside start..end.</summary>
		public bool CheckVehicleSchedule(DateTime start, DateTime end)
		{
			return ScheduleOutside("Welririx.ResourcesManager.Scheduling.VehicleScheduleCollection", start, end);
		}

		private bool ScheduleOutside(string collectionMoniker, DateTime start, DateTime end)
		{
			if (WorkOrderNumber <= 0) return false;
			IComponentCollection c = ServerApplication.NewComponent(collectionMoniker, UserInfo) as IComponentCollection;
			if (c == null) return false;
			if (c.SetProperty("WorkOrder", WorkOrderNumber).HasFailed) return false;
			if (c.Load().HasFailed) return false;
			foreach (object o in c)
			{
				IReadOnlyComponent s = o as IReadOnlyComponent;
				if (s == null) continue;
				DateTime sStart = ToDate(s.GetProperty("ScheduledStartDateTime"));
				DateTime sEnd = ToDate(s.GetProperty("ScheduledCompletionDateTime"));
				if (start != NullDefault.DateTimeDefault && sStart != NullDefault.DateTimeDefault && sStart < start) return true;
				if (end != NullDefault.DateTimeDefault && sEnd != NullDefault.DateTimeDefault && sEnd > end) return true;
			}
			return false;
		}
		#endregion

		#region Costs
		private static Result Sum(IComponentCollection c, out double total)
		{
			total = 0;
			if (c == null) return Result.Success;
			Result r = c.Load();
			if (r.HasFailed) return r;
			foreach (object o in c)
			{
				IReadOnlyComponent item = o as IReadOnlyComponent;
				if (item != null) total += Converter.CastToDouble(item.GetProperty("TotalCost"));
			}
			return Result.Success;
		}

		/// <summary>Sum of the contractor costs.</summary>
		public Result GetActualContractorCosts(out double total) { return Sum(ContractorCosts, out total); }
		/// <summary>Sum of the extra item costs.</summary>
		public Result GetActualExtraItemCosts(out double total) { return Sum(ExtraItemCosts, out total); }
		/// <summary>Sum of the fleet equipment costs.</summary>
		public Result GetActualFleetEquipmentCosts(out double total) { return Sum(FleetEquipmentCosts, out total); }
		/// <summary>Sum of the labor costs.</summary>
		public Result GetActualLaborCosts(out double total) { return Sum(LaborCosts, out total); }
		/// <summary>Sum of the material costs.</summary>
		public Result GetActualMaterialCosts(out double total) { return Sum(MaterialCosts, out total); }
		/// <summary>Sum of the plant equipment costs.</summary>
		public Result GetActualPlantEquipmentCosts(out double total) { return Sum(PlantEquipmentCosts, out total); }
		/// <summary>Sum of the tool costs.</summary>
		public Result GetActualToolCosts(out double total) { return Sum(ToolCosts, out total); }
		/// <summary>Sum of the vehicle costs.</summary>
		public Result GetActualVehicleCosts(out double total) { return Sum(VehicleCosts, out total); }

		private Result Estimated(TaskResourceKind kind, out double total)
		{
			total = 0;
			if (WorkOrderNumber > 0)
			{
				Result r = EstimatedTasks.Load();
				if (r.HasFailed) return r;
			}
			foreach (object o in EstimatedTasks)
			{
				EstimatedTask t = o as EstimatedTask;
				if (t == null) continue;
				double c;
				Result r = t.GetEstimatedCost(kind, out c);
				if (r.HasFailed) return r;
				total += c;
			}
			return Result.Success;
		}

		/// <summary>Estimated contractor cost of the planned tasks.</summary>
		public Result GetEstimatedContractorCosts(out double total) { return Estimated(TaskResourceKind.Contractor, out total); }
		/// <summary>Estimated extra item cost of the planned tasks.</summary>
		public Result GetEstimatedExtraItemCosts(out double total) { return Estimated(TaskResourceKind.ExtraItem, out total); }
		/// <summary>Estimated fleet equipment cost of the planned tasks.</summary>
		public Result GetEstimatedFleetEquipmentCosts(out double total) { return Estimated(TaskResourceKind.FleetEquipment, out total); }
		/// <summary>Estimated labor cost of the planned tasks.</summary>
		public Result GetEstimatedLaborCosts(out double total) { return Estimated(TaskResourceKind.Labor, out total); }
		/// <summary>Estimated material cost of the planned tasks.</summary>
		public Result GetEstimatedMaterialCosts(out double total) { return Estimated(TaskResourceKind.Material, out total); }
		/// <summary>Estimated plant equipment cost of the planned tasks.</summary>
		public Result GetEstimatedPlantEquipmentCosts(out double total) { return Estimated(TaskResourceKind.PlantEquipment, out total); }
		/// <summary>Estimated tool cost of the planned tasks.</summary>
		public Result GetEstimatedToolCosts(out double total) { return Estimated(TaskResourceKind.Tool, out total); }
		/// <summary>Estimated vehicle cost of the planned tasks.</summary>
		public Result GetEstimatedVehicleCosts(out double total) { return Estimated(TaskResourceKind.Vehicle, out total); }

		/// <summary>Total estimated cost of the planned tasks.</summary>
		public Result GetTotalEstimatedCost(out double total)
		{
			return Estimated(TaskResourceKind.All, out total);
		}

		/// <summary>Sets EstimatedCost to the planned tasks' total; saves when asked, then asks for approval at the level the cost reaches when needed.</summary>
		public Result UpdateEstimatedCost(bool save)
		{
			double total;
			Result r = GetTotalEstimatedCost(out total);
			if (r.HasFailed) return r;
			EstimatedCost = Convert.ToDecimal(Math.Round(total, 2));
			if (!save) return r;
			r += Update();
			return r.HasFailed ? r : r + RequestApproval();
		}

		/// <summary>Every actual cost row in one table (see the interface for the columns).</summary>
		public Result SummarizeWorkManagementCosts(out DataSet summary, string costingMethod)
		{
			return Summarize(out summary, new object[][]
			{
				new object[] { "L", "Labor", LaborCosts, "Employee.EmployeeID|JobClassification.Code", "HoursWorked" },
				new object[] { "M", "Material", MaterialCosts, "Part.PartNumber", "QuantityUsed" },
				new object[] { "F", "Fleet Equipment", FleetEquipmentCosts, "EquipmentUnit.ID|EquipmentType.Code", "QuantityUsed" },
				new object[] { "P", "Plant Equipment", PlantEquipmentCosts, "EquipmentUnit.ID|EquipmentType.Code", "QuantityUsed" },
				new object[] { "V", "Vehicle", VehicleCosts, "Vehicle.ID|VehicleType.Code", "QuantityUsed" },
				new object[] { "T", "Tool", ToolCosts, "Tool.Code", "QuantityUsed" },
				new object[] { "X", "Extra Item", ExtraItemCosts, "ExtraItem.Code", "QuantityUsed" },
				new object[] { "C", "Contractor", ContractorCosts, "ContractorContact.ContractorId|Contract.ContractID", "Usage" }
			});
		}

		/// <summary>
		/// The cost lines of the given kinds (letter, type name, collection, item paths, quantity
		/// property) in one table: gcSummaryOrdinal (letter + cost key), gcType, gcItem,
		/// gcChargeFrom, gcChargeTo, gcQuantity, gcRate, gcTotalCost, gcComments. The item is the
		/// first of the '|'-separated paths that has a value: the unit charged, else its type or
		/// class (a labor line charged by job class, a vehicle or equipment line by type).
		/// </summary>
		internal static Result Summarize(out DataSet summary, object[][] kinds)
		{
			summary = new DataSet("Costs");
			DataTable t = summary.Tables.Add("Costs");
			t.Columns.Add("gcSummaryOrdinal", typeof(string));
			t.Columns.Add("gcType", typeof(string));
			t.Columns.Add("gcItem", typeof(string));
			t.Columns.Add("gcChargeFrom", typeof(DateTime));
			t.Columns.Add("gcChargeTo", typeof(DateTime));
			t.Columns.Add("gcQuantity", typeof(double));
			t.Columns.Add("gcRate", typeof(string));
			t.Columns.Add("gcTotalCost", typeof(decimal));
			t.Columns.Add("gcComments", typeof(string));
			foreach (object[] k in kinds)
			{
				IComponentCollection c = (IComponentCollection)k[2];
				if (c == null) continue;
				Result lr = c.Load();
				if (lr.HasFailed) return lr;
				foreach (object o in c)
				{
					IReadOnlyComponent item = o as IReadOnlyComponent;
					if (item == null) continue;
					DataRow row = t.NewRow();
					row["gcSummaryOrdinal"] = (string)k[0] + Converter.CastToInt(item.GetProperty("CostKey"));
					row["gcType"] = k[1];
					row["gcItem"] = ItemOf(item, (string)k[3]);
					DateTime from = ToDate(item.GetProperty("ChargeDateTime"));
					DateTime to = ToDate(item.GetProperty("ChargeDateTimeEnd"));
					row["gcChargeFrom"] = from == NullDefault.DateTimeDefault ? (object)DBNull.Value : from;
					row["gcChargeTo"] = to == NullDefault.DateTimeDefault ? (object)DBNull.Value : to;
					row["gcQuantity"] = Converter.CastToDouble(item.GetProperty((string)k[4]));
					row["gcRate"] = Converter.CastToString(item.GetProperty("Rate"));
					row["gcTotalCost"] = Convert.ToDecimal(Converter.CastToDouble(item.GetProperty("TotalCost")));
					row["gcComments"] = Converter.CastToString(item.GetProperty("Comments"));
					t.Rows.Add(row);
				}
			}
			return Result.Success;
		}

		/// <summary>The value of the first of the '|'-separated paths that is not empty ("" when none is).</summary>
		private static string ItemOf(IReadOnlyComponent item, string paths)
		{
			foreach (string path in paths.Split('|'))
			{
				string value = Converter.CastToString(item.GetProperty(path));
				if (!String.IsNullOrEmpty(value))
				{
					return value;
				}
			}
			return "";
		}
		#endregion
	}
}
