<%@ Control language="c#" Codebehind="PlanInspections.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.PlanInspections" %>
<welririx:grid id="gdInspections" runat="server" keycolumn="gcPlanInspectionTypeKey" canadd="false" canedit="true" candelete="true"
	ondeleteruleid="DeleteInspectionType" showselection="true" multiselect="true" pagesize="20" pagerposition="Bottom" caption="Planned Inspections">
	<welririx:gridcolumn id="gcPlanInspectionTypeKey" runat="server" datafield="gcPlanInspectionTypeKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAssetType" runat="server" datafield="gcAssetType" headertext="Asset Type" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcInspectionType" runat="server" datafield="gcInspectionType" headertext="Inspection Type" readonly="true" zoomrule="OpenInspectionMonthly" zoomcolumn="gcPlanInspectionTypeKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPlannedUnits" runat="server" datafield="gcPlannedUnits" headertext="Planned Units"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActualUnits" runat="server" datafield="gcActualUnits" headertext="Actual Units" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUnitOfWork" runat="server" datafield="gcUnitOfWork" headertext="Unit" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPlannedCost" runat="server" datafield="gcPlannedCost" headertext="Planned Cost" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActualCost" runat="server" datafield="gcActualCost" headertext="Actual Cost" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
