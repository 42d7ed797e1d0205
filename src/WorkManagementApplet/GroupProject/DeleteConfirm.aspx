<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delete Group Project Confirmation</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Delete Group Project Confirmation</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Delete" visible="true">
			<welririx:label id="lblText" runat="server" text="Group projects to delete:"></welririx:label>
			<welririx:label id="lblCount" runat="server"></welririx:label>
			<welririx:label id="lblUsage" runat="server" isnewline="true" visible="false" text="Costs are recorded on a selected group project; they are deleted with it."></welririx:label>
			<welririx:label id="lblWorkOrders" runat="server" isnewline="true" text="Their work orders are detached; they can also be closed."></welririx:label>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnDetachAndClose" runat="server" buttontext="Delete, Detach and Close Work Orders" rule="DetachAndCloseRule" causesvalidation="false"></welririx:button>
			<welririx:button id="btnDetachOnly" runat="server" buttontext="Delete and Detach Work Orders" rule="DetachOnlyRule" causesvalidation="false"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="DeleteConfirmCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
