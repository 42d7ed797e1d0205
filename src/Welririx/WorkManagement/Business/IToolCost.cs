using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for a tool (table WORKMANAGEMENT.COSTTOOL): the work order's actual tool total is the sum of these.</summary>
	public interface IToolCost : IComponent
	{
		/// <summary>The charge date time of the tool cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the tool cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the tool cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the tool cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the tool cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The quantity used of the tool cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the tool cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the tool cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the tool cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The tool of the tool cost.</summary>
		Welririx.Resources.ITool Tool { get; set; }
		/// <summary>The total cost of the tool cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The work order of the tool cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
