<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridEstTaskLabor" runat="server" datamember="EstimatedTask" propertyname="EstimatedLabors" keycolumn="gcEstimatedLaborKey"
	canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Labor">
	<welririx:gridcolumn id="gcJobClass" runat="server" datafield="JobClassification#.Code" headertext="Job Class"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityRequired" runat="server" datafield="QuantityRequired" headertext="Workers"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcEstimatedHours" runat="server" datafield="EstimatedHours" headertext="Hours"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcEstimatedLaborKey" runat="server" datafield="EstimatedLaborKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
