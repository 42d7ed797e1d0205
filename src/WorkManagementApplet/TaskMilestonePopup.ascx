<%@ Control language="c#" Codebehind="TaskMilestonePopup.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.TaskMilestonePopup" %>
<div class="content">
<welririx:searchgridlayout id="SearchGridLayout1" runat="server" visible="true">
	<welririx:editbox id="ebPartDescription" runat="server" visible="true" datamember="TaskDefinitionCollection" propertyname="Description" required="false"
		isnewline="true" labelcaption="Description" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
	<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="PerformSearch" causesvalidation="false"></welririx:button>
	<welririx:grid id="ActivityDetails" runat="server" visible="true" datamember="TaskDefinitionCollection" caption="Tasks of the activity"
		keycolumn="gcTaskKey" canadd="false" candelete="false" canedit="false" showselection="true" multiselect="true" pagesize="15" pagerposition="Bottom">
		<welririx:gridcolumn id="gcTaskKey" runat="server" datafield="TaskDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTaskCode" runat="server" datafield="TaskCode" sortfield="TaskCode" headertext="Task Code"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
	</welririx:grid>
	<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="SelectSearchResult" causesvalidation="false"></welririx:button>
	<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="QuitSearch" causesvalidation="false"></welririx:button>
</welririx:searchgridlayout>
</div>
