<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="GridTaskContractor" runat="server" datamember="TaskDefinition" propertyname="TaskContractors" keycolumn="gcKeyColumn"
	canadd="true" canedit="true" candelete="true" bindeditsbefore="CreateTaskSaveRule" pagesize="10" pagerposition="Bottom" caption="Contractors">
	<welririx:gridcolumn id="gcKeyColumn" runat="server" datafield="TaskContractorKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcContractorType" runat="server" datafield="ContractorType.Code" headertext="Contractor Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStandardUsageHours" runat="server" datafield="StandardUsageHours" headertext="Hours" defaultvalue="0"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
