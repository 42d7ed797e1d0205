<%@ Control language="c#" Codebehind="../WorkOrderCost_Search.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.WorkOrderCostViewer_Search" %>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="OnSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Work order" visible="true">
		<welririx:editbox id="SearchEdit_ebWONumber" runat="server" datamember="WorkOrder" propertyname="WorkOrderNumber" datafieldtype="Integer" isnewline="true" labelcaption="Work Order #" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebActivity" runat="server" datamember="WorkOrder" propertyname="Activity#.ActivityCode" objectrule="ActivityDefnPopupSearch" isnewline="true" labelcaption="Activity Code" labelwidth="150px" width="200px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebMilestone" runat="server" datamember="WorkOrder" propertyname="Milestone#.MilestoneCode" isnewline="true" labelcaption="Milestone" labelwidth="150px" width="200px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebReferenceNumber" runat="server" datamember="WorkOrder" propertyname="Location" isnewline="true" labelcaption="Location" labelwidth="150px" width="200px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebGroupProject" runat="server" datamember="WorkOrder" propertyname="GroupProject#.GroupProjectNumber" datafieldtype="Integer" isnewline="true" labelcaption="Group Project #" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebProject" runat="server" datamember="WorkOrder" propertyname="Project#.Code" isnewline="true" labelcaption="Project" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebPriority" runat="server" datamember="WorkOrder" propertyname="Priority#.Code" isnewline="true" labelcaption="Priority" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebProblem" runat="server" datamember="WorkOrder" propertyname="Problem#.Code" isnewline="true" labelcaption="Problem" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebMaintType" runat="server" datamember="WorkOrder" propertyname="MaintenanceType#.Code" isnewline="true" labelcaption="Maintenance Type" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:editbox id="SearchEdit_ebCompletedBy" runat="server" datamember="WorkOrder" propertyname="CompletedBy#.EmployeeNumber" isnewline="true" labelcaption="Completed By" labelwidth="150px" width="120px"></welririx:editbox>
		<welririx:assetcontrol id="SearchEdit_AssetControl1" runat="server" labelcaption="Asset"></welririx:assetcontrol>
	</welririx:groupbox>
	<welririx:groupbox id="GroupBox2" runat="server" caption="Dates" visible="true">
		<welririx:searchrange id="srCharged" runat="server" isnewline="true" labelcaption="Charged" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srInitiated" runat="server" datamember="WorkOrder" propertyname="InitiatedDateTime" isnewline="true" labelcaption="Initiated" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srScheduled" runat="server" datamember="WorkOrder" propertyname="ScheduledDateTime" isnewline="true" labelcaption="Scheduled" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srStarted" runat="server" datamember="WorkOrder" propertyname="StartDateTime" isnewline="true" labelcaption="Started" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srDue" runat="server" datamember="WorkOrder" propertyname="DueDateTime" isnewline="true" labelcaption="Due" labelwidth="150px"></welririx:searchrange>
		<welririx:searchrange id="srCompleted" runat="server" datamember="WorkOrder" propertyname="CompletedDateTime" isnewline="true" labelcaption="Completed" labelwidth="150px"></welririx:searchrange>
		<welririx:dropdownbox id="ddbAssigned" runat="server" noautopostback="true" isnewline="true" labelcaption="Assigned" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbInitiated" runat="server" noautopostback="true" isnewline="true" labelcaption="Initiated" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbScheduled" runat="server" noautopostback="true" isnewline="true" labelcaption="Scheduled" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbStarted" runat="server" noautopostback="true" isnewline="true" labelcaption="Started" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbDue" runat="server" noautopostback="true" isnewline="true" labelcaption="Overdue" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbCompleted" runat="server" noautopostback="true" isnewline="true" labelcaption="Closed" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbSubtotalOn" runat="server" noautopostback="true" isnewline="true" labelcaption="Subtotal on" labelwidth="150px">
			<welririx:dropdownitem runat="server" text="None" value="None"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Activity" value="Activity"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Area" value="Area"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Asset Type" value="AssetType"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Responsibility" value="Responsibility"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Maintenance Type" value="MaintenanceType"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Problem" value="Problem"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Project" value="Project"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Daily" value="Daily"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Monthly" value="Monthly"></welririx:dropdownitem>
		</welririx:dropdownbox>
	</welririx:groupbox>
</welririx:searchgridlayout>
