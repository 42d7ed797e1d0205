<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:grid id="gPerfInds" runat="server" keycolumn="gcPerfKey" canadd="false" canedit="true" candelete="false" pagesize="15" caption="Performance Indicators">
	<welririx:gridcolumn id="gcIndicator" runat="server" headertext="Indicator" readonly="true"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcValue" runat="server" datafield="Value" headertext="Value"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcReadDate" runat="server" datafield="ReadingDate" headertext="Read On" datatype="DateTime"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcHistPerfKey" runat="server" datafield="PerformanceHistoryKey" columntype="Hidden"></welririx:gridcolumn>
	<welririx:gridcolumn id="gcPerfKey" runat="server" datafield="PerformanceKey" columntype="Hidden"></welririx:gridcolumn>
</welririx:grid>
<welririx:button id="btnPerfIndsUpd" runat="server" buttontext="Save readings" rule="OnPerfIndsUpd"></welririx:button>
