<%@ Control language="c#" Codebehind="WorkOrderViewerSafetyMessage.aspx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.WorkOrderViewerSafetyMessage" %>
<welririx:grid id="gdActSafetyMessage" runat="server" datamember="WorkOrder" propertyname="Activity.SafetyMessages" caption="Activity Safety Messages"
	keycolumn="gridColumn7" canadd="false" canedit="false" candelete="false" pagesize="10">
	<welririx:gridcolumn id="gridColumn1" runat="server" datafield="#Task.TaskCode" headertext="Task"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn2" runat="server" datafield="#Code.Code" headertext="Safety Code"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn3" runat="server" datafield="#Code.Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn4" runat="server" datafield="Comments" headertext="Comments"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn5" runat="server" datafield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSortOrder" runat="server" datafield="SortOrder" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn6" runat="server" datafield="#ActivityKey.ActivityCode" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gridColumn7" runat="server" datafield="SafetyMessageKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
<welririx:grid id="gdAssetSafetyMessage" runat="server" datamember="WorkOrder" propertyname="Asset.SafetyMessages" caption="Asset Safety Messages"
	keycolumn="gcSafetyMessageKey_AssetGrid" canadd="false" canedit="false" candelete="false" pagesize="10">
	<welririx:gridcolumn id="gcCode_AssetGrid" runat="server" datafield="#Code.Code" headertext="Safety Code"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcComments_AssetGrid" runat="server" datafield="#Code.Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExpireDate_AssetGrid" runat="server" datafield="ExpireDate" headertext="Expiration Date" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAssetKey" runat="server" datafield="#Asset.AssetKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSortOrder_AssetGrid" runat="server" datafield="AssetSafetyMessageKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcSafetyMessageKey_AssetGrid" runat="server" datafield="AssetSafetyMessageKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
