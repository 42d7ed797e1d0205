<%@ Page language="c#" Codebehind="WorkOrderViewer.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Work Order</h1>
		<welririx:groupbox id="gbWOInfo" runat="server" caption="Work Order" datamember="WorkOrder" visible="true" height="120px">
			<welririx:usercontrolcontainer id="uccViewer" runat="server"></welririx:usercontrolcontainer>
		</welririx:groupbox>
		<welririx:navigationbar id="nbWorkOrder" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="UpdateRule"></welririx:button>
			<welririx:button id="btnChangeActivityCode" runat="server" buttontext="Change activity code" rule="ChangeActivityCode" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:navigationbar id="nbQuickLinks" runat="server" title="Quick links">
			<welririx:menucommand id="mcAddComments" runat="server" text="Comments (quick link)" rule="AddComments"></welririx:menucommand>
			<welririx:menucommand id="mcAddAttachments" runat="server" text="Attachments (quick link)" rule="AddAttachments"></welririx:menucommand>
			<welririx:menucommand id="mcAddLocation" runat="server" text="Address and location (quick link)" rule="AddLocation"></welririx:menucommand>
			<welririx:menucommand id="mcAddFailures" runat="server" text="Failures (quick link)" rule="AddFailures"></welririx:menucommand>
			<welririx:menucommand id="mcAddSchedules" runat="server" text="Schedules (quick link)" rule="AddSchedules"></welririx:menucommand>
			<welririx:menucommand id="mcOpenAssignPopup" runat="server" text="Assign (quick link)" rule="OpenAssignPopup"></welririx:menucommand>
			<welririx:menucommand id="mcOpenCostSummary" runat="server" text="Cost summary (quick link)" rule="OpenCostSummary"></welririx:menucommand>
			<welririx:menucommand id="mcOpenPlannedTasks" runat="server" text="Planned tasks (quick link)" rule="OpenPlannedTasks"></welririx:menucommand>
			<welririx:menucommand id="mcAddUsageReading" runat="server" text="Usage reading (quick link)" rule="AddUsageReading"></welririx:menucommand>
			<welririx:menucommand id="mcAddLogEntry" runat="server" text="Log entry (quick link)" rule="AddLogEntry"></welririx:menucommand>
			<welririx:menucommand id="mcAddResourceUsages" runat="server" text="Resource usage (quick link)" rule="AddResourceUsages"></welririx:menucommand>
			<welririx:menucommand id="mcAddSpotInspections" runat="server" text="Spot inspection (quick link)" rule="AddSpotInspections"></welririx:menucommand>
		</welririx:navigationbar>
	</form>
</body>
</html>
