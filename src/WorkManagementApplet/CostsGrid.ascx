<%@ Control language="c#" Codebehind="CostsViewer.ascx.cs" AutoEventWireup="false" Inherits="Welririx.WorkManagement.Costs" %>
<welririx:usercontrolcontainer id="uccCostsGrid" runat="server"></welririx:usercontrolcontainer>
