<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="TasksGrid1" runat="server" datamember="TaskDefinitionCollection" keycolumn="gcTaskKey"
	canadd="false" canedit="false" candelete="false" showselection="true" pagesize="15" pagerposition="Bottom" caption="Tasks">
	<welririx:gridcolumn id="gcTaskCode" runat="server" datafield="TaskCode" sortfield="TaskCode" headertext="Task Code"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivity" runat="server" datafield="ParentActivity.ActivityCode" headertext="Activity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskKey" runat="server" datafield="TaskDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
