<%@ Page language="c#" Codebehind="CreateGroupActivityAssetsPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateGroupActivityAssetsPage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Add Activities and Assets</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Add Activities and Assets</h1>
		<welririx:groupbox id="GroupBox3" runat="server" caption="Activity" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" propertyname="Activity.ActivityCode" required="true" objectrule="ActivityDefinitionPopupSearch"
				isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebActivityDescription" runat="server" propertyname="Activity.Description" readonly="true" columns="40"></welririx:editbox>
			<welririx:editbox id="ebMilestone" runat="server" propertyname="Milestone.Code"
				isnewline="true" labelcaption="Milestone" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebStandardWorkOrder" runat="server" objectrule="OnStandardWorkOrderPopup"
				isnewline="true" labelcaption="Standard Work Order" labelwidth="140px" columns="30"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox4" runat="server" caption="Assets (one work order for each; none: one work order without an asset)" visible="true">
			<welririx:grid id="gridGroupAssets" runat="server" visible="true" datamember="SelectedAssets"
				keycolumn="gcKey" canadd="false" candelete="true" canedit="false" showselection="false" ondeleteruleid="DeleteSelectedAsset"
				pagesize="15" pagerposition="Bottom" caption="Assets">
				<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcKey" runat="server" datafield="GroupItemKey" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gridColumn1" runat="server" datafield="Asset#.ID" headertext="Asset"></welririx:gridcolumn>
				<welririx:gridcolumn id="gridColumn2" runat="server" datafield="Asset#.AssetType#.Description" headertext="Asset Type"></welririx:gridcolumn>
			</welririx:grid>
			<welririx:button id="btnAddAssets" runat="server" buttontext="Add Assets" rule="SelectAssetsPopup" causesvalidation="false"></welririx:button>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Work Order" datamember="WorkOrder" visible="true">
			<welririx:editbox id="ebInitiatedDateTime" runat="server" propertyname="InitiatedDateTime" datafieldtype="DateTime"
				isnewline="true" labelcaption="Initiated" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebScheduledDateTime" runat="server" propertyname="ScheduledDateTime" datafieldtype="DateTime"
				isnewline="true" labelcaption="Scheduled Start" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebDueDateTime" runat="server" propertyname="DueDateTime" datafieldtype="DateTime"
				isnewline="true" labelcaption="Due" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebAssignedTo" runat="server" propertyname="AssignedTo.EmployeeID"
				isnewline="true" labelcaption="Assigned To" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebPriority" runat="server" propertyname="Priority.Code"
				isnewline="true" labelcaption="Priority" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebProblem" runat="server" propertyname="Problem.Code"
				isnewline="true" labelcaption="Problem" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebMaintType" runat="server" propertyname="MaintenanceType.Code"
				isnewline="true" labelcaption="Maintenance Type" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebAuthorization" runat="server" propertyname="AuthorizationSource.Code"
				isnewline="true" labelcaption="Authorization" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:editbox id="ebProject" runat="server" propertyname="Project.Code"
				isnewline="true" labelcaption="Project" labelwidth="140px" columns="20"></welririx:editbox>
			<welririx:checkbox id="cbOutofService" runat="server" propertyname="CausesOutage" isnewline="true"
				labelcaption="Causes Outage" labelwidth="140px"></welririx:checkbox>
			<welririx:checkbox id="cbPotentialServiceRequest" runat="server" propertyname="PotentialServiceRequest" isnewline="true"
				labelcaption="Potential Service Request" labelwidth="140px"></welririx:checkbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox2" runat="server" caption="Comments" datamember="WorkOrder" visible="true">
			<welririx:htmlcomments id="HTMLComments1" runat="server" propertyname="Comments"></welririx:htmlcomments>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="navOK" runat="server" buttontext="Create Work Orders" rule="OnSelectActivityAndAssets"></welririx:button>
			<welririx:button id="navCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
