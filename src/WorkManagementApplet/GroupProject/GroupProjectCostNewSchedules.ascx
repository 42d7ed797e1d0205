<%@ Control language="c#" Codebehind="GroupProjectCostNewSchedules.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupProjectCostNewSchedules" %>
<welririx:groupbox id="GroupBox1" runat="server" caption="Scheduled Resources of the Group Project">
	<welririx:grid id="gridSchedules" runat="server" keycolumn="gcOrdinal" canadd="false" canedit="true" multiselect="true" showselection="true"
		oncellchangeruleid="RuleChangeSchedule" ondetailruleid="PopupJobClassFromSched" pagesize="10" pagerposition="Bottom">
		<welririx:gridcolumn id="gcOrdinal" runat="server" datafield="gcOrdinal" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcType" runat="server" datafield="gcUsageType" headertext="Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcID" runat="server" datafield="gcID" headertext="Resource" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="gcDescription" headertext="Description" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcUnitType" runat="server" datafield="gcUnitType" headertext="Unit Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcJobClass" runat="server" datafield="gcJobClass" headertext="Job Class"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcJobClassPick" runat="server" columntype="DetailButton"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTotalUsage" runat="server" datafield="gcTotalUsage" headertext="Usage"></welririx:gridcolumn>
		<welririx:gridcolumn id="gridColumn18" runat="server" datafield="gcFromTime" headertext="From" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcToTime" runat="server" datafield="gcToTime" headertext="To" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTaskKey" runat="server" datafield="gcTaskKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcScheduleKey" runat="server" datafield="gcScheduleKey" columntype="Hidden"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
<welririx:groupbox id="GroupBox2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebUsage" runat="server" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Usage" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxPayType" runat="server" datamember="persist" propertyname="PayType.Code" isnewline="true" labelwidth="120px" labelcaption="Pay Type" columns="20"></welririx:editbox>
</welririx:groupbox>
