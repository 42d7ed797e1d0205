<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="fleetEquipmentsGrid" runat="server" datamember="EstimatedTask" propertyname="Task#.TaskFleetEquUnits" keycolumn="gcTaskFleetEquipmentKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Fleet Equipment">
	<welririx:gridcolumn id="gcEquipmentType" runat="server" datafield="EquipmentType#.Code" headertext="Equipment Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskFleetEquipmentKey" runat="server" datafield="TaskFleetEquipmentKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
