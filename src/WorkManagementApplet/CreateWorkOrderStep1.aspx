<%@ Page language="c#" Codebehind="CreateWorkOrderStep1.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateWorkOrderStep1" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Activity</h1>
		<welririx:splitter id="Splitter1" runat="server">
			<welririx:groupbox id="gbTree" runat="server" caption="Activities" visible="true">
				<welririx:tree id="Tree1" runat="server" onclickrule="OnClickNodeRule" onexpandrule="LoadChildrenRuleLocal"></welririx:tree>
			</welririx:groupbox>
			<welririx:groupbox id="gbInfoPanel" runat="server" caption="Activity" visible="true">
				<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
				<welririx:button id="btnSearch" runat="server" buttontext="Find in Tree" rule="SearchForActivityCode" causesvalidation="false"></welririx:button>
			</welririx:groupbox>
		</welririx:splitter>
		<welririx:button id="button1" runat="server" buttontext="Next" rule="OnNextFromActivityTree"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
