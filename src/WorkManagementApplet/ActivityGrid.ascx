<%@ Control language="c#" Codebehind="ActivityGrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.ActivityGrid" %>
<div class="content">
<welririx:grid id="ActivityGrid1" runat="server" visible="true" datamember="ActivityType" caption="Activity Codes"
	keycolumn="gcActivityKey" canadd="false" canedit="false" candelete="true" showselection="false"
	ondeleteruleid="DeleteActivityRule" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcActivityCode" runat="server" datafield="ActivityCode" sortfield="ActivityCode" headertext="Activity Code"
		zoom="Welririx.WorkManagement.ActivityViewerApplet" zoomcolumn="gcActivityKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityGroup" runat="server" datafield="#Category.CategoryName" headertext="Category"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExpirationDate" runat="server" datafield="ExpireDate" sortfield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityKey" runat="server" datafield="ActivityDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
