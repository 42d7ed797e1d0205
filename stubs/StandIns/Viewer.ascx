<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<%-- STAND-IN read-only view shared by the other modules' viewers (stubs/StandIns/ViewerStandIn.cs); copied to ~/StandIns/ by the build. --%>
<div class="content">
<welririx:grid id="gdResults" runat="server" showselection="false" canadd="false" candelete="false" canedit="false" pagesize="15"></welririx:grid>
<welririx:button id="btnClose" runat="server" buttontext="Close" rule="Close" causesvalidation="false"></welririx:button>
</div>
