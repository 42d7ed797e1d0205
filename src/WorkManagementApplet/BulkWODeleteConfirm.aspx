<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delete Work Order Confirmation</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Delete Work Order Confirmation</h1>
		<p><welririx:textbutton id="tbWODeleteConfirm" runat="server" text="The selected Work Order will be deleted."></welririx:textbutton></p>
		<p>Do you want to continue?</p>
		<welririx:button id="btnOK" runat="server" buttontext="OK" rule="OnDeleteConfirmOK" causesvalidation="false"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnDeleteConfirmCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
