<%@ Control language="c#" Codebehind="BulkWorkOrderCompletion.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.BulkWorkOrderCompletion" %>
<div class="content">
<h1>Bulk Work Order Completion</h1>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClose" runat="server" buttontext="Close" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Open work orders" datamember="WorkOrderCol" visible="true">
		<welririx:editbox id="ebWONumber" runat="server" propertyname="WorkOrderNumber" datafieldtype="Integer" isnewline="true"
			labelcaption="Work Order #" labelwidth="120px" width="120px"></welririx:editbox>
		<welririx:editbox id="ebActivity" runat="server" propertyname="Activity#.ActivityCode" isnewline="true"
			labelcaption="Activity Code" labelwidth="120px" width="200px"></welririx:editbox>
		<welririx:editbox id="ebProblem" runat="server" propertyname="Problem#.Code" isnewline="true"
			labelcaption="Problem" labelwidth="120px" width="200px"></welririx:editbox>
		<welririx:dropdownbox id="ddbAssigned" runat="server" noautopostback="true" isnewline="true" labelcaption="Assigned" labelwidth="120px">
			<welririx:dropdownitem runat="server" text="" value="BOTH"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="Yes" value="YES"></welririx:dropdownitem>
			<welririx:dropdownitem runat="server" text="No" value="NO"></welririx:dropdownitem>
		</welririx:dropdownbox>
		<welririx:dropdownbox id="ddbInitiated" runat="server" noautopostback="true" isnewline="true" labelcaption="Initiated" labelwidth="120px">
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
		<welririx:searchrange id="srInitiated" runat="server" propertyname="InitiatedDateTime" isnewline="true" labelcaption="Initiated on" labelwidth="120px"></welririx:searchrange>
		<welririx:searchrange id="srDue" runat="server" propertyname="DueDateTime" isnewline="true" labelcaption="Due on" labelwidth="120px"></welririx:searchrange>
	</welririx:groupbox>
	<p>
		<welririx:button id="btnComplete" runat="server" buttontext="Complete selected work orders" rule="CompleteWorkOrders" causesvalidation="false"></welririx:button>
	</p>
	<welririx:grid id="gdSearch" runat="server" visible="true" datamember="WorkOrderCol"
		keycolumn="gcWorkOrderKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true"
		pagesize="15" pagerposition="Bottom" caption="Open Work Orders">
		<welririx:gridcolumn id="gcWorkOrderKey" runat="server" datafield="WorkOrderNumber" sortfield="WorkOrderNumber" headertext="Work Order Number"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcProblem" runat="server" datafield="Problem#.Code" headertext="Problem"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcScheduledOn" runat="server" datafield="ScheduledDateTime" sortfield="ScheduledDateTime" headertext="Scheduled" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDueOn" runat="server" datafield="DueDateTime" sortfield="DueDateTime" headertext="Due" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcCompletedOn" runat="server" datafield="CompletedDateTime" sortfield="CompletedDateTime" headertext="Completed" datatype="Date"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
