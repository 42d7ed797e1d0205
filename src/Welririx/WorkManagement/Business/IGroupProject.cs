using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A group project (table WORKMANAGEMENT.GROUPPROJECT): work orders done together, with costs recorded on the project and distributed over its work orders.</summary>
	public interface IGroupProject : IComponent
	{
		/// <summary>Fills gcSummaryCost of each work order row with its share of the group project's costs.</summary>
		Result DisplayCostDistribution(ref DataTable distribution, DistributionType type, string costing, int length);
		/// <summary>
		/// Moves the group project's costs onto the work orders of the rows (gcHistKey), each
		/// getting its share of every cost line, then deletes the group project's cost lines.
		/// </summary>
		Result DistributeCosts(DataTable distribution, DistributionType type, string costing, int length);
		/// <summary>The group project contractor costs of the group project.</summary>
		IGroupProjectContractorCostCollection GroupProjectContractorCosts { get; }
		/// <summary>The group project extra item costs of the group project.</summary>
		IGroupProjectExtraItemCostCollection GroupProjectExtraItemCosts { get; }
		/// <summary>The group project fleet equipment costs of the group project.</summary>
		IGroupProjectFleetEquipmentCostCollection GroupProjectFleetEquipmentCosts { get; }
		/// <summary>The group project key of the group project.</summary>
		int GroupProjectKey { get; set; }
		/// <summary>The group project labor costs of the group project.</summary>
		IGroupProjectLaborCostCollection GroupProjectLaborCosts { get; }
		/// <summary>The group project part costs of the group project.</summary>
		IGroupProjectPartCostCollection GroupProjectPartCosts { get; }
		/// <summary>The group project plant equipment costs of the group project.</summary>
		IGroupProjectPlantEquipmentCostCollection GroupProjectPlantEquipmentCosts { get; }
		/// <summary>The group project tool costs of the group project.</summary>
		IGroupProjectToolCostCollection GroupProjectToolCosts { get; }
		/// <summary>The group project vehicle costs of the group project.</summary>
		IGroupProjectVehicleCostCollection GroupProjectVehicleCosts { get; }
		/// <summary>True when any cost is recorded on the group project.</summary>
		bool HasResourceUsage();
		/// <summary>Finds the setting of this milestone and work flow item: sets the key (Success) or NoDataFound.</summary>
		Result Inquire();
		/// <summary>The description of the group project.</summary>
		string ProjectDescription { get; set; }
		/// <summary>Every group project cost line in one table (columns as the work order summary).</summary>
		Result SummarizeCosts(out DataSet summary, string costingMethod);
		/// <summary>The work orders of the group project.</summary>
		IWorkOrderCollection WorkOrders { get; }
		/// <summary>Deletes the group project with its costs; its work orders are detached ("Detach") or detached and closed ("Close").</summary>
		Result Delete(string mode);
	}
}
