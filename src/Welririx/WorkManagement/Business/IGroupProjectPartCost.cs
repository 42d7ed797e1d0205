using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>A cost of a group project for material (parts), to be distributed over its work orders (table WORKMANAGEMENT.GROUPPROJECTPARTCOST).</summary>
	public interface IGroupProjectPartCost : IComponent
	{
		/// <summary>The charge date time of the group project part cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The comments of the group project part cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the group project part cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the group project part cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The direct shipment transaction of the group project part cost.</summary>
		Welririx.Inventory.IReceiptTransaction DirectShipmentTransaction { get; set; }
		/// <summary>The group project of the group project part cost.</summary>
		IGroupProject GroupProject { get; set; }
		/// <summary>The part of the group project part cost.</summary>
		Welririx.Inventory.IPartCatalog Part { get; set; }
		/// <summary>The quantity used of the group project part cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the group project part cost.</summary>
		decimal Rate { get; set; }
		/// <summary>
		/// The rate of a material issued from stock: the unit cost of its issue transaction, else
		/// the stock's average cost, else the part's bill cost.
		/// </summary>
		Result SetRateForCheckIssues();
		/// <summary>The source budget key of the group project part cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The stock information of the group project part cost.</summary>
		Welririx.Inventory.IStockInformation StockInformation { get; set; }
		/// <summary>The total cost of the group project part cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The transaction number of the group project part cost.</summary>
		Welririx.Inventory.IIssueTransaction TransactionNumber { get; set; }
	}
}
