using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for a contractor or contracted service (table WORKMANAGEMENT.COSTCONT): the work order's actual contractor total is the sum of these.</summary>
	public interface IContractorCost : IComponent
	{
		/// <summary>The charge date time of the contractor cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the contractor cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the contractor cost.</summary>
		string Comments { get; set; }
		/// <summary>The contract of the contractor cost.</summary>
		Welririx.Contract.IServiceContract Contract { get; set; }
		/// <summary>The contract line item of the contractor cost.</summary>
		Welririx.Contract.IServiceContractLineItem ContractLineItem { get; set; }
		/// <summary>The contract rate of the contractor cost.</summary>
		Welririx.Contract.IServiceContractRate ContractRate { get; set; }
		/// <summary>The contractor contact of the contractor cost.</summary>
		Welririx.Resources.IContactIdentity ContractorContact { get; set; }
		/// <summary>The cost key of the contractor cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the contractor cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The rate of the contractor cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the contractor cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The task of the contractor cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the contractor cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The usage of the contractor cost.</summary>
		double Usage { get; set; }
		/// <summary>The work order of the contractor cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
