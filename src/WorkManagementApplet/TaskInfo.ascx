<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:groupbox id="gbTaskInfo" runat="server" caption="Task" datamember="TaskDefinition" visible="true">
	<welririx:editbox id="ebTaskCode" runat="server" propertyname="TaskCode" readonly="true" isnewline="true" labelcaption="Task Code" labelwidth="120px"></welririx:editbox>
	<welririx:editbox id="ebDescription" runat="server" propertyname="Description" readonly="true" isnewline="true" labelcaption="Description" labelwidth="120px" columns="50"></welririx:editbox>
	<welririx:editbox id="ebActivity" runat="server" propertyname="ParentActivity.ActivityCode" readonly="true" isnewline="true" labelcaption="Activity" labelwidth="120px"></welririx:editbox>
	<welririx:editbox id="ebDueDays" runat="server" propertyname="StandardCompletionDays" readonly="true" isnewline="true" labelcaption="Time Limit (d, h, m)" labelwidth="120px" columns="4"></welririx:editbox>
	<welririx:editbox id="ebDueHours" runat="server" propertyname="StandardCompletionHours" readonly="true" columns="4"></welririx:editbox>
	<welririx:editbox id="ebDueMinutes" runat="server" propertyname="StandardCompletionMinutes" readonly="true" columns="4"></welririx:editbox>
	<welririx:editbox id="ebComments" runat="server" propertyname="Comments" readonly="true" isnewline="true" labelcaption="Comments" labelwidth="120px" columns="50"></welririx:editbox>
</welririx:groupbox>
