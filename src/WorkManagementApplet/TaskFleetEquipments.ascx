<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskFleetEquipment" runat="server" datamember="TaskDefinition" propertyname="TaskFleetEquUnits" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Fleet Equipment">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskFleetEquipmentKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcEquipmentType" runat="server" datafield="EquipmentType.Code" headertext="Equipment Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity" defaultvalue="1"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
