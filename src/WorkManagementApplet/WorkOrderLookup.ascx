<%@ Control language="c#" Codebehind="WorkOrderLookup.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderLookup" %>
<div class="content">
<p><a href="../Default.aspx">Start page</a></p>
<h1>Work Orders</h1>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClose" runat="server" buttontext="Close" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Search" visible="true">
		<welririx:editbox id="SearchEdit_ebWONumber" runat="server" propertyname="WorkOrderNumber" datafieldtype="Integer" isnewline="true"
			labelcaption="Work Order #" labelwidth="120px" width="120px"></welririx:editbox>
		<welririx:editbox id="ebActivity" runat="server" propertyname="Activity#.ActivityCode" isnewline="true"
			labelcaption="Activity Code" labelwidth="120px" width="200px"></welririx:editbox>
		<welririx:editbox id="ebLocation" runat="server" propertyname="Location" isnewline="true"
			labelcaption="Location" labelwidth="120px" width="250px"></welririx:editbox>
		<welririx:editbox id="ebWorkOrderStatus" runat="server" objectrule="WorkOrderStatusPopup" isnewline="true"
			labelcaption="Status" labelwidth="120px" width="200px"></welririx:editbox>
		<welririx:button id="btnStatusApply" runat="server" buttontext="Apply status" rule="WorkOrderStatusChanged" causesvalidation="false"></welririx:button>
		<welririx:dropdownbox id="ddbAssigned" runat="server" noautopostback="true" isnewline="true" labelcaption="Assigned" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbInitiated" runat="server" noautopostback="true" isnewline="true" labelcaption="Initiated today" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbScheduled" runat="server" noautopostback="true" isnewline="true" labelcaption="Scheduled" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbStarted" runat="server" noautopostback="true" isnewline="true" labelcaption="Started" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbDue" runat="server" noautopostback="true" isnewline="true" labelcaption="Overdue" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbCompleted" runat="server" noautopostback="true" isnewline="true" labelcaption="Closed" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:searchrange id="srInitiated" runat="server" propertyname="InitiatedDateTime" isnewline="true" labelcaption="Initiated" labelwidth="120px"></welririx:searchrange>
		<welririx:searchrange id="srScheduled" runat="server" propertyname="ScheduledDateTime" isnewline="true" labelcaption="Scheduled" labelwidth="120px"></welririx:searchrange>
		<welririx:searchrange id="srDue" runat="server" propertyname="DueDateTime" isnewline="true" labelcaption="Due" labelwidth="120px"></welririx:searchrange>
		<welririx:searchrange id="srCompleted" runat="server" propertyname="CompletedDateTime" isnewline="true" labelcaption="Completed" labelwidth="120px"></welririx:searchrange>
	</welririx:groupbox>
	<p>
		<welririx:menucommand id="mcDeleteWorkOrders" runat="server" text="Delete selected work orders" rule="DeleteWorkOrders"></welririx:menucommand>
		<welririx:menucommand id="mcDeleteWorkOrder" runat="server" text="Delete (asking about usage)" rule="DeleteWorkOrder"></welririx:menucommand>
		<welririx:menucommand id="mcCheckInWorkOrders" runat="server" text="Check in selected work orders" rule="CheckInWorkOrders"></welririx:menucommand>
		<welririx:menucommand id="mcCompleteWorkOrders" runat="server" text="Complete selected work orders" rule="CompleteWorkOrders"></welririx:menucommand>
		<welririx:menucommand id="mcProjectViewer" runat="server" text="Schedule of the results" rule="LookupWOProjectViewer"></welririx:menucommand>
	</p>
	<welririx:grid id="gdSearch" runat="server" visible="true" datamember="WorkOrderCollection"
		keycolumn="gcWorkOrderKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true"
		pagesize="15" pagerposition="Bottom" caption="Work Orders">
		<welririx:gridcolumn id="gcWorkOrderKey" runat="server" datafield="WorkOrder.WorkOrderNumber" sortfield="WorkOrderNumber" headertext="Work Order #"
			zoom="Welririx.WorkManagement.WorkOrderViewerApplet" zoomcolumn="gcWorkOrderKey"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcLocation" runat="server" datafield="Location" sortfield="Location" headertext="Location"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcInitiatedOn" runat="server" datafield="InitiatedDateTime" sortfield="InitiatedDateTime" headertext="Initiated" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcScheduledOn" runat="server" datafield="ScheduledDateTime" sortfield="ScheduledDateTime" headertext="Scheduled" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDueOn" runat="server" datafield="DueDateTime" sortfield="DueDateTime" headertext="Due" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcCompletedOn" runat="server" datafield="CompletedDateTime" sortfield="CompletedDateTime" headertext="Completed" datatype="Date"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
