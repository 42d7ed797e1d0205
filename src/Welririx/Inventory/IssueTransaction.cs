using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.Inventory
{
	#region IssueTransaction
	/// <summary>An issue of parts from stock (or of a direct shipment) to a work order or group project.</summary>
	[Serializable]
	[Table("INVENTORY.ISSUETRANSACTION")]
	public class IssueTransaction : Component, IIssueTransaction
	{
		#region Properties
		/// <summary>Number of the transaction.</summary>
		[Key]
		public int TransactionNumber { get; set; }
		/// <summary>The part.</summary>
		[Column("PARTKEY")]
		public IPartCatalog Part
		{
			get { return GetReference<IPartCatalog>("Part"); }
			set { SetReference("Part", value); }
		}
		/// <summary>
		/// The stock the parts come from. Until a stored stock row is read, its part is the
		/// transaction's part (one component), so the part entered for the transaction names the
		/// stock row to load.
		/// </summary>
		[Column("STOCKINFORMATIONKEY")]
		public IStockInformation StockInformation
		{
			get
			{
				IStockInformation stock = GetReference<IStockInformation>("StockInformation");
				if (stock.StockInformationKey <= 0 && !ReferenceEquals(stock.Part, Part))
					stock.Part = Part;
				return stock;
			}
			set { SetReference("StockInformation", value); }
		}
		/// <summary>The stock area.</summary>
		[Column("STOCKAREAKEY")]
		public IStockArea StockArea
		{
			get { return GetReference<IStockArea>("StockArea"); }
			set { SetReference("StockArea", value); }
		}
		/// <summary>The work order issued to (unset for a group project).</summary>
		[Column("WORKORDER", RefProperty = "WorkOrderNumber")]
		public IWorkOrder WorkOrder
		{
			get { return GetReference<IWorkOrder>("WorkOrder"); }
			set { SetReference("WorkOrder", value); }
		}
		/// <summary>The group project issued to (unset for a work order).</summary>
		[Column("GROUPPROJECT", RefProperty = "GroupProjectKey")]
		public IGroupProject GroupProject
		{
			get { return GetReference<IGroupProject>("GroupProject"); }
			set { SetReference("GroupProject", value); }
		}
		/// <summary>The direct shipment receipt issued (unset for an issue from stock).</summary>
		[Column("RECEIPTTRANSNO")]
		public IReceiptTransaction ReceiptTransactionNumber
		{
			get { return GetReference<IReceiptTransaction>("ReceiptTransactionNumber"); }
			set { SetReference("ReceiptTransactionNumber", value); }
		}
		/// <summary>Quantity issued.</summary>
		public double Quantity { get; set; }
		/// <summary>Quantity actually taken from stock.</summary>
		public double ActualIssueQuantity { get; set; }
		/// <summary>Cost of a unit.</summary>
		public decimal UnitCost { get; set; }
		/// <summary>Comments.</summary>
		public string Comments { get; set; } = string.Empty;
		/// <summary>Who issued.</summary>
		public string TransactionBy { get; set; } = string.Empty;
		/// <summary>When.</summary>
		[Column("TRANSDTTM")]
		public DateTime TransactionDateTime { get; set; } = NullDefault.DateTimeDefault;
		/// <summary>Where.</summary>
		public string TransactionLocation { get; set; } = string.Empty;
		/// <summary>Budget charged from.</summary>
		[Column("SOURCEBUDGET")]
		public IBudgetNumber SourceBudgetKey
		{
			get { return GetReference<IBudgetNumber>("SourceBudgetKey"); }
			set { SetReference("SourceBudgetKey", value); }
		}
		/// <summary>Budget charged to.</summary>
		[Column("DESTBUDGET")]
		public IBudgetNumber DestinationBudgetKey
		{
			get { return GetReference<IBudgetNumber>("DestinationBudgetKey"); }
			set { SetReference("DestinationBudgetKey", value); }
		}
		/// <summary>The serial and lot numbers issued.</summary>
		public IIssueTransactionDetailCollection Details
		{
			get { return GetCollection<IIssueTransactionDetailCollection>("Details", "Transaction"); }
		}
		#endregion

		#region Transient settings
		/// <summary>True to issue a serialized or lot-tracked part without naming its units.</summary>
		[NotMapped]
		public bool OverrideSerial { get; set; }

		/// <summary>The units issued of a serialized or lot-tracked part: one row per unit, columns serial number, lot number, quantity (1 when empty).</summary>
		[NotMapped]
		public object[,] TrackedParts { get; set; }
		#endregion

		#region AddIssue
		/// <summary>
		/// Issues Quantity of the part from its stock row. Errors: a quantity of 0 or less; no
		/// stock row; less on hand than the quantity (unless <paramref name="allowNegativeStock"/>);
		/// a serialized or lot-tracked part without units named (unless OverrideSerial), or a
		/// serialized part with another number of serial numbers than the quantity. Then the
		/// quantity is taken from stock, the unit cost defaults to the stock's average cost, the
		/// date to now, and the transaction is added with (under ProcessCollectionsRecursively)
		/// one detail row per unit named.
		/// </summary>
		public Result AddIssue(bool allowNegativeStock)
		{
			if (Quantity <= 0)
				return new Result(this, 7040, ResultSeverity.Error, "The quantity issued must be greater than 0");
			IStockInformation stock = StockInformation;
			if (stock.StockInformationKey <= 0 || !stock.IsLoaded && stock.LoadByKey().IsNoDataFound)
				return new Result(this, 7041, ResultSeverity.Error, "The part is not stocked at that location");
			if (!allowNegativeStock && stock.QuantityOnHand < Quantity)
				return new Result(this, 7042, ResultSeverity.Error, "Only " + stock.QuantityOnHand + " on hand; " + Quantity + " cannot be issued");
			if (Part.PartKey <= 0)
				Part = stock.Part;
			Result r = CheckTrackedParts();
			if (r.HasFailed) return r;

			stock.QuantityOnHand -= Quantity;
			r += stock.Update();
			if (r.HasFailed) return r;

			ActualIssueQuantity = Quantity;
			if (UnitCost == 0) UnitCost = stock.AverageCost;
			if (TransactionDateTime == NullDefault.DateTimeDefault) TransactionDateTime = ServerApplication.GetDateNow();
			if (StockArea.StockAreaKey <= 0) StockArea = stock.StockArea;
			FillDetails();
			return r + Add();
		}

		/// <summary>Checks the units named against the part's tracking (see AddIssue).</summary>
		private Result CheckTrackedParts()
		{
			bool serialized = Part.IsSerialized;
			bool lots = Part.IsTrackedByLotNumber;
			if (!serialized && !lots) return Result.Success;
			int rows = TrackedParts == null ? 0 : TrackedParts.GetLength(0);
			if (rows == 0)
				return OverrideSerial ? Result.Success : new Result(this, 7043, ResultSeverity.Error, "Name the serial or lot numbers of the units issued");
			if (serialized && !lots && rows != (int)Math.Round(Quantity))
				return new Result(this, 7044, ResultSeverity.Error, rows + " serial numbers given for a quantity of " + Quantity);
			return Result.Success;
		}

		/// <summary>One detail row per unit named in TrackedParts.</summary>
		private void FillDetails()
		{
			if (TrackedParts == null) return;
			IIssueTransactionDetailCollection details = Details;
			int cols = TrackedParts.GetLength(1);
			for (int i = 0; i < TrackedParts.GetLength(0); i++)
			{
				IIssueTransactionDetail d = ((IssueTransactionDetailCollection)details).NewChild();
				d.SerialNumber = Convert.ToString(TrackedParts[i, 0]) ?? string.Empty;
				d.LotNumber = cols > 1 ? Convert.ToString(TrackedParts[i, 1]) ?? string.Empty : string.Empty;
				double q = cols > 2 ? Converter.CastToDouble(TrackedParts[i, 2]) : 0;
				d.Quantity = q > 0 ? q : 1;
			}
		}
		#endregion

		#region AddDirectShipment
		/// <summary>
		/// Issues the direct shipment received as receipt <paramref name="receiptTransactionNumber"/>:
		/// no stock is touched. Error when the number is not above 0 or the quantity is 0 or less.
		/// </summary>
		public Result AddDirectShipment(int receiptTransactionNumber)
		{
			if (receiptTransactionNumber <= 0)
				return new Result(this, 7045, ResultSeverity.Error, "No direct shipment receipt to issue");
			if (Quantity <= 0)
				return new Result(this, 7040, ResultSeverity.Error, "The quantity issued must be greater than 0");
			ReceiptTransactionNumber.TransactionNumber = receiptTransactionNumber;
			ActualIssueQuantity = Quantity;
			if (TransactionDateTime == NullDefault.DateTimeDefault) TransactionDateTime = ServerApplication.GetDateNow();
			FillDetails();
			return Add();
		}
		#endregion

		#region Clear
		/// <summary>Empties the transaction (see <see cref="Component.Clear"/>) and forgets the units named and OverrideSerial.</summary>
		public override Result Clear()
		{
			OverrideSerial = false;
			TrackedParts = null;
			return base.Clear();
		}
		#endregion
	}
	#endregion
}
