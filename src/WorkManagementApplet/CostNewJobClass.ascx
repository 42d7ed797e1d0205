<%@ Control language="c#" Codebehind="CostNewJobClass.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.CostNewJobClass" %>
<welririx:groupbox id="GroupBoxJobClass1" runat="server" caption="Job Class" datamember="LaborCost">
	<welririx:editbox id="editboxJobClassification" runat="server" datamember="persist" propertyname="JobClassification.Code" objectrule="SystemPopupSearch" isnewline="true" labelwidth="120px" labelcaption="Job Class" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxPayType" runat="server" datamember="persist" propertyname="PayType.Code" isnewline="true" labelwidth="120px" labelcaption="Pay Type" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxHoursWorked" runat="server" datamember="LaborCost" propertyname="HoursWorked" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Hours Worked" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxComments" runat="server" datamember="LaborCost" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="GroupBoxJobClass2" runat="server" caption="Charge" datamember="persist">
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
<welririx:grid id="gridJobClassUsage" runat="server" datamember="WorkOrder" propertyname="LaborCosts" keycolumn="gcCostKey" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="CostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcJobClass" runat="server" datafield="JobClassification.Code" headertext="Job Class"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcHours" runat="server" datafield="HoursWorked" headertext="Hours"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="ChargeDateTime" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="TotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
<welririx:editbox id="ebLaborTotalCost" runat="server" readonly="true" isnewline="true" labelcaption="Labor Total" labelwidth="120px" columns="12"></welririx:editbox>
