<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gdRoadwayHistory" runat="server" keycolumn="gcKey" canadd="false" canedit="false" candelete="false" pagesize="15" caption="Roadway History">
	<welririx:gridcolumn id="gcEffective" runat="server" headertext="Effective" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcExpire" runat="server" headertext="Expires" datatype="Date"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcAssetID" runat="server" headertext="Asset"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcDescription" runat="server" headertext="Description"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPercent" runat="server" headertext="Percent"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcKey" runat="server" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
