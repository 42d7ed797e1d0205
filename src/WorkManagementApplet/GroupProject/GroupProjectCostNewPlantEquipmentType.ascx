<%@ Control language="c#" Codebehind="GroupProjectCostNewPlantEquipmentType.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostNewPlantEquipmentType" %>
<welririx:groupbox id="groupCostPlantEqType1" runat="server" caption="Plant Equipment Type" datamember="GroupProjectPlantEquipmentCost">
	<welririx:editbox id="editBoxEquipmentType" runat="server" datamember="GroupProjectPlantEquipmentCost" propertyname="EquipmentType.Code" isnewline="true" labelwidth="120px" labelcaption="Equipment Type" columns="20"></welririx:editbox>
	<welririx:editbox id="editBoxOperator" runat="server" datamember="GroupProjectPlantEquipmentCost" propertyname="Operator.EmployeeID" isnewline="true" labelwidth="120px" labelcaption="Operator" columns="20"></welririx:editbox>
	<welririx:editbox id="editBoxQuantityUsed" runat="server" datamember="GroupProjectPlantEquipmentCost" propertyname="QuantityUsed" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Quantity" columns="10"></welririx:editbox>
	<welririx:editbox id="editBoxComments" runat="server" datamember="GroupProjectPlantEquipmentCost" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostPlantEqType2" runat="server" caption="Charge" datamember="persist">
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
<welririx:grid id="gridPlantEqTypeUsage" runat="server" datamember="GroupProject" propertyname="GroupProjectPlantEquipmentCosts" keycolumn="gcCostKey" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="CostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcEquipmentType" runat="server" datafield="EquipmentType.Code" headertext="Equipment Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcOperator" runat="server" datafield="Operator.EmployeeID" headertext="Operator"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantity" runat="server" datafield="QuantityUsed" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="ChargeDateTime" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="TotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
