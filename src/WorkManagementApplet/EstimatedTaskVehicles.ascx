<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskVehicle" runat="server" datamember="EstimatedTask" propertyname="Task#.TaskVehicles" keycolumn="gcTaskVehicleKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Vehicles">
	<welririx:gridcolumn id="gcVehicleType" runat="server" datafield="RequiredVehicleType#.Code" headertext="Vehicle Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskVehicleKey" runat="server" datafield="TaskVehicleKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
