<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Update Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Update Work Order</h1>
		<welririx:groupbox id="gbUpdate" runat="server" datamember="WorkOrder" visible="true">
			<welririx:label id="lblScheduledEmployees" runat="server" text="Update the scheduled employees to the new dates?" isnewline="true" visible="false"></welririx:label>
			<welririx:dropdownbox id="ddbScheduledEmployees" runat="server" visible="false">
				<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:label id="lblScheduledAssignments" runat="server" text="Update the scheduled resources to the new dates?" isnewline="true" visible="false"></welririx:label>
			<welririx:dropdownbox id="ddbScheduledAssignments" runat="server" visible="false">
				<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:label id="lblPlannedQuantity" runat="server" text="Update the estimates to the new planned quantity?" isnewline="true" visible="false"></welririx:label>
			<welririx:label id="lblPlannedQuantityApprovals" runat="server" text="The work order has approved approvals. Update the estimates to the new planned quantity?" isnewline="true" visible="false"></welririx:label>
			<welririx:dropdownbox id="ddbPlannedQuantity" runat="server" visible="false">
				<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:label id="lblAddressChange" runat="server" text="Use the address of the new asset?" isnewline="true" visible="false"></welririx:label>
			<welririx:dropdownbox id="ddbAddressChange" runat="server" visible="false">
				<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			</welririx:dropdownbox>
		</welririx:groupbox>
		<welririx:navigationbar id="nbUpdate" runat="server">
			<welririx:button id="btnOK" runat="server" buttontext="OK" rule="ReturnFromUpdateWorkOrder"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
