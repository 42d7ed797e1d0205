<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Select Component</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Select Component</h1>
		<welririx:dropdownbox id="ddbComponent" runat="server" noautopostback="true" isnewline="true" labelcaption="Component" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value=""></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Work Order" value="Welririx.WorkManagement.WorkOrder"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:button id="btnOK" runat="server" buttontext="OK" rule="OnSelect" causesvalidation="false"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
