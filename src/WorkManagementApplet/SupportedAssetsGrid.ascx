<%@ Control language="c#" Codebehind="supportedassetsgrid.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.SupportedAssetsGrid" %>
<div class="content">
<welririx:grid id="SupportedAssetsGrid1" runat="server" visible="true" datamember="ActivityAssetTypeCollection" caption="Supported Asset Types"
	keycolumn="gcActivityAssetTypeKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddSupportedAsset" ondeleteruleid="DeleteSupportedAssetofActivity" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcAssetType" runat="server" datafield="#AssetType.Description" headertext="Asset Type"
		zoomrule="UpdateSupportedAsset" zoomcolumn="gcActivityAssetTypeKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcUnitType" runat="server" datafield="UnitType" headertext="Unit Type"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcActivityAssetTypeKey" runat="server" datafield="ActivityAssetTypeKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
