<%@ Page language="c#" Codebehind="CostsAdd.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CostsAdd" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Resource Usage</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Resource Usage</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Work Order" datamember="WorkOrder">
			<welririx:editbox id="ebWorkOrderNumber" runat="server" datamember="WorkOrder" propertyname="WorkOrderNumber" readonly="true"
				isnewline="true" labelcaption="Work Order" labelwidth="120px" columns="10"></welririx:editbox>
			<welririx:editbox id="ebActivity" runat="server" objectrule="OnActivityPopup"
				isnewline="true" labelcaption="Activity" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebActDesc" runat="server" readonly="true" columns="40"></welririx:editbox>
			<welririx:dropdownbox id="ddbTasks" runat="server" noautopostback="false" objectrule="OnSelectTask"
				isnewline="true" labelcaption="Task" labelwidth="120px"></welririx:dropdownbox>
			<welririx:dropdownbox id="DropDownBoxCostType" runat="server" noautopostback="false" objectrule="RuleDropdownSelect"
				isnewline="true" labelcaption="Resource" labelwidth="120px"></welririx:dropdownbox>
		</welririx:groupbox>
		<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
		<p>
			<welririx:button id="AddButton" runat="server" buttontext="Add" rule="RuleAddResource"></welririx:button>
			<welririx:button id="AddAllButton" runat="server" buttontext="Add All" rule="RuleAddAll"></welririx:button>
			<welririx:button id="button1" runat="server" buttontext="Clear" rule="OnClear"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCloseRule"></welririx:button>
		</p>
		<welririx:groupbox id="GroupBox2" runat="server" caption="Resource Usage on the Work Order">
			<welririx:grid id="gridResourceUsage" runat="server" keycolumn="gcSummaryOrdinal" showselection="false" pagesize="20" pagerposition="Bottom">
				<welririx:gridcolumn id="gcSummaryOrdinal" runat="server" datafield="gcSummaryOrdinal" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcType" runat="server" datafield="gcType" headertext="Type"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcItem" runat="server" datafield="gcItem" headertext="Item"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="gcChargeFrom" headertext="Charge From"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcQuantity" runat="server" datafield="gcQuantity" headertext="Quantity"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcRate" runat="server" datafield="gcRate" headertext="Rate"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="gcTotalCost" headertext="Total Cost"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcComments" runat="server" datafield="gcComments" headertext="Comments"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:groupbox>
	</form>
</body>
</html>
