<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Service Request Responsibility</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Change Service Request Responsibility</h1>
		<welririx:editbox id="ebNewResp" runat="server" required="true" isnewline="true" labelcaption="New responsibility" labelwidth="140px" columns="20"></welririx:editbox>
		<welririx:button id="btnOK" runat="server" buttontext="OK" rule="OnChangeResp"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="ClosePopupNoAction" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
