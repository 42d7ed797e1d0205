using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for a contractor or contracted service, to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTCONTRACTORCOST).</summary>
	public interface IGroupProjectContractorCost : IComponent
	{
		/// <summary>The charge date time of the group project contractor cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The charge date time end of the group project contractor cost.</summary>
		DateTime ChargeDateTimeEnd { get; set; }
		/// <summary>The comments of the group project contractor cost.</summary>
		string Comments { get; set; }
		/// <summary>The contract of the group project contractor cost.</summary>
		Welririx.Contract.IServiceContract Contract { get; set; }
		/// <summary>The contract line item of the group project contractor cost.</summary>
		Welririx.Contract.IServiceContractLineItem ContractLineItem { get; set; }
		/// <summary>The contract rate of the group project contractor cost.</summary>
		Welririx.Contract.IServiceContractRate ContractRate { get; set; }
		/// <summary>The contractor contact of the group project contractor cost.</summary>
		Welririx.Resources.IContactIdentity ContractorContact { get; set; }
		/// <summary>The cost key of the group project contractor cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the group project contractor cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The group project of the group project contractor cost.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The hours worked of the group project contractor cost.</summary>
		double HoursWorked { get; set; }
		/// <summary>The rate of the group project contractor cost.</summary>
		decimal Rate { get; set; }
		/// <summary>The source budget key of the group project contractor cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The total cost of the group project contractor cost.</summary>
		decimal TotalCost { get; set; }
	}
}
