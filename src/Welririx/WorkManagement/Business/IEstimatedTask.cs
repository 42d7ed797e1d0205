using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>/// A planned task of a work order (table WORKMANAGEMENT.ESTTASK, key ESTKEY): a copy of a task definition of the work order's activity, with its estimated labor and contractors, and its completion. Its estimated cost is the task definition's resources at their rates, scaled by the planned quantity (not for a fixed-cost task) and by the probability of use. </summary>
	public interface IEstimatedTask : IComponent
	{
		/// <summary>
		/// Copies the task definition (key <paramref name="taskDefinitionKey"/>) into this planned
		/// task and adds its estimated labor and contractor lines for the planned quantity; the
		/// task is saved first when it is new.
		/// </summary>
		Result AddEstimatedResources(int taskDefinitionKey, double plannedQuantity);
		/// <summary>
		/// False once the task is completed or the work order is closed: a planned task can then
		/// no longer be changed.
		/// </summary>
		bool CanUpdateTask();
		/// <summary>The comments of the estimated task.</summary>
		string Comments { get; set; }
		/// <summary>The completed by of the estimated task.</summary>
		Welririx.Resources.IEmployee CompletedBy { get; set; }
		/// <summary>The completed comments of the estimated task.</summary>
		string CompletedComments { get; set; }
		/// <summary>The completed date of the estimated task.</summary>
		DateTime CompletedDate { get; set; }
		/// <summary>Deletes the estimated labor and contractor lines of the task.</summary>
		Result DeleteEstimatedResources();
		/// <summary>The estimated contractor of the estimated task.</summary>
		IEstimatedContractorCollection EstimatedContractor { get; }
		/// <summary>The estimated labors of the estimated task.</summary>
		IEstimatedLaborCollection EstimatedLabors { get; }
		/// <summary>The estimated task key of the estimated task.</summary>
		int EstimatedTaskKey { get; set; }
		/// <summary>Whether the estimated task: is fixed cost.</summary>
		bool IsFixedCost { get; set; }
		/// <summary>The probability of use of the estimated task.</summary>
		double ProbabilityOfUse { get; set; }
		/// <summary>The standard completion days of the estimated task.</summary>
		int StandardCompletionDays { get; set; }
		/// <summary>The standard completion hours of the estimated task.</summary>
		int StandardCompletionHours { get; set; }
		/// <summary>The standard completion minutes of the estimated task.</summary>
		int StandardCompletionMinutes { get; set; }
		/// <summary>
		/// Appends the task's standard resource usage to <paramref name="data"/> (made when null)
		/// with the columns gcOrdinal, gcTaskKey, gcUsageType, gcType, gcItem, gcDescription,
		/// gcUsage, gcUnits, gcComments.
		/// </summary>
		Result SummarizeEstCost(ref DataSet data);
		/// <summary>The task code of the estimated task.</summary>
		string TaskCode { get; set; }
		/// <summary>The task description of the estimated task.</summary>
		string TaskDescription { get; set; }
		/// <summary>The task order of the estimated task.</summary>
		int TaskOrder { get; set; }
		/// <summary>The work order of the estimated task.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
