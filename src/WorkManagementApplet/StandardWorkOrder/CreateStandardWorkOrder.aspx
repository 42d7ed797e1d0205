<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Standard Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Standard Work Order</h1>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="OnSaveClick"></welririx:button>
			<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="OnClearClick" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:tabpane id="tpnStandardWorkOrder" runat="server" datamember="StandardWorkOrder">
			<welririx:tabpage id="tpgInformation" runat="server" title="Information" method="Rule_swpInformation"></welririx:tabpage>
			<welririx:tabpage id="tpgActivities" runat="server" title="Activities" method="Rule_swpActivities"></welririx:tabpage>
			<welririx:tabpage id="tpgDetails" runat="server" title="Details" method="Rule_swpDetails"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
