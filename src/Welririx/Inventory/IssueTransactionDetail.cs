using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Inventory
{
	#region IssueTransactionDetail
	/// <summary>A serial or lot number issued by an issue transaction.</summary>
	[Serializable]
	[Table("INVENTORY.ISSUETRANSACTIONDETAIL")]
	public class IssueTransactionDetail : Component, IIssueTransactionDetail
	{
		#region Properties
		/// <summary>Key of the row.</summary>
		[Key]
		public int IssueTransactionDetailKey { get; set; }
		/// <summary>The issue.</summary>
		[Column("TRANSACTIONNUMBER")]
		public IIssueTransaction Transaction
		{
			get { return GetReference<IIssueTransaction>("Transaction"); }
			set { SetReference("Transaction", value); }
		}
		/// <summary>Serial number (empty for a lot).</summary>
		public string SerialNumber { get; set; } = string.Empty;
		/// <summary>Lot number (empty for a serial number).</summary>
		public string LotNumber { get; set; } = string.Empty;
		/// <summary>Quantity of the lot (1 for a serial number).</summary>
		public double Quantity { get; set; }
		#endregion
	}
	#endregion
}
