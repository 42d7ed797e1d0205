<%@ Page language="c#" Codebehind="ActCategoryPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActCategoryPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Move Activity Code</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Move Activity Code</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Choose the category" visible="true">
			<welririx:tree id="Tree1" runat="server" roottext="Activities" onexpandrule="LoadChildrenRuleLocal"></welririx:tree>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Select" rule="SelectCategoryFromPopup" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
