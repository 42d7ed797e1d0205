<%@ Control language="c#" %>
<welririx:grid id="gdSearch" runat="server" visible="true" canadd="false" candelete="false" canedit="false" pagesize="20" pagerposition="Bottom" caption="Inspection Costs"></welririx:grid>
