<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Link Work Orders</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Link Work Orders</h1>
		<welririx:dropdownbox id="rbWOListSelection" runat="server" noautopostback="false" objectrule="OnWorkOrderListSelectionChange" isnewline="true" labelcaption="Open work orders of the same" labelwidth="200px">
			<welririx:dropdownitem runat="server" text="Asset" value="0"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Activity" value="1"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:grid id="gdLinkWorkOrders" runat="server" datamember="LinkWorkOrderCollection" keycolumn="WorkOrderNumber"
			canadd="false" canedit="false" candelete="false" showselection="true" multiselect="true" pagesize="15" caption="Work Orders">
			<welririx:gridcolumn id="WorkOrderNumber" runat="server" datafield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcLocation" runat="server" datafield="Location" headertext="Location"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnLink" runat="server" buttontext="Link selected" rule="AddSelectedWorkOrdersToGroup" causesvalidation="false"></welririx:button>
			<welririx:button id="btnSearch" runat="server" buttontext="Search..." rule="OnWorkOrderSearch" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="OnLinkClose" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
