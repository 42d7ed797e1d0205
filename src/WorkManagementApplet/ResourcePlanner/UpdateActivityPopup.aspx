<%@ Page language="c#" Codebehind="UpdateActivityPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.UpdateActivityPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Planned Activity by Month</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Planned Activity by Month</h1>
		<welririx:editbox id="ebActivity" runat="server" datamember="ActPlanType" propertyname="Activity#.ActivityCode" readonly="true" isnewline="true" labelcaption="Activity" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebPlannedUnits" runat="server" bind="" isnewline="true" labelcaption="Planned Units" labelwidth="120px"></welririx:editbox>
		<welririx:button id="button3" runat="server" buttontext="Spread Total" rule="UpdateTotalPlannedUnits" causesvalidation="false"></welririx:button>
		<welririx:editbox id="ebActualUnits" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Actual Units" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebPlannedCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Planned Cost" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebActualCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Actual Cost" labelwidth="120px"></welririx:editbox>
		<welririx:grid id="gdPlanAct" runat="server" keycolumn="gcPlanActKey" canadd="false" candelete="false" canedit="true" showselection="false" pagesize="24" caption="Months">
			<welririx:gridcolumn id="gcPlanActKey" runat="server" datafield="gcPlanActKey" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPlanActDate" runat="server" datafield="gcPlanActDate" headertext="Month" datatype="Date" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPlannedUnits" runat="server" datafield="gcPlannedUnits" headertext="Planned Units"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcActualUnits" runat="server" datafield="gcActualUnits" headertext="Actual Units" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcUOW" runat="server" datafield="gcUOW" headertext="Unit" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPlannedCost" runat="server" datafield="gcPlannedCost" headertext="Planned Cost" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcActualCost" runat="server" datafield="gcActualCost" headertext="Actual Cost" readonly="true"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="button1" runat="server" buttontext="Apply Month Changes" rule="UpdatePlannedUnits" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
