<%@ Page language="c#" Codebehind="ApprovalTypeCreated.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ApprovalTypeCreated" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order Approval Type</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Approval Type Created</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="The approval type was created" datamember="WOApprovalType" visible="true">
			<welririx:label id="lblName" runat="server" visible="true" propertyname="Name" isnewline="true"
				labelcaption="Name" labelwidth="100px"></welririx:label>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Open Approval Type" rule="OpenInfoviewer" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
