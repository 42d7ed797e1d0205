<%@ Control language="c#" Codebehind="WorkOrderViewerPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerPage" %>
<div class="content">
<welririx:editbox id="ebWorkOrderNumber" runat="server" datamember="WorkOrder" propertyname="WorkOrderNumber" readonly="true"
	isnewline="true" labelcaption="Work Order" labelwidth="140px" columns="10"></welririx:editbox>
<welririx:editbox id="ebActivityCode" runat="server" datamember="WorkOrder" propertyname="Activity.ActivityCode" readonly="true"
	isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
<welririx:editbox id="EditBox2" runat="server" datamember="WorkOrder" propertyname="Activity.Description" readonly="true" columns="30"></welririx:editbox>
<welririx:editbox id="ebMilestone" runat="server" datamember="WorkOrder" propertyname="Milestone.Code" readonly="true"
	isnewline="true" labelcaption="Milestone" labelwidth="140px" columns="20"></welririx:editbox>
<welririx:editbox id="EditBox3" runat="server" datamember="WorkOrder" propertyname="Milestone.Description" readonly="true" columns="30"></welririx:editbox>
<welririx:tabpane id="tpnWorkOrderInfo" runat="server" datamember="WorkOrder">
	<welririx:tabpage id="tpgInformation" runat="server" title="Information" method="Swap_Information"></welririx:tabpage>
	<welririx:tabpage id="tpgComments" runat="server" title="Comments" method="Swap_Comments"></welririx:tabpage>
	<welririx:tabpage id="tpgLog" runat="server" title="Log" method="Swap_Log"></welririx:tabpage>
	<welririx:tabpage id="tpgFailures" runat="server" title="Failures" method="Swap_Failures"></welririx:tabpage>
	<welririx:tabpage id="tpgLinkedWorkOrders" runat="server" title="Linked Work Orders" method="Swap_LinkedWorkOrders"></welririx:tabpage>
	<welririx:tabpage id="tpgStatusChecks" runat="server" title="Status Checks" method="Swap_StatusChecks"></welririx:tabpage>
	<welririx:tabpage id="tpgPlannedTasks" runat="server" title="Planned Tasks" method="Swap_PlannedTasks"></welririx:tabpage>
	<welririx:tabpage id="tpSchedule" runat="server" title="Schedule" method="Swap_Schedules" onselectrule="OnSelectSchedulesTab"></welririx:tabpage>
</welririx:tabpane>
</div>
