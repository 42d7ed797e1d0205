<%@ Control language="c#" Codebehind="GroupProjectCostNewPartCheckIssues.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostNewPartCheckIssues" %>
<welririx:groupbox id="groupCostMaterials1" runat="server" caption="Materials (checked against issues)" datamember="IssueTransaction">
	<welririx:radiobutton id="rbIssue" runat="server" groupname="MaterialsType" checked="true" text="Issued from stock" isnewline="true"></welririx:radiobutton>
	<welririx:radiobutton id="rbDirectShipment" runat="server" groupname="MaterialsType" text="Direct shipment"></welririx:radiobutton>
	<welririx:editbox id="ebStockArea" runat="server" datamember="IssueTransaction" propertyname="StockArea.StockArea" objectrule="OpenStockAreaPopup" isnewline="true" labelwidth="120px" labelcaption="Stock Area" columns="20"></welririx:editbox>
	<welririx:editbox id="ebLocationName" runat="server" datamember="IssueTransaction" propertyname="StockInformation.StockLocation.LocationName" objectrule="OpenLocationPopup" isnewline="true" labelwidth="120px" labelcaption="Location" columns="20"></welririx:editbox>
	<welririx:editbox id="ebPartNumber" runat="server" datamember="IssueTransaction" propertyname="Part.PartNumber" objectrule="OpenPartPopup" isnewline="true" labelwidth="120px" labelcaption="Part" columns="20"></welririx:editbox>
	<welririx:editbox id="ebPartDescription" runat="server" datamember="IssueTransaction" propertyname="Part.Description" readonly="true" columns="30"></welririx:editbox>
	<welririx:editbox id="ebUnitOfIssue" runat="server" readonly="true" isnewline="true" labelwidth="120px" labelcaption="Unit of Issue" columns="10"></welririx:editbox>
	<welririx:editbox id="ebQuantity" runat="server" datamember="IssueTransaction" propertyname="Quantity" datafieldtype="Numeric" isnewline="true" labelwidth="120px" labelcaption="Quantity" columns="10"></welririx:editbox>
	<welririx:editbox id="editBoxComments" runat="server" datamember="IssueTransaction" propertyname="Comments" isnewline="true" labelwidth="120px" labelcaption="Comments" columns="50"></welririx:editbox>
</welririx:groupbox>
<welririx:groupbox id="groupCostMaterials2" runat="server" caption="Charge" datamember="persist">
	<welririx:editbox id="ebRate" runat="server" datamember="persist" propertyname="Rate" datafieldtype="Currency" isnewline="true" labelwidth="120px" labelcaption="Rate" columns="10"></welririx:editbox>
	<welririx:editbox id="editboxChargeFrom" runat="server" datamember="persist" propertyname="ChargeDateTime" datafieldtype="Date" isnewline="true" labelwidth="120px" labelcaption="Charge From" columns="12"></welririx:editbox>
	<welririx:label id="lblSourceBudgetNum" runat="server" text="Source Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccSourceBudgetNum" runat="server"></welririx:usercontrolcontainer>
	<welririx:label id="lblDestBudgetNum" runat="server" text="Destination Budget" isnewline="true"></welririx:label>
	<welririx:usercontrolcontainer id="uccDestBudgetNum" runat="server"></welririx:usercontrolcontainer>
</welririx:groupbox>
<welririx:grid id="gridMaterialsUsage" runat="server" keycolumn="gcCostKey" candelete="true" ondeleteruleid="DeleteMaterialUsageCheckIssues" showselection="false" pagesize="10" pagerposition="Bottom">
	<welririx:gridcolumn id="gcDelete" runat="server" columntype="DeleteButton"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcCostKey" runat="server" datafield="gcCostKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcTransactionNum" runat="server" datafield="gcTransactionNum" headertext="Transaction"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcStockArea" runat="server" datafield="gcStockArea" headertext="Stock Area"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcLocation" runat="server" datafield="gcLocation" headertext="Location"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPart" runat="server" datafield="gcPart" headertext="Part"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcQuantityUsed" runat="server" datafield="gcQuantityUsed" headertext="Quantity"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUOM" runat="server" datafield="gcUOM" headertext="Unit"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcRate" runat="server" datafield="gcRate" headertext="Rate"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcChargeFrom" runat="server" datafield="gcChargeFrom" headertext="Charge From"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments" runat="server" datafield="gcComments" headertext="Comments"></welririx:gridcolumn>
</welririx:grid>
