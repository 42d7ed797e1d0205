<%@ Page language="c#" Codebehind="CreateApprovalType.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateApprovalType" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order Approval Type</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Work Order Approval Type</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Approval Type" datamember="WOApprovalType" visible="true">
			<welririx:editbox id="ebName" runat="server" visible="true" propertyname="Name" required="true"
				isnewline="true" labelcaption="Name" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnSaveApproval"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
