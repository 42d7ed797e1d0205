<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Link Service Requests</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Link Service Requests</h1>
		<welririx:editbox id="ebLinkTo" runat="server" required="true" datafieldtype="Integer" objectrule="OpenServiceRequestLookupLite"
			isnewline="true" labelcaption="Link to request #" labelwidth="140px" columns="12"></welririx:editbox>
		<welririx:button id="btnOK" runat="server" buttontext="OK" rule="OnLinkSR"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="ClosePopupNoAction" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
