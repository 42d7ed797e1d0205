<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gWarranty" runat="server" datamember="AssetWarranties" keycolumn="gcWarrantyKey" canadd="false" canedit="false" candelete="false"
	pagesize="15" caption="Asset Warranties">
	<welririx:gridcolumn id="gcWarrantyDescription" runat="server" datafield="Description" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcWarrantyVendor" runat="server" datafield="Vendor" headertext="Vendor"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcWarrantyEffective" runat="server" datafield="EffectiveDate" headertext="Effective" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcWarrantyExpire" runat="server" datafield="ExpireDate" headertext="Expires" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcWarrantyKey" runat="server" datafield="AssetWarrantyKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
