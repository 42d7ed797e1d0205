<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.StartPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Welririx Work Management</title></head>
<body>
	<form id="form1" runat="server">
		<h1>Work Management</h1>
		<h2>Screens</h2>
		<asp:Literal ID="litScreens" runat="server" />
		<h2>Dashboard</h2>
		<div id="dashboard">
			<asp:PlaceHolder ID="phDashboard" runat="server" />
		</div>
	</form>
</body>
</html>
