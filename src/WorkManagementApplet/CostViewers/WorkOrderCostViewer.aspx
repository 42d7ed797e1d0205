<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Cost Viewer</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Work Order Cost Viewer</h1>
		<welririx:tabpane id="tpViewer" runat="server">
			<welririx:tabpage id="tpSearch" runat="server" title="Search" method="Rule_swpSearch"></welririx:tabpage>
			<welririx:tabpage id="tpList" runat="server" title="List" method="Rule_swpList"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
