<%@ Page language="c#" Codebehind="TaskDefinitionPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.TaskDefinitionPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Task Definition Popup</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Task Definitions</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Activity Codes" visible="true">
			<welririx:tree id="Tree1" runat="server" roottext="Activity Codes" onclickrule="OnClickNodeRule" onexpandrule="LoadChildrenRule"></welririx:tree>
		</welririx:groupbox>
		<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="SelectTaskFromPopup" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
