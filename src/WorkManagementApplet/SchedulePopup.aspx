<%@ Page language="c#" AutoEventWireup="false" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Schedule Inspection</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Schedule Inspection</h1>
		<welririx:editbox id="ebScheduleOn" runat="server" datafieldtype="DateTime" isnewline="true" labelcaption="Schedule on" labelwidth="140px" columns="20"></welririx:editbox>
		<welririx:editbox id="ebAssignTo" runat="server" isnewline="true" labelcaption="Inspector" labelwidth="140px" columns="20"></welririx:editbox>
		<welririx:button id="btnSchedule" runat="server" buttontext="Schedule" rule="OnSchedule"></welririx:button>
		<welririx:button id="btnAssign" runat="server" buttontext="Assign and schedule" rule="OnAssignTo"></welririx:button>
		<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="ClosePopupNoAction" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
