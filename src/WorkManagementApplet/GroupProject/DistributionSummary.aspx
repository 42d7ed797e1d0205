<%@ Page language="c#" Codebehind="DistributionSummary.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.DistributionSummary" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Group Project Cost Distribution Summary</title></head>
<body>
	<form id="Form1" runat="server">
		<h1>Group Project Cost Distribution Summary</h1>
		<welririx:grouparea id="gaDistGrid" runat="server">
			<welririx:label id="lblDescription" runat="server"></welririx:label>
			<welririx:grid id="grdDistSummary" runat="server" visible="true" keycolumn="gcUID" canadd="false" candelete="false" canedit="false"
				pagesize="15" pagerposition="Bottom" caption="Distribution">
				<welririx:gridcolumn id="gcUID" runat="server" datafield="gcHistKey" headertext="Work Order #"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcMeasure" runat="server" datafield="gcMeasure" headertext="Measure"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcUOM" runat="server" datafield="gcUOM" headertext="Unit"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcSummaryCost" runat="server" datafield="gcSummaryCost" headertext="Cost"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:grouparea>
		<welririx:navigationbar id="navBarBill" runat="server">
			<welririx:button id="btnSave" runat="server" buttontext="OK" rule="OnClickSaveRule" causesvalidation="false"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="OnClickCancelRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
