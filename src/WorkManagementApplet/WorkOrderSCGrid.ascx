<%@ Control language="c#" Codebehind="WorkOrderSCGrid.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.WorkOrderSCGrid" %>
<welririx:grid id="WorkOrderSCGrid1" runat="server" datamember="StatusCheckCollection" keycolumn="gcStatusCheckKey" canadd="false" canedit="false" candelete="false"
	pagesize="15" caption="Status Checks">
	<welririx:gridcolumn id="gcCheckTitle" runat="server" datafield="gcCheckTitle" headertext="Check"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSOP" runat="server" datafield="gcSOP" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcIsSatisfied" runat="server" datafield="gcIsSatisfied" headertext="Satisfied"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStatusCheckKey" runat="server" datafield="gcStatusCheckKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
