<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delete Usage Reading Confirmation</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Delete Usage Reading Confirmation</h1>
		<p>The selected work order has usage readings. Delete the usage readings with the work order?</p>
		<welririx:button id="btnYes" runat="server" buttontext="Yes" rule="OnUsgDeleteYes" causesvalidation="false"></welririx:button>
		<welririx:button id="btnNo" runat="server" buttontext="No" rule="OnUsgDeleteNo" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
