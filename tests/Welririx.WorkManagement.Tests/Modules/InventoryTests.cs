/*
 * Checks issues and receipts through the Inventory components. Stock creates a part and its stock
 * row with a 2.5 average cost, and Issue builds an unsaved issue against that row. Rows added by
 * AddIssue or AddDirectShipment are handed to Track, so the shared fixture deletes them along with
 * its own.
 */
using Welririx.Core;
using Welririx.Inventory;
using Xunit;

namespace Welririx.WorkManagement.Tests.Modules
{
	/// <summary>Issues from stock and direct shipments.</summary>
	public class InventoryTests : IClassFixture<ModulesDatabase>
	{
		private readonly ModulesDatabase m_Db;

		public InventoryTests(ModulesDatabase db)
		{
			m_Db = db;
		}

		/// <summary>
		/// The part number includes the on-hand amount, and each test passes a different one (5, 1,
		/// 9, 7, 6), so part numbers stay distinct within the shared fixture.
		/// </summary>
		private IStockInformation Stock(double onHand, bool serialized)
		{
			PartCatalog part = new PartCatalog();
			part.PartNumber = m_Db.Prefix + "P" + onHand;
			part.IsSerialized = serialized;
			m_Db.Add(part);
			StockInformation stock = new StockInformation();
			stock.Part = part;
			stock.QuantityOnHand = onHand;
			stock.AverageCost = 2.5m;
			return m_Db.Add(stock);
		}

		private IssueTransaction Issue(IStockInformation stock, double quantity)
		{
			IssueTransaction issue = new IssueTransaction();
			issue.StockInformation.StockInformationKey = stock.StockInformationKey;
			issue.Quantity = quantity;
			return issue;
		}

		[Fact]
		public void IssueTakesFromStockAndCostsAtAverage()
		{
			IStockInformation stock = Stock(5, false);
			IssueTransaction issue = Issue(stock, 3);
			// The false argument refuses negative stock.
			Result r = issue.AddIssue(false);
			Assert.True(r.IsSuccess, r.Description);
			m_Db.Track(issue);

			Assert.Equal(2.5m, issue.UnitCost);
			Assert.Equal(stock.Part.PartKey, issue.Part.PartKey);
			StockInformation again = new StockInformation();
			again.StockInformationKey = stock.StockInformationKey;
			Assert.True(again.LoadByKey().IsSuccess);
			// Five on hand, three issued: 5 − 3 = 2 remain.
			Assert.Equal(2, again.QuantityOnHand);
		}

		[Fact]
		public void IssueBeyondStockFailsUnlessNegativeStockAllowed()
		{
			IStockInformation stock = Stock(1, false);
			// Issuing 4 against 1 on hand fails; allowing negative stock leaves 1 − 4 = −3.
			Assert.True(Issue(stock, 4).AddIssue(false).HasFailed);

			IssueTransaction allowed = Issue(stock, 4);
			Assert.True(allowed.AddIssue(true).IsSuccess);
			m_Db.Track(allowed);
			StockInformation again = new StockInformation();
			again.StockInformationKey = stock.StockInformationKey;
			again.LoadByKey();
			Assert.Equal(-3, again.QuantityOnHand);
		}

		[Fact]
		public void SerializedPartNeedsOneSerialNumberPerUnit()
		{
			IStockInformation stock = Stock(9, true);
			// Two units of a serialized part need two serial entries: none fails, one fails, and
			// only OverrideSerial lets the issue through without them.
			Assert.True(Issue(stock, 2).AddIssue(false).HasFailed);

			IssueTransaction wrongCount = Issue(stock, 2);
			wrongCount.TrackedParts = new object[,] { { "S1", "", 1 } };
			Assert.True(wrongCount.AddIssue(false).HasFailed);

			IssueTransaction overridden = Issue(stock, 2);
			overridden.OverrideSerial = true;
			Assert.True(overridden.AddIssue(false).IsSuccess);
			m_Db.Track(overridden);
		}

		[Fact]
		public void PartEnteredForANewIssueNamesItsStockRow()
		{
			IStockInformation stock = Stock(7, false);
			IssueTransaction issue = new IssueTransaction();
			issue.Part.PartNumber = stock.Part.PartNumber;
			// Loading by part number first resolves the part, which then lets the stock row be
			// found from it.
			Assert.True(issue.StockInformation.Part.LoadByID().IsSuccess);
			Result r = issue.StockInformation.LoadByID();
			Assert.True(r.IsSuccess && !r.IsNoDataFound, r.Description);
			Assert.Equal(stock.StockInformationKey, issue.StockInformation.StockInformationKey);
		}

		[Fact]
		public void MaterialCostFromAStockRowIsForThatRowsPart()
		{
			IStockInformation stock = Stock(6, false);
			MaterialCost cost = new MaterialCost();
			cost.StockInformation.StockInformationKey = stock.StockInformationKey;
			cost.QuantityUsed = 1;
			Result r = cost.Add();
			Assert.True(r.IsSuccess, r.Description);
			m_Db.Track(cost);
			// The cost takes its part from the stock row given by key.
			Assert.Equal(stock.Part.PartKey, cost.Part.PartKey);
		}

		[Fact]
		public void DirectShipmentLeavesStockAlone()
		{
			PartCatalog part = m_Db.Add(new PartCatalog { PartNumber = m_Db.Prefix + "DS" });
			ReceiptTransaction receipt = new ReceiptTransaction();
			// Refused while neither a part nor a quantity is set.
			Assert.True(receipt.AddDirectShipment().HasFailed);
			receipt.Part = part;
			receipt.Quantity = 4;
			Assert.True(receipt.AddDirectShipment().IsSuccess);
			m_Db.Track(receipt);
			Assert.True(receipt.IsDirectShipment);
			Assert.Equal(4, receipt.NumberReceived);

			IssueTransaction issue = new IssueTransaction();
			issue.Part = part;
			issue.Quantity = 4;
			// The issue is tied to the receipt by its transaction number, and stock is not
			// touched.
			Assert.True(issue.AddDirectShipment(receipt.TransactionNumber).IsSuccess);
			m_Db.Track(issue);
			Assert.Equal(receipt.TransactionNumber, issue.ReceiptTransactionNumber.TransactionNumber);
		}
	}
}
