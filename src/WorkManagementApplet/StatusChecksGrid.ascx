<%@ Control language="c#" Codebehind="StatusChecksGrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.StatusChecksGrid" %>
<div class="content">
<welririx:grid id="StatusChecksGrid1" runat="server" visible="true" datamember="Milestone" propertyname="StatusCheckMilestone" caption="Status Checks"
	keycolumn="gcStatusCheckKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="StatusCheckAdd" ondeleteruleid="StatusCheckDelete" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCheckTitle" runat="server" datafield="CheckTitle" sortfield="CheckTitle" headertext="Check Title"
		zoomrule="StatusCheckUpdate" zoomcolumn="gcStatusCheckKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFormula" runat="server" datafield="#CheckFormula.HandlerDisplayName" headertext="Formula"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStatusCheckKey" runat="server" datafield="StatusCheckKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
