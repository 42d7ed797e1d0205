<%@ Page language="c#" Codebehind="DeleteOrDetachPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.DeleteOrDetachPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Delete or Detach Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Delete or Detach Work Order</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Remove the work order from the group project" visible="true">
			<welririx:radiobutton id="rbDetach" runat="server" groupname="DeleteOrDetach" checked="true" isnewline="true"></welririx:radiobutton>
			<welririx:radiobutton id="rbDelete" runat="server" groupname="DeleteOrDetach" isnewline="true"></welririx:radiobutton>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnOK" runat="server" buttontext="OK" rule="OnNavSelect" causesvalidation="false"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCancel" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
