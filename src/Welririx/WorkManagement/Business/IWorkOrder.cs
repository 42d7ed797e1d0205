using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>
	/// A work order (table WORKMANAGEMENT.HISTORY, key HISTKEY = WorkOrderNumber): an activity
	/// done on an asset or address, with its planned tasks, costs, log, failures and approvals.
	/// </summary>
	public interface IWorkOrder : IComponent
	{
		#region Properties
		/// <summary>The activity of the work order.</summary>
		IActivityDefinition Activity { get; set; }
		/// <summary>The milestone detail values entered for the work order (kept with the work order being created).</summary>
		IActivityDetailTypeCollection ActivityDetails { get; }
		/// <summary>The actual quantity of the work order.</summary>
		double ActualQuantity { get; set; }
		/// <summary>The address of the work order.</summary>
		Welririx.Property.IAddress Address { get; set; }
		/// <summary>The asset of the work order.</summary>
		Welririx.AssetManagement.IAsset Asset { get; set; }
		/// <summary>The asset down time of the work order.</summary>
		double AssetDownTime { get; set; }
		/// <summary>The asset type of the work order.</summary>
		Welririx.AssetManagement.IAssetType AssetType { get; set; }
		/// <summary>The assigned to of the work order.</summary>
		Welririx.Resources.IEmployee AssignedTo { get; set; }
		/// <summary>The authorization source of the work order.</summary>
		IComponentCode AuthorizationSource { get; set; }
		/// <summary>The budget of the work order.</summary>
		Welririx.Resources.IBudgetNumber Budget { get; set; }
		/// <summary>The building floor of the work order.</summary>
		string BuildingFloor { get; set; }
		/// <summary>The building room of the work order.</summary>
		string BuildingRoom { get; set; }
		/// <summary>True when the work order is cancelled.</summary>
		bool CancelWorkOrder { get; set; }
		/// <summary>Whether the work order causes outage.</summary>
		bool CausesOutage { get; set; }
		/// <summary>The comments of the work order.</summary>
		string Comments { get; set; }
		/// <summary>The completed by of the work order.</summary>
		Welririx.Resources.IEmployee CompletedBy { get; set; }
		/// <summary>The completed date time of the work order.</summary>
		DateTime CompletedDateTime { get; set; }
		/// <summary>The completion hours of the work order.</summary>
		double CompletionHours { get; set; }
		/// <summary>The condition of the work order.</summary>
		IComponentCode Condition { get; set; }
		/// <summary>The contractor costs of the work order.</summary>
		IContractorCostCollection ContractorCosts { get; }
		/// <summary>The due date time of the work order.</summary>
		DateTime DueDateTime { get; set; }
		/// <summary>The estimated cost: the total of the estimated tasks' resources (see UpdateEstimatedCost).</summary>
		decimal EstimatedCost { get; set; }
		/// <summary>The planned (estimated) tasks of the work order.</summary>
		IEstimatedTaskCollection EstimatedTasks { get; }
		/// <summary>The extra item costs of the work order.</summary>
		IExtraItemCostCollection ExtraItemCosts { get; }
		/// <summary>The failures of the work order.</summary>
		IWorkOrderFailureCollection Failures { get; }
		/// <summary>The fleet equipment costs of the work order.</summary>
		IFleetEquipmentCostCollection FleetEquipmentCosts { get; }
		/// <summary>The generating group maintenance schedule of the work order.</summary>
		Welririx.AssetManagement.IGroupScheduledMaintenance GeneratingGroupMaintenanceSchedule { get; set; }
		/// <summary>The group project of the work order.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The result code recorded at completion.</summary>
		IComponentCode HistResult { get; set; }
		/// <summary>The historical performance indicators of the work order.</summary>
		Welririx.AssetManagement.IHistoricalPerformanceIndicatorCollection HistoricalPerformanceIndicators { get; }
		/// <summary>The incident of the work order.</summary>
		Welririx.CRM.IIncident Incident { get; set; }
		/// <summary>The initiated date time of the work order.</summary>
		DateTime InitiatedDateTime { get; set; }
		/// <summary>Whether the work order: is asset failure.</summary>
		bool IsAssetFailure { get; set; }
		/// <summary>True once the work order is closed: kept equal to "CompletedDateTime is set" on every save.</summary>
		bool IsCompleted { get; set; }
		/// <summary>"Y" while the work order is checked out to a mobile device, else "N".</summary>
		string IsMobile { get; set; }
		/// <summary>The labor costs of the work order.</summary>
		ILaborCostCollection LaborCosts { get; }
		/// <summary>The last modified date time of the work order.</summary>
		DateTime LastModifiedDateTime { get; set; }
		/// <summary>The linear from feet of the work order.</summary>
		double LinearFromFeet { get; set; }
		/// <summary>The linear from meters of the work order.</summary>
		double LinearFromMeters { get; set; }
		/// <summary>The linear to feet of the work order.</summary>
		double LinearToFeet { get; set; }
		/// <summary>The linear to meters of the work order.</summary>
		double LinearToMeters { get; set; }
		/// <summary>The location of the work order.</summary>
		string Location { get; set; }
		/// <summary>The maintenance type of the work order.</summary>
		IComponentCode MaintenanceType { get; set; }
		/// <summary>The material costs of the work order.</summary>
		IMaterialCostCollection MaterialCosts { get; }
		/// <summary>The milestone of the work order.</summary>
		IMilestone Milestone { get; set; }
		/// <summary>The parcel of the work order.</summary>
		Welririx.Property.IParcel Parcel { get; set; }
		/// <summary>The resource plan the work order belongs to.</summary>
		Welririx.Planning.IPlan PlanKey { get; set; }
		/// <summary>The planned quantity of the work order.</summary>
		int PlannedQuantity { get; set; }
		/// <summary>The plant equipment costs of the work order.</summary>
		IPlantEquipmentCostCollection PlantEquipmentCosts { get; }
		/// <summary>Whether the work order potential service request.</summary>
		bool PotentialServiceRequest { get; set; }
		/// <summary>The priority of the work order.</summary>
		IComponentCode Priority { get; set; }
		/// <summary>The problem of the work order.</summary>
		IComponentCode Problem { get; set; }
		/// <summary>The project of the work order.</summary>
		IComponentCode Project { get; set; }
		/// <summary>The responsibility of the work order.</summary>
		IComponentCode Responsibility { get; set; }
		/// <summary>The roadway attribute of the work order.</summary>
		int RoadwayAttribute { get; set; }
		/// <summary>The roadway attribute type of the work order.</summary>
		string RoadwayAttributeType { get; set; }
		/// <summary>The scheduled date time of the work order.</summary>
		DateTime ScheduledDateTime { get; set; }
		/// <summary>The scheduled finish of the work order.</summary>
		DateTime ScheduledFinish { get; set; }
		/// <summary>The service request of the work order.</summary>
		Welririx.CRM.IServiceRequest ServiceRequest { get; set; }
		/// <summary>The start date time of the work order.</summary>
		DateTime StartDateTime { get; set; }
		/// <summary>The tool costs of the work order.</summary>
		IToolCostCollection ToolCosts { get; }
		/// <summary>The unit of measure of the work order.</summary>
		IComponentCode UnitOfMeasure { get; set; }
		/// <summary>The vehicle costs of the work order.</summary>
		IVehicleCostCollection VehicleCosts { get; }
		/// <summary>The woapproval logs of the work order.</summary>
		IWOApprovalLogCollection WOApprovalLogs { get; }
		/// <summary>The work applications of the work order.</summary>
		IWorkApplicationCollection WorkApplications { get; }
		/// <summary>The work order attachments of the work order.</summary>
		IWorkOrderAttachmentCollection WorkOrderAttachments { get; }
		/// <summary>The first work order of the linked group this work order belongs to (none: not linked).</summary>
		IWorkOrder WorkOrderLink { get; set; }
		/// <summary>The work order number: the key (column HISTKEY), given the next free number on add.</summary>
		int WorkOrderNumber { get; set; }
		/// <summary>The xcoordinate of the work order.</summary>
		double XCoordinate { get; set; }
		/// <summary>The ycoordinate of the work order.</summary>
		double YCoordinate { get; set; }

		/// <summary>True when the work order has an assigned employee (kept in step on save).</summary>
		bool IsAssigned { get; set; }
		#endregion

		#region Methods
		/// <summary>Checks the required values and the status rules, numbers and adds the work order with its estimated tasks and an approval request when its activity or milestone needs one.</summary>
		Result ValidateAndAdd();
		/// <summary>Checks the required values and the status rules, then saves the work order (and the approval request its activity or milestone needs).</summary>
		Result ValidateAndUpdate();
		/// <summary>Deletes the work order with its tasks, costs, log entries, failures and approval log entries, and takes it out of its linked group.</summary>
		Result DeleteWorkOrder();
		/// <summary>Copies the values of another work order (not its number, dates of completion or costs) into this one.</summary>
		Result DuplicateFrom(IWorkOrder source);
		/// <summary>Fills the activity and the values a standard work order gives (priority, problem, responsibility, project, comments ...).</summary>
		Result FillFromStandardWorkOrder(int standardWorkOrderKey);
		/// <summary>Links another work order into this one's group (both get the group's first work order as link); saves it.</summary>
		Result AddToLinkedWorkOrderGroup(IWorkOrder other);
		/// <summary>Takes this work order out of its linked group; when it was the group's first, the next one becomes the group's link.</summary>
		Result RemoveFromLinkedWorkOrderGroup();
		/// <summary>Checks the work order in from mobile: IsMobile becomes "N" and it is saved.</summary>
		Result SetWorkOrderNotMobile();
		/// <summary>True when any actual cost (labor, material, equipment, vehicle, tool, extra item, contractor) is recorded.</summary>
		bool HasResourceUsage();
		/// <summary>True when an employee schedule of this work order lies outside the given start and end.</summary>
		bool CheckEmpSchedule(DateTime start, DateTime end);
		/// <summary>True when a fleet equipment schedule of this work order lies outside the given start and end.</summary>
		bool CheckFleetSchedule(DateTime start, DateTime end);
		/// <summary>True when a plant equipment schedule of this work order lies outside the given start and end.</summary>
		bool CheckPlantEquipSchedule(DateTime start, DateTime end);
		/// <summary>True when a vehicle schedule of this work order lies outside the given start and end.</summary>
		bool CheckVehicleSchedule(DateTime start, DateTime end);
		/// <summary>The sum of the contractor costs.</summary>
		Result GetActualContractorCosts(out double total);
		/// <summary>The sum of the extra item costs.</summary>
		Result GetActualExtraItemCosts(out double total);
		/// <summary>The sum of the fleet equipment costs.</summary>
		Result GetActualFleetEquipmentCosts(out double total);
		/// <summary>The sum of the labor costs.</summary>
		Result GetActualLaborCosts(out double total);
		/// <summary>The sum of the material costs.</summary>
		Result GetActualMaterialCosts(out double total);
		/// <summary>The sum of the plant equipment costs.</summary>
		Result GetActualPlantEquipmentCosts(out double total);
		/// <summary>The sum of the tool costs.</summary>
		Result GetActualToolCosts(out double total);
		/// <summary>The sum of the vehicle costs.</summary>
		Result GetActualVehicleCosts(out double total);
		/// <summary>The estimated contractor cost of the planned tasks.</summary>
		Result GetEstimatedContractorCosts(out double total);
		/// <summary>The estimated extra item cost of the planned tasks.</summary>
		Result GetEstimatedExtraItemCosts(out double total);
		/// <summary>The estimated fleet equipment cost of the planned tasks.</summary>
		Result GetEstimatedFleetEquipmentCosts(out double total);
		/// <summary>The estimated labor cost of the planned tasks.</summary>
		Result GetEstimatedLaborCosts(out double total);
		/// <summary>The estimated material cost of the planned tasks.</summary>
		Result GetEstimatedMaterialCosts(out double total);
		/// <summary>The estimated plant equipment cost of the planned tasks.</summary>
		Result GetEstimatedPlantEquipmentCosts(out double total);
		/// <summary>The estimated tool cost of the planned tasks.</summary>
		Result GetEstimatedToolCosts(out double total);
		/// <summary>The estimated vehicle cost of the planned tasks.</summary>
		Result GetEstimatedVehicleCosts(out double total);
		/// <summary>The total estimated cost of the planned tasks (all resource kinds).</summary>
		Result GetTotalEstimatedCost(out double total);
		/// <summary>Sets EstimatedCost to the total estimated cost of the planned tasks; saves the work order when <paramref name="save"/>.</summary>
		Result UpdateEstimatedCost(bool save);
		/// <summary>
		/// One table of every actual cost row (labor, material, equipment, vehicle, tool, extra
		/// item, contractor) with the columns gcSummaryOrdinal (kind letter + cost key), gcType,
		/// gcItem, gcChargeFrom, gcChargeTo, gcQuantity, gcRate, gcTotalCost, gcComments.
		/// </summary>
		Result SummarizeWorkManagementCosts(out DataSet summary, string costingMethod);
		#endregion
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
		/// <summary>Fills the values of the standard work order (key above 1) and adds the work order as ValidateAndAdd does.</summary>
		Result Add(int standardWorkOrderKey);
	}
}
