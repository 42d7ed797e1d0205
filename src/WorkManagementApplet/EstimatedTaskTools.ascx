<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskTool" runat="server" datamember="EstimatedTask" propertyname="Task#.TaskTools" keycolumn="gcTaskToolKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Tools">
	<welririx:gridcolumn id="gcTool" runat="server" datafield="Tool#.Code" headertext="Tool"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsage" runat="server" datafield="StandardUsage" headertext="Usage"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskToolKey" runat="server" datafield="TaskToolKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
