<%@ Control language="c#" Codebehind="../WorkOrderCost_List.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.WorkOrderCostViewer_List" %>
<welririx:grid id="gdSearch" runat="server" visible="true" canadd="false" candelete="false" canedit="false" pagesize="20" pagerposition="Bottom" caption="Work Order Costs"></welririx:grid>
