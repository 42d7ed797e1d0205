<%@ Control language="c#" AutoEventWireup="false" Inherits="WorkManagementApplet.RoadwayCostViewer_List" %>
<welririx:grid id="gdSearch" runat="server" visible="true" canadd="false" candelete="false" canedit="false" pagesize="20" pagerposition="Bottom" caption="Roadway Costs"></welririx:grid>
