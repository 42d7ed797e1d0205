<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskMaterial" runat="server" datamember="EstimatedTask" propertyname="Task#.TaskMaterials" keycolumn="gcTaskMaterialKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Materials">
	<welririx:gridcolumn id="gridRequiredMaterial" runat="server" datafield="RequiredMaterial#.PartNumber" headertext="Part"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPartDescription" runat="server" datafield="RequiredMaterial#.Description" headertext="Description" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRequiredQuantity" runat="server" datafield="RequiredQuantity" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskMaterialKey" runat="server" datafield="TaskMaterialKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
