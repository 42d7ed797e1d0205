<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdGroupCosts" runat="server" visible="true" keycolumn="gcSummaryOrdinal" canadd="false" canedit="false" candelete="false"
	pagesize="20" caption="Group Usage">
	<welririx:gridcolumn id="gcSummaryOrdinal" runat="server" datafield="gcSummaryOrdinal" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcWorkOrderKey" runat="server" datafield="gcWorkOrderKey" headertext="Work Order #"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAssetType" runat="server" datafield="gcAssetType" headertext="Asset Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAssetID" runat="server" datafield="gcAssetID" headertext="Asset"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcType" runat="server" datafield="gcType" headertext="Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcItem" runat="server" datafield="gcItem" headertext="Item"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="gcChargeFrom" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantity" runat="server" datafield="gcQuantity" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="gcRate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="gcTotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
