<%@ Control language="c#" Codebehind="CreateLogEntryTabs.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.CreateLogEntryTabs" %>
<welririx:groupbox id="gbTabPane" runat="server" visible="true">
	<welririx:tabpane id="tpnLogInfo" runat="server" datamember="WorkOrderLog">
		<welririx:tabpage id="tpgComments" runat="server" title="Comments" method="SwapTabPaneRule"></welririx:tabpage>
	</welririx:tabpane>
</welririx:groupbox>
