<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdLinkedGrid1" runat="server" datamember="WorkOrderCollection" keycolumn="gcLinkedNumber"
	canadd="true" canedit="false" candelete="true" onaddruleid="AddLinkedWorkOrder" onafterrowdeleteruleid="DeleteLinkedWorkOrder"
	pagesize="15" caption="Linked Work Orders">
	<welririx:gridcolumn id="gcLinkedNumber" runat="server" datafield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLinkedActivity" runat="server" datafield="Activity#.ActivityCode" headertext="Activity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLinkedLocation" runat="server" datafield="Location" headertext="Location"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLinkedDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
