<%@ Control language="c#" Codebehind="HistoricalSpotGrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.HistoricalSpotGrid" %>
<welririx:grid id="gHistoricalSpotGrid" runat="server" datamember="HistoricalSpotInspectionCollection" caption="Spot Inspections"
	keycolumn="gcHistorySpotKey" canadd="true" canedit="false" candelete="true"
	onaddruleid="AddSpotInspectiontoWorkOrder" onafterrowdeleteruleid="DeleteHistorySpotInspection" pagesize="20">
	<welririx:gridcolumn id="gcCode" runat="server" datafield="#Code.Code" headertext="Code"
		zoomrule="UpdateHistorySpotInspection" zoomcolumn="gcHistorySpotKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDesc" runat="server" datafield="#Code.Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcValue" runat="server" datafield="Value" headertext="Value"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUOM" runat="server" datafield="#Code.UOM.Code" headertext="Unit"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcObserved" runat="server" datafield="Observed" headertext="Observed"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcHistorySpotKey" runat="server" datafield="SpotInspectionKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
