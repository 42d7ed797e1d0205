<%@ Page language="c#" Codebehind="../../Welririx/WorkManagement/WorkOrderCostPopup.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderCostPopup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Work Order Costs</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Work Order Costs</h1>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="button1" runat="server" buttontext="Close" rule="DefaultCloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:editbox id="ebSubtotalType" runat="server" readonly="true" isnewline="true" labelcaption="Subtotal type" labelwidth="150px" width="200px"></welririx:editbox>
		<welririx:editbox id="ebSubtotal" runat="server" readonly="true" isnewline="true" labelcaption="Subtotal" labelwidth="150px" width="200px"></welririx:editbox>
		<welririx:grid id="gdSubGrid" runat="server" visible="true" canadd="false" candelete="false" canedit="false" pagesize="20" pagerposition="Bottom" caption="Work Orders">
			<welririx:gridcolumn id="gcWorkOrderNum" runat="server" headertext="Work Order #" zoom="Welririx.WorkManagement.WorkOrderViewerApplet" zoomcolumn="gcWorkOrderNum"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcAssetType" runat="server" headertext="Asset Type"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcUnitId" runat="server" headertext="Unit ID"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcCompleted" runat="server" headertext="Completed" datatype="Date"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcSubtotal" runat="server" headertext="Subtotal"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcContCost" runat="server" headertext="Contractor"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcLabrCost" runat="server" headertext="Labor"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPartCost" runat="server" headertext="Material"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcToolCost" runat="server" headertext="Tool"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcVehCost" runat="server" headertext="Vehicle"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcXtraCost" runat="server" headertext="Extra Item"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcPEQCost" runat="server" headertext="Plant Equipment"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcFEQCost" runat="server" headertext="Fleet Equipment"></welririx:gridcolumn>
		</welririx:grid>
	</form>
</body>
</html>
