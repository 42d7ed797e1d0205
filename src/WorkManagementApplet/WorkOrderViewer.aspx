<%@ Page language="c#" Codebehind="WorkOrderViewer.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Work Order</h1>
		<welririx:groupbox id="gbWOInfo" runat="server" caption="Work Order" datamember="WorkOrder" visible="true" height="120px">
			<welririx:usercontrolcontainer id="uccViewer" runat="server"></welririx:usercontrolcontainer>
		</welririx:groupbox>
		<welririx:navigationbar id="nbWorkOrder" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="UpdateRule"></welririx:button>
			<welririx:button id="btnChangeActivityCode" runat="server" buttontext="Change activity code" rule="ChangeActivityCode" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
