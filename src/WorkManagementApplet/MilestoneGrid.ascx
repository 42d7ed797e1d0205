<%@ Control language="c#" Codebehind="MilestoneGrid.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.MilestoneGrid" %>
<div class="content">
<welririx:grid id="MilestoneGrid1" runat="server" visible="true" datamember="MilestoneCollection" caption="Milestones"
	keycolumn="gcActivityKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddMilestonetoActivity" ondeleteruleid="OnDeleteMilestoneFromGrid" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCode" runat="server" datafield="Code" sortfield="Code" headertext="Milestone"
		zoomrule="OnUpdateMilestone" zoomcolumn="gcActivityKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcOrder" runat="server" datafield="MilestoneOrder" sortfield="MilestoneOrder" headertext="Order"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityGroup" runat="server" datafield="#NextMilestone.Code" headertext="Next Milestone"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityKey" runat="server" datafield="MilestoneKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
