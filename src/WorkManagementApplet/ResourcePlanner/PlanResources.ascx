<%@ Control language="c#" Codebehind="PlanResources.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.PlanResources" %>
<welririx:grid id="gdResourceTypes" runat="server" keycolumn="gcPlanResourceTypeKey" canadd="false" canedit="true" candelete="true"
	ondeleteruleid="DeleteResourceType" showselection="false" pagesize="20" pagerposition="Bottom" caption="Planned Resources">
	<welririx:gridcolumn id="gcPlanResourceTypeKey" runat="server" datafield="gcPlanResourceTypeKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCategory" runat="server" datafield="gcCategory" headertext="Category" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcType" runat="server" datafield="gcType" headertext="Type" readonly="true" zoomrule="OpenResourceMonthly" zoomcolumn="gcPlanResourceTypeKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAvailable" runat="server" datafield="gcAvailable" headertext="Available"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcNeed" runat="server" datafield="gcNeed" headertext="Need" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUOW" runat="server" datafield="gcUOW" headertext="Unit" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
