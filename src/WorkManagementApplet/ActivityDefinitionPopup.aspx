<%@ Page language="c#" Codebehind="ActivityDefinitionPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActivityDefinitionPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity Definition Popup</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Select an Activity</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Search" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" visible="true" isnewline="true"
				labelcaption="Activity Code" labelwidth="100px" columns="20"></welririx:editbox>
			<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="SearchForActivityCode" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearActivityCode" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:tree id="Tree1" runat="server" onclickrule="OnClickNodeRule" onexpandrule="LoadChildrenRuleLocal"></welririx:tree>
		<welririx:button id="button1" runat="server" buttontext="Select" rule="OnSelect"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
