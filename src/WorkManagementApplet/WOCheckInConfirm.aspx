<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Check-In Confirmation</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Work Order Check-In Confirmation</h1>
		<p><welririx:textbutton id="tbWOCheckInConfirm" runat="server" text="The selected Work Order will be checked in."></welririx:textbutton></p>
		<p>Do you want to continue?</p>
		<welririx:button id="btnOK" runat="server" buttontext="OK" rule="OnCheckInConfirmOK" causesvalidation="false"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCheckInConfirmCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
