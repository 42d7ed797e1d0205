<%@ Control language="c#" Codebehind="CostNewSchedules.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CostNewSchedules" %>
<welririx:groupbox id="GroupBox1" runat="server" caption="Schedules of the Work Order">
	<welririx:editbox id="ebUsage" runat="server" datafieldtype="Numeric" isnewline="true" labelcaption="Equipment Usage" labelwidth="120px" columns="10"></welririx:editbox>
	<welririx:grid id="gridSchedules" runat="server" keycolumn="gcOrdinal" multiselect="true" showselection="true" canadd="false" canedit="true"
		oncellchangeruleid="RuleChangeSchedule" pagesize="20" pagerposition="Bottom">
		<welririx:gridcolumn id="gcOrdinal" runat="server" datafield="gcOrdinal" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcScheduleKey" runat="server" datafield="gcScheduleKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcType" runat="server" datafield="gcUsageType" headertext="Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcID" runat="server" datafield="gcID" headertext="ID" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="gcDescription" headertext="Description" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcUnitType" runat="server" datafield="gcUnitType" headertext="Unit Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcJobClass" runat="server" datafield="gcJobClass" headertext="Job Class" popuprule="PopupJobClassFromSched"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcFromTime" runat="server" datafield="gcFromTime" headertext="From" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcToTime" runat="server" datafield="gcToTime" headertext="To" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTotalUsage" runat="server" datafield="gcTotalUsage" headertext="Usage"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcIsCosted" runat="server" datafield="gcIsCosted" headertext="Costed" readonly="true"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
<welririx:groupbox id="GroupBox3" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="editboxPayType" runat="server" datamember="persist" propertyname="PayType.Code"
		isnewline="true" labelcaption="Pay Type" labelwidth="120px" columns="20"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="GroupBox2" runat="server" caption="Resource Usage on the Work Order">
	<welririx:grid id="gridResourceUsage" runat="server" keycolumn="gcSummaryOrdinal" onloadruleid="LoadCurrentUsagesGrid" candelete="true" onafterrowdeleteruleid="EventDeleteCost" showselection="false" pagesize="20" pagerposition="Bottom">
		<welririx:gridcolumn id="gcSummaryOrdinal" runat="server" datafield="gcSummaryOrdinal" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gridColumn18" runat="server" datafield="gcType" headertext="Type"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcItem" runat="server" datafield="gcItem" headertext="Item"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="gcChargeFrom" headertext="Charge From"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcQuantity" runat="server" datafield="gcQuantity" headertext="Quantity"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcRate" runat="server" datafield="gcRate" headertext="Rate"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="gcTotalCost" headertext="Total Cost"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcComments" runat="server" datafield="gcComments" headertext="Comments"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
