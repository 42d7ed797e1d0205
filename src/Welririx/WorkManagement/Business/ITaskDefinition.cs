using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A task of an activity definition (table WORKMANAGEMENT.TASKDEFN, key TASKKEY): its standard resources (labor, materials, vehicles, equipment, tools, extra items, contractors), completion time, probability of use and expiry.</summary>
	public interface ITaskDefinition : IComponent
	{
		/// <summary>The comments of the task definition.</summary>
		string Comments { get; set; }
		/// <summary>The description of the task definition.</summary>
		string Description { get; set; }
		/// <summary>The expire date of the task definition.</summary>
		DateTime ExpireDate { get; set; }
		/// <summary>Whether the task definition: is effective.</summary>
		bool IsEffective { get; }
		/// <summary>Whether the task definition: is fixed cost.</summary>
		bool IsFixedCost { get; set; }
		/// <summary>The labor tasks of the task definition.</summary>
		ITaskLaborCollection LaborTasks { get; }
		/// <summary>The parent activity of the task definition.</summary>
		IActivityDefinition ParentActivity { get; set; }
		/// <summary>The probability of use of the task definition.</summary>
		double ProbabilityOfUse { get; set; }
		/// <summary>The safety messages task def of the task definition.</summary>
		IActivitySafetyMessageCollection SafetyMessagesTaskDef { get; }
		/// <summary>The standard completion days of the task definition.</summary>
		int StandardCompletionDays { get; set; }
		/// <summary>The standard completion hours of the task definition.</summary>
		int StandardCompletionHours { get; set; }
		/// <summary>The standard completion minutes of the task definition.</summary>
		int StandardCompletionMinutes { get; set; }
		/// <summary>
		/// The task's standard resource usage (labor, material, equipment, vehicles, tools, extra
		/// items, contractors) as a table with the columns gcOrdinal, gcTaskKey, gcUsageType,
		/// gcType, gcItem, gcDescription, gcUsage, gcUnits, gcComments.
		/// </summary>
		Result SummarizeCostStandards(ref DataSet data);
		/// <summary>The task code of the task definition.</summary>
		string TaskCode { get; set; }
		/// <summary>The task contractors of the task definition.</summary>
		ITaskContractorCollection TaskContractors { get; }
		/// <summary>The task definition key of the task definition.</summary>
		int TaskDefinitionKey { get; set; }
		/// <summary>The task extra items of the task definition.</summary>
		ITaskExtraItemCollection TaskExtraItems { get; }
		/// <summary>The task fleet equ units of the task definition.</summary>
		ITaskFleetEquipmentCollection TaskFleetEquUnits { get; }
		/// <summary>The task materials of the task definition.</summary>
		ITaskMaterialCollection TaskMaterials { get; }
		/// <summary>The task order of the task definition.</summary>
		int TaskOrder { get; set; }
		/// <summary>The task plant equ units of the task definition.</summary>
		ITaskPlantEquipmentCollection TaskPlantEquUnits { get; }
		/// <summary>The task tools of the task definition.</summary>
		ITaskToolCollection TaskTools { get; }
		/// <summary>The task vehicles of the task definition.</summary>
		ITaskVehicleCollection TaskVehicles { get; }
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
