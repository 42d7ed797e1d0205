<%@ Control language="c#" Codebehind="WorkOrderViewerPage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerPage" %>
<div class="content">
<welririx:editbox id="ebWorkOrderNumber" runat="server" datamember="WorkOrder" propertyname="WorkOrderNumber" readonly="true"
	isnewline="true" labelcaption="Work Order" labelwidth="140px" columns="10"></welririx:editbox>
<welririx:button id="btnInformation" runat="server" buttontext="Information" rule="OpenSOP" causesvalidation="false"></welririx:button>
<welririx:label id="lblMobileInfo" runat="server" text=""></welririx:label>
<welririx:editbox id="ebActivityCode" runat="server" datamember="WorkOrder" propertyname="Activity.ActivityCode" readonly="true"
	isnewline="true" labelcaption="Activity" labelwidth="140px" columns="20"></welririx:editbox>
<welririx:editbox id="EditBox2" runat="server" datamember="WorkOrder" propertyname="Activity.Description" readonly="true" columns="30"></welririx:editbox>
<welririx:editbox id="ebMilestone" runat="server" datamember="WorkOrder" propertyname="Milestone.Code" objectrule="MStonePopupSearch" haspopupbutton="true"
	isnewline="true" labelcaption="Milestone" labelwidth="140px" columns="20"></welririx:editbox>
<welririx:editbox id="EditBox3" runat="server" datamember="WorkOrder" propertyname="Milestone.Description" readonly="true" columns="30"></welririx:editbox>
<div style="position:relative;height:100px">
<welririx:editbox id="ebPlannedQty" runat="server" datamember="WorkOrder" propertyname="PlannedQuantity" datafieldtype="Integer"
	isnewline="true" labelcaption="Planned Quantity" labelwidth="140px" columns="10"></welririx:editbox>
<welririx:editbox id="ebProductionUOM" runat="server" datamember="WorkOrder" propertyname="UnitOfMeasure.Code" readonly="true" columns="10"></welririx:editbox>
<welririx:assetcontrol id="acAsset" runat="server" datamember="WorkOrder" propertyname="Asset" labelcaption="Asset" isnewline="true"></welririx:assetcontrol>
</div>
<welririx:groupbox id="gbWorkOrderTabs" runat="server" datamember="WorkOrder" visible="true">
	<welririx:tabpane id="tpnWorkOrderInfo" runat="server" datamember="WorkOrder"></welririx:tabpane>
</welririx:groupbox>
</div>
