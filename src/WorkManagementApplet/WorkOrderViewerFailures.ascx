<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gFailures" runat="server" datamember="WorkOrder" propertyname="Failures" keycolumn="gcFailureKey"
	canadd="true" canedit="true" candelete="true" onaddruleid="OnAddFailures" onupdateruleid="OnUpdateFailures" onafterrowdeleteruleid="OnDeleteFailures" bindeditsbefore="UpdateRule" pagesize="15" caption="Failures">
	<welririx:gridcolumn id="gcFailure" runat="server" datafield="FailureDefinition.Failure" headertext="Failure" popuprule="OnFailureCodePopup"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDesc" runat="server" datafield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFailureDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFailureKey" runat="server" datafield="HistoryFailureKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
