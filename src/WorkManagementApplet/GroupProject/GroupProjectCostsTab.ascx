<%@ Control language="c#" Codebehind="GroupProjectCostsTab.ascx.cs" AutoEventWireup="false" Inherits="WorkManagementApplet.GroupProject.GroupProjectCostsTab" %>
<welririx:usercontrolcontainer id="uccCostsGrid" runat="server"></welririx:usercontrolcontainer>
