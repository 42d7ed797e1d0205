<%@ Control language="c#" Codebehind="ActivitySpotGrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.ActivitySpotGrid" %>
<div class="content">
<welririx:grid id="gActivitySpotGrid" runat="server" visible="true" datamember="ActivitySpotInspectionCollection" caption="Spot Inspections"
	keycolumn="gcActivitySpotKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddSpotInspectiontoActivity" ondeleteruleid="DeleteActivitySpotInspection" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCode" runat="server" datafield="#DetailCode.Code" headertext="Code"
		zoomrule="UpdateSpotInspectionofActivity" zoomcolumn="gcActivitySpotKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDesc" runat="server" datafield="#DetailCode.Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivitySpotKey" runat="server" datafield="ActivitySpotInspectionKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
