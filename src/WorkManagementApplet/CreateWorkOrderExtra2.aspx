<%@ Page language="c#" Codebehind="CreateWorkOrderExtra2.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.CreateWorkOrderExtra2" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Create Work Order</title></head>
<body>
	<form id="Form1" runat="server">
		<p><a href="../Default.aspx">Start page</a></p>
		<h1>Create Work Order: Asset at the Service Request's Address</h1>
		<welririx:groupbox id="GroupBox1" runat="server" caption="Service Request" visible="true">
			<welririx:editbox id="ebServiceRequest" runat="server" readonly="true"
				isnewline="true" labelcaption="Service Request #" labelwidth="140px" columns="12"></welririx:editbox>
		</welririx:groupbox>
		<welririx:groupbox id="GroupBox3" runat="server" caption="Assets" visible="true">
			<welririx:label id="Label1" runat="server" text="Select the asset of the work order (none: no asset)."></welririx:label>
			<welririx:grid id="gdAsset" runat="server" keycolumn="gcAssetKey" canadd="false" candelete="false" canedit="false"
				showselection="true" pagesize="15" pagerposition="Bottom">
				<welririx:gridcolumn id="gcAssetKey" runat="server" datafield="COMPKEY" columntype="Hidden"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcAssetType" runat="server" datafield="COMPDESC" headertext="Asset Type"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcUnitID" runat="server" datafield="UNITID" headertext="Asset ID"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcUnitID2" runat="server" datafield="UNITID2" headertext="Asset ID 2"></welririx:gridcolumn>
				<welririx:gridcolumn id="gcUnitDesc" runat="server" datafield="UNITDESC" headertext="Description"></welririx:gridcolumn>
			</welririx:grid>
		</welririx:groupbox>
		<welririx:navigationbar id="NavigationBar1" runat="server">
			<welririx:button id="btnPrev" runat="server" buttontext="Previous" rule="OnSelectAssetPrev" causesvalidation="false"></welririx:button>
			<welririx:button id="btnNext" runat="server" buttontext="Next" rule="OnSelectAsset"></welririx:button>
			<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="CloseRule" causesvalidation="false"></welririx:button>
		</welririx:navigationbar>
	</form>
</body>
</html>
