using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for an extra item (table WORKMANAGEMENT.COSTXTRA): the work order's actual extraitem total is the sum of these.</summary>
	public interface IExtraItemCost : IComponent
	{
		/// <summary>The charge date time of the extra item cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the extra item cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the extra item cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the extra item cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the extra item cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The extra item of the extra item cost.</summary>
		Welririx.Resources.IExtraItem ExtraItem { get; set; }
		/// <summary>The quantity used of the extra item cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the extra item cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the extra item cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the extra item cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the extra item cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The work order of the extra item cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
