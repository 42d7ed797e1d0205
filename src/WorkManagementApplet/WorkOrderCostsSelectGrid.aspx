<%@ Page language="c#" Codebehind="WorkOrderCostsSelectGrid.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderCostsSelectGrid" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Orders</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Work Orders</h1>
		<p>Work orders for the activity on this asset: select the one to charge, or add a new one.</p>
		<welririx:grid id="gdWorkOrders" runat="server" keycolumn="gcKey" showselection="true" pagesize="15" pagerposition="Bottom">
			<welririx:gridcolumn id="gcWorkOrderNum" runat="server" datafield="gcWorkOrderNum" headertext="Work Order #"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcActivity" runat="server" datafield="gcActivity" headertext="Activity"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcStartDate" runat="server" datafield="gcStartDate" headertext="Started"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcCompletedDate" runat="server" datafield="gcCompletedDate" headertext="Completed"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcKey" runat="server" datafield="gcKey" columntype="Hidden"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="OnClickSelect"></welririx:button>
			<welririx:button id="btnAddNew" runat="server" buttontext="Add New Work Order" rule="OnAddNewWorkOrder"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnClickCancel" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
