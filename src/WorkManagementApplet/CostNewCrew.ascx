<%@ Control language="c#" Codebehind="CostNewCrew.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.CostNewCrew" %>
<welririx:groupbox id="groupCostExtraItem1" runat="server" caption="Crew" datamember="persist">
</welririx:groupbox>
<welririx:groupbox id="groupCostExtraItem2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency" isnewline="true" labelwidth="120px" labelcaption="Rate" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date" labelwidth="40px" labelcaption="To" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time" isnewline="true" labelwidth="120px" labelcaption="Work From" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time" labelwidth="40px" labelcaption="To" columns="8"></welririx:editbox>
</welririx:groupbox>
