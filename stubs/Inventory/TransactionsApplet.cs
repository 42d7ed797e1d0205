// STAND-IN for Welririx.Inventory.Transactions.TransactionsApplet, the Inventory module's issue
// form that the material cost screens open by moniker: to issue stock to a work order or a group
// project (with the pending issue transaction and its quantity), and to return the stock of a
// material cost being deleted. The real one is the inventory module's transaction screen; this is
// the shared form (stubs/StandIns/Form.ascx): Save issues the stock (IssueTransaction.AddIssue) and
// returns its stock record's key, or puts the cost's quantity back on hand and deletes the cost.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;
#endregion

namespace Welririx.Inventory.Transactions
{
	/// <summary>Issues stock to a work order or group project, or returns the stock of a deleted material cost.</summary>
	public class TransactionsApplet : FormStandIn
	{
		/// <summary>The form's fields.</summary>
		protected override string[] Fields { get { return new[] { "Part", "Quantity" }; } }

		/// <summary>Opens the form to return the stock of the material cost (the caller's id is the real screen's).</summary>
		public Result InitView(IComponent materialCost, string callerId)
		{
			CompList.Add(materialCost, "ReturnedCost");
			return OpenForm("Return the issued stock and delete the cost", Convert.ToString(DataPath.GetValue(materialCost, "Part.PartNumber")),
				Convert.ToString(DataPath.GetValue(materialCost, "QuantityUsed")));
		}

		/// <summary>Opens the form to issue the pending transaction's stock to the work order or group project.</summary>
		public Result InitView(IComponent chargedTo, IIssueTransaction issue, string callerId, double quantity)
		{
			if (chargedTo is IWorkOrder)
			{
				issue.WorkOrder = (IWorkOrder)chargedTo;
			}
			else if (chargedTo is IGroupProject)
			{
				issue.GroupProject = (IGroupProject)chargedTo;
			}
			CompList.Add(issue, "IssuedStock");
			return OpenForm("Issue stock", issue.Part.PartNumber, quantity.ToString());
		}

		/// <summary>Issues the typed quantity, or returns the cost's stock and deletes the cost.</summary>
		protected override Result Saved(string[] values)
		{
			IIssueTransaction issue = CompList.GetByID("IssuedStock") as IIssueTransaction;
			if (issue != null)
			{
				double quantity;
				if (!Double.TryParse(values[1], out quantity))
				{
					return OpenMessageBox("'" + values[1] + "' is not a valid quantity.");
				}
				issue.Quantity = quantity;
				Result issued = issue.AddIssue(false);
				return issued.IsSuccess ? CloseModalView(issue.StockInformation.StockInformationKey) : OpenErrorBox(issued);
			}
			IComponent cost = CompList.GetByID("ReturnedCost");
			IStockInformation stock = DataPath.GetValue(cost, "StockInformation") as IStockInformation;
			Result result = Result.Success;
			if (stock != null && stock.StockInformationKey > 1 && (stock.IsLoaded || stock.LoadByKey().IsSuccess))
			{
				stock.QuantityOnHand += Converter.CastToDouble(DataPath.GetValue(cost, "QuantityUsed"));
				result += stock.Update();
			}
			if (result.IsSuccess)
			{
				result += cost.Delete();
			}
			return result.IsSuccess ? CloseModalView(true) : OpenErrorBox(result);
		}
	}
}
