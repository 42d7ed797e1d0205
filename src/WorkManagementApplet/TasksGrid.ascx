<%@ Control language="c#" AutoEventWireup="false" %>
<div class="content">
<welririx:grid id="TasksGrid1" runat="server" visible="true" datamember="TaskDefinitionCollection" caption="Tasks"
	keycolumn="gcTaskKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddTasktoActivity" ondeleteruleid="DeleteTaskofActivity" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcTaskCode" runat="server" datafield="TaskCode" sortfield="TaskCode" headertext="Task Code"
		zoomrule="UpdateTaskofActivity" zoomcolumn="gcTaskKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcOrder" runat="server" datafield="TaskOrder" sortfield="TaskOrder" headertext="Order"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExpireDate" runat="server" datafield="ExpireDate" sortfield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskKey" runat="server" datafield="TaskDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
