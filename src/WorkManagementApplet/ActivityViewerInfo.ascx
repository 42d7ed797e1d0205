<%@ Control language="c#" Codebehind="ActivityViewerInfo.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.ActivityViewerInfo" %>
<div class="content">
<welririx:groupbox id="GroupBox1" runat="server" caption="System Control" datamember="ActivityDefinition" visible="true">
	<welririx:editbox id="ebExpireDate" runat="server" visible="true" propertyname="ExpireDate" required="false"
		isnewline="true" labelcaption="Expiration Date" labelwidth="100px" datafieldtype="Date"></welririx:editbox>
	<welririx:editbox id="ebDueDays" runat="server" visible="true" propertyname="DueByDays" required="false"
		isnewline="true" labelcaption="Due Time (days, hours)" labelwidth="100px" width="60px" editboxmode="Numeric"></welririx:editbox>
	<welririx:editbox id="ebDueHours" runat="server" visible="true" propertyname="DueByHours" required="false"
		width="60px" editboxmode="Numeric" maximumvalue="23"></welririx:editbox>
	<welririx:checkbox id="cbPotentialServiceRequest" runat="server" visible="true" propertyname="PotentialServiceRequest" noautopostback="true"
		isnewline="true" labelcaption="SWU Task" labelwidth="100px"></welririx:checkbox>
	<welririx:checkbox id="cbWorkdaysOnly" runat="server" visible="true" propertyname="WorkdaysOnly" noautopostback="true"
		isnewline="true" labelcaption="Workdays Only" labelwidth="100px"></welririx:checkbox>
	<welririx:checkbox id="cbAllowSpotInspections" runat="server" visible="true" propertyname="AllowSpotInspections" noautopostback="true"
		isnewline="true" labelcaption="Allow Spot Inspections" labelwidth="100px"></welririx:checkbox>
	<welririx:editbox id="ebComments" runat="server" visible="true" propertyname="Comments" required="false"
		isnewline="true" labelcaption="Comments" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
	<welririx:editbox id="ebApprovalType" runat="server" visible="true" propertyname="#ApprovalType.Name" required="false"
		isnewline="true" labelcaption="Approval Type" labelwidth="100px" width="250px" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="gbSafety" runat="server" caption="Safety Messages" visible="true">
	<welririx:grid id="gdActSafetyMessage" runat="server" visible="true" datamember="ActivitySafetyMessages" caption="Activity"
		keycolumn="gcSafetyKey" canadd="true" canedit="true" candelete="true" saveeditsbefore="UpdateRule" showselection="false" pagesize="10" pagerposition="Bottom">
		<welririx:gridcolumn id="gcSafetyCode" runat="server" datafield="Code.Code" headertext="Safety Code"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcSafetyDescription" runat="server" datafield="#Code.Description" headertext="Description" readonly="true"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcSafetyComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcAExpireDate" runat="server" datafield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcSafetyTask" runat="server" datafield="Task.TaskDefinitionKey" defaultvalue="1" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcSafetyKey" runat="server" datafield="SafetyMessageKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcSafetyDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	</welririx:grid>
	<welririx:grid id="gdSafetyMessage" runat="server" visible="true" datamember="TaskSafetyMessages" caption="Tasks"
		keycolumn="gcTaskSafetyKey" canadd="false" canedit="false" candelete="false" showselection="false" pagesize="10" pagerposition="Bottom">
		<welririx:gridcolumn id="gcTaskSafetyTask" runat="server" datafield="#Task.TaskCode" headertext="Task"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTaskSafetyCode" runat="server" datafield="#Code.Code" headertext="Safety Code"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTaskSafetyDescription" runat="server" datafield="#Code.Description" headertext="Description"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcTaskSafetyKey" runat="server" datafield="SafetyMessageKey" columntype="Hidden"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
</div>
