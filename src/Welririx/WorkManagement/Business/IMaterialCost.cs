using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.WorkManagement
{
	/// <summary>An actual cost of a work order for material (parts used) (table WORKMANAGEMENT.COSTPART): the work order's actual material total is the sum of these.</summary>
	public interface IMaterialCost : IComponent
	{
		/// <summary>The charge date time of the material cost.</summary>
		DateTime ChargeDateTime { get; set; }
		/// <summary>The comments of the material cost.</summary>
		string Comments { get; set; }
		/// <summary>The cost key of the material cost.</summary>
		int CostKey { get; set; }
		/// <summary>The destination budget key of the material cost.</summary>
		Welririx.Resources.IBudgetNumber DestinationBudgetKey { get; set; }
		/// <summary>The direct shipment transaction of the material cost.</summary>
		Welririx.Inventory.IReceiptTransaction DirectShipmentTransaction { get; set; }
		/// <summary>The part of the material cost.</summary>
		Welririx.Inventory.IPartCatalog Part { get; set; }
		/// <summary>The quantity used of the material cost.</summary>
		double QuantityUsed { get; set; }
		/// <summary>The rate of the material cost.</summary>
		decimal Rate { get; set; }
		/// <summary>
		/// The rate of a material issued from stock: the unit cost of its issue transaction, else
		/// the stock's average cost, else the part's bill cost.
		/// </summary>
		Result SetRateForCheckIssues();
		/// <summary>The source of the material cost.</summary>
		string Source { get; set; }
		/// <summary>The source budget key of the material cost.</summary>
		Welririx.Resources.IBudgetNumber SourceBudgetKey { get; set; }
		/// <summary>The stock information of the material cost.</summary>
		Welririx.Inventory.IStockInformation StockInformation { get; set; }
		/// <summary>The task of the material cost.</summary>
		ITaskDefinition Task { get; set; }
		/// <summary>The total cost of the material cost.</summary>
		decimal TotalCost { get; set; }
		/// <summary>The transaction number of the material cost.</summary>
		Welririx.Inventory.IIssueTransaction TransactionNumber { get; set; }
		/// <summary>The work order of the material cost.</summary>
		IWorkOrder WorkOrder { get; set; }
	}
}
