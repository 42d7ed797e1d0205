<%@ Page language="c#" Codebehind="CreateWorkOrder.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateWorkOrder" %>
<%@ Register TagPrefix="property" Namespace="Welririx.Property" Assembly="Welririx.WorkManagement" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Details</h1>
		<welririx:groupbox id="gbCreateActivityDefinition" runat="server" caption="Activity" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" readonly="true"
				isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:label id="lblActivityDescription" runat="server" propertyname="Activity.Description"></welririx:label>
			<welririx:editbox id="ebMilestone" runat="server" propertyname="Milestone.Code" readonly="true"
				isnewline="true" labelcaption="Milestone" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebMilestoneDesc" runat="server" propertyname="Milestone.Description" readonly="true"
				columns="30"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="gbAsset" runat="server" caption="Asset" datamember="WorkOrder" visible="true">
			<welririx:usercontrolcontainer id="uccAssetControl" runat="server"></welririx:usercontrolcontainer>
		</welririx:groupbox>
		<welririx:groupbox id="gbAddress" runat="server" caption="Address" datamember="WorkOrder" visible="true">
			<property:addresscontrol id="uccWorkOrderAddressControl" runat="server" propertyname="Address"></property:addresscontrol>
		</welririx:groupbox>
		<welririx:groupbox id="gbLocation" runat="server" caption="Location" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebLocationInfo" runat="server" propertyname="Location" isnewline="true"
				labelcaption="Location" labelwidth="140px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Work Order" datamember="WorkOrder" visible="true">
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
			<welririx:editbox id="ebPlannedQty" runat="server" propertyname="PlannedQuantity" datafieldtype="Integer"
				isnewline="true" labelcaption="Planned Quantity" labelwidth="140px" columns="10"></welririx:editbox>
			<welririx:editbox id="ebProductionUOM" runat="server" propertyname="UnitOfMeasure.Code"
				labelcaption="Unit" columns="10"></welririx:editbox>
			<welririx:checkbox id="cbOutofService" runat="server" propertyname="CausesOutage" isnewline="true"
				labelcaption="Causes Outage" labelwidth="140px"></welririx:checkbox>
			<welririx:checkbox id="cbPotentialServiceRequest" runat="server" propertyname="PotentialServiceRequest" isnewline="true"
				labelcaption="Potential Service Request" labelwidth="140px"></welririx:checkbox>
			<welririx:editbox id="ebRequestNumber" runat="server" propertyname="ServiceRequest.ServiceRequestNumber" datafieldtype="Integer"
				objectrule="OnRequestPopup" isnewline="true" labelcaption="Service Request #" labelwidth="140px" columns="12"></welririx:editbox>
			<welririx:editbox id="ebGroupProject" runat="server" propertyname="GroupProject.GroupProjectKey" datafieldtype="Integer"
				objectrule="OnPopupGroupProject" infoviewer="OnGroupProjectInfoViewer" isnewline="true" labelcaption="Group Project #" labelwidth="140px" columns="12"></welririx:editbox>
			<welririx:editbox id="EditBox2" runat="server" propertyname="Comments" isnewline="true"
				labelcaption="Comments" labelwidth="140px" columns="60"></welririx:editbox>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnPrev" runat="server" buttontext="Previous" rule="OnCreateWorkOrderPrevClick" causesvalidation="false"></welririx:button>
			<welririx:button id="btnNext" runat="server" buttontext="Next" rule="OnCreateWorkOrderNextClick"></welririx:button>
			<welririx:button id="btnSave" runat="server" buttontext="Save" rule="CreateWorkOrderSaveRule"></welririx:button>
			<welririx:button id="btnInformation" runat="server" buttontext="Procedures" rule="OpenSOP" causesvalidation="false"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
