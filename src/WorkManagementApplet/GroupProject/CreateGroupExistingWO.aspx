<%@ Page language="c#" Codebehind="CreateGroupExistingWOPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupExistingWOPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Project: Existing Work Orders</h1>
		<welririx:label id="Label2" runat="server" text="Open work orders already exist on these assets:"></welririx:label>
		<welririx:grid id="gdSearch" runat="server" visible="true" datamember="ExistingWorkOrders"
			keycolumn="gcWorkOrderKey" canadd="false" candelete="false" canedit="false" pagesize="15" pagerposition="Bottom" caption="Existing Work Orders">
			<welririx:gridcolumn id="gcWorkOrderKey" runat="server" datafield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:radiobuttonarray id="Choices1" runat="server" isnewline="true" objectrule="OnExistingWOChoiceChange">
			<welririx:dropdownitem runat="server" text="Create new work orders anyway" value="1"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Add the existing work orders to the group" value="2"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Do not create work orders where one exists" value="3"></welririx:dropdownitem>
		</welririx:radiobuttonarray>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="navPrevious" runat="server" buttontext="Previous" rule="OnPreviousPage" causesvalidation="false"></welririx:button>
			<welririx:button id="navNext" runat="server" buttontext="Next" rule="OnNextPage"></welririx:button>
			<welririx:button id="navCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
