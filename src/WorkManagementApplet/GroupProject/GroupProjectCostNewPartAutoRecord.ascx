<%@ Control language="c#" Codebehind="GroupProjectCostNewPartAutoRecord.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostNewPartAutoRecord" %>
<welririx:groupbox id="groupCostMaterials1" runat="server" caption="Materials" datamember="IssueTransaction">
	<welririx:radiobuttonarray id="rbIssue" runat="server" noautopostback="false" objectrule="OnChangeMaterialsType" isnewline="true">
		<welririx:dropdownitem runat="server" text="Issue from stock" value="True"></welririx:dropdownitem>
		<welririx:dropdownitem runat="server" text="Direct shipment" value="False"></welririx:dropdownitem>
	</welririx:radiobuttonarray>
	<welririx:editbox id="ebStockArea" runat="server" datamember="IssueTransaction" propertyname="StockArea.StockArea" objectrule="OpenStockAreaPopup" isnewline="true" labelwidth="120px" labelcaption="Stock Area" columns="20"></welririx:editbox>
	<welririx:editbox id="ebLocationName" runat="server" datamember="IssueTransaction" propertyname="StockInformation.StockLocation.LocationName" objectrule="OpenLocationPopup" isnewline="true" labelwidth="120px" labelcaption="Location" columns="20"></welririx:editbox>
	<welririx:editbox id="ebPartNumber" runat="server" datamember="IssueTransaction" propertyname="Part.PartNumber" objectrule="OpenPartPopup" isnewline="true" labelwidth="120px" labelcaption="Part" columns="20"></welririx:editbox>
	<welririx:button id="btnLoadPartInfo" runat="server" buttontext="Apply part" rule="OnLoadPartInfo" causesvalidation="false"></welririx:button>
	<welririx:editbox id="ebPartDescription" runat="server" readonly="true" isnewline="true" labelwidth="120px" labelcaption="Description" columns="40"></welririx:editbox>
	<welririx:editbox id="ebQuantity" runat="server" datamember="IssueTransaction" propertyname="Quantity" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Quantity" columns="10"></welririx:editbox>
	<welririx:editbox id="ebUnitOfIssue" runat="server" readonly="true" labelwidth="40px" labelcaption="Unit" columns="6"></welririx:editbox>
	<welririx:editbox id="ebUnitCost" runat="server" datamember="IssueTransaction" propertyname="UnitCost" datafieldtype="Currency" enabled="false" isnewline="true" labelwidth="120px" labelcaption="Unit Cost" columns="10"></welririx:editbox>
	<welririx:editbox id="ebResTransNumber" runat="server" objectrule="OpenReserveTransaction" isnewline="true" labelwidth="120px" labelcaption="Reserve Trans. #" columns="10"></welririx:editbox>
	<welririx:editbox id="ebDirectShip" runat="server" datamember="MaterialsCost" propertyname="DirectShipmentTransaction.TransactionNumber" objectrule="OpenDirectShipmentTransaction" enabled="false" isnewline="true" labelwidth="120px" labelcaption="Direct Shipment #" columns="10"></welririx:editbox>
	<welririx:editbox id="editBoxComments" runat="server" datamember="IssueTransaction" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="gbAdditionalInfo" runat="server" caption="Transaction" datamember="IssueTransaction">
	<welririx:editbox id="ebEmployee" runat="server" datamember="IssueTransaction" propertyname="TransactionBy" isnewline="true" labelwidth="120px" labelcaption="Issued By" columns="20"></welririx:editbox>
	<welririx:editbox id="ebDate" runat="server" datamember="IssueTransaction" propertyname="TransactionDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Date" columns="12"></welririx:editbox>
	<welririx:editbox id="ebTransactionLocation" runat="server" datamember="IssueTransaction" propertyname="TransactionLocation" isnewline="true" labelwidth="120px" labelcaption="Issued At" columns="20"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostMaterials2" runat="server" caption="Charge" datamember="persist">
	<welririx:label id="lblSourceBudgetNum" runat="server" text="Source Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccSourceBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="SourceBudgetKey"></welririx:usercontrolcontainer>
	<welririx:label id="lblDestBudgetNum" runat="server" text="Destination Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccDestBudgetNum" runat="server" moniker="Welririx.Resources.BudgetNumberControlApplet" datamember="persist" propertyname="DestinationBudgetKey"></welririx:usercontrolcontainer>
</welririx:groupbox>
<welririx:grid id="gridMaterialsUsage" runat="server" keycolumn="gcCostKey" candelete="true" onafterrowdeleteruleid="DeleteMaterialUsageAutoRecord" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="gcCostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTransactionNum" runat="server" datafield="gcTransactionNum" headertext="Transaction #"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStockArea" runat="server" datafield="gcStockArea" headertext="Stock Area"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLocation" runat="server" datafield="gcLocation" headertext="Location"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPart" runat="server" datafield="gcPart" headertext="Part"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityUsed" runat="server" datafield="gcQuantityUsed" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUOM" runat="server" datafield="gcUOM" headertext="Unit"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="gcChargeFrom" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="gcRate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTotalCost" runat="server" datafield="gcTotalCost" headertext="Total Cost"></welririx:gridcolumn>
</welririx:grid>
