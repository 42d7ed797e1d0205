<%@ Control language="c#" Codebehind="CostNewUsageGroups.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CostNewUsageGroups" %>
<welririx:groupbox id="GroupBox1" runat="server" caption="Usage Group">
	<welririx:dropdownbox id="ddbUsageGroup" runat="server" noautopostback="false" objectrule="RuleSelectUsageGroup"
		listmember="UsageGroups" listtextfield="Code" listvaluefield="UsageGroupKey" isnewline="true" labelcaption="Usage Group" labelwidth="120px">
		<welririx:dropdownitem id="dropDownItem1" runat="server" text=" " value="1"></welririx:dropdownitem>
	</welririx:dropdownbox>
	<welririx:editbox id="ebUsage" runat="server" datafieldtype="Numeric" isnewline="true" labelcaption="Equipment Usage" labelwidth="120px" columns="10"></welririx:editbox>
	<welririx:grid id="gridUsageGroups" runat="server" keycolumn="gcOrdinal" multiselect="true" showselection="true" canadd="false" canedit="true"
		oncellchangeruleid="RuleChangeUsage" pagesize="20" pagerposition="Bottom">
		<welririx:gridcolumn id="gcOrdinal" runat="server" datafield="gcOrdinal" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcType" runat="server" datafield="gcUsageType" headertext="Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcID" runat="server" datafield="gcID" headertext="ID" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="gcDescription" headertext="Description" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcUnitType" runat="server" datafield="gcUnitType" headertext="Unit Type" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcJobClass" runat="server" datafield="gcJobClass" headertext="Job Class" popuprule="PopupJobClassFromUsg"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTotalUsage" runat="server" datafield="gcTotalUsage" headertext="Usage"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
<welririx:groupbox id="GroupBox3" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="editboxPayType" runat="server" datamember="persist" propertyname="PayType.Code"
		isnewline="true" labelcaption="Pay Type" labelwidth="120px" columns="20"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date"
		isnewline="true" labelcaption="Charge From" labelwidth="120px" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date"
		labelcaption="To" labelwidth="40px" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time"
		isnewline="true" labelcaption="Work From" labelwidth="120px" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time"
		labelcaption="To" labelwidth="40px" columns="8"></welririx:editbox>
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
