<%@ Control language="c#" Codebehind="GroupProjectCostNewPart.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostNewPart" %>
<welririx:groupbox id="groupCostMaterials1" runat="server" caption="Materials" datamember="MaterialsCost">
	<welririx:editbox id="ebPartNumber" runat="server" datamember="MaterialsCost" propertyname="Part.PartNumber" objectrule="OpenPartPopup" isnewline="true" labelwidth="120px" labelcaption="Part" columns="20"></welririx:editbox>
	<welririx:editbox id="EBQuantityUsed" runat="server" datamember="MaterialsCost" propertyname="QuantityUsed" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Quantity" columns="10"></welririx:editbox>
	<welririx:editbox id="editBoxComments" runat="server" datamember="MaterialsCost" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostMaterials2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency" isnewline="true" labelwidth="120px" labelcaption="Rate" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:label id="lblSourceBudgetNum" runat="server" text="Source Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccSourceBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="SourceBudgetKey"></welririx:usercontrolcontainer>
	<welririx:label id="lblDestBudgetNum" runat="server" text="Destination Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccDestBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="DestinationBudgetKey"></welririx:usercontrolcontainer>
</welririx:groupbox>
<welririx:grid id="gridMaterialsUsage" runat="server" datamember="GroupProject" propertyname="GroupProjectPartCosts" keycolumn="gcCostKey" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="CostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPart" runat="server" datafield="Part.PartNumber" headertext="Part"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantity" runat="server" datafield="QuantityUsed" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="ChargeDateTime" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="TotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
