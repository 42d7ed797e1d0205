<%@ Control language="c#" Codebehind="GroupProjectCostNewContractedServices.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProjectCostNewContractedServices" %>
<welririx:groupbox id="GroupBoxProfessional1" runat="server" caption="Contracted Services" datamember="GroupProjectContractorCost">
	<welririx:editbox id="ebContract" runat="server" datamember="GroupProjectContractorCost" propertyname="Contract.ContractID" isnewline="true" labelwidth="120px" labelcaption="Contract" columns="20"></welririx:editbox>
	<welririx:editbox id="ebDescription" runat="server" datamember="GroupProjectContractorCost" datafield="Contract.Description" readonly="true" columns="40"></welririx:editbox>
	<welririx:editbox id="ebContractor" runat="server" objectrule="OnContractorPopup" isnewline="true" labelwidth="120px" labelcaption="Contractor" columns="20"></welririx:editbox>
	<welririx:editbox id="ebSection" runat="server" datamember="GroupProjectContractorCost" propertyname="ContractLineItem.Section" isnewline="true" labelwidth="120px" labelcaption="Section" columns="20"></welririx:editbox>
	<welririx:editbox id="ebSubsection" runat="server" datamember="GroupProjectContractorCost" propertyname="ContractLineItem.Subsection" isnewline="true" labelwidth="120px" labelcaption="Subsection" columns="20"></welririx:editbox>
	<welririx:editbox id="ebReference" runat="server" datamember="GroupProjectContractorCost" propertyname="ContractLineItem.Reference" objectrule="OnPopupLineItem" isnewline="true" labelwidth="120px" labelcaption="Reference" columns="20"></welririx:editbox>
	<welririx:button id="btnApplyLineItem" runat="server" buttontext="Apply line item" rule="OnChangeServiceContractInfo" causesvalidation="false"></welririx:button>
	<welririx:editbox id="ebUsage" runat="server" datamember="GroupProjectContractorCost" propertyname="HoursWorked" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Usage" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxComments" runat="server" datamember="GroupProjectContractorCost" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostExtraItem2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency" isnewline="true" labelwidth="120px" labelcaption="Rate" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxChargeTo" runat="server" datamember="persist" propertyname="ChargeDateTimeEnd" datafieldtype="Date" labelwidth="40px" labelcaption="To" columns="12"></welririx:editbox>
	<welririx:editbox id="editboxWorkFrom" runat="server" datamember="persist2" propertyname="ChargeDateTime" datafieldtype="Time" formattype="Time" isnewline="true" labelwidth="120px" labelcaption="Work From" columns="8"></welririx:editbox>
	<welririx:editbox id="editboxWorkTo" runat="server" datamember="persist2" propertyname="ChargeDateTimeEnd" datafieldtype="Time" formattype="Time" labelwidth="40px" labelcaption="To" columns="8"></welririx:editbox>
	<welririx:label id="lblSourceBudgetNum" runat="server" text="Source Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccSourceBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="SourceBudgetKey"></welririx:usercontrolcontainer>
	<welririx:label id="lblDestBudgetNum" runat="server" text="Destination Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccDestBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="DestinationBudgetKey"></welririx:usercontrolcontainer>
</welririx:groupbox>
<welririx:grid id="gridProfessionalUsage" runat="server" datamember="GroupProject" propertyname="GroupProjectContractorCosts" keycolumn="gcCostKey" canadd="false" canedit="true"
	ondetailruleid="OnSelectUpdateContractor" oncellchangeruleid="OnUpdateServiceContract" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="CostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcContract" runat="server" datafield="Contract.ContractID" headertext="Contract" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcContractor" runat="server" datafield="ContractorContact.ContractorId" headertext="Contractor" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUsage" runat="server" datafield="HoursWorked" headertext="Usage"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="ChargeDateTime" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeTo" runat="server" datafield="ChargeDateTimeEnd" headertext="Charge To"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="Rate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSourceBudgetNum" runat="server" datafield="SourceBudgetKey.Code" headertext="Source Budget"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDestBudgetNum" runat="server" datafield="DestinationBudgetKey.Code" headertext="Destination Budget"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="TotalCost" headertext="Total Cost" readonly="true"></welririx:gridcolumn>
</welririx:grid>
