<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
<welririx:grid id="MilestoneWithSCGrid1" runat="server" visible="true" datamember="StatusCheckCollection" caption="Status Checks"
	keycolumn="gcStatusCheckKey" canadd="false" canedit="false" candelete="true" showselection="false"
	ondeleteruleid="DeleteStatusCheckofActivity" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcMilestone" runat="server" datafield="#Milestone.Code" headertext="Milestone"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCheckTitle" runat="server" datafield="CheckTitle" headertext="Check Title"
		zoomrule="UpdateStatusCheckofActivity" zoomcolumn="gcStatusCheckKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFormula" runat="server" datafield="#CheckFormula.HandlerDisplayName" headertext="Formula"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStatusCheckKey" runat="server" datafield="StatusCheckKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
