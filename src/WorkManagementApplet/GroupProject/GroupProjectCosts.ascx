<%@ Control language="c#" Codebehind="GroupProjectCosts.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCosts" %>
<welririx:groupbox id="groupCostMaterials1" runat="server" caption="Group Project Costs" visible="true">
	<welririx:grid id="gdCostsGrid" runat="server" visible="true" keycolumn="gcSummaryOrdinal" canadd="true" multiselect="true"
		onaddruleid="EventAddCost" pagesize="20" pagerposition="Bottom">
		<welririx:gridcolumn id="gcSummaryOrdinal" runat="server" datafield="gcSummaryOrdinal" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcType" runat="server" datafield="gcType" headertext="Type"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcItem" runat="server" datafield="gcItem" headertext="Item"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="gcChargeFrom" headertext="Charge From"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcChargeTo" runat="server" datafield="gcChargeTo" headertext="Charge To"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcQuantity" runat="server" datafield="gcQuantity" headertext="Quantity"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcRate" runat="server" datafield="gcRate" headertext="Rate"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="gcTotalCost" headertext="Total Cost"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcComments" runat="server" datafield="gcComments" headertext="Comments"></welririx:gridcolumn>
	</welririx:grid>
	<welririx:button id="btnDeleteUsage" runat="server" buttontext="Delete Selected" rule="OnDeleteSelectedUsage"></welririx:button>
</welririx:groupbox>
