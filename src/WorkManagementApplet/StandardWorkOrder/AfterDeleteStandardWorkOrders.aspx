<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Standard Work Orders Not Deleted</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Standard Work Orders Not Deleted</h1>
		<welririx:grid id="gNotDeleted" runat="server" keycolumn="gcSWOKey" canadd="false" candelete="false" canedit="false"
			showselection="false" pagesize="20" pagerposition="Bottom" caption="These standard work orders were not deleted">
			<welririx:gridcolumn id="gcSWOKey" runat="server" datafield="gcSWOKey" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcName" runat="server" datafield="gcName" headertext="Name"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDescription" runat="server" datafield="gcDescription" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcReason" runat="server" datafield="gcReason" headertext="Reason"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="btnClose" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
