<%@ Control language="c#" Codebehind="MilestoneWithDetailsGrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.MilestoneWithDetailsGrid" %>
<div class="content">
<welririx:grid id="gridMilestoneDetails" runat="server" visible="true" datamember="ActivityDetailTypeCollection" caption="Detail Types"
	keycolumn="gcKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddDetailTypetoActivity" ondeleteruleid="DeleteDetailTypeofActivity" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"
		zoomrule="UpdateDetailTypeofActivity" zoomcolumn="gcKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn1" runat="server" datafield="DisplayOrder" sortfield="DisplayOrder" headertext="Order"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCondition" runat="server" datafield="#AddOnConditionFormula.HandlerDisplayName" headertext="Condition"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn2" runat="server" datafield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcKey" runat="server" datafield="ActivityDetailTypeKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
