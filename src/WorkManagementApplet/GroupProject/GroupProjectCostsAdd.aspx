<%@ Page language="c#" Codebehind="GroupProjectCostsAdd.aspx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostsAdd" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group Project Resource Usage</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Group Project Resource Usage</h1>
		<welririx:groupbox id="gbSelection" runat="server" caption="Group Project" datamember="GroupProject">
			<welririx:editbox id="ebGroupProjectKey" runat="server" propertyname="GroupProjectKey" readonly="true"
				isnewline="true" labelcaption="Group Project #" labelwidth="120px" columns="10"></welririx:editbox>
			<welririx:editbox id="ebProjectDescription" runat="server" propertyname="ProjectDescription" readonly="true" columns="40"></welririx:editbox>
			<welririx:dropdownbox id="DropDownBoxCostType" runat="server" noautopostback="false" objectrule="RuleDropdownSelect"
				isnewline="true" labelcaption="Resource" labelwidth="120px"></welririx:dropdownbox>
		</welririx:groupbox>
		<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="AddButton" runat="server" buttontext="Add" rule="RuleAddResource"></welririx:button>
			<welririx:button id="AddAllButton" runat="server" buttontext="Add All" rule="RuleAddAll"></welririx:button>
			<welririx:button id="ClearButton" runat="server" buttontext="Clear" rule="OnClear" causesvalidation="false"></welririx:button>
			<welririx:button id="CloseButton" runat="server" buttontext="Close" rule="DefaultFinishRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
