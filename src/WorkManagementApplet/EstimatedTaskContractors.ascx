<%@ Control language="c#" Codebehind="EstimatedTaskContractors.aspx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.EstimatedTaskContractors" %>
<welririx:groupbox id="ContractorGroupBox" runat="server" caption="Contractors" visible="true">
	<welririx:grid id="GridTaskContractor" runat="server" datamember="EstimatedTask" propertyname="EstimatedContractor" keycolumn="gcEstimatedContractorKey"
		canadd="true" canedit="true" candelete="true" showselection="false" saveeditsbefore="CreateTaskSaveRule,SwapTabPaneRule" pagesize="15" caption="Contractors">
		<welririx:gridcolumn id="gcContractType" runat="server" datafield="ContractType#.Code" headertext="Contract Type"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcEstimatedHours" runat="server" datafield="EstimatedHours" headertext="Hours"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcEstimatedContractorKey" runat="server" datafield="EstimatedContractorKey" columntype="Hidden"></welririx:gridcolumn>
		<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	</welririx:grid>
</welririx:groupbox>
