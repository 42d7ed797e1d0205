<%@ Page language="c#" Codebehind="WorkOrderQuickLink.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderQuickLink" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Quick Link</title></head>
<body>
	<form id="Form1" runat="server">
		<welririx:groupbox id="gbQuickLink" runat="server" datamember="WorkOrder" visible="true">
			<welririx:usercontrolcontainer id="uccQuickLink" runat="server"></welririx:usercontrolcontainer>
		</welririx:groupbox>
		<welririx:navigationbar id="nbQuickLink" runat="server">
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="OnCloseQuickLinkWindow" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
