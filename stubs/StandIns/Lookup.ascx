<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<%-- STAND-IN view shared by the other modules' pickers (stubs/StandIns/LookupStandIn.cs); copied to ~/StandIns/ by the build. --%>
<div class="content">
<welririx:editbox id="ebFilter" runat="server" labelcaption="Starts with" isnewline="true" columns="30"></welririx:editbox>
<welririx:button id="btnSearch" runat="server" buttontext="Search" rule="Search" causesvalidation="false"></welririx:button>
<welririx:grid id="gdResults" runat="server" showselection="true" ondoubleclickruleid="Select"
	canadd="false" candelete="false" canedit="false" pagesize="15"></welririx:grid>
<welririx:button id="btnSelect" runat="server" buttontext="Select" rule="Select" causesvalidation="false"></welririx:button>
<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="Cancel" causesvalidation="false"></welririx:button>
</div>
