<%@ Control language="c#" Codebehind="ActivityDetailsGrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.ActivityDetailsGrid" %>
<div class="content">
<welririx:grid id="MilestoneDetailsGrid1" runat="server" visible="true" datamember="ActivityDetailTypeCollection" caption="Activity Detail Types"
	keycolumn="gcDetailTypeKey" canadd="true" canedit="false" candelete="false" showselection="false"
	onaddruleid="OnAddDetailType" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"
		zoomrule="OnEditDetailType" zoomcolumn="gcDetailTypeKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcOrder" runat="server" datafield="DisplayOrder" sortfield="DisplayOrder" headertext="Order"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcClassName" runat="server" datafield="ClassName" headertext="Page"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExpireDate" runat="server" datafield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDetailTypeKey" runat="server" datafield="ActivityDetailTypeKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
</div>
