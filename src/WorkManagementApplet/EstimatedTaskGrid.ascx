<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="EstTasksGrid" runat="server" datamember="WorkOrder" propertyname="EstimatedTasks" keycolumn="gcEstTaskKey"
	canadd="true" onaddruleid="AddEstTaskToActivity" canedit="false" candelete="true" onafterrowdeleteruleid="DeleteEstTaskOfActivity" pagesize="15" caption="Planned Tasks" multiselect="true">
	<welririx:gridcolumn id="gcEstTaskKey" runat="server" datafield="EstimatedTaskKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskCode" runat="server" datafield="TaskCode" headertext="Task"
		zoomrule="UpdateEstTaskOfActivity" zoomcolumn="gcEstTaskKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskDescription" runat="server" datafield="TaskDescription" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskOrder" runat="server" datafield="TaskOrder" headertext="Order"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCompletedDate" runat="server" datafield="CompletedDate" headertext="Completed"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCompletedBy" runat="server" datafield="CompletedBy#.EmployeeID" headertext="Completed By"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTaskDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnCompleteAllTasks" runat="server" buttontext="Complete all tasks" rule="OnCompleteAllTasks" causesvalidation="false"></welririx:button>
<welririx:button id="btnCompleteSelectedTasks" runat="server" buttontext="Complete selected tasks" rule="OnCompleteSelectedTasks" causesvalidation="false"></welririx:button>
