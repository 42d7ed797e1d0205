<%@ Control Language="C#" AutoEventWireup="false" Inherits="System.Web.UI.UserControl" %>
<%-- STAND-IN form shared by the other modules' small editors (stubs/StandIns/FormStandIn.cs); copied to ~/StandIns/ by the build. --%>
<div class="content">
<welririx:label id="lblTitle" runat="server" isnewline="true"></welririx:label>
<welririx:editbox id="ebField1" runat="server" isnewline="true" labelwidth="150px" columns="40"></welririx:editbox>
<welririx:editbox id="ebField2" runat="server" isnewline="true" labelwidth="150px" columns="40"></welririx:editbox>
<welririx:editbox id="ebField3" runat="server" isnewline="true" labelwidth="150px" columns="40"></welririx:editbox>
<welririx:button id="btnSave" runat="server" buttontext="Save" rule="Save"></welririx:button>
<welririx:button id="btnCancel" runat="server" buttontext="Cancel" rule="Cancel" causesvalidation="false"></welririx:button>
</div>
