<%@ Page language="c#" Codebehind="WorkOrderDoesNotExist.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderDoesNotExist" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Message</title></head>
<body>
	<form id="Form1" runat="server">
		<welririx:grouparea id="GroupArea1" runat="server">
			<welririx:label id="lblMsg" runat="server" text="There is no work order for this activity on the asset. Create one to charge the usage to?"></welririx:label>
		</welririx:grouparea>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="OK" rule="OnClickOk"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="OnClickCancel" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
