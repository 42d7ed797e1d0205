<%@ Control language="c#" AutoEventWireup="false" %>
<welririx:usercontrolcontainer id="uccUsageGrid" runat="server"></welririx:usercontrolcontainer>
