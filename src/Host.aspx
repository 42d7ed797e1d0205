<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.HostPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Welririx</title></head>
<body>
	<form id="form1" runat="server">
		<p><a href="Default.aspx">Start page</a></p>
		<asp:PlaceHolder ID="phView" runat="server" />
	</form>
</body>
</html>
