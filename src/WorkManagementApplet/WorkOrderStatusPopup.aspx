<%@ Page language="c#" Codebehind="WorkOrderStatusPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderStatusPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Statuses</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Select a Work Order Status</h1>
		<welririx:grid id="gWorkOrderStatus" runat="server" datamember="WorkOrderStatuses" keycolumn="gcKey"
			canadd="false" candelete="false" canedit="false" showselection="true" pagesize="15" caption="Statuses">
			<welririx:gridcolumn id="gcName" runat="server" datafield="Name" headertext="Name"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcKey" runat="server" datafield="WorkOrderStatusKey" columntype="Hidden"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:menucommand id="mcAddCategory" runat="server" text="Add new status" rule="OnAddNewStatus"></welririx:menucommand>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Select" rule="SelectRecord" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
