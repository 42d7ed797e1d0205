<%@ Control language="c#" Codebehind="PlanActivities.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.PlanActivities" %>
<welririx:grid id="gdActivities" runat="server" keycolumn="gcPlanActivityTypeKey" canadd="true" canedit="true" candelete="true"
	ondeleteruleid="DeleteActivityType" showselection="true" multiselect="true" pagesize="20" pagerposition="Bottom" caption="Planned Activities">
	<welririx:gridcolumn id="gcPlanActivityTypeKey" runat="server" datafield="gcPlanActivityTypeKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivity" runat="server" datafield="gcActivity" headertext="Activity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPlannedUnits" runat="server" datafield="gcPlannedUnits" headertext="Planned Units" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActualUnits" runat="server" datafield="gcActualUnits" headertext="Actual Units" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUOW" runat="server" datafield="gcUOW" headertext="Unit" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPlannedCost" runat="server" datafield="gcPlannedCost" headertext="Planned Cost" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActualCost" runat="server" datafield="gcActualCost" headertext="Actual Cost" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcMonths" runat="server" datafield="gcActivity" headertext="By Month" readonly="true" zoomrule="OpenActivityMonthly" zoomcolumn="gcPlanActivityTypeKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
