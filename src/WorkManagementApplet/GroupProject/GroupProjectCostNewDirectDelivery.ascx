<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="groupCostExtraItem1" runat="server" caption="Direct Delivery" datamember="GroupProjectExtraItemCost">
	<welririx:editbox id="editBoxExtraItem" runat="server" datamember="GroupProjectExtraItemCost" propertyname="ExtraItem.Code" isnewline="true" labelwidth="120px" labelcaption="Item" columns="20"></welririx:editbox>
	<welririx:editbox id="editBoxQuantityUsed" runat="server" datamember="GroupProjectExtraItemCost" propertyname="HoursUsed" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Quantity" columns="10"></welririx:editbox>
	<welririx:editbox id="editBoxComments" runat="server" datamember="GroupProjectExtraItemCost" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostExtraItem2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency" isnewline="true" labelwidth="120px" labelcaption="Rate" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date" labelwidth="40px" labelcaption="To" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time" isnewline="true" labelwidth="120px" labelcaption="Work From" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time" labelwidth="40px" labelcaption="To" columns="8"></welririx:editbox>
</welririx:groupbox>
