<%@ Page language="c#" Codebehind="StandardWorkOrderInfoViewer.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.StandardWorkOrderInfoViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Standard Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Standard Work Order</h1>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="DefaultUpdateRule"></welririx:button>
			<welririx:button id="btnCopy" runat="server" buttontext="Copy" rule="CopyStandardWorkOrder" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:tabpane id="tpnStandardWorkOrder" runat="server" datamember="StandardWorkOrder">
			<welririx:tabpage id="tpgInformation" runat="server" title="Information" method="Rule_swpInformation"></welririx:tabpage>
			<welririx:tabpage id="tpgAsset" runat="server" title="Asset" method="Rule_swpAsset"></welririx:tabpage>
			<welririx:tabpage id="tpgComments" runat="server" title="Comments" method="Rule_swpComments"></welririx:tabpage>
			<welririx:tabpage id="tpgDetails" runat="server" title="Details" method="Rule_swpDetails"></welririx:tabpage>
			<welririx:tabpage id="tpgActivities" runat="server" title="Activities" method="Rule_swpActivities"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
