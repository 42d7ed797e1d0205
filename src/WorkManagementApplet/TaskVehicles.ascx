<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskVehicle" runat="server" datamember="TaskDefinition" propertyname="TaskVehicles" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Vehicles">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskVehicleKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRequiredVehicleType" runat="server" datafield="RequiredVehicleType.Code" headertext="Vehicle Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity" defaultvalue="1"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
