<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdSafetyMessage" runat="server" datamember="TaskDefinition" propertyname="SafetyMessagesTaskDef" keycolumn="gcSafetyMessageKey"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Safety Messages">
	<welririx:gridcolumn id="gcSafetyMessageKey" runat="server" datafield="SafetyMessageKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityKey" runat="server" datafield="ActivityKey.ActivityDefinitionKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCode" runat="server" datafield="Code.Code" headertext="Safety Code"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" datafield="Code.Description" headertext="Description" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExpireDate" runat="server" datafield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSortOrder" runat="server" datafield="SortOrder" headertext="Order" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
