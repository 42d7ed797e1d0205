<%@ Control language="c#" Codebehind="GroupProjectCostNewUsageGroups.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.GroupProjectCostNewUsageGroups" %>
<welririx:groupbox id="GroupBox1" runat="server" caption="Usage Group">
	<welririx:dropdownbox id="ddbUsageGroup" runat="server" noautopostback="false" objectrule="RuleSelectUsageGroup"
		isnewline="true" labelcaption="Usage Group" labelwidth="120px"></welririx:dropdownbox>
	<welririx:grid id="gridUsageGroups" runat="server" keycolumn="gcOrdinal" canadd="false" canedit="true" multiselect="true" showselection="true"
		oncellchangeruleid="RuleChangeUsage" ondetailruleid="PopupJobClassFromUsg" pagesize="10" pagerposition="Bottom">
		<welririx:gridcolumn id="gcOrdinal" runat="server" datafield="gcOrdinal" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcType" runat="server" datafield="gcUsageType" headertext="Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcID" runat="server" datafield="gcID" headertext="Resource" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="gcDescription" headertext="Description" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcUnitType" runat="server" datafield="gcUnitType" headertext="Unit Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcJobClass" runat="server" datafield="gcJobClass" headertext="Job Class"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcJobClassPick" runat="server" columntype="DetailButton"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTotalUsage" runat="server" datafield="gcTotalUsage" headertext="Usage"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
<welririx:groupbox id="GroupBox2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebUsage" runat="server" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Usage" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxPayType" runat="server" datamember="persist" propertyname="PayType.Code" isnewline="true" labelwidth="120px" labelcaption="Pay Type" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date" labelwidth="40px" labelcaption="To" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time" isnewline="true" labelwidth="120px" labelcaption="Work From" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time" labelwidth="40px" labelcaption="To" columns="8"></welririx:editbox>
</welririx:groupbox>
