<%@ Page language="c#" Codebehind="WorkOrderSchedulePopup.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderSchedulePopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Schedule Date Range</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Work Order Schedule Date Range</h1>
		<welririx:grouparea id="GroupArea1" runat="server">
			<welririx:label id="lblMsg" runat="server"></welririx:label>
			<welririx:editbox id="btnScheduleStart" runat="server" datamember="WorkOrder" propertyname="ScheduledDateTime" datafieldtype="DateTime" readonly="true"
				isnewline="true" labelcaption="Scheduled Start" labelwidth="120px" columns="20"></welririx:editbox>
			<welririx:editbox id="btnScheduleEnd" runat="server" datamember="WorkOrder" propertyname="ScheduledFinish" datafieldtype="DateTime" readonly="true"
				isnewline="true" labelcaption="Scheduled Finish" labelwidth="120px" columns="20"></welririx:editbox>
		</welririx:grouparea>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Update" rule="UpdateWOSchedule"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Cancel" rule="CloseWOSchedule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
