<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ServiceRequestCosViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Service Request Cost Viewer</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Service Request Cost Viewer</h1>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Search" rule="OnSearch" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:tabpane id="tpViewer" runat="server">
			<welririx:tabpage id="tpSearch" runat="server" title="Search" method="Rule_swpSearch"></welririx:tabpage>
			<welririx:tabpage id="tpList" runat="server" title="List" method="Rule_swpList"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
