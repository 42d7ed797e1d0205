<%@ Control language="c#" Codebehind="WorkOrderViewerInfo.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerInfo" %>
<div class="content">
<welririx:groupbox id="GroupBox10" runat="server" caption="Information" datamember="WorkOrder" visible="true">
	<welririx:editbox id="ebInitiatedDateTime" runat="server" propertyname="InitiatedDateTime" datafieldtype="DateTime"
		isnewline="true" labelcaption="Initiated" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebScheduledDateTime" runat="server" propertyname="ScheduledDateTime" datafieldtype="DateTime"
		isnewline="true" labelcaption="Scheduled Start" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebScheduledFinish" runat="server" propertyname="ScheduledFinish" datafieldtype="DateTime"
		isnewline="true" labelcaption="Scheduled Finish" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebDueDateTime" runat="server" propertyname="DueDateTime" datafieldtype="DateTime"
		isnewline="true" labelcaption="Due" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebAssignedTo" runat="server" propertyname="AssignedTo.EmployeeID"
		isnewline="true" labelcaption="Assigned To" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebProblem" runat="server" propertyname="Problem.Code"
		isnewline="true" labelcaption="Problem" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="EditBox1" runat="server" propertyname="Location"
		isnewline="true" labelcaption="Location" labelwidth="140px" columns="50"></welririx:editbox>
	<welririx:editbox id="ebEstimateCost" runat="server" propertyname="EstimatedCost" readonly="true" decimalplaces="2"
		isnewline="true" labelcaption="Estimated Cost" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:checkbox id="cbOutofService" runat="server" propertyname="CausesOutage" isnewline="true"
		labelcaption="Causes Outage" labelwidth="140px"></welririx:checkbox>
	<welririx:checkbox id="cbPotentialServiceRequest" runat="server" propertyname="PotentialServiceRequest" isnewline="true"
		labelcaption="Potential Service Request" labelwidth="140px"></welririx:checkbox>
	<welririx:editbox id="ebRequestNumber" runat="server" propertyname="ServiceRequest.ServiceRequestNumber" datafieldtype="Integer"
		objectrule="OnRequestPopup" isnewline="true" labelcaption="Service Request #" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:editbox id="ebIncident" runat="server" propertyname="Incident.IncidentKey" datafieldtype="Integer"
		objectrule="OnPopupIncident" isnewline="true" labelcaption="Incident #" labelwidth="140px" columns="12"></welririx:editbox>
	<welririx:button id="btnIncident" runat="server" buttontext="Show incident" rule="OnIncidentInfoViewer" causesvalidation="false"></welririx:button>
</welririx:groupbox>
<welririx:groupbox id="GroupBox2" runat="server" caption="Completion" datamember="WorkOrder" visible="true">
	<welririx:editbox id="ebStartedDateTime" runat="server" propertyname="StartDateTime" datafieldtype="DateTime"
		isnewline="true" labelcaption="Started" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebCompletedDateTime" runat="server" propertyname="CompletedDateTime" datafieldtype="DateTime"
		isnewline="true" labelcaption="Completed" labelwidth="140px" columns="20"></welririx:editbox>
	<welririx:editbox id="ebCompletedBy" runat="server" propertyname="CompletedBy.EmployeeID"
		isnewline="true" labelcaption="Completed By" labelwidth="140px" columns="20"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="gbComments" runat="server" caption="Comments" datamember="WorkOrder" visible="true">
	<welririx:editbox id="EditBox3" runat="server" propertyname="Comments" isnewline="true"
		labelcaption="Comments" labelwidth="140px" columns="60"></welririx:editbox>
</welririx:groupbox>
</div>
