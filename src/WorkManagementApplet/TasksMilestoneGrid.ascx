<%@ Control language="c#" Codebehind="tasksmilestonegrid.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.TasksMilestoneGrid" %>
<div class="content">
<welririx:grid id="TasksGrid1" runat="server" visible="true" datamember="TaskDefinitionCollection" caption="Milestone Tasks"
	keycolumn="gdTaskKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddMilestoneTasktoActivity" ondeleteruleid="DeleteTaskofActivity" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcTaskCode" runat="server" datafield="TaskCode" sortfield="TaskCode" headertext="Task Code"
		zoomrule="UpdateTaskofActivity" zoomcolumn="gdTaskKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gdTaskKey" runat="server" datafield="TaskDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnAddExisting" runat="server" buttontext="Add Activity Tasks" rule="AddTasktoActivity" causesvalidation="false"></welririx:button>
</div>
