<%@ Page language="c#" Codebehind="GroupPlanViewer.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupPlanViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Group Plan</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Group Plan" datamember="PlanGroup" visible="true">
			<welririx:editbox id="ebGroupPlanCode" runat="server" propertyname="Code" readonly="true" isnewline="true" labelcaption="Group Plan Code" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
			<welririx:editbox id="ebDateFrom" runat="server" bind="" readonly="true" isnewline="true" labelcaption="From" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebDateTo" runat="server" bind="" readonly="true" isnewline="true" labelcaption="To" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebPlannedCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Planned Cost" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebActualCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Actual Cost" labelwidth="120px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
		<welririx:tabpane id="tpGroupPlan" runat="server" datamember="PlanGroup">
			<welririx:tabpage id="tpgPlans" runat="server" title="Plans" method="RuleSwp_Plans"></welririx:tabpage>
			<welririx:tabpage id="tpgActivities" runat="server" title="Activities" method="RuleSwp_Activities"></welririx:tabpage>
			<welririx:tabpage id="tpgInspections" runat="server" title="Inspections" method="RuleSwp_Inspections"></welririx:tabpage>
			<welririx:tabpage id="tpgResources" runat="server" title="Resources" method="RuleSwp_Resources"></welririx:tabpage>
		</welririx:tabpane>
		<p>
			<welririx:button id="button3" runat="server" buttontext="Add Plan" rule="AddResourcePlan" causesvalidation="false"></welririx:button>
			<welririx:button id="btnGraphActivities" runat="server" buttontext="Graph Activities" rule="GraphAllActivities" causesvalidation="false"></welririx:button>
			<welririx:button id="btnGraphInspections" runat="server" buttontext="Graph Inspections" rule="GraphAllInspections" causesvalidation="false"></welririx:button>
		</p>
	</form>
</body>
</html>
