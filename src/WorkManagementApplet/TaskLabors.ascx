<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskLabor" runat="server" datamember="TaskDefinition" propertyname="LaborTasks" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Labor">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskLaborKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridJobClassification" runat="server" datafield="JobClassification.Code" headertext="Job Class"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCrewType" runat="server" datafield="CrewType.Code" headertext="Crew Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRequiredQuantity" runat="server" datafield="RequiredQuantity" headertext="Quantity" defaultvalue="1"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardCompletionHours" runat="server" datafield="StandardCompletionHours" headertext="Hours" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
