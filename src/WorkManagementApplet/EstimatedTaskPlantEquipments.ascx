<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="plantEquipmentsGrid" runat="server" datamember="EstimatedTask" propertyname="Task#.TaskPlantEquUnits" keycolumn="gcTaskPlantEquipmentKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Plant Equipment">
	<welririx:gridcolumn id="gcEquipmentType" runat="server" datafield="EquipmentType#.Code" headertext="Equipment Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskPlantEquipmentKey" runat="server" datafield="TaskPlantEquipmentKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
