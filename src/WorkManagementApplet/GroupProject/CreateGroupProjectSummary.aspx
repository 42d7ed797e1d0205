<%@ Page language="c#" Codebehind="CreateGroupProjectSummaryPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupProjectSummaryPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Group Project</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Create Group Project: Summary</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Group Project" datamember="GroupProject" visible="true">
			<welririx:editbox id="ebProjectDescription" runat="server" propertyname="ProjectDescription" required="true"
				isnewline="true" labelcaption="Description" labelwidth="140px" columns="60"></welririx:editbox>
			<welririx:label id="Message1" runat="server" isnewline="true" text="New work orders: "></welririx:label>
			<welririx:label id="ttlNumOfNewWOs" runat="server"></welririx:label>
			<welririx:label id="ttlMsg1" runat="server" isnewline="true" visible="false"></welririx:label>
		</welririx:groupbox>
		<welririx:groupbox id="Groupbox2" runat="server" caption="Work Orders" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" readonly="true"
				isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebActivityDescription" runat="server" propertyname="Activity.Description" readonly="true" columns="40"></welririx:editbox>
			<welririx:editbox id="ebMilestone" runat="server" propertyname="Milestone.Code" readonly="true"
				isnewline="true" labelcaption="Milestone" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebMilestoneDesc" runat="server" propertyname="Milestone.Description" readonly="true" columns="40"></welririx:editbox>
			<welririx:editbox id="ebInitiatedDateTime" runat="server" propertyname="InitiatedDateTime" datafieldtype="DateTime" readonly="true"
				isnewline="true" labelcaption="Initiated" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebScheduledDateTime" runat="server" propertyname="ScheduledDateTime" datafieldtype="DateTime" readonly="true"
				isnewline="true" labelcaption="Scheduled Start" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebDueDateTime" runat="server" propertyname="DueDateTime" datafieldtype="DateTime" readonly="true"
				isnewline="true" labelcaption="Due" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebAssignedTo" runat="server" propertyname="AssignedTo.EmployeeID" readonly="true"
				isnewline="true" labelcaption="Assigned To" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebProblem" runat="server" propertyname="Problem.Code" readonly="true"
				isnewline="true" labelcaption="Problem" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebMaintType" runat="server" propertyname="MaintenanceType.Code" readonly="true"
				isnewline="true" labelcaption="Maintenance Type" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebAuthorization" runat="server" propertyname="AuthorizationSource.Code" readonly="true"
				isnewline="true" labelcaption="Authorization" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebProject" runat="server" propertyname="Project.Code" readonly="true"
				isnewline="true" labelcaption="Project" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:checkbox id="cbOutofService" runat="server" propertyname="CausesOutage" enabled="false" isnewline="true"
				labelcaption="Causes Outage" labelwidth="140px"></welririx:checkbox>
			<welririx:checkbox id="cbPotentialServiceRequest" runat="server" propertyname="PotentialServiceRequest" enabled="false" isnewline="true"
				labelcaption="Potential Service Request" labelwidth="140px"></welririx:checkbox>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Previous" rule="OnPreviousPage" causesvalidation="false"></welririx:button>
			<welririx:button id="button2" runat="server" buttontext="Save" rule="OnSaveButton"></welririx:button>
			<welririx:button id="navCancel" runat="server" buttontext="Cancel" rule="DefaultCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
