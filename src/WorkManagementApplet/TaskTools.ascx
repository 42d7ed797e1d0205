<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskTool" runat="server" datamember="TaskDefinition" propertyname="TaskTools" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Tools">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskToolKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTool" runat="server" datafield="Tool.Code" headertext="Tool"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity" defaultvalue="1"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsage" runat="server" datafield="StandardUsage" headertext="Usage" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
