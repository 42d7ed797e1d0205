<%@ Page language="c#" Codebehind="ActDefn.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActDefn" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Definitions</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Activity Definitions</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Search" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" visible="true" required="false" isnewline="true"
				labelcaption="Activity Code" labelwidth="100px" width="150px"></welririx:editbox>
			<welririx:button id="button1" runat="server" buttontext="Search" rule="SearchForActivityCode" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:groupbox id="gbTree" runat="server" caption="Activity Codes" visible="true">
			<welririx:tree id="Tree1" runat="server" roottext="Activities" onclickrule="OnClickNodeRule" onexpandrule="LoadChildrenRuleLocal"></welririx:tree>
			<p>
				<welririx:menucommand id="mcAddCategory" runat="server" text="Create A Category" rule="OnAddCategory"></welririx:menucommand>
				<welririx:menucommand id="mcAddActivityType" runat="server" text="Create Activity Code" rule="CreateActivityRule"></welririx:menucommand>
			</p>
		</welririx:groupbox>
		<welririx:groupbox id="gbInfoPanel" runat="server" caption="Information" visible="true">
			<welririx:uccbindoverride id="bindActivity" runat="server" bindoverride="ActivityDefinition">
				<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
			</welririx:uccbindoverride>
		</welririx:groupbox>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="CloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
