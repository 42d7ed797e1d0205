<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<%@ Register TagPrefix="wm" TagName="MSDetailsLinkLookup" Src="MSDetailsLinkLookup.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Link Detail Types</title></head>
<body>
	<form id="Form1" runat="server">
		<wm:MSDetailsLinkLookup id="MSDetailsLinkLookup1" runat="server"></wm:MSDetailsLinkLookup>
	</form>
</body>
</html>
