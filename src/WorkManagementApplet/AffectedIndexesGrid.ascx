<%@ Control language="c#" Codebehind="AffectedIndexes.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.AffectedIndexes" %>
<div class="content">
<welririx:grid id="AffectedIndexesGrid" runat="server" visible="true" datamember="AffectedIndexesCollection" caption="Affected Indexes"
	keycolumn="gcAffectedIndexesKey" canadd="true" canedit="false" candelete="true" showselection="false"
	onaddruleid="AddAffectedIndexes" ondeleteruleid="DeleteAffectedIndexes" pagesize="20" pagerposition="Bottom">
	<welririx:gridcolumn id="gcAssetType" runat="server" datafield="#AssetType.Description" headertext="Asset Type"
		zoomrule="UpdateAffectedIndexes" zoomcolumn="gcAffectedIndexesKey"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcFormula" runat="server" datafield="#HandlerKey.HandlerDisplayName" headertext="Formula"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAffectedIndexesKey" runat="server" datafield="AffectedIndexesKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDelete" runat="server" headertext="" columntype="DeleteButton"></welririx:gridcolumn>
</welririx:grid>
</div>
