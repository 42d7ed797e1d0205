<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskMaterial" runat="server" datamember="TaskDefinition" propertyname="TaskMaterials" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Materials">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskMaterialKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridRequiredMaterial" runat="server" datafield="RequiredMaterial#.PartNumber" headertext="Part"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPartDescription" runat="server" datafield="RequiredMaterial#.Description" headertext="Description" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRequiredQuantity" runat="server" datafield="RequiredQuantity" headertext="Quantity" defaultvalue="1"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:editbox id="ebPartNumber" runat="server" isnewline="true" labelcaption="Find a part for the edited row" labelwidth="200px"
	columns="20" objectrule="OpenPartNumberPopup"></welririx:editbox>
