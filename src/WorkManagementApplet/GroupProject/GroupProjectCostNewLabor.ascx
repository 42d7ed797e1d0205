<%@ Control language="c#" Codebehind="GroupProjectCostNewLabor.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostNewLabor" %>
<welririx:groupbox id="GroupBoxLabor1" runat="server" caption="Labor" datamember="GroupProjectLaborCost">
	<welririx:editbox id="editboxEmployee" runat="server" datamember="GroupProjectLaborCost" propertyname="Employee.EmployeeID" objectrule="RulePopupEmployeeWithJobClass"
		isnewline="true" labelcaption="Employee" labelwidth="120px" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxJobClassification" runat="server" datamember="GroupProjectLaborCost" propertyname="JobClassification.Code" objectrule="OpenJobClassPopup"
		isnewline="true" labelcaption="Job Class" labelwidth="120px" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxPayType" runat="server" datamember="persist" propertyname="PayType.Code"
		isnewline="true" labelcaption="Pay Type" labelwidth="120px" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxHoursWorked" runat="server" datamember="GroupProjectLaborCost" propertyname="HoursWorked" datafieldtype="Numeric"
		isnewline="true" labelcaption="Hours Worked" labelwidth="120px" columns="10"></welririx:editbox>
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency"
		isnewline="true" labelcaption="Rate" labelwidth="120px" columns="10"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="GroupBoxLabor2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date"
		isnewline="true" labelcaption="Charge From" labelwidth="120px" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date"
		labelcaption="To" labelwidth="40px" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time"
		isnewline="true" labelcaption="Work From" labelwidth="120px" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time"
		labelcaption="To" labelwidth="40px" columns="8"></welririx:editbox>
	<welririx:label id="lblSourceBudgetNum" runat="server" text="Source Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccSourceBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="SourceBudgetKey"></welririx:usercontrolcontainer>
	<welririx:label id="lblDestBudgetNum" runat="server" text="Destination Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccDestBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="DestinationBudgetKey"></welririx:usercontrolcontainer>
	<welririx:editbox id="editboxComments" runat="server" datamember="GroupProjectLaborCost" propertyname="Comments"
		isnewline="true" labelcaption="Comments" labelwidth="120px" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:grid id="gridLaborUsage" runat="server" datamember="GroupProject" propertyname="GroupProjectLaborCosts" keycolumn="gcCostKey" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="CostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcEmployee" runat="server" datafield="Employee.EmployeeID" headertext="Employee"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcJobClass" runat="server" datafield="JobClassification.Code" headertext="Job Class"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="ChargeDateTime" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcHours" runat="server" datafield="HoursWorked" headertext="Hours"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="TotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
