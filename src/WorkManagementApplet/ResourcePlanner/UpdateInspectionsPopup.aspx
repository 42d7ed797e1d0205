<%@ Page language="c#" Codebehind="UpdateInspectionsPopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.UpdateInspections" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Planned Inspection by Month</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Planned Inspection by Month</h1>
		<welririx:editbox id="ebAssetType" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Asset Type" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebCategory" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Category" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebInspectionType" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Inspection Type" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebPlannedUnits" runat="server" bind="" isnewline="true" labelcaption="Planned Units" labelwidth="120px"></welririx:editbox>
		<welririx:button id="button1" runat="server" buttontext="Spread Total" rule="UpdateTotalPlannedUnits" causesvalidation="false"></welririx:button>
		<welririx:editbox id="ebActualUnits" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Actual Units" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebPlannedCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Planned Cost" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebActualCost" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Actual Cost" labelwidth="120px"></welririx:editbox>
		<welririx:grid id="gdPlanInsp" runat="server" keycolumn="gcPlanInspectionKey" canadd="false" candelete="false" canedit="true" showselection="false" pagesize="24" caption="Months">
			<welririx:gridcolumn id="gcPlanInspectionKey" runat="server" datafield="gcPlanInspectionKey" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDate" runat="server" datafield="gcDate" headertext="Month" datatype="Date" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPlannedUnits" runat="server" datafield="gcPlannedUnits" headertext="Planned Units"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcActualUnits" runat="server" datafield="gcActualUnits" headertext="Actual Units" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcUOW" runat="server" datafield="gcUOW" headertext="Unit" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPlannedCost" runat="server" datafield="gcPlannedCost" headertext="Planned Cost" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcActualCost" runat="server" datafield="gcActualCost" headertext="Actual Cost" readonly="true"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="button3" runat="server" buttontext="Apply Month Changes" rule="UpdatePlannedUnits" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
