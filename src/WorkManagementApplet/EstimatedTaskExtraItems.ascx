<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskExtraItem" runat="server" datamember="EstimatedTask" propertyname="Task#.TaskExtraItems" keycolumn="gcTaskExtraItemKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Extra Items">
	<welririx:gridcolumn id="gcExtraItem" runat="server" datafield="ExtraItem#.Code" headertext="Extra Item"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskExtraItemKey" runat="server" datafield="TaskExtraItemKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
