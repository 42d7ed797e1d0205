<%@ Control language="c#" Codebehind="CostsTab.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.WorkOrderInfoPanel" %>
<div class="content">
<welririx:grouparea id="GROUPAREA1" runat="server" datamember="ActivityDefinition">
	<welririx:editbox id="ebActivityCode" runat="server" visible="true" isnewline="true" labelcaption="Activity Code"
		labelwidth="140px" columns="20" objectrule="ActivityDefnPopupSearch"></welririx:editbox>
	<welririx:editbox id="ebStandardWorkOrder" runat="server" visible="true" isnewline="true" labelcaption="Standard Work Order"
		labelwidth="140px" columns="30" objectrule="OnStandardWorkOrderPopup"></welririx:editbox>
	<welririx:label id="Label1" runat="server" visible="true" isnewline="true" labelcaption="Description"
		labelwidth="140px" propertyname="Description"></welririx:label>
</welririx:grouparea>
<welririx:groupbox id="InfoPanelComments1" runat="server" caption="Comments" datamember="ActivityDefinition" visible="true">
	<welririx:htmlcomments id="HTMLComments1" runat="server" propertyname="Comments" readonly="true"></welririx:htmlcomments>
</welririx:groupbox>
</div>
