<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delete Activity</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Delete Activity</h1>
		<p>Delete the selected activity code with its tasks and milestones? An activity that work orders use is expired instead.</p>
		<welririx:button id="button1" runat="server" buttontext="OK" rule="OnDeleteActivityOK" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnDeleteActivityCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
