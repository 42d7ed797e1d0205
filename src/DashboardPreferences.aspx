<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.UI.Web.DashboardPreferencesPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Dashboard preferences</title></head>
<body>
	<form id="form1" runat="server">
		<welririx:usercontrolcontainer id="UserControlContainer1" runat="server"></welririx:usercontrolcontainer>
		<welririx:button id="btnSave" runat="server" buttontext="Save" rule="OnSave"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnCancel" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
