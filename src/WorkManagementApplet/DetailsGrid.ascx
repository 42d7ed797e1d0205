<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
<welririx:grid id="MilestoneDetailsGrid1" runat="server" visible="true" datamember="MilestoneDetailLinkCollection" caption="Milestone Detail Types"
	keycolumn="gcDetailLinkKey" canadd="true" canedit="false" candelete="false" showselection="false"
	onaddruleid="OnAddMSDetailType" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="DetailKey.Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcOrder" runat="server" datafield="DetailKey.DisplayOrder" headertext="Order"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcClassName" runat="server" datafield="DetailKey.ClassName" headertext="Page"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDetailLinkKey" runat="server" datafield="MStoneDetailLinkKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
</div>
