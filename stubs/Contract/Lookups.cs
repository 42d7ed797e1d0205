// STAND-IN for Welririx.Contract.ContractServicesPopupApplet, the Contract module's list of a
// service contract's line items that the contracted services cost screens open by moniker. The
// real one is the Contract module's screen; this shows the shared lookup view
// (stubs/StandIns/LookupStandIn.cs) over the line items in the database and returns the contract
// key, the contractor and the line item key that the callers read.
#region Using
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.StandIns;
using Welririx.UI.Web.Controls;
#endregion

namespace Welririx.Contract
{
	/// <summary>
	/// The line items of the service contract whose section starts with the caller's; Select
	/// returns the contract key, the contractor id and the line item key.
	/// </summary>
	public class ContractServicesPopupApplet : LookupStandIn
	{
		protected override string Module { get { return "Contract"; } }
		protected override string Component { get { return "ServiceContractLineItem"; } }
		protected override string[] Columns { get { return new[] { "ServiceContractLineItem.ContractLineItemKey", "ServiceContractLineItem.Contract.ContractKey", "ServiceContractLineItem.Contract.ContractID", "ServiceContractLineItem.Section", "ServiceContractLineItem.Subsection", "ServiceContractLineItem.Reference" }; } }
		protected override int FilterIndex { get { return 3; } }

		/// <summary>Opens on the line items of the contract (all contracts when none is named).</summary>
		public Result InitView(string contractId, string contractorId, string section, string subsection, string reference)
		{
			SaveStateValue("ContractorID", contractorId ?? "");
			DBOperativeCollection wheres = new DBOperativeCollection();
			if (!String.IsNullOrEmpty(contractId) && contractId.Trim().Length > 0)
			{
				wheres.Add(new IDOperativeByCommonID(Module, "ServiceContractLineItem.Contract.ContractID", ComparisonOperator.Equal, contractId.Trim()));
			}
			return OpenLookup(section, wheres);
		}

		/// <summary>The caller takes the contract key, the contractor it named and the line item key.</summary>
		protected override Result Picked(GridState state)
		{
			return CloseModalView(Converter.CastToInt(Cell(state, 1)), GetStateValue<string>("ContractorID") ?? "", Converter.CastToInt(Cell(state, 0)));
		}
	}
}
