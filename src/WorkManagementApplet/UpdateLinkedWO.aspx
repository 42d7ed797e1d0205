<%@ Page language="c#" Codebehind="UpdateLinkedWO.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.UpdateLinkedWO" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Open Linked Work Orders</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Open Linked Work Orders</h1>
		<welririx:usercontrolcontainer id="uccViewer" runat="server">
			<welririx:grid id="gWorkOrders" runat="server" datamember="WorkOrders" keycolumn="gcWorkOrderNumber" multiselect="true"
				canadd="false" canedit="false" candelete="false" pagesize="15" caption="Linked work orders still open">
				<welririx:gridcolumn id="gcWorkOrderNumber" runat="server" datafield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcLocation" runat="server" datafield="Location" headertext="Location"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:usercontrolcontainer>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnUpdateAll" runat="server" buttontext="Complete all" rule="OnUpdateWorkOrders_All"></welririx:button>
			<welririx:button id="btnUpdateSelected" runat="server" buttontext="Complete selected" rule="OnUpdateWorkOrders_Selected"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
