<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdLogGrid" runat="server" datamember="WorkOrderLogCollection" keycolumn="gcLogKey"
	canadd="true" candelete="true" canedit="false" onaddruleid="CreateLogEntry" onafterrowdeleteruleid="DeleteLogEntry"
	pagesize="15" caption="Log Entries">
	<welririx:gridcolumn id="gcLogDate" runat="server" datafield="LogDateTime" headertext="Date" datatype="DateTime"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLogType" runat="server" datafield="LogType.Code" headertext="Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLoggedBy" runat="server" datafield="LoggedBy" headertext="Logged By"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLogComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLogKey" runat="server" datafield="HistoryLogKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
