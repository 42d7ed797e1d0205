<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskExtraItem" runat="server" datamember="TaskDefinition" propertyname="TaskExtraItems" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Extra Items">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskExtraItemKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExtraItem" runat="server" datafield="ExtraItem.Code" headertext="Extra Item"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Quantity" defaultvalue="1"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageTime" runat="server" datafield="StandardUsageTime" headertext="Usage" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
