<%@ Control language="c#" Codebehind="GroupProjectWorkOrderLookup.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupProjectWorkOrderLookup" %>
<div class="content">
<h1>Find Work Orders for the Group Project</h1>
<welririx:navigationbar id="NavigationBar1" runat="server">
	<welririx:button id="button1" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClear" runat="server" buttontext="Clear" rule="ClearForm" causesvalidation="false"></welririx:button>
	<welririx:button id="btnSelect" runat="server" buttontext="Add Selected" rule="OnSelectWorkOrders" causesvalidation="false"></welririx:button>
	<welririx:button id="btnClose" runat="server" buttontext="Close" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:navigationbar>
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:groupbox id="GroupBox1" runat="server" caption="Search" visible="true">
		<welririx:editbox id="SearchEdit_ebWONumber" runat="server" propertyname="WorkOrderNumber" datafieldtype="Integer" isnewline="true"
			labelcaption="Work Order #" labelwidth="120px" width="120px"></welririx:editbox>
		<welririx:editbox id="ebActivity" runat="server" propertyname="Activity#.ActivityCode" isnewline="true"
			labelcaption="Activity Code" labelwidth="120px" width="200px"></welririx:editbox>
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
	</welririx:groupbox>
	<welririx:grid id="gdSearch" runat="server" visible="true" datamember="WorkOrderCol"
		keycolumn="gcWorkOrderKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true"
		pagesize="15" pagerposition="Bottom" caption="Work Orders">
		<welririx:gridcolumn id="gcWorkOrderKey" runat="server" datafield="WorkOrder.WorkOrderNumber" sortfield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
		<welririx:gridcolumn id="gridColumn1" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
		<welririx:gridcolumn id="gridColumn2" runat="server" datafield="Location" headertext="Location"></welririx:gridcolumn>
	</welririx:grid>
</welririx:searchgridlayout>
</div>
