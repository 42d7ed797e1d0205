<%@ Page language="c#" Codebehind="ActivityViewer.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ActivityViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Activity InfoViewer</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Activity</h1>
		<welririx:groupbox id="gbCreateActivityDefinition" runat="server" caption="Activity" datamember="ActivityDefinition" visible="true">
			<welririx:editbox id="ebActivityCode" runat="server" visible="true" propertyname="ActivityCode" required="true"
				isnewline="true" labelcaption="Activity Code" labelwidth="100px" maxlength="10"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" visible="true" propertyname="Description" required="true"
				isnewline="true" labelcaption="Description" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
			<welririx:editbox id="ebDetailPage" runat="server" visible="true" propertyname="DetailPage" required="false"
				isnewline="true" labelcaption="Detail Page" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="UpdateRule"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="CloseRule" causesvalidation="false"></welririx:button>
		<welririx:tabpane id="tpnActivityInfo" runat="server" datamember="ActivityDefinition">
			<welririx:tabpage id="tpgInformation" runat="server" title="Information" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgTasks" runat="server" title="Tasks" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgMilestones" runat="server" title="Milestones" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgStatusChecks" runat="server" title="Status Checks" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgDetails" runat="server" title="Detail Types" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgSupportedAssets" runat="server" title="Supported Assets" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgAffectedIndexes" runat="server" title="Affected Indexes" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgSpotInspections" runat="server" title="Spot Inspections" method="SwapTabPaneRule"></welririx:tabpage>
			<welririx:tabpage id="tpgSOP" runat="server" title="Standard Operating Procedures" method="SwapTabPaneRule"></welririx:tabpage>
		</welririx:tabpane>
	</form>
</body>
</html>
