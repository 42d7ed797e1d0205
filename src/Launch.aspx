<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.LaunchPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Welririx</title></head>
<body>
	<form id="form1" runat="server">
		<p><asp:Literal ID="litMessage" runat="server" /></p>
		<p><a href="Default.aspx">Start page</a></p>
	</form>
</body>
</html>
