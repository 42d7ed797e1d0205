<%@ Page language="c#" Codebehind="DeleteWorkOrderConfirmPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.DeleteWorkOrderConfirmPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Confirm Work Order Delete</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Confirm Work Order Delete</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Delete" visible="true">
			<welririx:textbutton id="tbDeleteConfirm" runat="server" text="Delete the selected work orders?"></welririx:textbutton>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnOK" runat="server" buttontext="OK" rule="ConfirmDeleteWorkOrders" causesvalidation="false"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CancelDeleteWorkOrders" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
