<%@ Page language="c#" Codebehind="WorkOrderStatusSettings.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderStatusSettings" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Status</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Work Order Status</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Status" datamember="WorkOrderStatus" visible="true">
			<welririx:editbox id="ebWorkOrderStatus" runat="server" propertyname="Name" required="true" isnewline="true"
				labelcaption="Name" labelwidth="120px" width="200px"></welririx:editbox>
			<welririx:dropdownbox id="ddbAssigned" runat="server" propertyname="Assigned" noautopostback="true" isnewline="true" labelcaption="Assigned" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="" value="Both"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="Yes"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="No" value="No"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:dropdownbox id="ddbInitiated" runat="server" propertyname="Initiated" noautopostback="true" isnewline="true" labelcaption="Initiated today" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="" value="Both"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="Yes"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="No" value="No"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:dropdownbox id="ddbScheduled" runat="server" propertyname="Scheduled" noautopostback="true" isnewline="true" labelcaption="Scheduled" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="" value="Both"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="Yes"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="No" value="No"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:dropdownbox id="ddbStarted" runat="server" propertyname="Started" noautopostback="true" isnewline="true" labelcaption="Started" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="" value="Both"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="Yes"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="No" value="No"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:dropdownbox id="ddbOverdue" runat="server" propertyname="Overdue" noautopostback="true" isnewline="true" labelcaption="Overdue" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="" value="Both"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="Yes"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="No" value="No"></welririx:dropdownitem>
			</welririx:dropdownbox>
			<welririx:dropdownbox id="ddbClosed" runat="server" propertyname="Closed" noautopostback="true" isnewline="true" labelcaption="Closed" labelwidth="120px">
				<welririx:dropdownitem runat="server" text="" value="Both"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="Yes" value="Yes"></welririx:dropdownitem>
				<welririx:dropdownitem runat="server" text="No" value="No"></welririx:dropdownitem>
			</welririx:dropdownbox>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Save" rule="SaveWorkOrderStatus"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
