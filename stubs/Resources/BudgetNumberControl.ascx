<%@ Control Language="C#" AutoEventWireup="false" Inherits="Welririx.Resources.BudgetNumberControl" %>
<%-- STAND-IN view of Welririx.Resources.BudgetNumberControlApplet (stubs/Resources/BudgetNumberControlApplet.cs); copied to ~/StandIns/ by the build. --%>
<welririx:editbox id="ebBudgetNumber" runat="server" propertyname="Code" columns="20"></welririx:editbox>
<welririx:button id="btnFindBudgetNumber" runat="server" buttontext="..." rule="FindBudgetNumber" causesvalidation="false"></welririx:button>
