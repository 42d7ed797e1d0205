<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Confirm Activity Task Deletion</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Confirm Activity Task Deletion</h1>
		<welririx:label id="lblDeleteMessage" runat="server" visible="true" text="The task is used by milestones."></welririx:label>
		<welririx:subprocessbox id="ConfrimDeleteSubProcessBox" runat="server"></welririx:subprocessbox>
		<welririx:button id="button1" runat="server" buttontext="OK" rule="onClickOK" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="onClickCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
