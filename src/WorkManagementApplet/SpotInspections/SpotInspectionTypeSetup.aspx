<%@ Page language="c#" Codebehind="SpotInspectionTypeSetup.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.SpotInspectionTypeSetup" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Spot Inspection Types</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../../Default.aspx">Start page</a></p>
		<h1>Spot Inspection Types</h1>
		<welririx:navigationbar id="NBSpotInspectionDetail" runat="server" title="Spot Inspection Types">
			<welririx:button id="btnSpacer" runat="server" buttontext="New Type" rule="OnInspectionTypeAdd" causesvalidation="false"></welririx:button>
			<welririx:button id="btnClose" runat="server" buttontext="Close" rule="OnInspectionTypeClose" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
		<welririx:grid id="gSpotInspTypes" runat="server" visible="true" datamember="SpotInspectionTypes"
			keycolumn="gcCode" canadd="true" onaddruleid="OnInspectionTypeAdd" candelete="true" ondeleteruleid="OnInspectionTypeDelete"
			canedit="false" showselection="false" pagesize="20" pagerposition="Bottom" caption="Spot Inspection Types">
			<welririx:gridcolumn id="gcCode" runat="server" datafield="Code" sortfield="Code" headertext="Code"
				zoomrule="OnInspectionTypeEdit" zoomcolumn="gcCode"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDescription" runat="server" datafield="Description" sortfield="Description" headertext="Description"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcFormatType" runat="server" datafield="FormatType" sortfield="FormatType" headertext="Format"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcLength" runat="server" datafield="Length" sortfield="Length" headertext="Length"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDecimals" runat="server" datafield="Decimals" sortfield="Decimals" headertext="Decimals"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcUOM" runat="server" datafield="UOM.Code" headertext="Unit"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcMoniker" runat="server" datafield="Moniker" headertext="Code component"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcExpireDate" runat="server" datafield="ExpireDate" sortfield="ExpireDate" headertext="Expires" datatype="Date"></welririx:gridcolumn>
			<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
		</welririx:grid>
	</form>
</body>
</html>
