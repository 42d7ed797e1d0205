<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
<welririx:grid id="ActivityViewerWorkflowGrid" runat="server" visible="true" caption="Activity Constraints"
	keycolumn="gcWorkFlowItemID" canadd="false" canedit="true" candelete="false" showselection="false" pagesize="50" pagerposition="Bottom">
	<welririx:gridcolumn id="gcWorkFlowItem" runat="server" headertext="Work Flow Item" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCreateOption" runat="server" headertext="On Create"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcEditOption" runat="server" headertext="On Edit"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcWorkFlowItemID" runat="server" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnSaveConstraints" runat="server" buttontext="Save Constraints" rule="UpdateActivityConstraintOptions" causesvalidation="false"></welririx:button>
</div>
