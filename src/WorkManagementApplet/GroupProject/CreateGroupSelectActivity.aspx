<%@ Page language="c#" Codebehind="CreateGroupSelectActivityPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupSelectActivityPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Project: Activity</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Activity" datamember="WorkOrder" visible="true">
			<welririx:tree id="Tree1" runat="server" onexpandrule="LoadChildrenRuleLocal"></welririx:tree>
			<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" required="true" objectrule="ActivityDefinitionPopupSearch"
				isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:button id="btnSearch" runat="server" buttontext="Find in Tree" rule="SearchForActivityCode" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Next" rule="OnNextPage"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
