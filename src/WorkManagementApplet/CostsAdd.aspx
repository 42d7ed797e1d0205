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
			<welririx:editbox id="ebActivity" runat="server" datamember="WorkOrder" datafield="Activity.ActivityCode" enableviewstate="false" objectrule="OnActivityPopup"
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
	</form>
</body>
</html>
