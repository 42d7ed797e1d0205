<%@ Page language="c#" Codebehind="ResourcePlanViewer.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.ResourcePlanViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Resource Plan</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Resource Plan</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Resource Plan" datamember="ResourcePlan" visible="true">
			<welririx:editbox id="ebPlanCode" runat="server" bind="" isnewline="true" labelcaption="Plan Code" labelwidth="120px" maxlength="20"></welririx:editbox>
			<welririx:editbox id="ebDescription" runat="server" propertyname="Description" isnewline="true" labelcaption="Description" labelwidth="120px" width="250px"></welririx:editbox>
			<welririx:searchrange id="srPlanDate" runat="server" fromname="srFromDate" toname="srToDate" isnewline="true" labelcaption="Plan Dates" labelwidth="120px" readonly="true"></welririx:searchrange>
			<welririx:editbox id="ebCommittedDate" runat="server" propertyname="CommittedDate" datafieldtype="Date" readonly="true" isnewline="true" labelcaption="Committed" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebPlannedCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Planned Cost" labelwidth="120px"></welririx:editbox>
			<welririx:editbox id="ebActualCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Actual Cost" labelwidth="120px"></welririx:editbox>
		</welririx:groupbox>
		<welririx:button id="button1" runat="server" buttontext="Save" rule="OnEdit"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Change Dates" rule="PopupUpdatePlannedDates" causesvalidation="false"></welririx:button>
		<welririx:button id="button3" runat="server" buttontext="Commit" rule="PopupCommitPlan" causesvalidation="false"></welririx:button>
		<welririx:button id="button4" runat="server" buttontext="Uncommit" rule="UnCommitPlan" causesvalidation="false"></welririx:button>
		<welririx:button id="button5" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
		<welririx:tabpane id="TabPane1" runat="server" datamember="ResourcePlan">
			<welririx:tabpage id="tpgActivities" runat="server" title="Activities" method="RuleSwp_Activities"></welririx:tabpage>
			<welririx:tabpage id="tpgInspections" runat="server" title="Inspections" method="RuleSwp_Inspections"></welririx:tabpage>
			<welririx:tabpage id="tpgResources" runat="server" title="Resources" method="RuleSwp_Resources"></welririx:tabpage>
		</welririx:tabpane>
		<p>
			<welririx:button id="btnAddActivity" runat="server" buttontext="Add Activity" rule="AddActivityType" causesvalidation="false"></welririx:button>
			<welririx:button id="btnUpdateActivity" runat="server" buttontext="Update Activity Units" rule="UpdateActivityType" causesvalidation="false"></welririx:button>
			<welririx:button id="btnGraphActivities" runat="server" buttontext="Graph Activities" rule="GraphAllActivities" causesvalidation="false"></welririx:button>
		</p>
		<p>
			<welririx:button id="btnAddInspection" runat="server" buttontext="Add Inspection" rule="AddInspectionType" causesvalidation="false"></welririx:button>
			<welririx:button id="btnUpdateInspection" runat="server" buttontext="Update Inspection Units" rule="UpdateInspectionType" causesvalidation="false"></welririx:button>
			<welririx:button id="btnGraphInspections" runat="server" buttontext="Graph Inspections" rule="GraphAllInspections" causesvalidation="false"></welririx:button>
		</p>
		<p>
			<welririx:button id="btnAddResource" runat="server" buttontext="Add Resource" rule="AddResourceType" causesvalidation="false"></welririx:button>
			<welririx:button id="btnUpdateResource" runat="server" buttontext="Update Available" rule="UpdateTotalAvailable" causesvalidation="false"></welririx:button>
		</p>
	</form>
</body>
</html>
