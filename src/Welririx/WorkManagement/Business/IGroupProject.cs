using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A group project: the members its callers use.</summary>
	public interface IGroupProject : IComponent
	{
		/// <summary>Display Cost Distribution.</summary>
		Result DisplayCostDistribution(ref DataTable distribution, DataTable costs, string costing, int length);
		/// <summary>Distribute Costs.</summary>
		Result DistributeCosts(DataTable distribution, DataTable costs, string costing, int length);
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
		/// <summary>Has Resource Usage.</summary>
		bool HasResourceUsage();
		/// <summary>Inquire.</summary>
		Result Inquire();
		/// <summary>The description of the group project.</summary>
		string ProjectDescription { get; set; }
		/// <summary>Summarize Costs.</summary>
		Result SummarizeCosts(out DataSet p0, string p1);
		/// <summary>The work orders of the group project.</summary>
		IWorkOrderCollection WorkOrders { get; }
		/// <summary>Copies the values of another component; its key too when <paramref name="copyKey"/>.</summary>
		Result CopyFrom(object source, bool copyKey);
		/// <summary>As CopyFrom(source, copyKey); with <paramref name="copyCollections"/> also the items of the child collections, as new items.</summary>
		Result CopyFrom(object source, bool copyKey, bool copyCollections);
	}
}
