<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdWOActivities" runat="server" datamember="WorkOrderCollection" keycolumn="gcActWorkOrderNumber" canadd="false" canedit="false" candelete="false"
	pagesize="15" caption="Activities">
	<welririx:gridcolumn id="gcActWorkOrderNumber" runat="server" datafield="WorkOrderNumber" headertext="Work Order #"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActCode" runat="server" datafield="#Activity.ActivityCode" headertext="Activity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActDescription" runat="server" datafield="#Activity.Description" headertext="Description"></welririx:gridcolumn>
</welririx:grid>
