<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdPlans" runat="server" keycolumn="gcPGPKey" canadd="true" canedit="true" candelete="true"
	ondeleteruleid="DeleteResourcePlan" showselection="false" pagesize="20" pagerposition="Bottom" caption="Resource Plans">
	<welririx:gridcolumn id="gcPGPKey" runat="server" datafield="gcPGPKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPlanCode" runat="server" datafield="gcPlanCode" headertext="Plan Code"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="gcDescription" headertext="Description" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFromDate" runat="server" datafield="gcFromDate" headertext="From" datatype="Date" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcToDate" runat="server" datafield="gcToDate" headertext="To" datatype="Date" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcOpen" runat="server" datafield="gcPlanCode" headertext="Open" readonly="true" zoomrule="OpenPlanViewer" zoomcolumn="gcPGPKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
