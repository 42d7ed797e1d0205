<%@ Control language="c#" Codebehind="GroupProjectCostNewExtraItem.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostNewExtraItem" %>
<welririx:groupbox id="groupCostExtraItem1" runat="server" caption="Extra Item" datamember="GroupProjectExtraItemCost">
	<welririx:editbox id="editBoxExtraItem" runat="server" datamember="GroupProjectExtraItemCost" propertyname="ExtraItem.Code" isnewline="true" labelwidth="120px" labelcaption="Extra Item" columns="20"></welririx:editbox>
	<welririx:editbox id="editBoxQuantityUsed" runat="server" datamember="GroupProjectExtraItemCost" propertyname="HoursUsed" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Quantity" columns="10"></welririx:editbox>
	<welririx:editbox id="editBoxComments" runat="server" datamember="GroupProjectExtraItemCost" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostExtraItem2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency" isnewline="true" labelwidth="120px" labelcaption="Rate" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date" labelwidth="40px" labelcaption="To" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time" isnewline="true" labelwidth="120px" labelcaption="Work From" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time" labelwidth="40px" labelcaption="To" columns="8"></welririx:editbox>
	<welririx:label id="lblSourceBudgetNum" runat="server" text="Source Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccSourceBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="SourceBudgetKey"></welririx:usercontrolcontainer>
	<welririx:label id="lblDestBudgetNum" runat="server" text="Destination Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccDestBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="DestinationBudgetKey"></welririx:usercontrolcontainer>
</welririx:groupbox>
<welririx:grid id="gridExtraItemUsage" runat="server" datamember="GroupProject" propertyname="GroupProjectExtraItemCosts" keycolumn="gcCostKey" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="CostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExtraItem" runat="server" datafield="ExtraItem.Code" headertext="Extra Item"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantity" runat="server" datafield="HoursUsed" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="ChargeDateTime" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="TotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
