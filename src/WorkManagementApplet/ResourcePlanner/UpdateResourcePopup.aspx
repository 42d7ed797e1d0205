<%@ Page language="c#" Codebehind="UpdateResourcePopup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.UpdateResourcePopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Planned Resource by Month</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Planned Resource by Month</h1>
		<welririx:editbox id="ebCategory" runat="server" datamember="ResourcePlanType" propertyname="Category" readonly="true" isnewline="true" labelcaption="Category" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebType" runat="server" datamember="ResourcePlanType" propertyname="ResourceType" readonly="true" isnewline="true" labelcaption="Type" labelwidth="120px"></welririx:editbox>
		<welririx:editbox id="ebAvailable" runat="server" datamember="ResourcePlanType" propertyname="Available" isnewline="true" labelcaption="Available" labelwidth="120px"></welririx:editbox>
		<welririx:button id="button3" runat="server" buttontext="Spread Total" rule="UpdateTotalAvailable" causesvalidation="false"></welririx:button>
		<welririx:editbox id="ebNeed" runat="server" bind="" readonly="true" isnewline="true" labelcaption="Need" labelwidth="120px"></welririx:editbox>
		<welririx:grid id="gdPlanResources" runat="server" keycolumn="gcPlanResourceKey" canadd="false" candelete="false" canedit="true" showselection="false" pagesize="24" caption="Months">
			<welririx:gridcolumn id="gcPlanResourceKey" runat="server" datafield="gcPlanResourceKey" columntype="Hidden"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDate" runat="server" datafield="gcDate" headertext="Month" datatype="Date" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcAvailable" runat="server" datafield="gcAvailable" headertext="Available"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcNeed" runat="server" datafield="gcNeed" headertext="Need" readonly="true"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcUOW" runat="server" datafield="gcUOW" headertext="Unit" readonly="true"></welririx:gridcolumn>
		</welririx:grid>
		<welririx:button id="button1" runat="server" buttontext="Apply Month Changes" rule="UpdateAvailable" causesvalidation="false"></welririx:button>
		<welririx:button id="button2" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
	</form>
</body>
</html>
